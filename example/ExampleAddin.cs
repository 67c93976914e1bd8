/*
 * Builds a sample add-in on the framework's SolidWorksAddin base. Its hook overrides log connect
 * and disconnect, register one attribute definition, create two command definitions and place the
 * commands on a toolbar, a part menu and a part command tab. Each command definition produces its
 * command object through CreateCommand. Each command's Run calls base.Run first and Dispose last,
 * with Execute and its use of RunningContext.ActiveDocument in between. The Stamp command gets the
 * Note attribute definition back from the add-in's AttributeManager by its type and sets the Text
 * parameter on the instance it attaches.
 */
using System;
using Melradex.Software.Shared.Cad.Addin.SolidWorks;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Attribute = SolidWorks.Interop.sldworks.Attribute;
using CommandManager = Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework.CommandManager;

namespace Melradex.Example
{
    /// <summary>
    /// An add-in as an author writes one: an attribute definition, two commands, and a toolbar, a
    /// menu and a command tab holding them.
    /// </summary>
    [Addin(Title = "Example", Description = "An example add-in of the framework")]
    public class ExampleAddin : SolidWorksAddin
    {
        /// <summary>
        /// Set by CreateCommands and read by DefineUserInterface, which hands them to the toolbar,
        /// the menu and the tab box; they stay null until CreateCommands has run.
        /// </summary>
        public DescribeCommandDefinition Describe { get; private set; }
        public StampCommandDefinition Stamp { get; private set; }

        protected override void InitAddin()
        {
            Console.WriteLine("InitAddin: connected to " + SolidWorksVersion.Version);
        }

        protected override void ExitAddin()
        {
            Console.WriteLine("ExitAddin");
        }

        /// <summary>
        /// The definition object is not stored here; StampCommand fetches it again with
        /// AttributeManager.GetDefinition(typeof(NoteDefinition)), so this class's type is what
        /// that lookup uses.
        /// </summary>
        protected override void CreateAttributeDefinitions(AttributeManager attributeManager)
        {
            new NoteDefinition(attributeManager);
        }

        protected override void CreateCommands(CommandManager commandManager)
        {
            Describe = new DescribeCommandDefinition(commandManager);
            Stamp = new StampCommandDefinition(commandManager);
        }

        /// <summary>
        /// Reads Describe and Stamp, so CreateCommands must already have set them, or null is
        /// passed to every AddCommand and AddCommandItem call.
        /// </summary>
        protected override void DefineUserInterface(UserInterfaceManager userInterfaceManager)
        {
            UserInterfaceToolbar toolbar = userInterfaceManager.AddToolbar("Example", "Example commands", "Example");
            // The third argument is the assembly that defines this add-in's runtime type, given
            // together with the two bitmap names.
            toolbar.SetResourceBitmaps("Icons.example16.bmp", "Icons.example24.bmp", GetType().Assembly);
            toolbar.AddCommand(Describe);
            toolbar.AddCommand(Stamp);

            UserInterfaceMenu menu = userInterfaceManager.AddDefaultPartMenu("&Example", "Example commands", "Example");
            menu.AddCommand(Describe);
            menu.AddCommand(Stamp);

            // The tab is made for part documents only (swDocPART), in line with the part menu
            // above and Describe's active-part precondition.
            UserInterfaceTabBox box = userInterfaceManager.AddTab("Example", "Example", swDocumentTypes_e.swDocPART).AddTabBox();
            box.AddCommandItem(toolbar, Describe, swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow);
            box.AddCommandItem(toolbar, Stamp, swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow);
        }
    }

    /// <summary>Describes the active part; it is not licence protected and needs an active part.</summary>
    public class DescribeCommandDefinition : CommandDefinition
    {
        public DescribeCommandDefinition(CommandManager manager) : base("Describe", manager)
        {
            Description = "Describes the active part";
            SmallBitmapResource = "Icons.describe16.bmp";
            LargeBitmapResource = "Icons.describe24.bmp";
            // Both flags are set explicitly here, while Stamp leaves them at the base class's
            // values.
            IsLicenseProtected = false;
            IsModifying = false;
            // The precondition is not created here but fetched from the manager by its type; Stamp
            // fetches ActiveDocumentPreCondition in the same way.
            Precondition = manager.FindCommandPrecondition(typeof(ActivePartPreCondition));
        }

