// Stand-in for the CAD host's API: the host's object types as interfaces, with only the members
// that the project calls, and the host's events. It is not the host.
using System;

namespace SolidWorks.Interop.sldworks
{
    public delegate int PromptForMultipleFileNamesNotifyHandler(int openOrSave, ref object suggestedFileNames, ref object documentTypes, int cause);

    public interface SldWorks
    {
        object ActiveDoc { get; }
        string RevisionNumber();
        bool SetAddinCallbackInfo(int moduleHandle, object callbackObject, int cookie);
        CommandManager GetCommandManager(int cookie);
        object Frame();
        string GetLocalizedMenuName(int menuId);
        int AddMenuItem4(int documentType, int cookie, string menuItem, int position, string menuCallback, string menuEnableMethod, string hint, string bitmapFileName);
        object DefineAttribute(string name);
        object GetDocuments();
        object GetOpenDocumentByName(string documentName);
        object OpenDoc6(string fileName, int type, int options, string configuration, ref int errors, ref int warnings);
        void DocumentVisible(bool visible, int type);
        void CloseDoc(string name);
        object ActivateDoc2(string name, bool silent, ref int errors);
        object GetDocumentDependencies2(string document, bool traverseFlag, bool searchFlag, bool addReadOnlyInfo);
        bool ReplaceReferencedDocument(string referencingDocument, string referencedDocument, string newReference);
        object GetPreviewBitmap(string fileName, string configuration);
        void SetPromptFilename(string fileName);
        void SetMultipleFilenamesPrompt(object fileNames);
        void SetMissingReferencePathName(string fileName);
        bool GetUserPreferenceToggle(int preference);
        void SetUserPreferenceToggle(int preference, bool value);
        int GetUserPreferenceIntegerValue(int preference);
        bool SetUserPreferenceIntegerValue(int preference, int value);
        double GetUserPreferenceDoubleValue(int preference);
        bool SetUserPreferenceDoubleValue(int preference, double value);
        string GetUserPreferenceStringValue(int preference);
        bool SetUserPreferenceStringValue(int preference, string value);
        string GetUserPreferenceStringListValue(int preference);
        void SetUserPreferenceStringListValue(int preference, string value);

        /// <summary>
        /// These events are typed as Func delegates here, while the host's interop declares a
        /// separate handler delegate type for each event. Handlers therefore compile against these
        /// signatures, but not against the host's own delegate names.
        /// </summary>
        event Func<int> ActiveDocChangeNotify;
        event Func<int> ActiveModelDocChangeNotify;
        event Func<int> BeginRecordNotify;
        event Func<string, int, int> BeginTranslationNotify;
        event Func<int, int, int> CommandCloseNotify;
        event Func<int> DestroyNotify;
        event Func<string, int> DocumentConversionNotify;
        event Func<string, string, int> DocumentLoadNotify;
        event Func<int> EndRecordNotify;
        event Func<string, int, int> EndTranslationNotify;
        event Func<object, int, string, int> FileNewNotify2;
        event Func<int, string, int> FileNewPreNotify;
        event Func<string, int> FileOpenNotify2;
        event Func<string, int> FileOpenPostNotify;
        event Func<string, int> FileOpenPreNotify;
        event Func<string, int, int> JournalWriteNotify;
        event Func<object, int, int, int> LightSheetCreateNotify;
        event Func<string, int> NonNativeFileOpenNotify;
        event Func<int> OnIdleNotify;
        event Func<int, string, int, int, int> PromptForFilenameNotify;
        event PromptForMultipleFileNamesNotifyHandler PromptForMultipleFileNamesNotify;
        event Func<object, int, int> PropertySheetCreateNotify;
        event Func<string, int> ReferencedFilePreNotify;
        event Func<string, int> ReferenceNotFoundNotify;
    }

    public interface Frame
    {
        int GetHWnd();
        long GetHWndx64();
        object GetSubMenus(int documentType, string menuPath);
    }

    public interface ModelDoc
    {
        int GetType();
    }

    public interface ModelDoc2
    {
        int GetType();
        string GetPathName();
        string GetTitle();
        int GetBlockingState();
        void SetBlockingState(int state);
        void ResetBlockingState();
        bool IsEditingSelf();
        FeatureManager FeatureManager { get; }
        ModelDocExtension Extension { get; }
        object SelectionManager { get; }
        bool GetSaveFlag();
        bool Save3(int options, ref int errors, ref int warnings);
        object GetUserUnit(int unitType);
        bool ClearSelection2(bool all);
        object FirstFeature();
        EquationMgr GetEquationMgr();
        object GetActiveConfiguration();
    }

    public interface Configuration
    {
        Component2 GetRootComponent3(bool resolve);
    }

    /// <summary>The events that the host raises on each open part, assembly and drawing.</summary>
    public interface DocumentEventSource
    {
        /// <summary>
        /// Like the application events above, these use Func types in place of the host's per-event
        /// handler delegates.
        /// </summary>
        event Func<int> ActiveConfigChangeNotify;
        event Func<int> ActiveConfigChangePostNotify;
        event Func<int, int> DestroyNotify2;
        event Func<string, int> FileSaveAsNotify2;
        event Func<string, int> FileSaveNotify;
        event Func<int, string, int> FileSavePostNotify;
        event Func<int> FileSavePostCancelNotify;
    }

