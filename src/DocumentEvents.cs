/*
 * Base for per-document wrappers that turn SolidWorks document notifications into static .NET
 * events shared by every wrapper, each passing the document it came from. The subclasses shown run
 * this constructor, then attach their own handlers; their detach overrides undo them and then call
 * this class's detach, which removes the wrapper from the SolidWorksEvents registry. Each Raise
 * method calls subscribers inside a try block, so a subscriber exception is reported to the add-in
 * instead of leaving the method, and returns an integer result.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	public abstract class DocumentEvents : IDisposable
	{
		protected const string _TraceDocumentCategory = "Document Event";
		#region Events and Delegates

		/// <summary>
		/// The events are static, so a subscriber receives notifications from every wrapped
		/// document and must use the document argument to tell them apart.
		/// </summary>
		public delegate void ActiveConfigChangeNotify(ModelDoc2 modelDocument);
		/// <summary>
		/// Receive an ActiveConfigChangeNotify events.
		/// </summary>
		public static event ActiveConfigChangeNotify ActiveConfigChangeNotifyEventHandler;

		public delegate void ActiveConfigChangePostNotify(ModelDoc2 modelDocument);
		/// <summary>
		/// Receive an ActiveConfigChangePostNotify events.
		/// </summary>
		public static event ActiveConfigChangePostNotify ActiveConfigChangePostNotifyEventHandler;

		public delegate void DestroyNotify2(ModelDoc2 modelDocument, swDestroyNotifyType_e destroyType);
		/// <summary>
		/// Receive a DestroyNotify2 events.
		/// </summary>
		public static event DestroyNotify2 DestroyNotify2EventHandler;

		public delegate void FileSaveAsNotify2(ModelDoc2 modelDocument, string saveFileName, ref bool showDialog);
		/// <summary>
		/// Receive a FileSaveAsNotify2 events.
		/// </summary>
		public static event FileSaveAsNotify2 FileSaveAsNotify2EventHandler;

		public delegate void FileSaveNotify(ModelDoc2 modelDocument, string saveFileName, ref bool cancelled);
		/// <summary>
		/// Receive a FileSaveNotify events.
		/// </summary>
		public static event FileSaveNotify FileSaveNotifyEventHandler;

		public delegate void FileSavePostNotify(ModelDoc2 modelDocument, swFileSaveTypes_e saveType, string savedFileName);
		/// <summary>
		/// Receive a FileSavePostNotify events.
		/// </summary>
		public static event FileSavePostNotify FileSavePostNotifyEventHandler;

		public delegate void FileSavePostCancelNotify(ModelDoc2 modelDocument);
		/// <summary>
		/// Receive a FileSavePostCancelNotify events.
		/// </summary>
		public static event FileSavePostCancelNotify FileSavePostCancelNotifyEventHandler;

		#endregion Events and Delegates
		#region Public Properties
		public bool TraceEvents { get { return _solidworksEvents.TraceEvents; } }
		#endregion Public Properties
		#region Internal methods
		internal DocumentEvents(SolidWorksEvents solidworksEvents, ModelDoc2 modelDocument)
		{
			_solidworksEvents = solidworksEvents;
			_modelDocument = modelDocument;
			// The path is read once here and changes later only after a Save As in
			// RaiseFileSavePostNotify; it is used only in trace text.
			_fileName = _modelDocument.GetPathName();
		}
		#endregion Internal methods
		#region Protected methods
		protected abstract void AttachEventHandlers();
		protected virtual void DetachEventHandlers()
		{
			// Removes this wrapper from the registry keyed by the document; the subclass overrides
			// call this last, after detaching their own handlers.
			_solidworksEvents.RemoveDocumentEvents(_modelDocument);
		}

		protected int RaiseActiveConfigChangeNotify()
		{
			if(TraceEvents)
				Trace.WriteLine(string.Format("ActiveConfigChangeNotify {0}", _fileName), _TraceDocumentCategory);
			try
			{
				if(ActiveConfigChangeNotifyEventHandler != null)
					ActiveConfigChangeNotifyEventHandler(_modelDocument);
			}
			catch(Exception e)
			{
				// A subscriber exception is handed to the add-in and the method still returns 0,
				// so a failing handler never changes the result.
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		protected int RaiseActiveConfigChangePostNotify()
		{
			if(TraceEvents)
				Trace.WriteLine(string.Format("ActiveConfigChangePostNotify {0}", _fileName), _TraceDocumentCategory);
			try
			{
				if(ActiveConfigChangePostNotifyEventHandler != null)
					ActiveConfigChangePostNotifyEventHandler(_modelDocument);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		protected int RaiseDestroyNotify2(int destroyType)
		{
			if(TraceEvents)
				Trace.WriteLine(string.Format("DestroyNotify2 {0}", _fileName), _TraceDocumentCategory);
			try
			{
				// Detaching comes first, so the wrapper is unregistered even if a subscriber
				// throws; if detaching itself throws, subscribers are not called and that
				// exception is reported.
				DetachEventHandlers();
				if(DestroyNotify2EventHandler != null)
					DestroyNotify2EventHandler(_modelDocument, (swDestroyNotifyType_e)destroyType);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		protected int RaiseFileSaveAsNotify2(string saveFileName)
		{
			bool showDialog = true;
			try
			{
				if(FileSaveAsNotify2EventHandler != null)
					FileSaveAsNotify2EventHandler(_modelDocument, saveFileName, ref showDialog);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			// Example: a subscriber sets showDialog to false, so the method returns 1; with no
			// subscribers or an unchanged flag it returns 0. A subscriber that throws after
			// setting the flag still has its change kept.
			if(!showDialog)
				return 1;

			return 0;
		}

		protected int RaiseFileSaveNotify(string saveFileName)
		{
			bool cancel = false;
			try
			{
				if(FileSaveNotifyEventHandler != null)
					FileSaveNotifyEventHandler(_modelDocument, saveFileName, ref cancel);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			// Returns 1 only when a subscriber set cancel to true, even if it then threw;
			// otherwise 0.
			if(!cancel)
				return 0;
	
			return 1;
		}

		protected int RaiseFileSavePostNotify(int fileSaveType, string savedFileName)
		{
			// Save type values outside the three cases below are not traced but are still
			// forwarded to subscribers.
			swFileSaveTypes_e saveType = (swFileSaveTypes_e)fileSaveType;
			switch(saveType)
			{
				case swFileSaveTypes_e.swFileSave:
					if(TraceEvents)
						Trace.WriteLine(string.Format("FileSavePostNotify {0}", _fileName), _TraceDocumentCategory);
					break;
				case swFileSaveTypes_e.swFileSaveAs:
					if(TraceEvents)
						Trace.WriteLine(string.Format("FileSavePostNotify {0} as {1}", _fileName, savedFileName), _TraceDocumentCategory);
					// After Save As the document lives at the new path, so later trace lines use
					// it; Save As Copy leaves the stored name unchanged.
					_fileName = savedFileName;
					break;
				case swFileSaveTypes_e.swFileSaveAsCopy:
					if(TraceEvents)
						Trace.WriteLine(string.Format("FileSavePostNotify {0} as copy {1}", _fileName, savedFileName), _TraceDocumentCategory);
					break;
			}
			try
			{
				if(FileSavePostNotifyEventHandler != null)
					FileSavePostNotifyEventHandler(_modelDocument, saveType, savedFileName);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		protected int RaiseFileSavePostCancelNotify()
		{
			try
			{
				if(FileSavePostCancelNotifyEventHandler != null)
					FileSavePostCancelNotifyEventHandler(_modelDocument);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}
		#endregion Protected methods
		#region Public methods
		public virtual void Dispose()
		{
			// Calls the virtual DetachEventHandlers, so a subclass override removes its own
			// handlers before the registry entry is removed.
			DetachEventHandlers();
			_modelDocument = null;
		}
		#endregion Public methods
		internal SolidWorksEvents _solidworksEvents;
		protected ModelDoc2 _modelDocument;
		protected string _fileName;
	}
}
