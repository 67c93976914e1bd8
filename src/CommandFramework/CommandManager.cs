using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
    /// <summary>
    /// Base command class.  Must be overridden in your command class to define your addin's specific functionality.
    /// </summary>    
    public abstract class Command : IDisposable
    {
        /// <summary>
        /// The commands command manager.
        /// </summary>
        public CommandManager CommandManager { get; private set; }        

        /// <summary>
        /// The command definition data.
        /// </summary>
        public CommandDefinition Definition { get; private set; }

        /// <summary>
        /// Data describing the context in which the command is running, i.e. active document.
        /// </summary>
        public CommandRunningContext RunningContext { get; private set; }

        /// <summary>
        /// Create a command belonging to the specified command manager.
        /// </summary>
        /// <param name="commandManager"></param> The command manager.
        /// <param name="commandDefinition"></param> The command definition data.
        public Command(CommandManager commandManager, CommandDefinition commandDefinition)
        {
            CommandManager = commandManager;
            Definition = commandDefinition;
            // The context is captured when the command is built. It records the active and edit
            // documents at that moment and is not refreshed afterwards.
            RunningContext = new CommandRunningContext(commandManager.Addin);
        }

        /// <summary>
        /// Report a exception in the command's context.
        /// </summary>
        /// <param name="e"></param> The exception.
        protected void ReportException(Exception e)
        {
            CommandManager.Addin.ReportException(e);
        }

        /// <summary>
        /// Display a error message box in the command's context.
        /// </summary>
        /// <param name="message"></param> The message.
        protected void ErrorMessageBox(string message)
        {
            CommandManager.Addin.ErrorMessageBox(message);
        }

        /// <summary>
        /// Display a warning message box in the command's context.
        /// </summary>
        /// <param name="message"></param> The message.
        protected void WarningMessageBox(string message)
        {
            CommandManager.Addin.WarningMessageBox(message);
        }

        /// <summary>
        /// Display a information message box in the command's context.
        /// </summary>
        /// <param name="message"></param> The message.
        protected void InfoMessageBox(string message)
        {
            CommandManager.Addin.InfoMessageBox(message);
        }

        /// <summary>
        /// Open the help documentation associated with this command.
        /// </summary>
        protected void OpenHelp()
        {
            CommandManager.Addin.OpenOnlineHelp(Definition.HelpKey);
        }

        /// <summary>
        /// Call by the framework when the command is run.
        /// </summary>
        public virtual void Run()
        {            
            // Tells the manager this command is now running. Dispose calls CommandEndRunning, so a
            // subclass that overrides Run should still call this base method to keep the two calls
            // paired.
            CommandManager.CommandBeginRunning(this);
        }

        /// <summary>
        /// Call by the framework when the command execution is invoked by the user. Perform the command's functionality in this method.
        /// </summary>
        public virtual void Execute()
        {
            // Subclasses that override Execute should call the base so the manager sees the
            // execute step.
            CommandManager.CommandBeginExecuting(this);
        }
       
        /// <summary>
        /// Perform any clean-up action required.
        /// </summary>
        public virtual void Dispose()
        {
            // Order matters here: the manager is told the command ended while CommandManager is
            // still set, and only then are the references cleared. Calling Dispose a second time
            // would fail, because CommandManager and RunningContext are null by then.
            CommandManager.CommandEndRunning(this);
            RunningContext.Dispose();
            RunningContext = null;
            Definition = null;
            CommandManager = null;            
        }
    }

    /// <summary>
    /// Data concerning the running context of a command.
    /// </summary>
    public class CommandRunningContext : IDisposable
    {
        /// <summary>
        /// The calling addin.
        /// </summary>
        public SolidWorksAddin Addin { get; private set; }

        /// <summary>
        /// The running SolidWorks instance. 
        /// </summary>
        public SldWorks SolidWorks { get { return Addin.SolidWorks; } }
        
        /// <summary>
        /// The active Document.
        /// </summary>
        public ModelDoc2 ActiveDocument { get; private set; }

        /// <summary>
        /// The type of the active document.
        /// </summary>
        public swDocumentTypes_e ActiveDocumentType { get; private set; }
        
        /// <summary>
        /// The document/model being edit in context.
        /// </summary>
        public ModelDoc2 EditDocument { get; private set; }

        /// <summary>
        /// The type of the edit document/model.
        /// </summary>
        public swDocumentTypes_e EditDocumentType { get; private set; }

        /// <summary>
        /// Is an active document available.
        /// </summary>
        public bool HasActiveDocument { get { return ActiveDocument != null; } }

        /// <summary>
        /// Are they currently editing in context?
        /// </summary>
        public bool IsEditInContext
        {
            get
            {
                if (EditDocument != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Are they currently editing a part?
        /// </summary>
        public bool IsPartEditing
        {
            get
            {
                if (EditDocument != null)
                {
                    return EditDocumentType == swDocumentTypes_e.swDocPART;
                }
                // When nothing is being edited in context, the answer comes from the top-level
                // active document.
                return ActiveDocumentType == swDocumentTypes_e.swDocPART;
            }
        }

        /// <summary>
        /// Are we currently editing a assembly?
        /// </summary>
        public bool IsAssemblyEditing
        {
            get
            {
                if (EditDocument != null)
                {
                    return EditDocumentType == swDocumentTypes_e.swDocASSEMBLY;
                }
                return ActiveDocumentType == swDocumentTypes_e.swDocASSEMBLY; 
            }
        }
        
        /// <summary>
        /// Construct a command running context relative to the passed solidworks add'in.
        /// </summary>
        /// <param name="addin"></param> The calling addin.
        internal CommandRunningContext(SolidWorksAddin addin)
        {
            Addin = addin;
            
            // Determine the active  document and its type
            ActiveDocumentType = swDocumentTypes_e.swDocNONE;
            // A plain "as" cast leaves ActiveDocument null when no document is open or the active
            // object is not a ModelDoc2. In that case both types stay swDocNONE.
            ActiveDocument = addin.SolidWorks.ActiveDoc as ModelDoc2;
            EditDocument = null;
            EditDocumentType = swDocumentTypes_e.swDocNONE;
            if (ActiveDocument != null) 
            {
                ActiveDocumentType = (swDocumentTypes_e)ActiveDocument.GetType();
                // An edit target is looked for only in an assembly that is not editing itself.
                // Every other case leaves EditDocument null.
                if (!ActiveDocument.IsEditingSelf() && ActiveDocumentType == swDocumentTypes_e.swDocASSEMBLY)
                {                    
                    AssemblyDoc asm = (AssemblyDoc)ActiveDocument;
                    ModelDoc2 edit = asm.GetEditTarget() as ModelDoc2;
                    // If the edit target is the assembly itself, it is ignored. This keeps
                    // IsEditInContext true only while a separate component is being edited.
                    if (edit != null && !edit.Equals(ActiveDocument))
                    {
                        EditDocument = edit;
                        EditDocumentType = (swDocumentTypes_e)EditDocument.GetType();
                    } 
                }
            }
        }

        /// <summary>
        /// Release any unmanaged resources held for this context.
        /// </summary>
        public void Dispose()
        {

            // This only drops the references; it does not release the COM objects.
            if (ActiveDocument != null) ActiveDocument = null;
            if (EditDocument != null) EditDocument = null;
        }

    }

    /// <summary>
    /// Base class that serves as a conaier for command UI elements. Do NOT directly inherit this class. Always use one of its sub-classes.
    /// </summary>
    public abstract class UserInterfaceCommandGroup : IEnumerable<CommandDefinition>, IDisposable
    {
        /// <summary>
        /// The list of commands in this command group.
        /// </summary>
        protected List<CommandDefinition> _commands;

        /// <summary>
        /// Display text for this group, typically the root menu or toolbar label.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// Longer description for this group, displayed with the menu containing this group.
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// Shortend description of group used as a default in many user interface elements.
        /// </summary>
        public string ShortDescription { get; protected set; }

        /// <summary>
        /// Default bitmap resource for this command group.
        /// </summary>
        public string SmallBitmapResource { get; private set; }

        /// <summary>
        /// Default bitmap resource for this command group.
        /// </summary>
        public string LargeBitmapResource { get; private set; }

        /// <summary>
        /// The assembly containing the bitmap resources.
        /// </summary>
        public Assembly ResourceAssembly { get; private set; }

        /// <summary>
        /// Document type in which this command group will be visible.
        /// </summary>
        public swDocTemplateTypes_e ShowInDocumentType { get; set; }
        
        /// <summary>
        /// The id of this command group.
        /// </summary>
        internal int Id { get; private set; }

        /// <summary>
        /// SolidWorks command group object, only created after the addin is connected to SolidWorks.
        /// </summary>
        protected global::SolidWorks.Interop.sldworks.CommandGroup SolidWorksCommandGroup { get; set; }

        /// <summary>
        /// Does this command group have any commands.        
        /// </summary>
        internal bool HasCommands { get { return _commands.Count > 0; } }

        /// <summary>
        /// Has this command group been created and activated on SolidWorks.        
        /// </summary>
        internal bool IsCreated { get { return SolidWorksCommandGroup != null; } }

        /// <summary>
        /// Create a command group given an id and default menu and description strings.
        /// </summary>
        /// <param name="id"></param> The id of the group.
        /// <param name="title"></param> The small menu or toolbar title of this group.
        /// <param name="description"></param> A longer description of the group.
        /// <param name="shortDescription"></param> A shorter description of the group.
        /// <param name="showInDocumentType"></param> The document(s) in which to show this command group.
        internal UserInterfaceCommandGroup(int id, string title, string description, string shortDescription, swDocTemplateTypes_e showInDocumentType)
        {
            Id = id;
            Title = title;
            Description = description;
            ShortDescription = shortDescription;
            ShowInDocumentType = showInDocumentType;
            _commands = new List<CommandDefinition>();
        }

        /// <summary>
        /// Set the resource bitmaps.
        /// </summary>
        /// <param name="smallResource"></param> The small toolbar resource.
        /// <param name="largeResource"></param> The large toolbar resource.
        /// <param name="assembly"></param> The assembly conatining the resources.
        public void SetResourceBitmaps(string smallResource, string largeResource, Assembly assembly)
        {
            SmallBitmapResource = smallResource;
            LargeBitmapResource = largeResource;
            ResourceAssembly = assembly;
        }

        /// <summary>
        /// Add a command object to this button group.
        /// </summary>
        /// <param name="command"></param> The command.
        public void AddCommand(CommandDefinition command)
        {
            if (command != null)
            {
                _commands.Add(command);
            }
        }

        /// <summary>
        /// Get the id of the Command within the command group used by SolidWorks.
        /// </summary>
        /// <param name="command"></param> The command definition.
        /// <returns></returns>The SolidWorks command id, or -1 if the command has not been added to the command group.
        internal int GetSolidWorksIdOfCommand(CommandDefinition command)
        {
            if (!IsCreated)
            {
                // Command IDs exist only once SolidWorks has built the group, so this call has to
                // come after Create.
                throw new ApplicationException("Command group must be actived before the id can be obtained");
            }
            // Uses Equals, so the first matching definition wins. A definition added twice always
            // resolves to its first position.
            int indx = _commands.FindIndex(command.Equals);
            if (indx >= 0)
            {
                // The list index lines up with the SolidWorks item index only because Create adds
                // one item per list entry, in list order, separators included.
                return SolidWorksCommandGroup.get_CommandID(indx);
            }
            return -1;
        }

        /// <summary>
        /// Create and activate the command group on SolidWorks. This will make the group visible to the user.
        /// </summary>
        /// <param name="userInterfaceManager"></param> The user interface manager to which this command group belongs.
        /// <param name="commandItemType"></param> The type of command item for display of commands in menus and toolbars etc.
        public virtual void Create(UserInterfaceManager userInterfaceManager, swCommandItemType_e commandItemType)
        {
            if (IsCreated)
            {
                throw new ApplicationException("Comamnd group already created");
            }
            // Calling Create a second time throws instead of building a duplicate group. The -1
            // passes no known-document flag.
            SolidWorksCommandGroup = userInterfaceManager.SolidWorksCommandManager.CreateCommandGroup(Id, Title, ShortDescription, Description, -1);
            SolidWorksCommandGroup.ShowInDocumentType = (int)ShowInDocumentType;            

            BitmapFile smallResourceBitmapFile = new BitmapFile(userInterfaceManager.BitmapManager, SmallBitmapResource, ResourceAssembly);
            BitmapFile largeResourceBitmapFile = new BitmapFile(userInterfaceManager.BitmapManager, LargeBitmapResource, ResourceAssembly);

            BitmapBarFile smallBmpBar = new BitmapBarFile(userInterfaceManager.BitmapManager);
            BitmapBarFile largeBmpBar = new BitmapBarFile(userInterfaceManager.BitmapManager);

            foreach (CommandDefinition command in _commands)
            {
                // The SolidWorks user ID is the group Id plus the command Id. For example, group
                // 100 with command 3 gives 103, so command IDs must not collide between groups.
                int id = Id + command.Id;
                string callback = userInterfaceManager.CommandManager.CallbackMethodName(command);
                string enable = userInterfaceManager.CommandManager.EnableMethodName(command);

                if (command.GetType() == typeof(SeparatorCommandDefinition))
                {
                    // Separators still take up an index in the group, which keeps
                    // GetSolidWorksIdOfCommand aligned with the list.
                    SolidWorksCommandGroup.AddSpacer2(-1, (int)commandItemType);
                }
                else
                {
                    int pos = -1;
                    // An icon is added only when both the small and the large resource are set.
                    // Appending to both bars together keeps their indices equal; otherwise pos
                    // stays -1, meaning no image.
                    if (command.SmallBitmapResource != "" && command.LargeBitmapResource != "")
                    {
                        pos = smallBmpBar.Append(command.SmallBitmapResource, command.GetType().Assembly);
                        largeBmpBar.Append(command.LargeBitmapResource, command.GetType().Assembly);

                    }
                    switch (commandItemType)
                    {
                        case swCommandItemType_e.swMenuItem:
                            // Menus show MenuName, while toolbars further down show DisplayName.
                            SolidWorksCommandGroup.AddCommandItem2(command.MenuName, -1, command.Description, command.ShortDescription, pos, callback, enable, id, (int)commandItemType);
                            break;

                        case swCommandItemType_e.swToolbarItem:
                            SolidWorksCommandGroup.AddCommandItem2(command.DisplayName, -1, command.Description, command.ShortDescription, pos, callback, enable, id, (int)commandItemType);
                            break;

                        default:
                            // Only menu and toolbar item types are handled; any other type throws
                            // partway through building the group.
                            throw new ApplicationException("Unknown command item type");
                    }
                }

            }

            // Icon files are assigned after every command has been appended, so the bar files
            // include all images.
            SolidWorksCommandGroup.SmallMainIcon = smallResourceBitmapFile.FileName;
            SolidWorksCommandGroup.LargeMainIcon = largeResourceBitmapFile.FileName;
            SolidWorksCommandGroup.SmallIconList = smallBmpBar.FileName;
            SolidWorksCommandGroup.LargeIconList = largeBmpBar.FileName;

        }

        /// <summary>
        /// Activate this command group on SolidWorks, making the commands user visible.
        /// </summary>
        protected void Activate()
        {
            if (!IsCreated)
            {
                throw new ApplicationException("Comamnd group not yet created");
            }
            // If activation fails, the COM object is released and the reference set back to null,
            // so IsCreated reads false and Create can be called again.
            if (!SolidWorksCommandGroup.Activate())
            {
                if (Marshal.IsComObject(SolidWorksCommandGroup)) Marshal.ReleaseComObject(SolidWorksCommandGroup);
                SolidWorksCommandGroup = null;
                throw new ApplicationException("Failed to activate Command group");
            }
        }

        /// <summary>
        /// IEnumerable interface implementation. Enumerate the commands in this group.        
        /// </summary>
        /// <returns></returns>
        public IEnumerator<CommandDefinition> GetEnumerator()
        {
            return this._commands.GetEnumerator();            
        }

        /// <summary>
        /// IEnumerable interface implementation. Enumerate the commands in this group.
        /// </summary>
        /// <returns></returns>
        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this._commands.GetEnumerator();
        }


        /// <summary>
        /// Release any unmanaged resources held by this command group.
        /// </summary>
        public void Dispose()
        {
            if (SolidWorksCommandGroup != null)
            {
                // The reference is cleared after release, so IsCreated reads false after Dispose.
                if (Marshal.IsComObject(SolidWorksCommandGroup)) Marshal.ReleaseComObject(SolidWorksCommandGroup);
                SolidWorksCommandGroup = null;
            }
            
        }
    }

    /// <summary>
    /// Class representing a command group's toolbar UI. Create one as an attribute of your main addin and add commands using AddCommand().
    /// </summary>
    public class UserInterfaceToolbar : UserInterfaceCommandGroup
    {
       
        /// <summary>
        /// Default docking state for this toolbar when it is user visible.
        /// </summary>
        public swToolbarDockStatePosition_e DockingState {get; set; }

        /// <summary>
        /// The SolidWorks toolbar user interface id. Only signifiant if configured.
        /// </summary>
        internal int GetToolbarId { 
            get 
            {
                if (!IsCreated)
                {
                    throw new ApplicationException("Toolbar must be actived before the id can be obtained");
                }
                // Only meaningful after Create, and only when the toolbar had commands; an empty
                // toolbar is never created, so this throws.
                return SolidWorksCommandGroup.ToolbarId;
            } 
        }

        /// <summary>
        /// Create a toolbar with the given id, user id title string.
        /// </summary>
        /// <param name="id"></param> The user interface id for this toolbar.
        /// <param name="title"></param> The user interface short name for display on toolbar switching menus
        /// <param name="description"></param> The user interface description for this toolbar        
        /// <param name="shortDescription"></param> The user interface short description for display in SolidWorks command manager dialog
        /// <param name="showInDocumentType"></param> The document(s) in which to show this command group.
        public UserInterfaceToolbar(int id, string title, string description, string shortDescription, swDocTemplateTypes_e showInDocumentType) : 
            base(id, title, description, shortDescription, showInDocumentType)
        {
            DockingState = swToolbarDockStatePosition_e.swToolbarDockLast;
        }


        /// <summary>
        /// Create, configure and activate the toolbar in SolidWorks.                
        /// </summary>
        /// <param name="userInterfaceManager"></param> The user interface manager responsible for this command group.
        public void Create(UserInterfaceManager userInterfaceManager)
        {
            // A group with no commands is skipped without error and stays uncreated.
            if (HasCommands)
            {
                base.Create(userInterfaceManager, swCommandItemType_e.swToolbarItem);
                SolidWorksCommandGroup.HasMenu = false;
                SolidWorksCommandGroup.HasToolbar = true;
                // The docking state is set after activation. Activate throws on failure, so a
                // failed toolbar never gets a docking state.
                Activate();
                SolidWorksCommandGroup.DockingState = (int)DockingState;
            }
        }
    }

    /// <summary>
    /// Class to represent a menu. Do not use this class directly, rather use a PartMenu, ContextMenu etc or a subclass of this class.
    /// IMPORTANT: Most Microsoft tutoials state that custom menu should exist under the 'Tools' menu. We is misinformation as SolidWorks
    /// v6 onwards only allows these on the main menu unless called from a 'CommandGroupType_e::Menu' call on a context sensitive menu, so don't do it.
    /// </summary>
    public class UserInterfaceMenu : UserInterfaceCommandGroup
    {
        /// <summary>
        /// Position of the menu in the main menu.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Create a UserInterfaceMenu command group, see the description for UserInterfaceCommandGroup.
        /// </summary>
        /// <param name="id"></param> The user interface id for this command group.
        /// <param name="title"></param> The user interface short name for display on toolbar switching menus
        /// <param name="description"></param> The user interface description for this toolbar        
        /// <param name="shortDescription"></param> The user interface short description for display in SolidWorks command manager dialog
        /// <param name="showInDocumentType"></param> The document(s) in which to show this command group.
        /// <param name="position"></param> The position in the main menu at which to add the command group.
        internal UserInterfaceMenu(int id, string title, string description, string shortDescription, swDocTemplateTypes_e showInDocumentType, int position) :
            base(id, title, description, shortDescription, showInDocumentType)
        {
            Position = position;
        }
        
                /// <summary>
        /// Create and activate the menu in SolidWorks.                
        /// </summary>
        /// <param name="userInterfaceManager"></param> The user interface manager responsible for this command group.
        public virtual void Create(UserInterfaceManager userInterfaceManager)
        {
            if (HasCommands)
            {
                base.Create(userInterfaceManager, swCommandItemType_e.swMenuItem);
                SolidWorksCommandGroup.HasMenu = true;
                SolidWorksCommandGroup.HasToolbar = false;
                // The menu position is set before Activate so it applies when the menu first
                // appears.
                SolidWorksCommandGroup.set_MenuPosition((int)ShowInDocumentType, Position);
                Activate();
            }
        }
        
    }

    /// <summary>
    /// Class to represent a context menu.
    /// </summary>
    public class UserInterfaceContextMenu : UserInterfaceMenu
    {        
        /// <summary>
        /// The selection type on which to invoke this menu
        /// </summary>
        public swSelectType_e Selection { get; set; }

        /// <summary>
        /// Optional custom names for the selection type.
        /// </summary>
        public string CustomNames { get; set; }

        /// <summary>
        /// Create a context menu associated with a selection type in the given document types.
        /// </summary>
        /// <param name="id"></param> The id for the context menu.
        /// <param name="title"></param> The small menu or toolbar title of this group.
        /// <param name="description"></param> A longer description of the group.
        /// <param name="shortDescription"></param> A shorter description of the group.
        /// <param name="showInDocumentType"></param> The document(s) types in which to invoke this context menu.
        /// <param name="selection"></param> The type of selection on which to invoke this context menu.
        /// <param name="customNames"></param> An optional list of names that may be applied to the selection context.
        internal UserInterfaceContextMenu(int id, string title, string description, string shortDescription, swDocTemplateTypes_e showInDocumentType, swSelectType_e selection, 
            string customNames) : base(id, title, description, shortDescription, showInDocumentType, -1)
        {
            Selection = selection;
            CustomNames = customNames;
        }

        /// <summary>
        /// Create and activate the context menu on SolidWorks.        
        /// </summary>
        /// <param name="userInterfaceManager"></param> The user interface manager to hold the context menu.
        public override void Create(UserInterfaceManager userInterfaceManager)
        {
            if (this.IsCreated)
            {
                throw new ApplicationException("Comamnd group already created");
            }
            // Context menus use AddContextMenu rather than CreateCommandGroup, and, unlike the
            // other groups, are created even when they have no commands.
            SolidWorksCommandGroup = userInterfaceManager.SolidWorksCommandManager.AddContextMenu(Id, Title);
            SolidWorksCommandGroup.ShowInDocumentType = (int)ShowInDocumentType;
            SolidWorksCommandGroup.HasMenu = false;
            SolidWorksCommandGroup.HasToolbar = false;
            // SelectType decides which selections show this menu. CustomNames narrows it further
            // when it is set.
            SolidWorksCommandGroup.SelectType = (int)Selection;
            SolidWorksCommandGroup.CustomNames = CustomNames;

            BitmapFile smallResourceBitmapFile = new BitmapFile(userInterfaceManager.BitmapManager, SmallBitmapResource, ResourceAssembly);
            BitmapFile largeResourceBitmapFile = new BitmapFile(userInterfaceManager.BitmapManager, LargeBitmapResource, ResourceAssembly);

            BitmapBarFile smallBmpBar = new BitmapBarFile(userInterfaceManager.BitmapManager);
            BitmapBarFile largeBmpBar = new BitmapBarFile(userInterfaceManager.BitmapManager);

            foreach (CommandDefinition command in _commands)
            {
                // The ID rule is the same as in the base Create: group Id plus command Id.
                int id = Id + command.Id;
                string callback = userInterfaceManager.CommandManager.CallbackMethodName(command);
                string enable = userInterfaceManager.CommandManager.EnableMethodName(command);

                if (command.GetType() == typeof(SeparatorCommandDefinition))
                {
                    SolidWorksCommandGroup.AddSpacer2(-1, (int)swCommandItemType_e.swMenuItem);
                }
                else
                {
                    int pos = -1;
                    if (command.SmallBitmapResource != "" && command.LargeBitmapResource != "")
                    {
                        pos = smallBmpBar.Append(command.SmallBitmapResource, command.GetType().Assembly);
                        largeBmpBar.Append(command.LargeBitmapResource, command.GetType().Assembly);

                    }
                    // Context items always use the menu item type and DisplayName, whatever the
                    // caller might pass.
                    SolidWorksCommandGroup.AddCommandItem2(command.DisplayName, -1, command.Description, command.ShortDescription, pos, callback, enable, id, (int)swCommandItemType_e.swMenuItem);
                }

            }

            SolidWorksCommandGroup.SmallMainIcon = smallResourceBitmapFile.FileName;
            SolidWorksCommandGroup.LargeMainIcon = largeResourceBitmapFile.FileName;
            SolidWorksCommandGroup.SmallIconList = smallBmpBar.FileName;
            SolidWorksCommandGroup.LargeIconList = largeBmpBar.FileName;

            //Activate
            if (!SolidWorksCommandGroup.Activate())
            {
                if (Marshal.IsComObject(SolidWorksCommandGroup)) Marshal.ReleaseComObject(SolidWorksCommandGroup);
                SolidWorksCommandGroup = null;
                throw new ApplicationException("Failed to activate context Command group");
            }
        }

        
    }

    /// <summary>
    /// Class to represent an addin menu item. Create item in the addin setup method.
    /// </summary>
    public class UserInterfaceMenuItem
    {
        /// <summary>
        /// The command definition associated with this menu item.
        /// </summary>
        public CommandDefinition Command { get; private set; }

        /// <summary>
        /// The document type in which this menu item should be visible.
        /// </summary>
        public swDocumentTypes_e DocumentType { get; private set; }
        
        /// <summary>
        /// The menu path, parent to this menu item.
        /// </summary>
        public string MenuPath { get; private set; }

        /// <summary>
        /// The position of this menu item.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Create a menu item for a command. This is normally called by the user interface manager.
        /// </summary>
        /// <param name="command"></param> The command.
        /// <param name="docType"></param> The document type in which the menu item should be available.
        /// <param name="menuPath"></param> The full path of the parent menu in which this item resides.
        /// <param name="position"></param> The menu position.
        internal UserInterfaceMenuItem(CommandDefinition command, swDocumentTypes_e docType, string menuPath, int position)
        {
            Command = command;
            DocumentType = docType;
            MenuPath = menuPath;
            Position = position;            
        }

        /// <summary>
        /// Create the user interface menu item in SolidWorks. Called by the user interface manager.
        /// </summary>
        /// <param name="userInterfaceManager"></param> The user interface manager.
        public void Create(UserInterfaceManager userInterfaceManager)
        {

            CommandManager cmdMgr = userInterfaceManager.CommandManager;
            string item = "";
            if (Command.GetType() != typeof(SeparatorCommandDefinition))
            {
                // A separator gets an empty item name under MenuPath.
                item = userInterfaceManager.BuildMenuItemPath(MenuPath, Command.MenuName);
            }
            else
            {
                item = userInterfaceManager.BuildMenuItemPath(MenuPath, "");
            }
            
            // The icon comes from the assembly that defines the command type, not from the group's
            // ResourceAssembly.
            BitmapFile smallResourceFile = new BitmapFile(userInterfaceManager.BitmapManager, Command.SmallBitmapResource, Command.GetType().Assembly);
            
            // Items are registered through the add-in cookie, so SolidWorks links the callbacks to
            // this add-in.
            cmdMgr.Addin.SolidWorks.AddMenuItem4((int)DocumentType, cmdMgr.Addin.AddInCookie, item, Position, cmdMgr.CallbackMethodName(Command), cmdMgr.EnableMethodName(Command), Command.Description, smallResourceFile.FileName);
        }
    }

    /// <summary>
    /// Class to represent a context menu item. This is a menu item that appears in the current menus when invoked on a selection. 
    /// Rather than specifying a custom context menu this allows for a single menu item to added to a nothr context menu based on selection/object type.
    /// </summary>
    public class UserInterfaceContextMenuItem
    {
        public UserInterfaceContextMenuItem()
        {


        }

       
    }

    /// <summary>
    /// Class to represent a custom user interface tab on the Solidworks command manager.
    /// </summary>
    public class UserInterfaceTab : IDisposable
    {
        /// <summary>
        /// The list of tab boxes for this tab.
        /// </summary>
        public List<UserInterfaceTabBox> _tabBoxes;
        
        /// <summary>
        /// The unqiue name of this tab as used by the command manager.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The display name of the tab.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// The document type in which this tab should be represented.
        /// </summary>
        public swDocumentTypes_e ShowInDocumentType { get; private set; }

        /// <summary>
        /// Is the tab created
        /// </summary>
        public bool IsCreated { get; private set; }

        /// <summary>
        /// Create an empty tab, pending items to be added in AddEntry
        /// </summary>        
        /// <param name="name"></param> The name of the tab.
        /// <param name="displayName"></param> The display name.
        /// <param name="showInDocumentType"></param> The document type in which the tab should be shown.
        public UserInterfaceTab(string name, string displayName, swDocumentTypes_e showInDocumentType)
        {
            Name = name;
            DisplayName = displayName;
            ShowInDocumentType = showInDocumentType;
            IsCreated = false;
            _tabBoxes = new List<UserInterfaceTabBox>();
        }

        /// <summary>
        /// Add a tab box.
        /// </summary>
        /// <returns></returns> The tab box added.
        public UserInterfaceTabBox AddTabBox()
        {
            UserInterfaceTabBox tabBox = new UserInterfaceTabBox();
            _tabBoxes.Add(tabBox);
            return tabBox;            
        }

        /// <summary>
        /// Create the tab on Solidworks.
        /// </summary>
        /// <param name="userInterfaceManager"></param>The user interface manager.
        internal void Create(UserInterfaceManager userInterfaceManager)
        {
            if (IsCreated)
            {
                throw new ApplicationException(String.Format("Tab '{0}' already created", Name));
            }
            //Get a handle on a SolidWorks tab. We may already exist as as a many-toolbar addin may instruct us to create
            //before other toolbars have managed to create it, so first check if it already exists, if not create it .
            
            CommandTab tab = null;
            CommandTabBox box = null;
            
            try
            {
                // A tab with this name may already exist for the same document type. It is reused
                // rather than added twice.
                tab = userInterfaceManager.SolidWorksCommandManager.GetCommandTab((int)ShowInDocumentType, Name);
                if (tab == null)
                {
                    // A tab made earlier has been renamed to its DisplayName below.
                    tab = userInterfaceManager.SolidWorksCommandManager.GetCommandTab((int)ShowInDocumentType, DisplayName);
                }
                if (tab == null)
                {
                    tab = userInterfaceManager.SolidWorksCommandManager.AddCommandTab((int)ShowInDocumentType, Name);
                }
                if (tab == null)
                {
                    throw new ApplicationException(String.Format("Failed to create tab '{0}'.", Name));
                }
                // Name is the lookup key, but the caption shown is replaced with DisplayName.
                tab.Name = DisplayName;     

                // Boxes are added only to an empty tab. A tab that already has boxes is left
                // unchanged, so a second Create from another owner does not duplicate them.
                if (tab.GetCommandTabBoxCount() == 0)
                {
                    //We can just add our tab, and we'll be the only one, we can only check for zero as we may be called to creeate our tab for toolbars other than
                    //those that we own, in which case it may already exist and nothing will need to be done here.

                    foreach (UserInterfaceTabBox entry in _tabBoxes)
                    {
                        if (entry.HasItems)
                        {
                            List<int> idList = new List<int>();
                            List<int> txtList = new List<int>();

                            foreach (UserInterfaceTabBoxItem item in entry.Items)
                            {
                                if (item.IsCommandItem)
                                {
                                    // These IDs come from GetSolidWorksIdOfCommand, so the owning
                                    // toolbar must already be created or this throws.
                                    idList.Add(item.CommandId);

                                }
                                else
                                {
                                    //Toolbars cannot contain a SolidWorks command ID, only toolbar IDs
                                    idList.Add(item.ToolbarId);
                                }
                                // The text list is filled together with the ID list, keeping both
                                // arrays the same length and order for AddCommands.
                                txtList.Add((int)item.TextDisplay);
                            }

                            box = tab.AddCommandTabBox();
                            box.AddCommands(idList.ToArray(), txtList.ToArray());
                            if (Marshal.IsComObject(box)) Marshal.ReleaseComObject(box);
                            // Set to null after release so the finally block does not release the
                            // box a second time.
                            box = null;
                        }
                    }
                }
                IsCreated = true;
            }
            catch (Exception e)
            {               
                // Errors are traced and rethrown, and IsCreated stays false, so a tab that could
                // not be built fails the creation of the user interface.
                Trace.TraceError(e.Message);  
                throw;
            }
            finally
            {
                // The tab reference is always released, whether or not an error was raised.
                if (tab != null && Marshal.IsComObject(tab)) Marshal.ReleaseComObject(tab);
                if (box != null && Marshal.IsComObject(box)) Marshal.ReleaseComObject(box);
            }
            
        }
        

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            foreach (UserInterfaceTabBox entry in _tabBoxes)
            {
                entry.Dispose();
            }
            _tabBoxes.Clear();
        }
    }

    /// <summary>
    /// Class to represent a group box on a command manager tab, containing the commands. 
    /// </summary>
    public class UserInterfaceTabBox : IDisposable 
    {
        internal List<UserInterfaceTabBoxItem> Items { get; private set; }

        /// <summary>
        /// Returns true if there are any commands in this box, false otherwise.
        /// </summary>
        public bool HasItems { get { return Items.Count > 0; } }

        /// <summary>
        /// An empty tab box for containing commands.
        /// </summary>
        internal UserInterfaceTabBox()
        {            
            Items = new List<UserInterfaceTabBoxItem>();
        }

        /// <summary>
        /// Add a command to this tab box.
        /// </summary>
        /// <param name="toolbar"></param> The toolbar to which the command belongs.
        /// <param name="command"></param> The command.
        /// <param name="textDisplay"></param> The text display type.
        public void AddCommandItem(UserInterfaceToolbar toolbar, CommandDefinition command, swCommandTabButtonTextDisplay_e textDisplay)
        {
            Items.Add(new UserInterfaceTabBoxItem(toolbar, command, textDisplay));         
        }

        /// <summary>
        /// Add a toolbar itself to this tab box (as a single flyout).
        /// </summary>
        /// <param name="toolbar"></param> The toolbar.
        /// <param name="textDisplay"></param> The text display type.
        public void AddToolbarItem(UserInterfaceToolbar toolbar, swCommandTabButtonTextDisplay_e textDisplay)
        {
            // A null command marks this item as the whole toolbar, so IsCommandItem reads false.
            Items.Add(new UserInterfaceTabBoxItem(toolbar, null, textDisplay));
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            foreach (UserInterfaceTabBoxItem item in Items)
            {
                item.Dispose();
            }
            Items.Clear();            
        }
    }
    
    /// <summary>
    /// Class to represent an item in the command manager tab box.
    /// </summary>
    internal class UserInterfaceTabBoxItem : IDisposable 
    {
        
        /// <summary>
        /// The toolbar.
        /// </summary>
        internal UserInterfaceToolbar Toolbar { get; private set; }

        /// <summary>
        /// The command, if null this represents the toolbar itself.
        /// </summary>
        internal CommandDefinition Command { get; private set; }

        /// <summary>
        /// The text display type.
        /// </summary>
        internal swCommandTabButtonTextDisplay_e TextDisplay { get; private set; }

        /// <summary>
        /// Returns true if the item represents a command, false if a toolbar.
        /// </summary>
        internal bool IsCommandItem { get { return Command != null; } }
       
        /// <summary>
        /// The id of the command in the toolbar as used by Solidworks.
        /// </summary>
        internal int CommandId { get { return Toolbar.GetSolidWorksIdOfCommand(Command); } }

        /// <summary>
        /// The id of the toolbar as used by SolidWorks.
        /// </summary>
        internal int ToolbarId { get { return Toolbar.GetToolbarId; } }


        /// <summary>
        /// Create an item representing a user toolbar or command.
        /// </summary>
        /// <param name="toolbar"></param> The toolbar.
        /// <param name="command"></param> The command.
        /// <param name="textDisplay"></param> The text display type.
        internal UserInterfaceTabBoxItem(UserInterfaceToolbar toolbar, CommandDefinition command, swCommandTabButtonTextDisplay_e textDisplay)
        {
            
            Toolbar = toolbar;
            Command = command;
            TextDisplay = textDisplay;
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            // This only drops references; the toolbar and command keep their own lifetimes.
            Toolbar = null;
            Command = null;
        }
    }



}
