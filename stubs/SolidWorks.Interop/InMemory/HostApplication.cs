// Stand-in for the CAD host, not the host: a plain in-memory application that keeps what it is
// given and answers from it, so that the project's code can run on machines without the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorks.StandIn
{
    public class HostApplication : SldWorks
    {
        private readonly List<HostDocument> _documents = new List<HostDocument>();
        private readonly HashSet<int> _hiddenTypes = new HashSet<int>();

        public HostApplication(string revisionNumber, long windowHandle)
        {
            Revision = revisionNumber;
            MainFrame = new HostFrame(windowHandle);
            Commands = new HostCommandManager();
        }

        public string Revision { get; set; }
        public HostFrame MainFrame { get; private set; }
        public HostCommandManager Commands { get; private set; }
        public object CallbackObject { get; private set; }
        public int CallbackCookie { get; private set; }
        public IList<HostDocument> Documents { get { return _documents; } }
        public HostDocument Active { get; private set; }
        public List<HostMenuItem> MenuItems { get; } = new List<HostMenuItem>();
        public Dictionary<int, string> MenuNames { get; } = new Dictionary<int, string> { { (int)swMenuIdentifiers_e.swToolsMenu, "&Tools" } };
        public Dictionary<int, string> FeatureTypeNames { get; } = new Dictionary<int, string> { { (int)swFeatureNameID_e.swFmAttribute, "Attribute" } };
        public string PromptFilename { get; private set; }
        public string[] MultipleFilenamesPrompt { get; private set; }
        public string MissingReferencePathName { get; private set; }
        public Dictionary<string, List<string>> References { get; } = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        public HostPreferences Preferences { get; } = new HostPreferences();

        public object ActiveDoc { get { return Active; } }

        public string RevisionNumber() { return Revision; }

        public bool SetAddinCallbackInfo(int moduleHandle, object callbackObject, int cookie)
        {
            CallbackObject = callbackObject;
            CallbackCookie = cookie;
            return true;
        }

        /// <summary>
        /// The cookie is ignored and every caller gets the same manager, whereas the real
        /// GetCommandManager returns the command manager of the add-in that the cookie identifies.
        /// </summary>
        public CommandManager GetCommandManager(int cookie) { return Commands; }

        public object Frame() { return MainFrame; }

        public string GetLocalizedMenuName(int menuId)
        {
            string name;
            return MenuNames.TryGetValue(menuId, out name) ? name : "";
        }

        /// <summary>
        /// Only the path, position, callback, enable method and bitmap are kept, and document type,
        /// cookie and hint are dropped. The item therefore lands in this list whatever document
        /// type it was added for, whereas the real host shows it only for that document type.
        /// </summary>
        public int AddMenuItem4(int documentType, int cookie, string menuItem, int position, string menuCallback, string menuEnableMethod, string hint, string bitmapFileName)
        {
            MenuItems.Add(new HostMenuItem { Path = menuItem, Position = position, Callback = menuCallback, Enable = menuEnableMethod, Bitmap = bitmapFileName });
            return MenuItems.Count;
        }

        /// <summary>
        /// The name is ignored; the real DefineAttribute creates an attribute definition under that
        /// name.
        /// </summary>
        public object DefineAttribute(string name) { return new HostAttributeDef(this); }

        public object GetDocuments() { return _documents.Count == 0 ? null : _documents.ToArray<object>(); }

        public object GetOpenDocumentByName(string documentName) { return Find(documentName); }

        private HostDocument Find(string name)
        {
            return _documents.FirstOrDefault(d => string.Equals(d.PathName, name, StringComparison.OrdinalIgnoreCase) || d.Title == name);
        }

        /// <summary>Opens a file that exists on disk; a cancelled pre-notification or a missing file gives null.</summary>
        public object OpenDoc6(string fileName, int type, int options, string configuration, ref int errors, ref int warnings)
        {
            // The options and configuration arguments are ignored, and the document type comes
            // from the argument without reading the file; the real OpenDoc6 loads the file and
            // applies the options and the configuration asked for.
            HostDocument document = Find(fileName);
            if (document != null)
                return document;
            if ((FileOpenPreNotify?.Invoke(fileName) ?? 0) != 0)
                return null;
            if (!File.Exists(fileName))
            {
                errors = (int)swFileLoadError_e.swFileNotFoundError;
                return null;
            }
            document = Create((swDocumentTypes_e)type, fileName, Path.GetFileName(fileName));
            document.Visible = !_hiddenTypes.Contains(type);
            Add(document);
            FileOpenNotify2?.Invoke(fileName);
            FileOpenPostNotify?.Invoke(fileName);
            return document;
        }

        /// <summary>Creates a new, unsaved document, as the user's File New does.</summary>
        public HostDocument NewDocument(swDocumentTypes_e type, string title, string template = "")
        {
            if ((FileNewPreNotify?.Invoke((int)type, template) ?? 0) != 0)
                return null;
            HostDocument document = Create(type, "", title);
            Add(document);
            FileNewNotify2?.Invoke(document, (int)type, template);
            return document;
        }

        private HostDocument Create(swDocumentTypes_e type, string pathName, string title)
        {
            switch (type)
            {
                case swDocumentTypes_e.swDocPART: return new HostPart(this, pathName, title);
                case swDocumentTypes_e.swDocASSEMBLY: return new HostAssembly(this, pathName, title);
                case swDocumentTypes_e.swDocDRAWING: return new HostDrawing(this, pathName, title);
                default: throw new ArgumentException("Unknown document type " + type);
            }
        }

        private void Add(HostDocument document)
        {
            _documents.Add(document);
            SetActive(document);
        }

        private void SetActive(HostDocument document)
        {
            Active = document;
            ActiveDocChangeNotify?.Invoke();
            ActiveModelDocChangeNotify?.Invoke();
        }

        public void DocumentVisible(bool visible, int type)
        {
            if (visible) _hiddenTypes.Remove(type); else _hiddenTypes.Add(type);
        }

        public void CloseDoc(string name)
        {
            HostDocument document = Find(name);
            if (document == null)
                return;
            document.Close();
            _documents.Remove(document);
            if (Active == document)
                SetActive(_documents.LastOrDefault());
        }

        public object ActivateDoc2(string name, bool silent, ref int errors)
        {
            HostDocument document = Find(name);
            if (document == null)
            {
                errors = (int)swActivateDocError_e.swGenericActivationError;
                return null;
            }
            SetActive(document);
            return document;
        }

        /// <summary>Pairs of file name and full path of the documents that a document references.</summary>
        public object GetDocumentDependencies2(string document, bool traverseFlag, bool searchFlag, bool addReadOnlyInfo)
        {
            // traverseFlag, searchFlag and addReadOnlyInfo are ignored, and only the References
            // dictionary is consulted; the real method takes the dependencies from the file and
            // goes down all levels when traverseFlag is set.
            List<string> references;
            if (!References.TryGetValue(document, out references))
                return null;
            return references.SelectMany(r => new[] { Path.GetFileName(r), r }).ToArray();
        }

        public bool ReplaceReferencedDocument(string referencingDocument, string referencedDocument, string newReference)
        {
            List<string> references;
            if (!References.TryGetValue(referencingDocument, out references))
                return false;
            int index = references.FindIndex(r => string.Equals(r, referencedDocument, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                return false;
            references[index] = newReference;
            return true;
        }

        /// <summary>The stand-in draws no previews.</summary>
        public object GetPreviewBitmap(string fileName, string configuration) { return null; }

        public void SetPromptFilename(string fileName) { PromptFilename = fileName; }
        public void SetMultipleFilenamesPrompt(object fileNames) { MultipleFilenamesPrompt = (string[])fileNames; }
        public void SetMissingReferencePathName(string fileName) { MissingReferencePathName = fileName; }

        public bool GetUserPreferenceToggle(int preference) { return Preferences.Get<bool>("Toggle", preference); }
        public void SetUserPreferenceToggle(int preference, bool value) { Preferences.Set("Toggle", preference, value); }
        public int GetUserPreferenceIntegerValue(int preference) { return Preferences.Get<int>("Integer", preference); }
        public bool SetUserPreferenceIntegerValue(int preference, int value) { return Preferences.Set("Integer", preference, value); }
        public double GetUserPreferenceDoubleValue(int preference) { return Preferences.Get<double>("Double", preference); }
        public bool SetUserPreferenceDoubleValue(int preference, double value) { return Preferences.Set("Double", preference, value); }
        public string GetUserPreferenceStringValue(int preference) { return Preferences.Get<string>("String", preference); }
        public bool SetUserPreferenceStringValue(int preference, string value) { return Preferences.Set("String", preference, value); }
        public string GetUserPreferenceStringListValue(int preference) { return Preferences.Get<string>("StringList", preference); }
        public void SetUserPreferenceStringListValue(int preference, string value) { Preferences.Set("StringList", preference, value); }

        /// <summary>The host goes idle.</summary>
        public void Idle() { OnIdleNotify?.Invoke(); }

        /// <summary>The host closes a command that was running.</summary>
        public void CloseCommand(int command, int reason) { CommandCloseNotify?.Invoke(command, reason); }

        /// <summary>
        /// Calls a method of the add-in's callback object by its name, through the interfaces it
        /// implements, as COM does.
        /// </summary>
        public object CallAddin(string methodName)
        {
            foreach (Type type in new[] { CallbackObject.GetType() }.Concat(CallbackObject.GetType().GetInterfaces()))
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method != null)
                    return method.Invoke(CallbackObject, null);
            }
            throw new MissingMethodException(CallbackObject.GetType().Name, methodName);
        }

        /// <summary>
        /// The user clicks a command: the host asks its enable method and calls its callback only
        /// when the command is enabled (1 unchecked, 3 checked). Returns the enable state.
        /// </summary>
        public int Click(string callback, string enable)
        {
            int state = (int)CallAddin(enable);
            if (state == 1 || state == 3)
                CallAddin(callback);
            return state;
        }

        /// <summary>Raises an event that no action of this stand-in starts.</summary>
        public int Fire(string eventName, params object[] arguments) { return HostEvents.Fire(this, eventName, arguments); }

        public event Func<int> ActiveDocChangeNotify;
        public event Func<int> ActiveModelDocChangeNotify;
        public event Func<int> BeginRecordNotify;
        public event Func<string, int, int> BeginTranslationNotify;
        public event Func<int, int, int> CommandCloseNotify;
        public event Func<int> DestroyNotify;
        public event Func<string, int> DocumentConversionNotify;
        public event Func<string, string, int> DocumentLoadNotify;
        public event Func<int> EndRecordNotify;
        public event Func<string, int, int> EndTranslationNotify;
        public event Func<object, int, string, int> FileNewNotify2;
        public event Func<int, string, int> FileNewPreNotify;
        public event Func<string, int> FileOpenNotify2;
        public event Func<string, int> FileOpenPostNotify;
        public event Func<string, int> FileOpenPreNotify;
        public event Func<string, int, int> JournalWriteNotify;
        public event Func<object, int, int, int> LightSheetCreateNotify;
        public event Func<string, int> NonNativeFileOpenNotify;
        public event Func<int> OnIdleNotify;
        public event Func<int, string, int, int, int> PromptForFilenameNotify;
        public event PromptForMultipleFileNamesNotifyHandler PromptForMultipleFileNamesNotify;
        public event Func<object, int, int> PropertySheetCreateNotify;
        public event Func<string, int> ReferencedFilePreNotify;
        public event Func<string, int> ReferenceNotFoundNotify;
    }

    public class HostMenuItem
    {
        public string Path { get; set; }
        public int Position { get; set; }
        public string Callback { get; set; }
        public string Enable { get; set; }
        public string Bitmap { get; set; }
    }

    public class HostFrame : Frame
    {
        public HostFrame(long windowHandle) { WindowHandle = windowHandle; }

        public long WindowHandle { get; set; }

        /// <summary>The main menus shown for each document type.</summary>
        public Dictionary<int, List<string>> SubMenus { get; } = new Dictionary<int, List<string>>
        {
            { (int)swDocumentTypes_e.swDocNONE, new List<string> { "&File", "&View", "&Tools", "&Help" } },
            { (int)swDocumentTypes_e.swDocPART, new List<string> { "&File", "&Edit", "&View", "&Insert", "&Tools", "&Window", "&Help" } },
            { (int)swDocumentTypes_e.swDocASSEMBLY, new List<string> { "&File", "&Edit", "&View", "&Insert", "&Tools", "&Window", "&Help" } },
            { (int)swDocumentTypes_e.swDocDRAWING, new List<string> { "&File", "&Edit", "&View", "&Insert", "&Tools", "&Window", "&Help" } }
        };

        public int GetHWnd() { return (int)WindowHandle; }
        public long GetHWndx64() { return WindowHandle; }

        public object GetSubMenus(int documentType, string menuPath)
        {
            List<string> menus;
            return SubMenus.TryGetValue(documentType, out menus) ? menus.ToArray() : null;
        }
    }

    /// <summary>
    /// User preferences kept by their kind (toggle, integer, double, string, string list, text
    /// format) and number, as each kind numbers its own; an unset one reads as the type's default.
    /// </summary>
    public class HostPreferences
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// An unset preference reads as default(T) here, whereas the real host returns its own
        /// setting for each preference, which is not in general zero, false or null.
        /// </summary>
        public T Get<T>(string kind, int preference)
        {
            object value;
            return _values.TryGetValue(kind + preference, out value) ? (T)value : default(T);
        }

        public bool Set(string kind, int preference, object value)
        {
            _values[kind + preference] = value;
            return true;
        }
    }

    internal static class HostEvents
    {
        /// <summary>Invokes the handlers of an event by its name; no handler gives 0.</summary>
        public static int Fire(object source, string eventName, object[] arguments)
        {
            for (Type type = source.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    Delegate handlers = (Delegate)field.GetValue(source);
                    return handlers == null ? 0 : (int)handlers.DynamicInvoke(arguments);
                }
            }
            throw new ArgumentException("No event " + eventName);
        }
    }
}
