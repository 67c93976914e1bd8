using System;
using System.IO;
using System.Linq;
using SolidWorks.StandIn;
using SolidWorks.Interop.swconst;

namespace Melradex.Example
{
    /// <summary>
    /// Plays the host's part: creates the stand-in host, connects the example add-in, shows what the
    /// add-in created, clicks a command on an opened part and disconnects.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main()
        {
            HostApplication host = new HostApplication("24.3.0", 0x1A2B);
            ExampleAddin addin = new ExampleAddin();

            bool connected = addin.ConnectToSW(host, 7);
            Console.WriteLine("ConnectToSW: {0}", connected);
            if (!connected)
                return 1;
            Console.WriteLine("Host window handle: 0x{0:X}", addin.SolidWorksWindowHandle.ToInt64());
            PrintUserInterface(host);

            // First throws InvalidOperationException if the add-in created no command group with a
            // toolbar; this one group serves both enable-state passes and the click.
            HostCommandGroup toolbar = host.Commands.Groups.First(g => g.HasToolbar);
            PrintEnableStates(host, toolbar, "no document open");

            string partFile = Path.Combine(Path.GetTempPath(), "bracket.sldprt");
            File.WriteAllText(partFile, "");
            int errors = 0, warnings = 0;
            host.OpenDoc6(partFile, (int)swDocumentTypes_e.swDocPART, 0, "", ref errors, ref warnings);
            Console.WriteLine("Opened '{0}'", host.Active.GetTitle());
            // Idle raises OnIdleNotify before the second enable pass, so any idle handler the
            // add-in subscribed has run by the time the states are read.
            host.Idle();
            PrintEnableStates(host, toolbar, "part open");

            HostCommandItem describe = toolbar.Items.First(i => i.Name == "Describe");
            Console.WriteLine("Click '{0}':", describe.Name);
            // Click calls the enable method first and calls the callback only when it returns 1 or
            // 3; the returned state is discarded here.
            host.Click(describe.Callback, describe.Enable);

            // The document is closed before its file is deleted; CloseDoc matches by path name or
            // title and returns quietly when nothing matches.
            host.CloseDoc(partFile);
            File.Delete(partFile);
            Console.WriteLine("Closed the part; open documents: {0}", host.Documents.Count);

            Console.WriteLine("DisconnectFromSW: {0}", addin.DisconnectFromSW());
            Console.WriteLine("Command groups left in the host: {0}", host.Commands.Groups.Count);
            return 0;
        }

        private static void PrintUserInterface(HostApplication host)
        {
            foreach (HostCommandGroup group in host.Commands.Groups)
            {
                // A group with neither a toolbar nor a menu prints empty parentheses, and its menu
                // positions are joined with commas.
                Console.WriteLine("Command group {0} '{1}' ({2}{3}), active: {4}", group.UserId, group.Title,
                    group.HasToolbar ? "toolbar " + group.ToolbarId : "", group.HasMenu ? "menu at " + string.Join(",", group.MenuPositions.Values) : "", group.IsActive);
                foreach (HostCommandItem item in group.Items)
                    Console.WriteLine("  item '{0}' id {1}, icon {2}, {3} / {4}", item.Name, item.CommandId, item.ImageIndex, item.Callback, item.Enable);
            }
            foreach (HostCommandTab tab in host.Commands.Tabs)
                foreach (HostCommandTabBox box in tab.Boxes)
                    Console.WriteLine("Tab '{0}' box with command ids {1}", tab.Name, string.Join(", ", box.CommandIds));
        }

        private static void PrintEnableStates(HostApplication host, HostCommandGroup group, string when)
        {
            foreach (HostCommandItem item in group.Items)
                Console.WriteLine("Enable state of '{0}' ({1}): {2}", item.Name, when, host.CallAddin(item.Enable));
        }
    }
}
