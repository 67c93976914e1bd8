using System;
using System.Drawing;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class UserInterfaceTests : ConnectedAddin
    {
        /// <summary>
        /// Kept from Everything so the test can check afterwards that the host actually created the
        /// tab.
        /// </summary>
        private UserInterfaceTab _tab;

        /// <summary>
        /// Expects at least two commands, because it indexes Commands[0] and Commands[1].
        /// </summary>
        private void Everything(UserInterfaceManager ui)
        {
            Commands[0].Icons = "Icons.a";
            Commands[1].Icons = "Icons.b";
            UserInterfaceToolbar toolbar = ui.AddToolbar("Test tools", "Test toolbar", "Test");
            // Loads the toolbar bitmaps from resources in this test assembly.
            toolbar.SetResourceBitmaps("Icons.a16.bmp", "Icons.a24.bmp", GetType().Assembly);
            toolbar.AddCommand(Commands[0]);
            // The separator definition is expected to appear in the host as a spacer item with a
            // null name.
            toolbar.AddCommand(ui.CommandManager.FindCommandDefinition(typeof(SeparatorCommandDefinition)));
            toolbar.AddCommand(Commands[1]);

            ui.AddDefaultPartMenu("&Test", "Test menu", "Test").AddCommand(Commands[0]);
            ui.AddDefaultDrawingMenu("&Drawing", "Drawing menu", "Drawing").AddCommand(Commands[1]);
            // A submenu placed under the Tools menu at position 2. The deeper submenu below takes
            // this menu object as its parent, so its title path nests under "Sub".
            UserInterfaceMenu submenu = ui.AddSubmenu("Sub", "Submenu", "Sub", swMenuIdentifiers_e.swToolsMenu, swDocTemplateTypes_e.swDocTemplateTypePART, 2);
            submenu.AddCommand(Commands[0]);
            ui.AddSubmenu("Deeper", "Deeper menu", "Deeper", submenu, swDocTemplateTypes_e.swDocTemplateTypePART, 0).AddCommand(Commands[1]);
            // This menu gets no commands, and the test expects that no host group is made for it.
            ui.AddMenu("&Empty", "Empty menu", "Empty", swDocTemplateTypes_e.swDocTemplateTypePART, 1);
            ui.AddContextMenu("Context", "Context menu", "Context", swDocTemplateTypes_e.swDocTemplateTypeASSEMBLY, swSelectType_e.swSelCOMPONENTS, "Bolt").AddCommand(Commands[1]);
            // Adds a single menu item by its parent submenu's title, at position 3.
            ui.AddMenuItem(Commands[0], swDocumentTypes_e.swDocPART, submenu.Title, 3);

            _tab = ui.AddTab("TestTab", "Shown", swDocumentTypes_e.swDocPART);
            UserInterfaceTabBox box = _tab.AddTabBox();
            box.AddCommandItem(toolbar, Commands[1], swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow);
            box.AddToolbarItem(toolbar, swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText);
            // A second tab box that stays empty. The test expects only the filled box to reach the
            // host.
            _tab.AddTabBox();
            // A repeated tab name and a submenu with an empty parent title must both throw
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => ui.AddTab("TestTab", "Again", swDocumentTypes_e.swDocPART));
            Assert.Throws<ApplicationException>(() => ui.AddSubmenu("Lost", "", "", "", swDocTemplateTypes_e.swDocTemplateTypePART, 0));
        }

        [Fact]
        public void TheUserInterfaceIsBuiltInTheHost()
        {
            // The drawing's main menus have no Tools menu.
            Host.MainFrame.SubMenus[(int)swDocumentTypes_e.swDocDRAWING].Remove("&Tools");
            // Two commands give the callback numbers 2 and 3 through Number.
            Assert.True(Connect(Everything, "Run", "Other"));
            HostCommandManager commands = Host.Commands;

            // The expected group IDs start at 11000 for toolbars, 12000 for menus and 14000 for
            // context menus.
            HostCommandGroup toolbar = commands.Group(11000);
            Assert.True(toolbar.HasToolbar && !toolbar.HasMenu && toolbar.IsActive);
            Assert.Equal((int)swToolbarDockStatePosition_e.swToolbarDockLast, toolbar.DockingState);
            Assert.Equal(new[] { "Run", null, "Other" }, toolbar.Items.Select(i => i.Name));
            // Spacers are excluded here. The image indices 0 and 1 and the user IDs 11002 and
            // 11003 fit 11000 plus Number(0) and Number(1).
            Assert.Equal(new[] { 0, 1 }, toolbar.Items.Where(i => !i.IsSpacer).Select(i => i.ImageIndex));
            Assert.Equal(new[] { 11002, 11003 }, toolbar.Items.Where(i => !i.IsSpacer).Select(i => i.UserId));
            // The small icon strip and the large main icon must come out at exactly these pixel
            // sizes.
            using (Bitmap strip = new Bitmap(toolbar.SmallIconList))
                Assert.Equal(new Size(36, 16), strip.Size);
            using (Bitmap main = new Bitmap(toolbar.LargeMainIcon))
                Assert.Equal(new Size(24, 24), main.Size);

            HostCommandGroup partMenu = commands.Group(12000);
            Assert.True(partMenu.HasMenu && !partMenu.HasToolbar);
            // Menu entries carry "..." after the command name, while the toolbar keeps the plain
            // name.
            Assert.Equal("Run...", partMenu.Items.Single().Name);
            Assert.Equal(5, partMenu.MenuPositions[(int)swDocTemplateTypes_e.swDocTemplateTypePART]);
            // Position -1 is expected because the drawing frame's Tools menu was removed above.
            Assert.Equal(-1, commands.Group(12001).MenuPositions[(int)swDocTemplateTypes_e.swDocTemplateTypeDRAWING]);
            Assert.Equal("&Tools\\Sub", commands.Group(12002).Title);
            Assert.Equal("&Tools\\Sub\\Deeper", commands.Group(12003).Title);
            // The group for the empty menu must not exist.
            Assert.Null(commands.Group(12004));

            HostCommandGroup context = commands.Group(14000);
            Assert.True(context.IsContextMenu && context.IsActive);
            Assert.Equal((int)swSelectType_e.swSelCOMPONENTS, context.SelectType);
            Assert.Equal("Bolt", context.CustomNames);
            Assert.Equal("Other", context.Items.Single().Name);

            HostMenuItem item = Host.MenuItems.Single();
            // The item path joins the entry name and the parent menu path with "@". The callback
            // names use Number(0), which is 2.
            Assert.Equal("Run...@&Tools\\Sub", item.Path);
            Assert.Equal(new object[] { "CallbackCommand2", "EnableCommand2", 3 }, new object[] { item.Callback, item.Enable, item.Position });
            Assert.True(System.IO.File.Exists(item.Bitmap));

            HostCommandTab tab = commands.Tabs.Single();
            Assert.True(_tab.IsCreated);
            Assert.Equal("Shown", tab.Name);
            HostCommandTabBox box = tab.Boxes.Single();
            // The box holds the "Other" command's ID from toolbar item 2 (the separator is item
            // 1), followed by the whole toolbar's ID, in the order they were added.
            Assert.Equal(new[] { toolbar.Items[2].CommandId, toolbar.ToolbarId }, box.CommandIds);
            Assert.Equal(new[] { (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow, (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText }, box.TextTypes);

            // Opens a part so that an active document exists when the command runs.
            Open("click.sldprt");
            Assert.Equal((int)EnableState.Enabled, Host.Click(item.Callback, item.Enable));
            // Two entries are expected: "run", then "executed", because StayRunning is off.
            Assert.Equal(2, Commands[0].Log.Count);
        }

        [Fact]
        public void AReconnectedAddinFindsItsRenamedTab()
        {
            // The same definition is used for both connections, so the tab has the same name each
            // time.
            Action<UserInterfaceManager> tabbed = ui =>
            {
                UserInterfaceToolbar toolbar = ui.AddToolbar("Test tools", "Test toolbar", "Test");
                toolbar.AddCommand(Commands.Last());
                ui.AddTab("TestTab", "Shown", swDocumentTypes_e.swDocPART).AddTabBox().AddToolbarItem(toolbar, swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText);
            };
            Assert.True(Connect(tabbed, "Run"));
            Assert.True(Addin.DisconnectFromSW());
            Assert.True(Connect(tabbed, "Run"));

            // Exactly one tab, still showing "Shown", proves that the second connection did not
            // add a duplicate.
            Assert.Equal("Shown", Host.Commands.Tabs.Single().Name);
        }
    }
}
