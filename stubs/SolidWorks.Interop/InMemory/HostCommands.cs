// Stand-in for the CAD host, not the host: its command manager with command groups, context
// menus and command tabs kept in memory.
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;

namespace SolidWorks.StandIn
{
    public class HostCommandManager : CommandManager
    {
        private int _nextCommandId = 1;
        private int _nextToolbarId = 1;

        public List<HostCommandGroup> Groups { get; } = new List<HostCommandGroup>();
        public List<HostCommandTab> Tabs { get; } = new List<HostCommandTab>();

        public CommandGroup CreateCommandGroup(int userId, string title, string toolTip, string hint, int position)
        {
            HostCommandGroup group = new HostCommandGroup(this, userId, title, false);
            Groups.Add(group);
            return group;
        }

        public CommandGroup AddContextMenu(int userId, string title)
        {
            HostCommandGroup group = new HostCommandGroup(this, userId, title, true);
            Groups.Add(group);
            return group;
        }

        public bool RemoveCommandGroup(int userId) { return Groups.RemoveAll(g => g.UserId == userId) > 0; }

        public HostCommandGroup Group(int userId) { return Groups.FirstOrDefault(g => g.UserId == userId); }

        public CommandTab GetCommandTab(int documentType, string name) { return Tabs.FirstOrDefault(t => t.DocumentType == documentType && t.Name == name); }

        public CommandTab AddCommandTab(int documentType, string name)
        {
            HostCommandTab tab = new HostCommandTab(documentType, name);
            Tabs.Add(tab);
            return tab;
        }

        internal int NextCommandId() { return _nextCommandId++; }
        internal int NextToolbarId() { return _nextToolbarId++; }
    }

    public class HostCommandItem
    {
        public bool IsSpacer;
        public string Name;
        public int ImageIndex;
        public string Callback;
        public string Enable;
        public int UserId;
        public int CommandId;
    }

    public class HostCommandGroup : CommandGroup
    {
        private readonly HostCommandManager _manager;

        internal HostCommandGroup(HostCommandManager manager, int userId, string title, bool isContextMenu)
        {
            _manager = manager;
            UserId = userId;
            Title = title;
            IsContextMenu = isContextMenu;
        }

        public int UserId { get; private set; }
        public string Title { get; private set; }
        public bool IsContextMenu { get; private set; }
        public bool IsActive { get; private set; }
        public List<HostCommandItem> Items { get; } = new List<HostCommandItem>();
        public Dictionary<int, int> MenuPositions { get; } = new Dictionary<int, int>();
        public int ShowInDocumentType { get; set; }
        public bool HasMenu { get; set; }
        public bool HasToolbar { get; set; }
        public int SelectType { get; set; }
        public string CustomNames { get; set; }
        public string SmallMainIcon { get; set; }
        public string LargeMainIcon { get; set; }
        public string SmallIconList { get; set; }
        public string LargeIconList { get; set; }
        public int DockingState { get; set; }
        public int ToolbarId { get; private set; }

        public int get_CommandID(int index) { return Items[index].CommandId; }
        public void set_MenuPosition(int documentType, int position) { MenuPositions[documentType] = position; }

        public int AddCommandItem2(string name, int position, string hint, string toolTip, int imageListIndex, string callbackFunction, string enableMethod, int userId, int menuToolbarOption)
        {
            // The position and menu/toolbar option are ignored: items are always appended, while
            // the host places them at the given position.
            Items.Add(new HostCommandItem { Name = name, ImageIndex = imageListIndex, Callback = callbackFunction, Enable = enableMethod, UserId = userId, CommandId = _manager.NextCommandId() });
            return Items.Count - 1;
        }

        public bool AddSpacer2(int position, int menuToolbarOption)
        {
            Items.Add(new HostCommandItem { IsSpacer = true, CommandId = -1 });
            return true;
        }

        public bool Activate()
        {
            IsActive = true;
            if (HasToolbar)
                ToolbarId = _manager.NextToolbarId();
            return true;
        }
    }

    public class HostCommandTab : CommandTab
    {
        internal HostCommandTab(int documentType, string name)
        {
            DocumentType = documentType;
            Name = name;
        }

        public int DocumentType { get; private set; }
        public string Name { get; set; }
        public List<HostCommandTabBox> Boxes { get; } = new List<HostCommandTabBox>();

        public int GetCommandTabBoxCount() { return Boxes.Count; }

        public CommandTabBox AddCommandTabBox()
        {
            HostCommandTabBox box = new HostCommandTabBox();
            Boxes.Add(box);
            return box;
        }
    }

    public class HostCommandTabBox : CommandTabBox
    {
        public int[] CommandIds { get; private set; }
        public int[] TextTypes { get; private set; }

        public bool AddCommands(object commandIds, object textTypes)
        {
            CommandIds = (int[])commandIds;
            TextTypes = (int[])textTypes;
            return true;
        }
    }
}
