// Stand-in for the CAD host, not the host: plain in-memory documents, each a ModelDoc2, a ModelDoc
// and one of PartDoc, AssemblyDoc or DrawingDoc, keeping what they are given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorks.StandIn
{
    public abstract class HostDocument : ModelDoc2, ModelDoc, DocumentEventSource
    {
        private readonly swDocumentTypes_e _type;

        protected HostDocument(HostApplication host, swDocumentTypes_e type, string pathName, string title)
        {
            Host = host;
            _type = type;
            PathName = pathName;
            Title = title;
            Visible = true;
            FeatureManager = new HostFeatureManager(this);
            Extension = new HostModelDocExtension(this);
            SelectionManager = new HostSelectionMgr();
            Equations = new HostEquationMgr();
            AddFeature("Origin", "OriginProfileFeature");
        }

        public HostApplication Host { get; private set; }
        public string PathName { get; set; }
        public string Title { get; set; }
        public bool Visible { get; set; }
        public int BlockingState { get; private set; }
        public bool Dirty { get; set; }
        public bool NeedsRebuild { get; set; }
        public bool FutureVersion { get; set; }
        public HostFeature FreezeLocation { get; set; }
        public List<HostFeature> Features { get; } = new List<HostFeature>();
        public Dictionary<int, HostUserUnit> Units { get; } = new Dictionary<int, HostUserUnit>();
        public HostEquationMgr Equations { get; private set; }
        public FeatureManager FeatureManager { get; private set; }
        public ModelDocExtension Extension { get; private set; }
        public object SelectionManager { get; private set; }

        public new int GetType() { return (int)_type; }
        public string GetPathName() { return PathName; }
        public string GetTitle() { return Title; }
        public int GetBlockingState() { return BlockingState; }
        public void SetBlockingState(int state) { BlockingState = state; }
        public void ResetBlockingState() { BlockingState = (int)swBlockingStates_e.swNoBlock; }
        /// <summary>
        /// Any document other than an assembly reports editing itself.
        /// </summary>
        public virtual bool IsEditingSelf() { return true; }
        public bool GetSaveFlag() { return Dirty; }
        /// <summary>
        /// A unit type not put into Units throws here, while the host returns a unit for each unit
        /// type.
        /// </summary>
        public object GetUserUnit(int unitType) { return Units[unitType]; }
        /// <summary>
        /// The argument is ignored and every selection is cleared.
        /// </summary>
        public bool ClearSelection2(bool all) { ((HostSelectionMgr)SelectionManager).Selected.Clear(); return true; }
        public object FirstFeature() { return Features.FirstOrDefault(); }
        public EquationMgr GetEquationMgr() { return Equations; }
        /// <summary>
        /// Parts and drawings return null here, while the host returns the active configuration of
        /// a part.
        /// </summary>
        public virtual object GetActiveConfiguration() { return null; }

        public HostFeature AddFeature(string name, string typeName)
        {
            HostFeature feature = new HostFeature(Features, name, typeName);
            Features.Add(feature);
            return feature;
        }

        /// <summary>Every feature, each followed by its sub-features, depth first.</summary>
        public IEnumerable<HostFeature> AllFeatures() { return Features.SelectMany(f => f.WithSubFeatures()); }

        public object FeatureByName(string name) { return AllFeatures().FirstOrDefault(f => f.Name == name); }

        /// <summary>Saves to the document's path; a cancelling listener or an unwritable path fails it.</summary>
        public bool Save3(int options, ref int errors, ref int warnings)
        {
            // Nothing is written to disk: a successful save only clears Dirty and raises the
            // post-save event. The options argument is ignored.
            if ((FileSaveNotify?.Invoke(PathName) ?? 0) != 0)
            {
                FileSavePostCancelNotify?.Invoke();
                return false;
            }
            if (string.IsNullOrEmpty(PathName))
                errors = (int)swFileSaveError_e.swFileNameEmpty;
            else if (Path.GetFileName(PathName).Contains("@"))
                errors = (int)swFileSaveError_e.swFileNameContainsAtSign;
            else if (File.Exists(PathName) && new FileInfo(PathName).IsReadOnly)
                errors = (int)swFileSaveError_e.swReadOnlySaveError;
            if (errors != 0)
                return false;
            Dirty = false;
            FileSavePostNotify?.Invoke((int)swFileSaveTypes_e.swFileSave, PathName);
            return true;
        }

        internal void Close() { DestroyNotify2?.Invoke(0); }

        /// <summary>Raises an event that no action of this stand-in starts.</summary>
        public int Fire(string eventName, params object[] arguments) { return HostEvents.Fire(this, eventName, arguments); }

        public event Func<int> ActiveConfigChangeNotify;
        public event Func<int> ActiveConfigChangePostNotify;
        public event Func<int, int> DestroyNotify2;
        public event Func<string, int> FileSaveAsNotify2;
        public event Func<string, int> FileSaveNotify;
        public event Func<int, string, int> FileSavePostNotify;
        public event Func<int> FileSavePostCancelNotify;
    }

    public class HostPart : HostDocument, PartDoc
    {
        public HostPart(HostApplication host, string pathName, string title) : base(host, swDocumentTypes_e.swDocPART, pathName, title) { }

        public event Func<string, int> ActiveDisplayStateChangePostNotify;
        public event Func<int> ActiveDisplayStateChangePreNotify;
    }

    public class HostDrawing : HostDocument, DrawingDoc
    {
        public HostDrawing(HostApplication host, string pathName, string title) : base(host, swDocumentTypes_e.swDocDRAWING, pathName, title) { }
    }

    public class HostAssembly : HostDocument, AssemblyDoc
    {
        public HostAssembly(HostApplication host, string pathName, string title) : base(host, swDocumentTypes_e.swDocASSEMBLY, pathName, title)
        {
            Root = new HostComponent(title, this);
            EditTarget = this;
        }

        /// <summary>The root component of the active configuration; its children are the top level.</summary>
        public HostComponent Root { get; private set; }

        /// <summary>The document being edited: the assembly itself or a component's document.</summary>
        public HostDocument EditTarget { get; set; }

        public override bool IsEditingSelf() { return EditTarget == this; }
        public object GetEditTarget() { return EditTarget; }
        public override object GetActiveConfiguration() { return new HostConfiguration(Root); }

        /// <summary>The top level, or every level one after the other: not in tree order.</summary>
        public object GetComponents(bool topLevelOnly)
        {
            List<object> components = new List<object>();
            for (List<HostComponent> level = Root.Children; level.Count > 0; level = level.SelectMany(c => c.Children).ToList())
            {
                components.AddRange(level);
                if (topLevelOnly)
                    break;
            }
            return components.ToArray();
        }

        public event Func<string, int> ActiveDisplayStateChangePostNotify;
    }

    public class HostConfiguration : Configuration
    {
        private readonly HostComponent _root;

        public HostConfiguration(HostComponent root) { _root = root; }

        public Component2 GetRootComponent3(bool resolve) { return _root; }
    }

    public class HostComponent : Component2
    {
        public HostComponent(string name, HostDocument document)
        {
            Name = name;
            Document = document;
            Loaded = true;
            Visible = (int)swComponentVisibilityState_e.swComponentVisible;
        }

        public string Name { get; set; }
        public HostDocument Document { get; set; }
        public bool Suppressed { get; set; }
        public bool IsVirtual { get; set; }
        public bool Loaded { get; set; }
        public bool Envelope { get; set; }
        public bool PatternInstance { get; set; }
        public bool Mirrored { get; set; }
        public int Visible { get; set; }
        public List<HostComponent> Children { get; } = new List<HostComponent>();

        public HostComponent AddChild(string name, HostDocument document)
        {
            HostComponent child = new HostComponent(name, document);
            Children.Add(child);
            return child;
        }

        /// <summary>A suppressed or unloaded component has no document.</summary>
        public object GetModelDoc2() { return Loaded && !Suppressed ? Document : null; }
        public object GetChildren() { return Children.ToArray<object>(); }
        public bool IsSuppressed() { return Suppressed; }
        public bool IsLoaded() { return Loaded; }
        public bool IsEnvelope() { return Envelope; }
        public bool IsPatternInstance() { return PatternInstance; }
        public bool IsMirrored() { return Mirrored; }
    }

    public class HostFeature : Feature
    {
        private readonly List<HostFeature> _siblings;

        internal HostFeature(List<HostFeature> siblings, string name, string typeName)
        {
            _siblings = siblings;
            Name = name;
            TypeName = typeName;
        }

        public string Name { get; set; }
        public string TypeName { get; set; }
        public bool Hidden { get; set; }
        public object Specific { get; set; }
        public List<HostFeature> SubFeatures { get; } = new List<HostFeature>();
        public List<HostDisplayDimension> DisplayDimensions { get; } = new List<HostDisplayDimension>();

        public HostFeature AddSubFeature(string name, string typeName)
        {
            HostFeature feature = new HostFeature(SubFeatures, name, typeName);
            SubFeatures.Add(feature);
            return feature;
        }

        public HostDisplayDimension AddDisplayDimension(int type, params HostDimension[] dimensions)
        {
            HostDisplayDimension displayDimension = new HostDisplayDimension(type, dimensions);
            DisplayDimensions.Add(displayDimension);
            return displayDimension;
        }

        internal void Remove() { _siblings.Remove(this); }

        public IEnumerable<HostFeature> WithSubFeatures() { return new[] { this }.Concat(SubFeatures.SelectMany(f => f.WithSubFeatures())); }

        private object Next() { return _siblings.SkipWhile(f => f != this).Skip(1).FirstOrDefault(); }

        public object GetNextFeature() { return Next(); }
        public object GetNextSubFeature() { return Next(); }
        public object GetFirstSubFeature() { return SubFeatures.FirstOrDefault(); }
        public string GetTypeName2() { return TypeName; }
        public object GetSpecificFeature2() { return Specific; }
        public object GetFirstDisplayDimension() { return DisplayDimensions.FirstOrDefault(); }
        public object GetNextDisplayDimension(object displayDimension) { return DisplayDimensions.SkipWhile(d => d != displayDimension).Skip(1).FirstOrDefault(); }
        /// <summary>
        /// Only the hidden-in-feature-manager state is kept; every other state reads false and
        /// ignores writes, unlike the host.
        /// </summary>
        public bool GetUIState(int state) { return state == (int)swUIStates_e.swIsHiddenInFeatureMgr && Hidden; }

        public void SetUIState(int state, bool value)
        {
            if (state == (int)swUIStates_e.swIsHiddenInFeatureMgr)
                Hidden = value;
        }
    }

    public class HostFeatureManager : FeatureManager
    {
        private readonly HostDocument _document;

        public HostFeatureManager(HostDocument document) { _document = document; }

        /// <summary>
        /// The name type is ignored and only feature names are checked, while the host checks names
        /// of the requested kind.
        /// </summary>
        public bool IsNameUsed(int nameType, string name) { return _document.AllFeatures().Any(f => f.Name == name); }
        public string get_FeatureName(int featureNameId) { return _document.Host.FeatureTypeNames[featureNameId]; }
        public object GetFreezeLocation() { return _document.FreezeLocation; }
    }

    public class HostDisplayDimension : DisplayDimension
    {
        private readonly HostDimension[] _dimensions;

        public HostDisplayDimension(int type, HostDimension[] dimensions)
        {
            Type2 = type;
            _dimensions = dimensions;
        }

        public int Type2 { get; private set; }
        public Dimension GetDimension2(int index) { return _dimensions[index]; }
    }

    public class HostDimension : Dimension
    {
        public HostDimension(string name) { Name = name; }

        public string Name { get; set; }
        public bool ReadOnly { get; set; }
        public bool Reference { get; set; }
        public bool DesignTable { get; set; }
        public int DrivenState { get; set; }
        public bool IsReference() { return Reference; }
        public bool IsDesignTableDimension() { return DesignTable; }
    }

    public class HostModelDocExtension : ModelDocExtension
    {
        private readonly HostDocument _document;

        public HostModelDocExtension(HostDocument document) { _document = document; }

        public HostPreferences Preferences { get; } = new HostPreferences();
        public bool NeedsRebuild { get { return _document.NeedsRebuild; } }
        public bool IsFutureVersion() { return _document.FutureVersion; }
        /// <summary>
        /// The option argument is ignored in every getter and setter here, so each preference holds
        /// one value, while the host can keep values per option.
        /// </summary>
        public bool GetUserPreferenceToggle(int preference, int option) { return Preferences.Get<bool>("Toggle", preference); }
        public bool SetUserPreferenceToggle(int preference, int option, bool value) { return Preferences.Set("Toggle", preference, value); }
        public int GetUserPreferenceInteger(int preference, int option) { return Preferences.Get<int>("Integer", preference); }
        public bool SetUserPreferenceInteger(int preference, int option, int value) { return Preferences.Set("Integer", preference, value); }
        public double GetUserPreferenceDouble(int preference, int option) { return Preferences.Get<double>("Double", preference); }
        public bool SetUserPreferenceDouble(int preference, int option, double value) { return Preferences.Set("Double", preference, value); }
        public string GetUserPreferenceString(int preference, int option) { return Preferences.Get<string>("String", preference); }
        public bool SetUserPreferenceString(int preference, int option, string value) { return Preferences.Set("String", preference, value); }
        public TextFormat GetUserPreferenceTextFormat(int preference, int option) { return Preferences.Get<TextFormat>("TextFormat", preference); }
        public bool SetUserPreferenceTextFormat(int preference, int option, TextFormat value) { return Preferences.Set("TextFormat", preference, value); }
    }

    public class HostTextFormat : TextFormat
    {
    }

    public class HostUserUnit : UserUnit
    {
        public HostUserUnit(string abbreviation, string name)
        {
            Abbreviation = abbreviation;
            Name = name;
        }

        public string Abbreviation { get; private set; }
        public string Name { get; private set; }
        public string GetUnitsString(bool abbreviation) { return abbreviation ? Abbreviation : Name; }
    }

    public class HostSelectionMgr : SelectionMgr
    {
        public class Selection
        {
            public object Object;
            public int Type;
            public int Mark;
            public Component2 Component;
        }

        public List<Selection> Selected { get; } = new List<Selection>();

        public void Select(object selected, swSelectType_e type, int mark, Component2 component)
        {
            Selected.Add(new Selection { Object = selected, Type = (int)type, Mark = mark, Component = component });
        }

        /// <summary>The selections with the mark, or all for -1; indices start at 1.</summary>
        private List<Selection> Marked(int mark) { return Selected.Where(s => mark == -1 || s.Mark == mark).ToList(); }

        public int GetSelectedObjectCount2(int mark) { return Marked(mark).Count; }
        public int GetSelectedObjectType3(int index, int mark) { return Marked(mark)[index - 1].Type; }
        public object GetSelectedObject6(int index, int mark) { return Marked(mark)[index - 1].Object; }
        public Component2 GetSelectedObjectsComponent3(int index, int mark) { return Marked(mark)[index - 1].Component; }
    }
}