        public override Command CreateCommand(CommandManager manager)
        {
            return new DescribeCommand(manager, this);
        }
    }

    public class DescribeCommand : Command
    {
        public DescribeCommand(CommandManager manager, CommandDefinition definition) : base(manager, definition) { }

        /// <summary>
        /// The document is read before Execute, and its blocking state is printed on each side of
        /// Execute, so the console shows the state before and after that call.
        /// </summary>
        public override void Run()
        {
            base.Run();
            ModelDoc2 part = RunningContext.ActiveDocument;
            Console.WriteLine("  Describe runs on '{0}', blocking state {1}", part.GetTitle(), (swBlockingStates_e)part.GetBlockingState());
            Execute();
            Console.WriteLine("  Describe executed, blocking state {0}", (swBlockingStates_e)part.GetBlockingState());
            // Dispose comes last, after every use of part and RunningContext.
            Dispose();
        }
    }

    /// <summary>Attaches a note to the active document; licence protected, as the framework's default is.</summary>
    public class StampCommandDefinition : CommandDefinition
    {
        public StampCommandDefinition(CommandManager manager) : base("Stamp", manager)
        {
            Description = "Attaches a note to the active document";
            SmallBitmapResource = "Icons.stamp16.bmp";
            LargeBitmapResource = "Icons.stamp24.bmp";
            Precondition = manager.FindCommandPrecondition(typeof(ActiveDocumentPreCondition));
        }

        public override Command CreateCommand(CommandManager manager)
        {
            return new StampCommand(manager, this);
        }
    }

    public class StampCommand : Command
    {
        public StampCommand(CommandManager manager, CommandDefinition definition) : base(manager, definition) { }

        /// <summary>
        /// Unlike Describe, Execute runs before the active document is read and the note is
        /// attached.
        /// </summary>
        public override void Run()
        {
            base.Run();
            Execute();
            AttributeDefinition notes = CommandManager.Addin.AttributeManager.GetDefinition(typeof(NoteDefinition));
            // The cast expects AttachToDocument to return an instance made by
            // NoteDefinition.CreateInstance; any other AttributeInstance type would throw
            // InvalidCastException here.
            NoteInstance note = (NoteInstance)notes.AttachToDocument(RunningContext.ActiveDocument);
            // Goes through NoteInstance.Text, which writes the "Text" parameter declared in
            // NoteDefinition.DefineParameters.
            note.Text = "Stamped";
            Dispose();
        }
    }

    public class NoteDefinition : AttributeDefinition
    {
        public NoteDefinition(AttributeManager manager) : base("Note", manager) { }

        /// <summary>
        /// These names are the keys that NoteInstance's Text and Revision properties read and
        /// write, so renaming one side alone breaks the lookup.
        /// </summary>
        public override void DefineParameters()
        {
            AddParameter(new StringAttributeParameter("Text"));
            AddParameter(new IntegerAttributeParameter("Revision", 1));
        }

        /// <summary>
        /// Every instance this definition makes is a NoteInstance, which StampCommand's cast
        /// depends on.
        /// </summary>
        public override AttributeInstance CreateInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature)
        {
            return new NoteInstance(attribute, modelDocument, feature, this);
        }
    }

    public class NoteInstance : AttributeInstance
    {
        public NoteInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature, AttributeDefinition definition)
            : base(attribute, modelDocument, feature, definition) { }

        public string Text
        {
            get { return GetStringParameter("Text"); }
            set { SetParameter("Text", value); }
        }

        /// <summary>
        /// Reads through GetIntegerParameter to match the IntegerAttributeParameter that declares
        /// Revision, just as the Text getter pairs GetStringParameter with the
        /// StringAttributeParameter.
        /// </summary>
        public int Revision
        {
            get { return GetIntegerParameter("Revision"); }
            set { SetParameter("Revision", value); }
        }
    }
}
