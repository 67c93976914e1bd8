namespace Melradex.Software.Shared.Tools.Localisation.Properties
{
    /// <summary>
    /// The messages that the command preconditions show when they are not complied.
    /// </summary>
    public static class Resources
    {
        public static string Message_300 { get { return "No active document."; } }

        public static string Message_301 { get { return "No active part."; } }

        public static string Message_302 { get { return "No active assembly."; } }

        public static string Message_303 { get { return "No active drawing."; } }

        public static string Message_304 { get { return "No active part or assembly."; } }
    }
}