    public interface PartDoc : DocumentEventSource
    {
        object FeatureByName(string name);
        event Func<string, int> ActiveDisplayStateChangePostNotify;
        event Func<int> ActiveDisplayStateChangePreNotify;
    }

    public interface AssemblyDoc : DocumentEventSource
    {
        object FeatureByName(string name);
        object GetComponents(bool topLevelOnly);
        object GetEditTarget();
        event Func<string, int> ActiveDisplayStateChangePostNotify;
    }

    public interface DrawingDoc : DocumentEventSource
    {
        object FeatureByName(string name);
    }

    public interface ModelDocExtension
    {
        bool NeedsRebuild { get; }
        bool IsFutureVersion();
        bool GetUserPreferenceToggle(int preference, int option);
        bool SetUserPreferenceToggle(int preference, int option, bool value);
        int GetUserPreferenceInteger(int preference, int option);
        bool SetUserPreferenceInteger(int preference, int option, int value);
        double GetUserPreferenceDouble(int preference, int option);
        bool SetUserPreferenceDouble(int preference, int option, double value);
        string GetUserPreferenceString(int preference, int option);
        bool SetUserPreferenceString(int preference, int option, string value);
        TextFormat GetUserPreferenceTextFormat(int preference, int option);
        bool SetUserPreferenceTextFormat(int preference, int option, TextFormat value);
    }

    public interface TextFormat
    {
    }

    public interface UserUnit
    {
        string GetUnitsString(bool abbreviation);
    }

    public interface Feature
    {
        object GetNextFeature();
        object GetFirstSubFeature();
        object GetNextSubFeature();
        string GetTypeName2();
        object GetSpecificFeature2();
        object GetFirstDisplayDimension();
        object GetNextDisplayDimension(object displayDimension);
        bool GetUIState(int state);
        void SetUIState(int state, bool value);
    }

    public interface FeatureManager
    {
        bool IsNameUsed(int nameType, string name);
        string get_FeatureName(int featureNameId);
        object GetFreezeLocation();
    }

    public interface Component2
    {
        object GetModelDoc2();
        object GetChildren();
        bool IsSuppressed();
        bool IsVirtual { get; }
        bool IsLoaded();
        bool IsEnvelope();
        bool IsPatternInstance();
        bool IsMirrored();
        int Visible { get; }
    }

    public interface DisplayDimension
    {
        int Type2 { get; }
        Dimension GetDimension2(int index);
    }

    public interface Dimension
    {
        string Name { get; }
        bool ReadOnly { get; }
        bool IsReference();
        bool IsDesignTableDimension();
        int DrivenState { get; }
    }

    public interface EquationMgr
    {
        int GetCount();
        string get_Equation(int index);
        void set_Equation(int index, string equation);
        double get_Value(int index);
        bool get_Suppression(int index);
        int Status { get; }
        int EvaluateAll();
    }

    public interface SelectionMgr
    {
        int GetSelectedObjectCount2(int mark);
        int GetSelectedObjectType3(int index, int mark);
        object GetSelectedObject6(int index, int mark);
        Component2 GetSelectedObjectsComponent3(int index, int mark);
    }

    public interface IAttribute
    {
        object GetDefinition();
    }

    public interface Attribute : IAttribute
    {
        string GetName();
        object GetParameter(string name);
        bool Delete(bool recordHistory);
    }

    public interface AttributeDef
    {
        bool AddParameter(string name, int type, double defaultValue, int options);
        bool Register();
        Attribute CreateInstance5(object ownerDocument, object ownerEntity, string name, int options, int configurationOptions);
    }

    public interface Parameter
    {
        int GetType();
        double GetDoubleValue();
        string GetStringValue();
        bool GetVector(out double x, out double y, out double z);
        bool SetDoubleValue2(double value, int configurationOptions, string configurationName);
        bool SetStringValue2(string value, int configurationOptions, string configurationName);
        bool SetVector2(double x, double y, double z, int configurationOptions, string configurationName);
    }

    public interface CommandManager
    {
        CommandGroup CreateCommandGroup(int userId, string title, string toolTip, string hint, int position);
        CommandGroup AddContextMenu(int userId, string title);
        bool RemoveCommandGroup(int userId);
        CommandTab GetCommandTab(int documentType, string name);
        CommandTab AddCommandTab(int documentType, string name);
    }

    public interface CommandGroup
    {
        int ShowInDocumentType { get; set; }
        bool HasMenu { get; set; }
        bool HasToolbar { get; set; }
        int SelectType { get; set; }
        string CustomNames { get; set; }
        string SmallMainIcon { get; set; }
        string LargeMainIcon { get; set; }
        string SmallIconList { get; set; }
        string LargeIconList { get; set; }
        int DockingState { get; set; }
        int ToolbarId { get; }
        int get_CommandID(int index);
        void set_MenuPosition(int documentType, int position);
        int AddCommandItem2(string name, int position, string hint, string toolTip, int imageListIndex, string callbackFunction, string enableMethod, int userId, int menuToolbarOption);
        bool AddSpacer2(int position, int menuToolbarOption);
        bool Activate();
    }

    public interface CommandTab
    {
        string Name { get; set; }
        int GetCommandTabBoxCount();
        CommandTabBox AddCommandTabBox();
    }

    public interface CommandTabBox
    {
        bool AddCommands(object commandIds, object textTypes);
    }
}
