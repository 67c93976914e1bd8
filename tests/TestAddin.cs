using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.sldworks;
using SolidWorks.StandIn;
using Attribute = SolidWorks.Interop.sldworks.Attribute;
using CommandManager = Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework.CommandManager;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    /// <summary>An add-in whose commands and user interface each test chooses.</summary>
    [Addin(Title = "Test")]
    public class TestAddin : SolidWorksAddin
    {
        /// <summary>
        /// Runs from CreateCommands, so each test decides which command definitions the add-in
        /// registers.
        /// </summary>
        private readonly Action<CommandManager> _commands;
        private readonly Action<UserInterfaceManager> _userInterface;

        /// <summary>
        /// The user-interface callback is optional. When it is null, DefineUserInterface does
        /// nothing.
        /// </summary>
        public TestAddin(Action<CommandManager> commands, Action<UserInterfaceManager> userInterface = null)
        {
            _commands = commands;
            _userInterface = userInterface;
        }

        /// <summary>
        /// These flags are set only by the InitAddin and ExitAddin overrides, so tests can see that
        /// the host lifecycle reached them.
        /// </summary>
        public bool Initialized { get; private set; }
        public bool Exited { get; private set; }
        public NoteDefinition Notes { get; private set; }

        /// <summary>
        /// Write-only setters that let tests assign the protected LicenseManager and
        /// HelpChmFileName members.
        /// </summary>
        public ILicenseFramework License { set { LicenseManager = value; } }
        public string HelpFile { set { HelpChmFileName = value; } }

        protected override void InitAddin() { Initialized = true; }
        protected override void ExitAddin() { Exited = true; }
        /// <summary>
        /// Notes stays null until the add-in calls this hook while it connects.
        /// </summary>
        protected override void CreateAttributeDefinitions(AttributeManager attributeManager) { Notes = new NoteDefinition(attributeManager); }
        protected override void CreateCommands(CommandManager commandManager) { _commands(commandManager); }
        protected override void DefineUserInterface(UserInterfaceManager userInterfaceManager) { _userInterface?.Invoke(userInterfaceManager); }
    }

    /// <summary>A command definition whose flags each test sets.</summary>
    public class TestCommandDefinition : CommandDefinition
    {
        /// <summary>
        /// The manager is kept so that PreconditionType can look up preconditions later.
        /// </summary>
        public TestCommandDefinition(CommandManager manager, string name, bool licenseProtected = false) : base(name, manager)
        {
            IsLicenseProtected = licenseProtected;
            _manager = manager;
        }

        private readonly CommandManager _manager;

        public List<string> Log { get; } = new List<string>();
        public bool StayRunning { get; set; }
        public string Refusal { get; set; }
        public bool Visible { set { IsVisible = value; } }
        public bool Checked { set { IsStateOn = value; } }
        public bool Modifying { set { IsModifying = value; } }
        public BlockingMode Block { set { Blocking = value; } }
        /// <summary>
        /// The given type is resolved through the command manager, and the result is stored as the
        /// precondition.
        /// </summary>
        public Type PreconditionType { set { Precondition = _manager.FindCommandPrecondition(value); } }
        /// <summary>
        /// A prefix such as "Icons.a" becomes the resources "Icons.a16.bmp" and "Icons.a24.bmp".
        /// </summary>
        public string Icons { set { SmallBitmapResource = value + "16.bmp"; LargeBitmapResource = value + "24.bmp"; } }

        /// <summary>
        /// With Refusal null, the command can run and the message is empty. Otherwise it is
        /// refused, with Refusal as the message.
        /// </summary>
        public override bool CanRun(SolidWorksAddin addin, out string errorMessage)
        {
            errorMessage = Refusal ?? "";
            return Refusal == null;
        }

        public override Command CreateCommand(CommandManager manager) { return new TestCommand(manager, this); }
    }

    public class TestCommand : Command
    {
        public TestCommand(CommandManager manager, TestCommandDefinition definition) : base(manager, definition) { }

        /// <summary>
        /// The definition is cast once up front because the log lives on the definition, not on the
        /// command.
        /// </summary>
        public override void Run()
        {
            TestCommandDefinition definition = (TestCommandDefinition)Definition;
            base.Run();
            ModelDoc2 document = RunningContext.ActiveDocument;
            // Each entry holds "run " or "executed " followed by the active document's blocking
            // state. The entry ends with the space when no document is active.
            definition.Log.Add("run " + (document == null ? "" : document.GetBlockingState().ToString()));
            // StayRunning returns before Execute and Dispose, which leaves the command running so
            // tests can observe that state.
            if (definition.StayRunning)
                return;
            Execute();
            definition.Log.Add("executed " + (document == null ? "" : document.GetBlockingState().ToString()));
            Dispose();
        }
    }

    public class TestLicense : ILicenseFramework, IDisposable
    {
        public string Refusal { get; set; }
        public bool Disposed { get; private set; }

        /// <summary>
        /// Throws with the Refusal text as the message whenever Refusal is set. Otherwise every
        /// command is granted.
        /// </summary>
        public void GrantLicense(CommandDefinition commandDefinition)
        {
            if (Refusal != null)
                throw new InvalidOperationException(Refusal);
        }

        public void Dispose() { Disposed = true; }
    }

    public class NoteDefinition : AttributeDefinition
    {
        public NoteDefinition(AttributeManager manager) : base("Note", manager) { }

        /// <summary>
        /// Four parameters are defined. Count defaults to 3 and Length to 1.5, while Text and
        /// Direction are given no default here.
        /// </summary>
        public override void DefineParameters()
        {
            AddParameter(new StringAttributeParameter("Text"));
            AddParameter(new IntegerAttributeParameter("Count", 3));
            AddParameter(new DoubleAttributeParameter("Length", 1.5));
            AddParameter(new VectorAttributeParameter("Direction"));
        }

        public override AttributeInstance CreateInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature)
        {
            return new NoteInstance(attribute, modelDocument, feature, this);
        }
    }

    public class NoteInstance : AttributeInstance
    {
        public NoteInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature, AttributeDefinition definition)
            : base(attribute, modelDocument, feature, definition) { }

        /// <summary>
        /// Each typed property routes through the base accessors by name, so these names must match
        /// the ones in DefineParameters.
        /// </summary>
        public string Text { get { return GetStringParameter("Text"); } set { SetParameter("Text", value); } }
        public int Count { get { return GetIntegerParameter("Count"); } set { SetParameter("Count", value); } }
        public double Length { get { return GetDoubleParameter("Length"); } set { SetParameter("Length", value); } }
        public double[] Direction { set { SetParameter("Direction", value); } }
        /// <summary>
        /// These expose the protected name-based accessors, so tests can read or write parameters
        /// generically.
        /// </summary>
        public AttributeParameter Parameter(string name) { return GetParameter(name); }
        public void Set(AttributeParameter parameter) { SetParameter(parameter); }
        public double ReadDouble(string name) { return GetDoubleParameter(name); }
    }

    /// <summary>Reads and closes the message boxes that an action shows (shared/NOTES.md).</summary>
    public static class MessageBoxes
    {
        public static List<string> Capture(Action action)
        {
            List<string> texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread only while messages are pumped. A modal
            // message box pumps them, so every 20 ms the tick finds the box that the action is
            // waiting on.
            using (Timer timer = new Timer { Interval = 20 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The forms are copied to a list first because Close removes a form from
                    // OpenForms while the loop is running.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Message-box forms are recognised by the private "msgbox_text" field. Any
                        // form without that field is left open.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            texts.Add((string)text.GetValue(form));
                            form.Close();
                        }
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            // Texts come back in the order the boxes were closed. The list is empty if the action
            // showed none.
            return texts;
        }
    }

    /// <summary>A stand-in host with a test add-in connected, disconnected at the end of the test.</summary>
    public abstract class ConnectedAddin : IDisposable
    {
        protected HostApplication Host { get; } = new HostApplication("24.3.0", 0x5EED);
        protected TestAddin Addin { get; private set; }
        protected List<TestCommandDefinition> Commands { get; } = new List<TestCommandDefinition>();

        /// <summary>
        /// Commands is filled only when the add-in calls CreateCommands during ConnectToSW, so it
        /// is empty before Connect.
        /// </summary>
        protected bool Connect(Action<UserInterfaceManager> userInterface, params string[] commands)
        {
            Addin = new TestAddin(manager =>
            {
                foreach (string name in commands)
                    Commands.Add(new TestCommandDefinition(manager, name.TrimEnd('*'), name.EndsWith("*")));
            }, userInterface);
            // The result of ConnectToSW is returned so that tests can assert that connecting
            // succeeded.
            return Addin.ConnectToSW(Host, 42);
        }

        protected bool Connect(params string[] commands) { return Connect(null, commands); }

        /// <summary>A toolbar holding every command of the add-in.</summary>
        protected void Toolbar(UserInterfaceManager userInterface)
        {
            UserInterfaceToolbar toolbar = userInterface.AddToolbar("Test tools", "Test toolbar", "Test");
            foreach (TestCommandDefinition command in Commands)
                toolbar.AddCommand(command);
        }

        /// <summary>The number of the callback and enable methods of the add-in's n-th command (0 based).</summary>
        protected static int Number(int command) { return command + 2; }

        /// <summary>
        /// Both calls reach the add-in by method name. Command 1 maps through Number to
        /// "CallbackCommand3" and "EnableCommand3".
        /// </summary>
        protected object Callback(int command) { return Host.CallAddin("CallbackCommand" + Number(command)); }
        protected int Enable(int command) { return (int)Host.CallAddin("EnableCommand" + Number(command)); }

        protected HostDocument Open(string fileName)
        {
            // Writes an empty file into the temp folder, overwriting any earlier one, so the host
            // has a real path to open.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), fileName);
            System.IO.File.WriteAllText(path, "");
            int errors = 0, warnings = 0;
            // The document type is whatever Utility.Documents.GetDocumentType reports for the
            // path. The error and warning counts are ignored.
            HostDocument document = (HostDocument)Host.OpenDoc6(path, (int)Utility.Documents.GetDocumentType(path), 0, "", ref errors, ref warnings);
            Host.Idle();
            return document;
        }

        public virtual void Dispose()
        {
            // Disconnects only when an add-in exists and has a command manager, so a test that
            // never connected ends quietly.
            if (Addin != null && Addin.CommandManager != null)
                Addin.DisconnectFromSW();
        }
    }
}
