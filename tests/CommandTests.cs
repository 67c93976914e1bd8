/*
 * Runs the test commands through the host's callback and enable entry points. From the boxed
 * messages and each command's log it checks the order of checks before a command runs: the licence
 * first, then the precondition, then the definition's own refusal. It also checks how a running
 * command's blocking mode is set on the active document and lifted again. The enable state is
 * checked as a mix of visibility, checked state, refusal and document blocking, and a blocked
 * state is read again only after the host has idled. The theory crosses the seven preconditions
 * with six document situations.
 */
using System;
using System.Collections.Generic;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class CommandTests : ConnectedAddin
    {
        /// <summary>
        /// The blocking states as the digits appended to the command log entries, so "run 2" means
        /// the command ran under a modify block.
        /// </summary>
        private static readonly string Modify = ((int)swBlockingStates_e.swModifyBlock).ToString();
        private static readonly string NoBlock = ((int)swBlockingStates_e.swNoBlock).ToString();

        [Fact]
        public void ACommandRunsBlocksItsDocumentUntilItExecutesAndEnds()
        {
            Assert.True(Connect("Run"));
            HostDocument part = Open("run.sldprt");

            Assert.Empty(MessageBoxes.Capture(() => Callback(0)));

            // The command saw a modify block while running and none when it executed. The document
            // ends unblocked because the command did not stay running.
            Assert.Equal(new[] { "run " + Modify, "executed " + NoBlock }, Commands[0].Log);
            Assert.Equal((int)swBlockingStates_e.swNoBlock, part.GetBlockingState());
        }

        [Fact]
        public void AFullBlockOfARunningCommandRefusesAnotherModifyingCommand()
        {
            Assert.True(Connect("Run", "Other"));
            HostDocument part = Open("block.sldprt");
            Commands[0].Block = BlockingMode.FullBlock;
            Commands[0].StayRunning = true;

            // Idling lets the add-in read the full block before the second command is tried.
            Callback(0);
            Assert.Equal((int)swBlockingStates_e.swFullBlock, part.GetBlockingState());
            Host.Idle();
            // The document is blocked, so another modifying command is refused.
            Assert.Equal(new[] { "Command blocked" }, MessageBoxes.Capture(() => Callback(1)));
            Assert.Empty(Commands[1].Log);
        }

        [Fact]
        public void TheLicenceDecidesFirst()
        {
            // Without any licence, the first command is refused outright while the second one
            // runs; once a licence is set, the second command is checked too.
            Assert.True(Connect("Protected*", "Free"));
            TestLicense license = new TestLicense { Refusal = "Licence expired" };
            Commands[0].Refusal = "never asked";

            Assert.Equal(new[] { "No License available" }, MessageBoxes.Capture(() => Callback(0)));
            Assert.Empty(MessageBoxes.Capture(() => Callback(1)));

            Addin.License = license;
            Assert.Equal(new[] { "Licence expired" }, MessageBoxes.Capture(() => Callback(1)));
            // An empty refusal falls back to the generic message. A null refusal lets the licence
            // pass, so the definition's own refusal is shown, which proves the licence is asked
            // first.
            license.Refusal = "";
            Assert.Equal(new[] { "No License available" }, MessageBoxes.Capture(() => Callback(1)));
            license.Refusal = null;
            Assert.Equal(new[] { "never asked" }, MessageBoxes.Capture(() => Callback(0)));
            Assert.Empty(Commands[0].Log);
            // Each successful run logs two entries, run and executed, so the count of two is the
            // second command's single run.
            Assert.Equal(2, Commands[1].Log.Count);
        }

        [Fact]
        public void APreconditionThenTheDefinitionsOwnCheckStopACommand()
        {
            Assert.True(Connect("Run"));
            // With no document the precondition fails, and with an assembly it fails as not a
            // part; only once a part is open does the command's own refusal appear.
            Commands[0].PreconditionType = typeof(ActivePartPreCondition);
            Commands[0].Refusal = "Not today";

            Assert.Equal(new[] { "No active document." }, MessageBoxes.Capture(() => Callback(0)));
            Open("precondition.sldasm");
            Assert.Equal(new[] { "No active part." }, MessageBoxes.Capture(() => Callback(0)));
            Open("precondition.sldprt");
            Assert.Equal(new[] { "Not today" }, MessageBoxes.Capture(() => Callback(0)));
            Assert.Empty(Commands[0].Log);
        }

        [Fact]
        public void TheEnableStateTellsHiddenDisabledEnabledAndChecked()
        {
            Assert.True(Connect("Run"));
            TestCommandDefinition command = Commands[0];
            Open("states.sldprt");

            // Checked with no refusal gives SelecedEnabled, checked with a refusal gives
            // SelectedDisabled, and a refusal alone gives Disabled. The refusal is cleared before
            // hiding so that Hidden comes from visibility alone.
            Assert.Equal((int)EnableState.Enabled, Enable(0));
            command.Checked = true;
            Assert.Equal((int)EnableState.SelecedEnabled, Enable(0));
            command.Refusal = "no";
            Assert.Equal((int)EnableState.SelectedDisabled, Enable(0));
            command.Checked = false;
            Assert.Equal((int)EnableState.Disabled, Enable(0));
            command.Refusal = null;
            command.Visible = false;
            Assert.Equal((int)EnableState.Hidden, Enable(0));
            // An id without a command is hidden too.
            Assert.Equal((int)EnableState.Hidden, (int)Host.CallAddin("EnableCommand20"));
        }

        [Fact]
        public void ABlockedDocumentDisablesOnlyModifyingCommandsUntilTheHostIsIdle()
        {
            Assert.True(Connect("Modifying", "Reading"));
            // The second command does not modify, so a document block leaves it enabled.
            Commands[1].Modifying = false;
            HostDocument part = Open("blocked.sldprt");
            Assert.Equal((int)EnableState.Enabled, Enable(0));
            part.SetBlockingState((int)swBlockingStates_e.swPartialModifyBlock);

            // The block is read again once the host has been idle.
            Assert.Equal((int)EnableState.Enabled, Enable(0));
            // After idling, the partial modify block disables only the modifying command.
            Host.Idle();
            Assert.Equal((int)EnableState.Disabled, Enable(0));
            Assert.Equal((int)EnableState.Enabled, Enable(1));
            // Resetting the block and having the host report the command closed re-enables the
            // command without another idle.
            part.ResetBlockingState();
            Host.CloseCommand(0, 0);
            Assert.Equal((int)EnableState.Enabled, Enable(0));
        }

        /// <summary>
        /// Each row pairs a precondition with the message expected in each situation, in the order
        /// listed; an empty string means the check complied.
        /// </summary>
        public static IEnumerable<object[]> PreconditionCases()
        {
            // Documents: none, part, assembly editing itself, assembly editing a part, assembly editing a sub-assembly, drawing.
            yield return new object[] { typeof(ActiveDocumentPreCondition), new[] { "No active document.", "", "", "", "", "" } };
            yield return new object[] { typeof(ActivePartPreCondition), new[] { "No active document.", "", "No active part.", "No active part.", "No active part.", "No active part." } };
            yield return new object[] { typeof(ActiveAssemblyPreCondition), new[] { "No active document.", "No active assembly.", "", "", "", "No active assembly." } };
            yield return new object[] { typeof(ActiveDrawingPreCondition), new[] { "No active document.", "No active drawing.", "No active drawing.", "No active drawing.", "No active drawing.", "" } };
            yield return new object[] { typeof(ActivePartOrAssemblyPreCondition), new[] { "No active document.", "", "", "", "", "No active part or assembly." } };
            yield return new object[] { typeof(EditPartPreCondition), new[] { "No active document.", "", "No active part.", "", "No active part.", "No active part." } };
            yield return new object[] { typeof(EditAssemblyPreCondition), new[] { "No active document.", "No active assembly.", "", "No active assembly.", "", "No active assembly." } };
        }

        [Theory]
        [MemberData(nameof(PreconditionCases))]
        public void EachPreconditionOnEachDocumentType(Type precondition, string[] messages)
        {
            Assert.True(Connect("Run"));
            CommandPrecondition check = Addin.CommandManager.FindCommandPrecondition(precondition);
            List<string> found = new List<string>();
            // Idling first lets the precondition see the document just activated; the result is
            // then recorded as empty or as its message.
            Action read = () =>
            {
                Host.Idle();
                found.Add(check.IsComplied ? "" : check.Message);
            };

            read();
            Open("check.sldprt");
            read();
            HostAssembly assembly = (HostAssembly)Open("check.sldasm");
            read();
            // Documents[0] is the part opened first, so the assembly now edits a part.
            assembly.EditTarget = Host.Documents[0];
            read();
            // Creating the sub-assembly document may change the active document, so the top
            // assembly is activated again by its path before reading.
            assembly.EditTarget = Host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Sub");
            int errors = 0;
            Host.ActivateDoc2(assembly.PathName, true, ref errors);
            read();
            Open("check.slddrw");
            read();

            Assert.Equal(messages, found);
        }
    }
}
