/*
 * Connects the Raise methods of SolidWorksEvents to the host application's notification events,
 * and removes them again with one line per event in the same order in both methods. Attach and
 * Detach work in pairs. Subscribing twice makes each notification reach its Raise method twice.
 * Any event left out of the Detach list keeps calling into this object after the others are
 * removed.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
    /// <summary>
    /// Subscribes the Raise methods to the host application's events of the same name, and takes them off again.
    /// </summary>
    public partial class SolidWorksEvents
    {
        /// <summary>
        /// Subscribes all 24 handlers. Each Raise method's signature must match its event's
        /// delegate type, so a changed event type shows up here as a compile error rather than at
        /// run time.
        /// </summary>
        private void AttachSolidWorksEventHandler()
        {
            _solidWorks.ActiveDocChangeNotify += RaiseActiveDocChangeNotify;
            _solidWorks.ActiveModelDocChangeNotify += RaiseActiveModelDocChangeNotify;
            _solidWorks.BeginRecordNotify += RaiseBeginRecordNotify;
            _solidWorks.BeginTranslationNotify += RaiseBeginTranslationNotify;
            _solidWorks.CommandCloseNotify += RaiseCommandCloseNotify;
            _solidWorks.DestroyNotify += RaiseDestroyNotify;
            _solidWorks.DocumentConversionNotify += RaiseDocumentConversionNotify;
            _solidWorks.DocumentLoadNotify += RaiseDocumentLoadNotify;
            _solidWorks.EndRecordNotify += RaiseEndRecordNotify;
            _solidWorks.EndTranslationNotify += RaiseEndTranslationNotify;
            _solidWorks.FileNewNotify2 += RaiseFileNewNotify2;
            _solidWorks.FileNewPreNotify += RaiseFileNewPreNotify;
            _solidWorks.FileOpenNotify2 += RaiseFileOpenNotify2;
            _solidWorks.FileOpenPostNotify += RaiseFileOpenPostNotify;
            _solidWorks.FileOpenPreNotify += RaiseFileOpenPreNotify;
            _solidWorks.JournalWriteNotify += RaiseJournalWriteNotify;
            _solidWorks.LightSheetCreateNotify += RaiseLightSheetCreateNotify;
            _solidWorks.NonNativeFileOpenNotify += RaiseNonNativeFileOpenNotify;
            _solidWorks.OnIdleNotify += RaiseOnIdleNotify;
            _solidWorks.PromptForFilenameNotify += RaisePromptForFilenameNotify;
            _solidWorks.PromptForMultipleFileNamesNotify += RaisePromptForMultipleFileNamesNotify;
            _solidWorks.PropertySheetCreateNotify += RaisePropertySheetCreateNotify;
            _solidWorks.ReferencedFilePreNotify += RaiseReferencedFilePreNotify;
            _solidWorks.ReferenceNotFoundNotify += RaiseReferenceNotFoundNotify;
        }

        /// <summary>
        /// Must list the same 24 events as AttachSolidWorksEventHandler; each -= takes off one
        /// subscription, so one Detach undoes one Attach.
        /// </summary>
        private void DetachSolidWorksEventHandler()
        {
            _solidWorks.ActiveDocChangeNotify -= RaiseActiveDocChangeNotify;
            _solidWorks.ActiveModelDocChangeNotify -= RaiseActiveModelDocChangeNotify;
            _solidWorks.BeginRecordNotify -= RaiseBeginRecordNotify;
            _solidWorks.BeginTranslationNotify -= RaiseBeginTranslationNotify;
            _solidWorks.CommandCloseNotify -= RaiseCommandCloseNotify;
            _solidWorks.DestroyNotify -= RaiseDestroyNotify;
            _solidWorks.DocumentConversionNotify -= RaiseDocumentConversionNotify;
            _solidWorks.DocumentLoadNotify -= RaiseDocumentLoadNotify;
            _solidWorks.EndRecordNotify -= RaiseEndRecordNotify;
            _solidWorks.EndTranslationNotify -= RaiseEndTranslationNotify;
            _solidWorks.FileNewNotify2 -= RaiseFileNewNotify2;
            _solidWorks.FileNewPreNotify -= RaiseFileNewPreNotify;
            _solidWorks.FileOpenNotify2 -= RaiseFileOpenNotify2;
            _solidWorks.FileOpenPostNotify -= RaiseFileOpenPostNotify;
            _solidWorks.FileOpenPreNotify -= RaiseFileOpenPreNotify;
            _solidWorks.JournalWriteNotify -= RaiseJournalWriteNotify;
            _solidWorks.LightSheetCreateNotify -= RaiseLightSheetCreateNotify;
            _solidWorks.NonNativeFileOpenNotify -= RaiseNonNativeFileOpenNotify;
            _solidWorks.OnIdleNotify -= RaiseOnIdleNotify;
            _solidWorks.PromptForFilenameNotify -= RaisePromptForFilenameNotify;
            _solidWorks.PromptForMultipleFileNamesNotify -= RaisePromptForMultipleFileNamesNotify;
            _solidWorks.PropertySheetCreateNotify -= RaisePropertySheetCreateNotify;
            _solidWorks.ReferencedFilePreNotify -= RaiseReferencedFilePreNotify;
            _solidWorks.ReferenceNotFoundNotify -= RaiseReferenceNotFoundNotify;
        }
    }
}
