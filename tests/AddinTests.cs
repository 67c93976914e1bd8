using System;
using System.IO;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class AddinTests : ConnectedAddin
    {
        /// <summary>
        /// The seven precondition types that a successful connect must register with the command
        /// manager; the first test looks up each one by its type.
        /// </summary>
        private static readonly Type[] Preconditions =
        {
            typeof(ActiveDocumentPreCondition), typeof(ActivePartPreCondition), typeof(ActiveAssemblyPreCondition), typeof(ActiveDrawingPreCondition),
            typeof(ActivePartOrAssemblyPreCondition), typeof(EditPartPreCondition), typeof(EditAssemblyPreCondition)
        };

        [Fact]
        public void ConnectingSetsUpTheAddinInTheHost()
        {
            // Toolbar is passed as the UI setup step. It is the same delegate that a later test
            // wraps in a lambda so it can set icons first.
            Assert.True(Connect(Toolbar, "Run"));

            Assert.Same(Addin, Host.CallbackObject);
            Assert.Equal(42, Host.CallbackCookie);
            Assert.Equal(24, Addin.SolidWorksVersion.Major);
            Assert.True(Addin.Initialized);
            Assert.True(Addin.Notes.IsRegistered);
            Assert.All(Preconditions, type => Assert.NotNull(Addin.CommandManager.FindCommandPrecondition(type)));
            // Single throws unless the host got exactly one group holding exactly one item, so the
            // one command "Run" must map to one item.
            HostCommandItem item = Host.Commands.Groups.Single().Items.Single();
            Assert.Equal("CallbackCommand2", item.Callback);
            Assert.Equal("EnableCommand2", item.Enable);
            // Host.CallAddin calls the add-in's method by the stored enable name; with no document
            // open, the command still reports Enabled.
            Assert.Equal((int)EnableState.Enabled, Host.CallAddin(item.Enable));
        }

        [Fact]
        public void AnAddinWithoutCommandsFailsToConnectAndIsDisconnected()
        {
            bool connected = true;
            // connected starts true, so the false assertion proves that Connect ran and returned
            // false; Capture returns the texts of the boxes shown during the call.
            var boxes = MessageBoxes.Capture(() => connected = Connect());

            Assert.False(connected);
            Assert.Equal(new[] { "No command created" }, boxes);
            Assert.True(Addin.Exited);
            // A failed connect exits and leaves neither the command manager nor the attribute
            // manager set.
            Assert.Null(Addin.CommandManager);
            Assert.Null(Addin.AttributeManager);
        }

        [Fact]
        public void MoreCommandsThanCallbacksFailToConnect()
        {
            // Twenty commands, named C1 to C20, are more than the add-in has callback methods for,
            // so connecting is refused before any command group reaches the host.
            string[] names = Enumerable.Range(1, 20).Select(i => "C" + i).ToArray();
            bool connected = true;
            var boxes = MessageBoxes.Capture(() => connected = Connect(Toolbar, names));

            Assert.False(connected);
            Assert.Equal(new[] { "Not enough command callback methods declared." }, boxes);
            Assert.Empty(Host.Commands.Groups);
            Assert.True(Addin.Exited);
        }

        [Fact]
        public void DisconnectingReleasesEverythingTheAddinHolds()
        {
            TestLicense license = new TestLicense();
            // Icons are set before Toolbar runs so that the group gets an icon strip file; the
            // test later checks that disconnecting deletes it.
            Assert.True(Connect(ui => { Commands[0].Icons = "Icons.a"; Toolbar(ui); }, "Run"));
            Addin.License = license;
            HostDocument part = Open("disconnect.sldprt");
            // Keeping the command running leaves the part in a modify block, so the test can see
            // disconnecting lift it.
            Commands[0].StayRunning = true;
            Callback(0);
            Assert.Equal((int)swBlockingStates_e.swModifyBlock, part.GetBlockingState());
            string iconStrip = Host.Commands.Groups.Single().SmallIconList;
            Assert.True(File.Exists(iconStrip));
            int idleCalls = 0;
            // A listener on the static idle event counts notifications. Zero calls after Host.Idle
            // shows that once the add-in is disconnected, a host idle no longer reaches that
            // event. The finally block unhooks the listener so it cannot leak into other tests.
            SolidWorksEvents.OnIdleNotify listener = () => idleCalls++;
            SolidWorksEvents.OnIdleNotifyEventHandler += listener;
            try
            {
                Assert.True(Addin.DisconnectFromSW());
                Host.Idle();
            }
            finally
            {
                SolidWorksEvents.OnIdleNotifyEventHandler -= listener;
            }

            Assert.Equal((int)swBlockingStates_e.swNoBlock, part.GetBlockingState());
            Assert.Empty(Host.Commands.Groups);
            Assert.True(license.Disposed);
            Assert.Null(Addin.LicenseManager);
            Assert.False(Addin.Notes.IsRegistered);
            Assert.Null(Addin.BitmapManager);
            Assert.False(File.Exists(iconStrip));
            Assert.True(Addin.Exited);
            Assert.Equal(0, idleCalls);
        }

        [Fact]
        public void TheHelpFileOpensAndAMissingOneIsReported()
        {
            Assert.True(Connect("Run"));
            // GetTempFileName creates an empty file, so the help file exists and opening it shows
            // no box; after the file is deleted, the same call reports it by its path.
            string help = Path.GetTempFileName();
            Addin.HelpFile = help;
            Assert.Empty(MessageBoxes.Capture(() => Addin.OpenOnlineHelp("setup")));

            File.Delete(help);
            var boxes = MessageBoxes.Capture(() => Addin.OpenOnlineHelp());
            Assert.Equal(new[] { "Can not find help file " + help + "." }, boxes);
        }

        [Fact]
        public void MessagesAndExceptionsAreShownInBoxes()
        {
            Assert.True(Connect("Run"));
            var boxes = MessageBoxes.Capture(() =>
            {
                Addin.ErrorMessageBox("error");
                Addin.WarningMessageBox("warning");
                Addin.InfoMessageBox("information");
                Addin.ReportException(new ApplicationException("outer", new IOException("cause")));
                Addin.ReportException(new ApplicationException("alone"));
                Addin.ReportException(new InvalidOperationException("other", new IOException("hidden")));
            });
            // ReportException adds the inner message on a new line only for an
            // ApplicationException. "outer" with its cause gives two lines, while the
            // InvalidOperationException keeps its inner message out of the box.
            Assert.Equal(new[] { "error", "warning", "information", "outer" + Environment.NewLine + "cause", "alone", "other" }, boxes);
        }

        [Fact]
        public void TheWindowHandleIsTheHostFramesHandle()
        {
            Assert.True(Connect("Run"));
            Assert.Equal(new IntPtr(0x5EED), Addin.SolidWorksWindowHandle);
        }
    }
}
