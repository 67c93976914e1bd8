/*
 * Turns SolidWorks application notifications into static .NET events that other add-in code
 * subscribes to, and keeps one per-document event wrapper for each open part, assembly or drawing.
 * The constructor stores the application, creates the document map, calls
 * AttachSolidWorksEventHandler and wraps documents already open. The file-new and file-open
 * raisers add documents as they appear, and RemoveDocumentEvents drops them. Each Raise method
 * calls its subscribers inside a try/catch that passes exceptions to the add-in's ReportException,
 * then returns an int. The pre-notify, prompt and missing-reference raisers return 1 when a
 * subscriber cancels or supplies a file name, otherwise 0. Dispose detaches, disposes the
 * wrappers, clears the map and releases the application COM object.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using global::SolidWorks.Interop.sldworks;
    using global::SolidWorks.Interop.swconst;
    using System.Runtime.InteropServices;
    using System.Diagnostics;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// This class handles the SolidWorks events
    /// </summary>
    public partial class SolidWorksEvents
    {
        #region Constants Declaration

        /// <summary>
        /// The trace category
        /// </summary>
        protected const string _TraceCategory = "SolidWorks Event";

        #endregion

        #region Static Events

        /// <summary>
        /// Occurs when the part, assembly, or drawing window changes from one window to another under Window 
        /// </summary>
        public static event ActiveDocChangeNotify ActiveDocChangeNotifyEventHandler;

        /// <summary>
        /// Occurs when a new part, assembly, or drawing window becomes active
        /// </summary>
        public static event ActiveModelDocChangeNotify ActiveModelDocChangeNotifyEventHandler;

        /// <summary>
        /// Occurs when user clicks Macro Editor to record a macro
        /// </summary>
        public static event BeginRecordNotify BeginRecordNotifyEventHandler;

        /// <summary>
        /// Occurs before a document is saved to a new file format
        /// </summary>
        public static event BeginTranslationNotify BeginTranslationNotifyEventHandler;

        /// <summary>
        /// Occurs after a command is finished executing or when a command is cancelled
        /// </summary>
        public static event CommandCloseNotify CommandCloseNotifyEventHandler;

        /// <summary>
        /// Occurs when SOLIDWORKS exits
        /// </summary>
        public static event DestroyNotify DestroyNotifyEventHandler;

        /// <summary>
        /// Occurs after a document has been converted
        /// </summary>
        public static event DocumentConversionNotify DocumentConversionNotifyEventHandler;

        /// <summary>
        /// Occurs when a document is successfully loaded
        /// </summary>
        public static event DocumentLoadNotify DocumentLoadNotifyEventHandler;

        /// <summary>
        /// Occurs when macro recording is stopped via Tools, Macro, Stop
        /// </summary>
        public static event EndRecordNotify EndRecordNotifyEventHandler;

        /// <summary>
        /// Occurs after saving a document to a new file format
        /// </summary>
        public static event EndTranslationNotify EndTranslationNotifyEventHandler;

        /// <summary>
        /// Occurs after a document is newly created but before it is displayed
        /// </summary>
        public static event FileNewNotify2 FileNewNotify2EventHandler;

        /// <summary>
        /// Occurs when a new file is opened but before SOLIDWORKS loads the new part, assembly, or drawing template
        /// </summary>
        public static event FileNewPreNotify FileNewPreNotifyEventHandler;

        /// <summary>
        /// Occurs after a document is created but before it is displayed
        /// </summary>
        public static event FileOpenNotify2 FileOpenNotify2EventHandler;

        /// <summary>
        /// Occurs when an existing file is opened after it has been loaded and displayed
        /// </summary>
        public static event FileOpenPostNotify FileOpenPostNotifyEventHandler;

        /// <summary>
        /// Occurs when an existing part, assembly, or drawing file is opened but before SOLIDWORKS loads the file
        /// </summary>
        public static event FileOpenPreNotify FileOpenPreNotifyEventHandler;

        /// <summary>
        /// Occurs when SOLIDWORKS writes to the currently recording journal
        /// </summary>
        public static event JournalWriteNotify JournalWriteNotifyEventHandler;

        /// <summary>
        /// Occurs when a new sheet for a new light is created
        /// </summary>
        public static event LightSheetCreateNotify LightSheetCreateNotifyEventHandler;

        /// <summary>
        /// Occurs when a non-native file format is successfully opened
        /// </summary>
        public static event NonNativeFileOpenNotify NonNativeFileOpenNotifyEventHandler;

        /// <summary>
        /// Occurs when the SOLIDWORKS resources are available during SOLIDWORKS idle loop
        /// </summary>
        public static event OnIdleNotify OnIdleNotifyEventHandler;

        /// <summary>
        /// Occurs when an Open, Save, or Save As prompt is displayed
        /// </summary>
        public static event PromptForFilenameNotify PromptForFilenameNotifyEventHandler;

        /// <summary>
        /// Occurs when using the Browse button to search for multiple files to open
        /// </summary>
        public static event PromptForMultipleFileNamesNotify PromptForMultipleFileNamesNotifyEventHandler;

        /// <summary>
        /// Occurs when a new property sheet is created
        /// </summary>
        public static event PropertySheetCreateNotify PropertySheetCreateNotifyEventHandler;

        /// <summary>
        /// Occurs when any external referenced file is loaded
        /// </summary>
        public static event ReferencedFilePreNotify ReferencedFilePreNotifyEventHandler;

        /// <summary>
        /// Occurs when an external referenced file is not found
        /// </summary>
        public static event ReferenceNotFoundNotify ReferenceNotFoundNotifyEventHandler;

        #endregion

        /// <summary>
        /// Supplies the trace switch and the add-in used for ReportException and ErrorMessageBox;
        /// set once in the constructor.
        /// </summary>
        internal EventManager _eventManager;
        /// <summary>
        /// The application used to list documents, look them up by name and receive prompt and
        /// missing-reference answers; released and nulled in Dispose.
        /// </summary>
        private SldWorks _solidWorks;
        /// <summary>
        /// One wrapper per tracked document, keyed by the ModelDoc2 reference; the ContainsKey
        /// check in AddDocumentEvents means a document is wrapped at most once.
        /// </summary>
        private Dictionary<ModelDoc2, DocumentEvents> _documentEvents;

        /// <summary>
        /// Gets a value indicating if it is to trace events.
        /// </summary>
        public bool TraceEvents
        {
            // Read on each traced call, so a change to the manager's setting takes effect on the
            // next event without reattaching anything.
            get { return _eventManager.TraceEvents; }
        }

        /// <summary>
        /// The fields are assigned before AttachEventHandlers because that call reads _solidWorks
        /// and fills _documentEvents; calling it first would hit null fields.
        /// </summary>
        internal SolidWorksEvents(EventManager eventManager)
        {
            _eventManager = eventManager;
            _solidWorks = _eventManager.Addin.SolidWorks;
            _documentEvents = new Dictionary<ModelDoc2, DocumentEvents>();

            AttachEventHandlers();
        }

        /// <summary>
        /// Wraps documents that were already open when this object was created, since the file-new
        /// and file-open raisers only see documents that appear afterwards.
        /// </summary>
        private void AttachEventHandlers()
        {
            AttachSolidWorksEventHandler();

            // The result is cast to object[]; a null result skips the loop entirely.
            object[] docs = (object[])_solidWorks.GetDocuments();
            if (docs != null)
            {
                foreach (object doc in docs)
                {
                    // Each entry is cast to ModelDoc2; AddDocumentEvents then ignores null and any
                    // type other than part, assembly or drawing.
                    AddDocumentEvents((ModelDoc2)doc);
                }
            }
        }

        /// <summary>
        /// Counterpart of AttachEventHandlers: application handlers first, then every tracked
        /// wrapper is disposed; the map itself is cleared afterwards in Dispose.
        /// </summary>
        private void DetachEventHandlers()
        {
            DetachSolidWorksEventHandler();

            // The values are copied into an array so the loop does not enumerate the dictionary
            // itself; if a wrapper's Dispose removed its entry through RemoveDocumentEvents,
            // enumerating the live Values collection would throw InvalidOperationException.
            DocumentEvents[] docEvents = new DocumentEvents[_documentEvents.Count];
            _documentEvents.Values.CopyTo(docEvents, 0);

            foreach (DocumentEvents docEvent in docEvents)
            {
                docEvent.Dispose();
            }
        }

        /// <summary>
        /// Creates the wrapper matching the document type and stores it. Example: a drawing
        /// reported by FileOpenNotify2 and then FileOpenPostNotify arrives here twice; the first
        /// call adds a DrawingDocumentEvents, the second finds the key and does nothing.
        /// </summary>
        private void AddDocumentEvents(ModelDoc2 modelDocument)
        {
            if (modelDocument == null)
            {
                return;
            }

            if (!_documentEvents.ContainsKey(modelDocument))
            {
                DocumentEvents docEvent = null;

                // GetType here is the ModelDoc2 COM method returning the SolidWorks document-type
                // code, not object.GetType; that int is cast to swDocumentTypes_e.
                switch ((swDocumentTypes_e)(modelDocument.GetType()))
                {
                    case swDocumentTypes_e.swDocPART:
                        docEvent = new PartDocumentEvents(this, modelDocument);
                        break;
                    case swDocumentTypes_e.swDocASSEMBLY:
                        docEvent = new AssemblyDocumentEvents(this, modelDocument);
                        break;
                    case swDocumentTypes_e.swDocDRAWING:
                        docEvent = new DrawingDocumentEvents(this, modelDocument);
                        break;
                }

                // Any other document type leaves docEvent null, so nothing is stored for that
                // document.
                if (docEvent != null)
                {
                    _documentEvents.Add(modelDocument, docEvent);
                }
            }
        }

        /// <summary>
        /// Only removes the map entry and does not dispose the wrapper, so disposing it stays with
        /// the caller. Null is ignored, and an untracked document is harmless because
        /// Dictionary.Remove returns false for a missing key.
        /// </summary>
        internal void RemoveDocumentEvents(ModelDoc2 modelDocument)
        {
            if (modelDocument != null)
            {
                _documentEvents.Remove(modelDocument);
            }
        }

        /// <summary>
        /// Shape shared by the plain raisers: optional trace line, null check on the static event,
        /// call inside try/catch, return 0. A subscriber that throws is reported, and the
        /// subscribers after it in the invocation list are not called, since a multicast delegate
        /// call stops at the first exception.
        /// </summary>
        private int RaiseActiveDocChangeNotify()
        {
            if (TraceEvents)
            {
                Trace.WriteLine("ActiveDocChangeNotify", _TraceCategory);
            }

            if (ActiveDocChangeNotifyEventHandler != null)
            {
                try
                {
                    ActiveDocChangeNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            // The result is 0 here whether or not a subscriber threw.
            return 0;
        }

        /// <summary>
        /// Same shape as RaiseActiveDocChangeNotify; subscribers receive no arguments.
        /// </summary>
        private int RaiseActiveModelDocChangeNotify()
        {
            if (TraceEvents)
            {
                Trace.WriteLine("ActiveModelDocChangeNotify", _TraceCategory);
            }

            if (ActiveModelDocChangeNotifyEventHandler != null)
            {
                try
                {
                    ActiveModelDocChangeNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        private int RaiseBeginRecordNotify()
        {
            if (TraceEvents)
            {
                Trace.WriteLine("BeginRecordNotify", _TraceCategory);
            }

            if (BeginRecordNotifyEventHandler != null)
            {
                try
                {
                    BeginRecordNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// The integer options are cast to swTranslationNotifyOptions_e without range checking, so
        /// a value with no named member reaches subscribers as its raw number.
        /// </summary>
        private int RaiseBeginTranslationNotify(string fileName, int options)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("BeginTranslationNotify", _TraceCategory);
            }

            if (BeginTranslationNotifyEventHandler != null)
            {
                try
                {
                    BeginTranslationNotifyEventHandler(fileName, (swTranslationNotifyOptions_e)options);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Both integers are cast to swCommand_e before subscribers see them.
        /// </summary>
        private int RaiseCommandCloseNotify(int command, int reason)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("CommandCloseNotify", _TraceCategory);
            }

            if (CommandCloseNotifyEventHandler != null)
            {
                try
                {
                    CommandCloseNotifyEventHandler((swCommand_e)command, (swCommand_e)reason);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Only notifies subscribers; the cleanup in Dispose is not started from here.
        /// </summary>
        private int RaiseDestroyNotify()
        {
            if (TraceEvents)
            {
                Trace.WriteLine("DestroyNotify", _TraceCategory);
            }

            if (DestroyNotifyEventHandler != null)
            {
                try
                {
                    DestroyNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// The document is looked up by fileName only when a subscriber exists; the result is cast
        /// to ModelDoc2 and passed on as returned, and a failed cast is reported through
        /// ReportException.
        /// </summary>
        private int RaiseDocumentConversionNotify(string fileName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("DocumentConversionNotify", _TraceCategory);
            }

            if (DocumentConversionNotifyEventHandler != null)
            {
                try
                {
                    ModelDoc2 doc = (ModelDoc2)_solidWorks.GetOpenDocumentByName(fileName);
                    DocumentConversionNotifyEventHandler(doc);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        private int RaiseDocumentLoadNotify(string documentTitle, string documentPath)
        {
            if (TraceEvents)
            {
                // Only the title is added to the trace text; the path goes to subscribers but is
                // not logged.
                Trace.WriteLine("DocumentLoadNotify " + documentTitle, _TraceCategory);
            }

            if (DocumentLoadNotifyEventHandler != null)
            {
                try
                {
                    DocumentLoadNotifyEventHandler(documentTitle, documentPath);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        private int RaiseEndRecordNotify()
        {
            if (TraceEvents)
            {
                Trace.WriteLine("EndRecordNotify", _TraceCategory);
            }

            if (EndRecordNotifyEventHandler != null)
            {
                try
                {
                    EndRecordNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Mirrors RaiseBeginTranslationNotify, including the unchecked cast of options.
        /// </summary>
        private int RaiseEndTranslationNotify(string fileName, int options)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("EndTranslationNotify", _TraceCategory);
            }

            if (EndTranslationNotifyEventHandler != null)
            {
                try
                {
                    EndTranslationNotifyEventHandler(fileName, (swTranslationNotifyOptions_e)options);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Unlike the plain raisers, the try block runs even with no subscribers, so a new document
        /// is registered whether or not anyone listens.
        /// </summary>
        private int RaiseFileNewNotify2(object modelDocument, int docType, string templateName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("FileNewNotify2", _TraceCategory);
            }
            try
            {
                // Registration comes before the event, so the map already holds the document while
                // subscribers run; a failed cast is reported and skips the event.
                AddDocumentEvents((ModelDoc2)modelDocument);

                if (FileNewNotify2EventHandler != null)
                {
                    FileNewNotify2EventHandler((ModelDoc2)modelDocument, (swDocumentTypes_e)docType, templateName);
                }
            }
            catch (Exception exp)
            {
                _eventManager.Addin.ReportException(exp);
            }
            return 0;
        }

        /// <summary>
        /// Subscribers are called one at a time instead of through the multicast delegate so that
        /// the first one setting cancelled stops the rest. Example: with listeners A, B and C where
        /// B cancels, A and B run, C is skipped and 1 is returned.
        /// </summary>
        private int RaiseFileNewPreNotify(int documentType, string templateName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("FileNewPreNotify", _TraceCategory);
            }

            if (FileNewPreNotifyEventHandler != null)
            {
                // The flag is declared outside the try so a value set before a listener throws
                // survives the catch; a listener that sets it to true and then throws still yields
                // 1.
                bool cancelled = false;
                try
                {
                    // GetInvocationList returns a snapshot, so subscribers added or removed during
                    // the loop do not change who is called this time.
                    Delegate[] listeners = FileNewPreNotifyEventHandler.GetInvocationList();
                    foreach (FileNewPreNotify listener in listeners)
                    {
                        // Because the loop breaks as soon as the flag becomes true, each listener
                        // that runs receives false on entry.
                        listener((swDocumentTypes_e)documentType, templateName, ref cancelled);
                        if (cancelled == true)
                        {
                            break;
                        }
                    }
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }

                // With no subscribers the method skips this block and returns 0.
                if (cancelled)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Looks the document up by name, registers it, then raises the event; registration happens
        /// even with no subscribers.
        /// </summary>
        private int RaiseFileOpenNotify2(string documentName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("FileOpenNotify2 " + documentName, _TraceCategory);
            }

            try
            {
                // A null lookup result is ignored by AddDocumentEvents but still passed to
                // subscribers as is.
                ModelDoc2 doc = (ModelDoc2)_solidWorks.GetOpenDocumentByName(documentName);
                AddDocumentEvents(doc);
                if (FileOpenNotify2EventHandler != null)
                {
                    FileOpenNotify2EventHandler(doc);
                }
            }
            catch (Exception exp)
            {
                _eventManager.Addin.ReportException(exp);
            }
            return 0;
        }

        /// <summary>
        /// Same lookup, register and raise sequence as RaiseFileOpenNotify2; when both run for one
        /// document, the second AddDocumentEvents call is a no-op because of the ContainsKey check.
        /// </summary>
        private int RaiseFileOpenPostNotify(string documentName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("FileOpenPostNotify " + documentName, _TraceCategory);
            }
            try
            {
                ModelDoc2 doc = (ModelDoc2)_solidWorks.GetOpenDocumentByName(documentName);
                AddDocumentEvents(doc);
                if (FileOpenPostNotifyEventHandler != null)
                {
                    FileOpenPostNotifyEventHandler(doc);
                }
            }
            catch (Exception exp)
            {
                _eventManager.Addin.ReportException(exp);
            }
            return 0;
        }

        /// <summary>
        /// Same stop-at-first-cancel loop as RaiseFileNewPreNotify, with only the file name passed.
        /// </summary>
        private int RaiseFileOpenPreNotify(string fileName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("FileOpenPreNotify " + fileName, _TraceCategory);
            }

            if (FileOpenPreNotifyEventHandler != null)
            {
                // Kept outside the try for the same reason as in RaiseFileNewPreNotify: a cancel
                // set before an exception still returns 1.
                bool cancelled = false;
                try
                {
                    Delegate[] listeners = FileOpenPreNotifyEventHandler.GetInvocationList();
                    foreach (FileOpenPreNotify listener in listeners)
                    {
                        listener(fileName, ref cancelled);
                        if (cancelled == true)
                        {
                            break;
                        }
                    }
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }

                if (cancelled)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Journal file name and line count are passed through unchanged.
        /// </summary>
        private int RaiseJournalWriteNotify(string journalFile, int lineCount)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("JournalWriteNotify", _TraceCategory);
            }

            if (JournalWriteNotifyEventHandler != null)
            {
                try
                {
                    JournalWriteNotifyEventHandler(journalFile, lineCount);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// sheetType and lightId stay plain ints and newSheet stays an untyped object; nothing is
        /// cast here.
        /// </summary>
        private int RaiseLightSheetCreateNotify(object newSheet, int sheetType, int lightId)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("LightSheetCreateNotify", _TraceCategory);
            }

            if (LightSheetCreateNotifyEventHandler != null)
            {
                try
                {
                    LightSheetCreateNotifyEventHandler(newSheet, sheetType, lightId);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Subscribers receive the application's ActiveDoc cast to ModelDoc2, which is read only
        /// when a subscriber exists.
        /// </summary>
        private int RaiseNonNativeFileOpenNotify(string fileName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("NonNativeFileOpenNotify", _TraceCategory);
            }

            if (NonNativeFileOpenNotifyEventHandler != null)
            {
                try
                {
                    ModelDoc2 doc = (ModelDoc2)_solidWorks.ActiveDoc;
                    NonNativeFileOpenNotifyEventHandler(doc);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// No trace line is written here, so TraceEvents has no effect on idle callbacks.
        /// </summary>
        private int RaiseOnIdleNotify()
        {
            if (OnIdleNotifyEventHandler != null)
            {
                try
                {
                    OnIdleNotifyEventHandler();
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Lets a single subscriber answer the prompt. A cancel returns 1; otherwise a non-empty
        /// fileName is handed to SetPromptFilename and 1 is returned. Example: one subscriber sets
        /// fileName to a path and leaves canceled false, so SetPromptFilename receives that path
        /// and the result is 1.
        /// </summary>
        private int RaisePromptForFilenameNotify(int openOrSave, string suggestedFileName, int documentType, int cause)
        {
            if (TraceEvents)
            {
               Trace.WriteLine("PromptForFilenameNotify", _TraceCategory);
            }

            if (PromptForFilenameNotifyEventHandler != null)
            {
                bool canceled = false;
                // Empty means no answer; a subscriber that leaves it empty and does not cancel
                // yields 0.
                string fileName = "";
                try
                {
                    // With two or more subscribers none is called: an error box is shown, canceled
                    // stays false and fileName stays empty, so the method returns 0.
                    if (PromptForFilenameNotifyEventHandler.GetInvocationList().Length>1)
                    {
                        _eventManager.Addin.ErrorMessageBox("More than one event listener for PromptForFilenameNotify");
                    }
                    else
                    {
                        PromptForFilenameNotifyEventHandler(
                            (FileDialogPrompt)openOrSave,
                            suggestedFileName,
                            (swDocumentTypes_e)documentType,
                            (swPrompForFilenameCause_e)cause,
                            ref fileName,
                            ref canceled);
                    }
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }

                // canceled is checked before fileName, so a subscriber that sets both gets only
                // the cancel and SetPromptFilename is not called.
                if (canceled)
                {
                    return 1;
                }
                else if (fileName != "")
                {
                    _solidWorks.SetPromptFilename(fileName);
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The ref parameters arrive as object and are cast to arrays before being passed on; they
        /// are never assigned back, so the caller sees them unchanged. A failed cast is reported
        /// and, with nothing set, the method returns 0.
        /// </summary>
        private int RaisePromptForMultipleFileNamesNotify(int openOrSave, ref object suggestedFileNames, ref object documentTypes, int cause)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("PromptForMultipleFileNamesNotify", _TraceCategory);
            }

            if (PromptForMultipleFileNamesNotifyEventHandler != null)
            {
                bool canceled = false;
                // null, not an empty array, means no answer; an empty array from a subscriber is
                // non-null and still goes to SetMultipleFilenamesPrompt with a result of 1.
                string[] fileNames = null;
                try
                {
                    // Same guard as the single-name prompt: several subscribers means none is
                    // called and the result is 0.
                    if (PromptForMultipleFileNamesNotifyEventHandler.GetInvocationList().Length > 1)
                    {
                        _eventManager.Addin.ErrorMessageBox("More than one event listener for PromptForMultipleFileNamesNotify");
                    }
                    else
                    {

                        PromptForMultipleFileNamesNotifyEventHandler(
                            (FileDialogPrompt)openOrSave,
                            (string[])suggestedFileNames,
                            (swDocumentTypes_e[])documentTypes,
                            (swPrompForFilenameCause_e)cause,
                            ref fileNames,
                            ref canceled);
                    }
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }

                // Cancel again takes precedence over a supplied list of names.
                if (canceled)
                {
                    return 1;
                }
                else if (fileNames != null)
                {
                    _solidWorks.SetMultipleFilenamesPrompt(fileNames);
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// The sheet is passed as an untyped object; only sheetType is cast, to swPropSheetType_e.
        /// </summary>
        private int RaisePropertySheetCreateNotify(object sheet, int sheetType)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("PropertySheetCreateNotify", _TraceCategory);
            }

            if (PropertySheetCreateNotifyEventHandler != null)
            {
                try
                {
                    PropertySheetCreateNotifyEventHandler(sheet, (swPropSheetType_e)sheetType);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Notification only; nothing a subscriber does changes the returned 0.
        /// </summary>
        private int RaiseReferencedFilePreNotify(string fileName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("ReferencedFilePreNotify " + fileName, _TraceCategory);
            }

            if (ReferencedFilePreNotifyEventHandler != null)
            {
                try
                {
                    ReferencedFilePreNotifyEventHandler(fileName);
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }
            }
            return 0;
        }

        /// <summary>
        /// Combines the stop-at-first-cancel loop with an answer value. referenceFileName is shared
        /// by all listeners, so a later one can overwrite or clear an earlier one's path. Example:
        /// A sets a path, B sets it back to empty, nobody cancels; the result is 0 and no path is
        /// set.
        /// </summary>
        private int RaiseReferenceNotFoundNotify(string fileName)
        {
            if (TraceEvents)
            {
                Trace.WriteLine("ReferenceNotFoundNotify " + fileName, _TraceCategory);
            }

            if (ReferenceNotFoundNotifyEventHandler != null)
            {
                bool cancelled = false;
                // Empty means no replacement path was supplied.
                string referenceFileName = "";
                try
                {
                    Delegate[] listeners = ReferenceNotFoundNotifyEventHandler.GetInvocationList();
                    foreach (ReferenceNotFoundNotify listener in listeners)
                    {
                        listener(fileName, ref referenceFileName, ref cancelled);
                        if (cancelled == true)
                        {
                            break;
                        }
                    }
                }
                catch (Exception exp)
                {
                    _eventManager.Addin.ReportException(exp);
                }

                // Cancel wins; otherwise a non-empty path goes to SetMissingReferencePathName and
                // 1 is returned.
                if (cancelled)
                {
                    return 1;
                }
                else if (referenceFileName != "")
                {
                    _solidWorks.SetMissingReferencePathName(referenceFileName);
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Dispose managed resources
        /// </summary>
        public void Dispose()
        {
            // Runs while _solidWorks is still set, before it is released and nulled below.
            DetachEventHandlers();

            // The wrappers were disposed by DetachEventHandlers; this drops the map's references
            // to them.
            _documentEvents.Clear();

            // Releases only when the field holds a runtime callable wrapper; nulling it afterwards
            // keeps this object from using the released wrapper. The static event subscriptions
            // are not touched here, so subscribers stay attached to the class.
            if (Marshal.IsComObject(_solidWorks)) Marshal.ReleaseComObject(_solidWorks);
            _solidWorks = null;
        }

        #region Delegates

        /// <summary>
        /// Delegate to handle the ActiveDocChangeNotify event
        /// </summary>
        public delegate void ActiveDocChangeNotify();

        /// <summary>
        /// Delegate to handle the ActiveModelDocChangeNotify event
        /// </summary>
        public delegate void ActiveModelDocChangeNotify();

        /// <summary>
        /// Delegate to handle the BeginRecordNotify event
        /// </summary>
        public delegate void BeginRecordNotify();

        /// <summary>
        /// Delegate to handle the BeginTranslationNotify event
        /// </summary>
        public delegate void BeginTranslationNotify(string fileName, swTranslationNotifyOptions_e options);

        /// <summary>
        /// Delegate to handle the CommandCloseNotify event
        /// </summary>
        public delegate void CommandCloseNotify(swCommand_e command, swCommand_e reason);

        /// <summary>
        /// Delegate to handle the DestroyNotify event
        /// </summary>
        public delegate void DestroyNotify();

        /// <summary>
        /// Delegate to handle the DocumentConversionNotify event
        /// </summary>
        public delegate void DocumentConversionNotify(ModelDoc2 modelDocument);

        /// <summary>
        /// Delegate to handle the DocumentLoadNotify event
        /// </summary>
        public delegate void DocumentLoadNotify(string documentTitle, string documentPath);

        /// <summary>
        /// Delegate to handle the EndRecordNotify event
        /// </summary>
        public delegate void EndRecordNotify();

        /// <summary>
        /// Delegate to handle the EndTranslationNotify event
        /// </summary>
        public delegate void EndTranslationNotify(string fileName, swTranslationNotifyOptions_e options);

        /// <summary>
        /// Delegate to handle the FileNewNotify2 event
        /// </summary>
        public delegate void FileNewNotify2(ModelDoc2 modelDocument, swDocumentTypes_e documentType, string templateName);

        /// <summary>
        /// Delegate to handle the FileNewPreNotify event
        /// </summary>
        public delegate void FileNewPreNotify(swDocumentTypes_e documentType, string templateName, ref bool cancelled);

        /// <summary>
        /// Delegate to handle the FileOpenNotify2 event
        /// </summary>
        public delegate void FileOpenNotify2(ModelDoc2 modelDocument);

        /// <summary>
        /// Delegate to handle the FileOpenPostNotify event
        /// </summary>
        public delegate void FileOpenPostNotify(ModelDoc2 modelDocument);

        /// <summary>
        /// Delegate to handle the FileOpenPreNotify event
        /// </summary>
        public delegate void FileOpenPreNotify(string fileName, ref bool cancelled);

        /// <summary>
        /// Delegate to handle the JournalWriteNotify event
        /// </summary>
        public delegate void JournalWriteNotify(string journalFileName, int lineCount);

        /// <summary>
        /// Delegate to handle the LightSheetCreateNotify event
        /// </summary>
        public delegate void LightSheetCreateNotify(object newSheet, int sheetType, int lightId);

        /// <summary>
        /// Delegate to handle the NonNativeFileOpenNotify event
        /// </summary>
        public delegate void NonNativeFileOpenNotify(ModelDoc2 modelDoc);

        /// <summary>
        /// Delegate to handle the OnIdleNotify event
        /// </summary>
        public delegate void OnIdleNotify();

        /// <summary>
        /// Delegate to handle the PromptForFilenameNotify event
        /// </summary>
        public delegate void PromptForFilenameNotify(FileDialogPrompt openOrSave, string suggestedFileName, swDocumentTypes_e documentType, swPrompForFilenameCause_e cause, ref string fileName, ref bool canceld);

        /// <summary>
        /// Delegate to handle the PromptForMultipleFileNamesNotify event
        /// </summary>
        public delegate void PromptForMultipleFileNamesNotify(FileDialogPrompt openOrSave, string[] suggestedFileNames, swDocumentTypes_e[] documentTypes, swPrompForFilenameCause_e cause, ref string[] fileNames, ref bool cancled);

        /// <summary>
        /// Delegate to handle the PropertySheetCreateNotify event
        /// </summary>
        public delegate void PropertySheetCreateNotify(object sheet, swPropSheetType_e sheetType);

        /// <summary>
        /// Delegate to handle the ReferenceNotFoundNotify event
        /// </summary>
        public delegate void ReferenceNotFoundNotify(string missingFileName, ref string referenceFileName, ref bool cancelled);

        /// <summary>
        /// Delegate to handle the ReferencedFilePreNotify event
        /// </summary>
        public delegate void ReferencedFilePreNotify(string fileName);

        #endregion
    }
}
