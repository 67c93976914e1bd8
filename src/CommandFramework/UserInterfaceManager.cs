using System;
using System.Collections.Generic;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
	/// <summary>
	/// Used to define a user interface associated to an addin.
	/// Only one instance can be defined
	/// </summary>
	public class UserInterfaceManager : IDisposable
	{
		#region Constants
		/// <summary>
		/// Each version gets a block of 10 times this value for its ids. Example: version 3 starts
		/// at 30000, so its toolbars begin at 31000, its menus at 32000 and its context menus at
		/// 34000.
		/// </summary>
		internal const int LimitCommandIdInGroup = 1000;

		/// <summary>
		/// This number is added to a user tollbar id, to garantee unicity when tollbars from diferrent commands are merged together
		/// </summary>
		private const int ToolbarUnificationNumber = 1000;

		/// <summary>
		/// This number is added to a user menu id, to garantee unicity when menus from diferrent commands are merged together
		/// </summary>
		private const int MenuUnificationNumber = 2000;

		/// <summary>
		/// This number is added to a user submenu id, to garantee unicity when submenus from diferrent commands are merged together
		/// </summary>
		private const int SubmenuUnificationNumber = 3000;

		/// <summary>
		/// This number is added to a user context menu id, to garantee unicity when context menus from diferrent commands are merged together
		/// </summary>
		private const int ContextMenuUnificationNumber = 4000;

		#endregion

		#region Fields
		/// <summary>
		/// Unification number unique to each addin version
		/// </summary>
		private int _versionUnificationNumber;

		/// <summary>
		/// Collection of user toolbars. Each toolbar can contain several command items
		/// </summary>
		private List<UserInterfaceToolbar> _toolbars;

		/// <summary>
		/// Collection of user defined menus.
		/// </summary>
		private List<UserInterfaceMenu> _menus;

		/// <summary>
		/// Collection of user defined context menu.
		/// </summary>
		private List<UserInterfaceContextMenu> _contextMenus;

		/// <summary>
		/// Collection of user defined menu items
		/// </summary>
		private List<UserInterfaceMenuItem> _menuItems;

		/// <summary>
		/// Collection of user defined context menu items
		/// </summary>
		private List<UserInterfaceContextMenuItem> _contextMenuItems;

		/// <summary>
		/// Collection of user command tab
		/// </summary>
		private List<UserInterfaceTab> _tabs;

		#endregion

		#region Properties
		/// <summary>
		/// The assocciated command manager
		/// </summary>
		public CommandManager CommandManager { get; private set; }

		/// <summary>
		/// The instance of the solidworks command manager
		/// </summary>
		internal global::SolidWorks.Interop.sldworks.CommandManager SolidWorksCommandManager { get; private set; }

		/// <summary>
		/// The cache of the icon bitmaps
		/// </summary>
		internal BitmapManager BitmapManager { get { return CommandManager.Addin.BitmapManager; } }

		/// <summary>
		/// Indicates the user interface has been create
		/// </summary>
		public bool IsCreated { get { return (SolidWorksCommandManager == null) ? false : true; } }
		#endregion

		#region Private Properties
		/// <summary>
		/// Return the next available id for the toolbars
		/// </summary>
		private int ToolbarId
		{
			// Each id is the list count before the add, so ids stay unique as long as items are
			// only appended. Removing an item would let a later add reuse an id.
			get
			{
				if (_toolbars != null)
				{
					// This holds unique only while fewer than 1000 toolbars exist. The next block
					// starts at MenuUnificationNumber.
					return _versionUnificationNumber + ToolbarUnificationNumber + _toolbars.Count;
				}
				else
				{
					// The lists are created in the constructor, so the 0 branch cannot be reached
					// during normal use.
					return 0;
				}
			}
		}

		/// <summary>
		/// Return the next available id for the menus
		/// </summary>
		private int MenuId
		{
			get
			{
				if (_menus != null)
				{
					// Example: with version 2 and two menus already present, the next id is 20000
					// + 2000 + 2 = 22002.
					return _versionUnificationNumber + MenuUnificationNumber + _menus.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Return the next available id for the context menus
		/// </summary>
		private int ContextMenuId
		{
			get
			{
				if (_contextMenus != null)
				{
					// Block 3000 (submenus) is skipped here. AddSubmenu goes through AddMenu, so
					// submenus take their ids from the menu block.
					return _versionUnificationNumber + ContextMenuUnificationNumber + _contextMenus.Count;
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion

		/// <summary>
		/// versionNumber should stay below 214748 so that versionNumber * 10000 plus the block
		/// offsets fits in an int.
		/// </summary>
		internal UserInterfaceManager(CommandManager commandManager, int versionNumber)
		{
			CommandManager = commandManager;

			// Set the id generation
			_versionUnificationNumber = versionNumber * 10 * LimitCommandIdInGroup;

			// Every list is created here so the Add methods and the id properties never see null.
			_toolbars = new List<UserInterfaceToolbar>();
			_menus = new List<UserInterfaceMenu>();
			_contextMenus = new List<UserInterfaceContextMenu>();
			_menuItems = new List<UserInterfaceMenuItem>();
			_contextMenuItems = new List<UserInterfaceContextMenuItem>();
			_tabs = new List<UserInterfaceTab>();
		}

		/// <summary>
		/// Items must be added before this call. Anything added afterwards is never created,
		/// because each list is walked only once.
		/// </summary>
		internal void CreateUserInterface()
		{
			// A non-null SolidWorks command manager is what marks the interface as created, so a
			// second call is refused.
			if (IsCreated == true)
			{
				throw new ApplicationException("User interface already created");
			}

			// Get the SolidWorks command manager of the user interface
			SolidWorksCommandManager = CommandManager.Addin.SolidWorks.GetCommandManager(CommandManager.Addin.AddInCookie);

			// Create each toolbar
			foreach (UserInterfaceToolbar toolbar in _toolbars)
			{
				// Menus, context menus, menu items and tabs are created after toolbars. Tabs come
				// last, and their Create receives this manager only after everything else is
				// built.
				toolbar.Create(this);
			}

			// Create each menu
			foreach (UserInterfaceMenu menu in _menus)
			{
				menu.Create(this);
			}

			// Create each context menu
			foreach (UserInterfaceContextMenu menu in _contextMenus)
			{
				menu.Create(this);
			}

			// Create each menu item
			foreach (UserInterfaceMenuItem menuItem in _menuItems)
			{
				menuItem.Create(this);
			}

			// Create each tab
			foreach (UserInterfaceTab tab in _tabs)
			{
				tab.Create(this);
			}
		}

		#region Public Methods
		/// <summary>
		/// Adds a new toolbar in the user interface manager
		/// </summary>
		/// <param name="title">Title of the toolbar</param>
		/// <param name="description">Long description of the toolbar</param>
		/// <param name="shortDescription">Short description of the toolbar</param>
		/// <returns></returns>
		public UserInterfaceToolbar AddToolbar(string title, string description, string shortDescription)
		{
			// The toolbar is shown for every document type, including no open document.
			UserInterfaceToolbar newToolbar = new UserInterfaceToolbar(ToolbarId, title, description, shortDescription,
				swDocTemplateTypes_e.swDocTemplateTypeNONE | swDocTemplateTypes_e.swDocTemplateTypePART | swDocTemplateTypes_e.swDocTemplateTypeASSEMBLY | swDocTemplateTypes_e.swDocTemplateTypeDRAWING | swDocTemplateTypes_e.swDocTemplateTypeInContextPart);

			_toolbars.Add(newToolbar);

			return newToolbar;
		}

		/// <summary>
		/// Adds a new menu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <param name="showInDocument">Type of document in which the menu must be updated</param>
		/// <param name="position">the number of definitions appearing befor this definition in the menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddMenu(string title, string description, string shortDescription, swDocTemplateTypes_e showInDocument, int position)
		{
			UserInterfaceMenu newMenu = new UserInterfaceMenu(MenuId, title, description, shortDescription, showInDocument, position);

			_menus.Add(newMenu);

			return newMenu;
		}

		/// <summary>
		/// Adds a new default no document in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddDefaultNoDocumentMenu(string title, string description, string shortDescription)
		{
			// The position comes from the live SolidWorks frame, so the main window must exist
			// when this is called.
			return AddMenu(title, description, shortDescription, swDocTemplateTypes_e.swDocTemplateTypeNONE, GetDefaultMenuPosition(swDocumentTypes_e.swDocNONE));
		}

		/// <summary>
		/// Adds a new default part menu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddDefaultPartMenu(string title, string description, string shortDescription)
		{
			return AddMenu(title, description, shortDescription, swDocTemplateTypes_e.swDocTemplateTypePART, GetDefaultMenuPosition(swDocumentTypes_e.swDocPART));
		}

		/// <summary>
		/// Adds a new default assembly menu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddDefaultAssemblyMenu(string title, string description, string shortDescription)
		{
			return AddMenu(title, description, shortDescription, swDocTemplateTypes_e.swDocTemplateTypeASSEMBLY, GetDefaultMenuPosition(swDocumentTypes_e.swDocASSEMBLY));
		}

		/// <summary>
		/// Adds a new default drawing menu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddDefaultDrawingMenu(string title, string description, string shortDescription)
		{
			return AddMenu(title, description, shortDescription, swDocTemplateTypes_e.swDocTemplateTypeDRAWING, GetDefaultMenuPosition(swDocumentTypes_e.swDocDRAWING));
		}


		/// <summary>
		/// Adds a new submenu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <param name="menuPath">Full menu path where the new menu must be showed</param>
		/// <param name="showInDocument">Type of document in which the menu must be updated</param>
		/// <param name="position">the number of definitions appearing befor this definition in the menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddSubmenu(string title, string description, string shortDescription, string menuPath, swDocTemplateTypes_e showInDocument, int position)
		{
			// Only an empty string is rejected. A null path goes on to BuildMenuPath.
			if (menuPath == "")
			{
				throw new ApplicationException("No menu path defined. Can not create a submenu.");
			}

			// The submenu's title becomes the full path, for example "Tools\Mine", and that title
			// is what nested submenus build on.
			return AddMenu(BuildMenuPath(menuPath, title), description, shortDescription, showInDocument, position);
		}

		/// <summary>
		/// Adds a new submenu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <param name="parentMenu">Parent menu</param>
		/// <param name="showInDocument">Type of document in which the menu must be updated</param>
		/// <param name="position">the number of definitions appearing befor this definition in the menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddSubmenu(string title, string description, string shortDescription, UserInterfaceMenu parentMenu, swDocTemplateTypes_e showInDocument, int position)
		{
			// The parent's Title already holds its full path, so nesting repeats the path.
			// Example: "Tools\A" then becomes "Tools\A\B".
			return AddSubmenu(title, description, shortDescription, parentMenu.Title, showInDocument, position);
		}

		/// <summary>
		/// Adds a new submenu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <param name="menuId">Parent menu identifier</param>
		/// <param name="showInDocument">Type of document in which the menu must be updated</param>
		/// <param name="position">the number of definitions appearing befor this definition in the menu</param>
		/// <returns>The new instance of UserInterfaceMenu created</returns>
		public UserInterfaceMenu AddSubmenu(string title, string description, string shortDescription, swMenuIdentifiers_e menuId, swDocTemplateTypes_e showInDocument, int position)
		{
			// The localized top-level menu name is the root of the path, so the path follows the
			// SolidWorks UI language.
			return AddSubmenu(title, description, shortDescription, GetSolidWorksMenu(menuId), showInDocument, position);
		}


		/// <summary>
		/// Adds a new context menu in the user interface manager
		/// </summary>
		/// <param name="title">Title of the new menu</param>
		/// <param name="description">Long description of the new menu</param>
		/// <param name="shortDescription">Short description of the new menu</param>
		/// <param name="showInDocument">Type of document in which the menu must be updated</param>
		/// <param name="selection">The selected object to show the context menu</param>
		/// <param name="customNames">For future use, custom names for the selection types, separated by ";"</param>
		/// <returns>The new instance of UserInterfaceContextMenu created</returns>
		public UserInterfaceContextMenu AddContextMenu(string title, string description, string shortDescription, swDocTemplateTypes_e showInDocument, swSelectType_e selection, string customNames)
		{
			UserInterfaceContextMenu newMenu = new UserInterfaceContextMenu(ContextMenuId, title, description, shortDescription, showInDocument, selection, customNames);

			_contextMenus.Add(newMenu);

			return newMenu;
		}

		/// <summary>
		/// Adds a new menu item to an existing menu or a new menu
		/// </summary>
		/// <param name="command">Command associated to this menu item</param>
		/// <param name="docType">Type of document in which the menu item is shown</param>
		/// <param name="menuPath">Path where the menu item must be added</param>
		/// <param name="position">the number of definitions appearing befor this definition in the menu</param>
		/// <returns>The new instance of UserInterfaceMenuItem created</returns>
		public UserInterfaceMenuItem AddMenuItem(CommandDefinition command, swDocumentTypes_e docType, string menuPath, int position)
		{
			UserInterfaceMenuItem newMenuItem = new UserInterfaceMenuItem(command, docType, menuPath, position);

			_menuItems.Add(newMenuItem);

			return newMenuItem;
		}

		/// <summary>
		/// Adds a new context menu item
		/// </summary>
		/// <returns>The new instance of UserInterfaceContextMenuItem created</returns>
		public UserInterfaceContextMenuItem AddContextMenuItem()
		{
			UserInterfaceContextMenuItem newContextMenuItem = new UserInterfaceContextMenuItem();

			_contextMenuItems.Add(newContextMenuItem);

			return newContextMenuItem;
		}



		/// <summary>
		/// Adds a new tab item
		/// </summary>
		/// <param name="name">The name of the command group used
		/// as the unique primary key identifier for this command tab</param>
		/// <param name="displayName">The display name of the tab in the Command tab</param>
		/// <param name="showInDocumentType">The type of documents in which this command tab is shown <see cref="swDocumentTypes_e"/></param>
		/// <returns>The new instance of UserInterfaceTab created</returns>
		public UserInterfaceTab AddTab(string name, string displayName, swDocumentTypes_e showInDocumentType)
		{
			// A name can repeat only if the document type differs.
			if (_tabs.Find(p => p.Name == name && p.ShowInDocumentType == showInDocumentType) != null)
			{
				throw new ApplicationException(string.Format("Tab '{0}' already defined", name));
			}

			UserInterfaceTab newTab = new UserInterfaceTab(name, displayName, showInDocumentType);

			_tabs.Add(newTab);

			return newTab;
		}

		/// <summary>
		/// Used to build a menu path associated to a menu item
		/// </summary>
		/// <param name="menuPath">Path of the menu to which the item belongs</param>
		/// <param name="menu">The menu item</param>
		/// <returns>The menu item extended path</returns>
		public string BuildMenuItemPath(string menuPath, string menu)
		{
			// The item comes first, joined with '@', for example "Item@Tools\Mine".
			return menu + "@" + menuPath;
		}

		/// <summary>
		/// Used to build a menu path associated to a menu
		/// </summary>
		/// <param name="menuPath">Path of the menu parent to which the new menu belongs</param>
		/// <param name="menu">The new menu</param>
		/// <returns>The new menu extended path</returns>
		public string BuildMenuPath(string menuPath, string menu)
		{
			// Menu levels are joined with a backslash, for example "Tools" and "Mine" give
			// "Tools\Mine".
			return menuPath + "\\" + menu;
		}

		/// <summary>
		/// Returns the localized menu name for an SolidWorks menu identifier 
		/// </summary>
		/// <param name="menuIdentifier">The enumerated menu identifier </param>
		/// <returns></returns>
		public string GetSolidWorksMenu(swMenuIdentifiers_e menuIdentifier)
		{
			return CommandManager.Addin.SolidWorks.GetLocalizedMenuName((int)menuIdentifier);
		}

		/// <summary>
		/// Get the menu postion for any of the four default menus
		/// </summary>
		/// <param name="documentType">The type of document</param>
		/// <returns></returns>
		public int GetDefaultMenuPosition(swDocumentTypes_e documentType)
		{
			// The result is compared as a string with the localized name, so both sides use the
			// same UI language.
			string toolsMenu = GetSolidWorksMenu(swMenuIdentifiers_e.swToolsMenu);

			Frame frame = (Frame)CommandManager.Addin.SolidWorks.Frame();
			// The cast assumes GetSubMenus returns a string array. A null result makes the List
			// constructor throw.
			string[] menus = (string[])frame.GetSubMenus((int)documentType, "");

			// Get the position of the tools menu
			List<string> menuList = new List<string>(menus);
			// Example: if Tools is at index 5, the new menu goes at position 6, just after Tools.
			int subMenuIndex = menuList.IndexOf(toolsMenu);

			if (subMenuIndex >= 0)
			{
				// -1 is passed to SolidWorks as the position when the Tools menu is absent.
				return subMenuIndex + 1;
			}
			else
			{
				// Add at the end of the menu
				return -1;
			}
		}

		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Destroy and releases all assocciated ressources
		/// </summary>
		public void Dispose()
		{
			// Tabs are disposed first, before the command groups they may refer to are removed.
			foreach (UserInterfaceTab tab in _tabs)
			{
				tab.Dispose();
			}
			// Menu items and context menu items are never disposed or cleared here.
			_tabs.Clear();

			int id;

			foreach (UserInterfaceToolbar toolbar in _toolbars)
			{
				if (toolbar.IsCreated == true)
				{
					// The id is read before Dispose, in case Dispose changes the object, and is
					// then used to remove the command group.
					id = toolbar.Id;
					toolbar.Dispose();
					// Remove the created toolbar
					SolidWorksCommandManager.RemoveCommandGroup(id);
				}
			}
			_toolbars.Clear();


			foreach (UserInterfaceMenu menu in _menus)
			{
				if (menu.IsCreated == true)
				{
					id = menu.Id;
					menu.Dispose();

					// Remove the created menu
					SolidWorksCommandManager.RemoveCommandGroup(id);
				}
			}
			_menus.Clear();


			foreach (UserInterfaceContextMenu contextMenu in _contextMenus)
			{
				if (contextMenu.IsCreated == true)
				{
					id = contextMenu.Id;
					contextMenu.Dispose();

					// Remove the created context menu
					SolidWorksCommandManager.RemoveCommandGroup(id);
				}
			}
			// Clearing every list allows Dispose to be called again without removing any group
			// twice.
			_contextMenus.Clear();

			if (SolidWorksCommandManager != null)
			{
				// The property is cleared after release, so IsCreated reads false after Dispose
				// and a second Dispose releases nothing.
				if (System.Runtime.InteropServices.Marshal.IsComObject(SolidWorksCommandManager)) System.Runtime.InteropServices.Marshal.ReleaseComObject(SolidWorksCommandManager);
				SolidWorksCommandManager = null;
			}
		}
		#endregion

	}
}
