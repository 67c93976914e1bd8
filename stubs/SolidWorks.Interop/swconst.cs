// Stand-in for the CAD host's API (its constants): only the enumerations and members that the
// project uses. It is not the host.
using System;

namespace SolidWorks.Interop.swconst
{
    public enum swActivateDocError_e { swGenericActivationError = 1 }

    public enum swBlockingStates_e { swNoBlock = 0, swFullBlock = 1, swModifyBlock = 2, swPartialModifyBlock = 3 }

    public enum swCommandItemType_e { swMenuItem = 1, swToolbarItem = 2 }

    public enum swCommandTabButtonTextDisplay_e { swCommandTabButton_NoText = 0, swCommandTabButton_TextBelow = 2 }

    public enum swCommand_e { }

    public enum swComponentVisibilityState_e { swComponentHidden = 0, swComponentVisible = 1 }

    /// <summary>
    /// Declared empty here, whereas the host's enumeration names its notify kinds; the
    /// user-preference enumerations below are likewise empty, unlike the host's, so their values
    /// can only be reached by casting integers.
    /// </summary>
    public enum swDestroyNotifyType_e { }

    public enum swDimensionDrivenState_e { swDimensionDriven = 1 }

    public enum swDimensionType_e { swChamferDimension = 13 }

    [Flags]
    public enum swDocTemplateTypes_e
    {
        swDocTemplateTypeNONE = 1,
        swDocTemplateTypePART = 2,
        swDocTemplateTypeASSEMBLY = 4,
        swDocTemplateTypeDRAWING = 8,
        swDocTemplateTypeInContextPart = 16
    }

    public enum swDocumentTypes_e { swDocNONE = 0, swDocPART = 1, swDocASSEMBLY = 2, swDocDRAWING = 3 }

    public enum swFeatureNameID_e { swFmAttribute }

    [Flags]
    public enum swFileLoadError_e
    {
        swGenericError = 1,
        swFileNotFoundError = 2,
        swFutureVersion = 8192,
        swFileWithSameTitleAlreadyOpen = 65536,
        swLiquidMachineDoc = 131072
    }

    [Flags]
    public enum swFileSaveError_e
    {
        swGenericSaveError = 1,
        swReadOnlySaveError = 2,
        swFileNameEmpty = 4,
        swFileNameContainsAtSign = 8,
        swFileLockError = 16,
        swFileSaveFormatNotAvailable = 32,
        swFileSaveAsDoNotOverwrite = 128,
        swFileSaveAsInvalidFileExtension = 256,
        swFileSaveAsNameExceedsMaxPathLength = 1024
    }

    public enum swFileSaveTypes_e { swFileSave = 1, swFileSaveAs = 2, swFileSaveAsCopy = 3 }

    public enum swInConfigurationOpts_e { swAllConfiguration = 2 }

    public enum swMenuIdentifiers_e { swToolsMenu = 6 }

    public enum swNameType_e { swFeatureName = 0 }

    [Flags]
    public enum swOpenDocOptions_e
    {
        swOpenDocOptions_Silent = 1,
        swOpenDocOptions_OverrideDefaultLoadLightweight = 64
    }

    public enum swParamType_e { swParamTypeDouble = 0, swParamTypeInteger = 1, swParamTypeString = 2, swParamTypeDVector = 3 }

    public enum swPrompForFilenameCause_e { }

    public enum swPropSheetType_e { }

    [Flags]
    public enum swSaveAsOptions_e { swSaveAsOptions_Silent = 1, swSaveAsOptions_SaveReferenced = 4 }

    public enum swSelectType_e { swSelCOMPONENTS = 20 }

    public enum swToolbarDockStatePosition_e { swToolbarDockLast = 5 }

    public enum swTranslationNotifyOptions_e { }

    public enum swUIStates_e { swIsHiddenInFeatureMgr = 1 }

    public enum swUserPreferenceDoubleValue_e { }

    public enum swUserPreferenceIntegerValue_e { }

    public enum swUserPreferenceOption_e { swDetailingNoOptionSpecified = 0 }

    public enum swUserPreferenceStringListValue_e { }

    public enum swUserPreferenceStringValue_e { }

    public enum swUserPreferenceTextFormat_e { }

    public enum swUserPreferenceToggle_e { }

    public enum swUserUnitsType_e { }
}
