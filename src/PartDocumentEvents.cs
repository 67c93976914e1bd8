/*
 * Wraps one SolidWorks part document and forwards its display-state change notifications, before
 * and after the change, to static events shared by every instance. Each Raise method traces, calls
 * subscribers, reports any subscriber exception to the add-in and returns 0. Detaching runs the
 * part-specific step before the base class unregisters the wrapper.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	public partial class PartDocumentEvents : DocumentEvents
	{
		protected const string _TracePartCategory = "PartDocument Event";
		#region Events and Delegates
		public delegate void ActiveDisplayStateChangePostNotify(PartDoc partDocument, string displayStateName);
		/// <summary>
		/// Receive an ActiveDisplayStateChangePostNotify events.
		/// </summary>
		public static event ActiveDisplayStateChangePostNotify ActiveDisplayStateChangePostNotifyEventHandler;

		/// <summary>
		/// The pre-change event passes only the part, without a display state name.
		/// </summary>
		public delegate void ActiveDisplayStateChangePreNotify(PartDoc partDocument);
		/// <summary>
		/// Receive an ActiveDisplayStateChangePreNotify events.
		/// </summary>
		public static event ActiveDisplayStateChangePreNotify ActiveDisplayStateChangePreNotifyEventHandler;

		#endregion Events and Delegates
		#region Internal methods
		internal PartDocumentEvents(SolidWorksEvents solidworksEvents, ModelDoc2 modelDocument) : base(solidworksEvents, modelDocument)
		{
			// Throws if the document is not a part; the base constructor has already run, but no
			// handler is attached yet.
			_partDocument = (PartDoc)modelDocument;
			AttachEventHandlers();
		}
		#endregion Internal methods
		#region Protected methods
		protected override void AttachEventHandlers()
		{
			AttachPartDocumentEventHandlers();
		}

		protected override void DetachEventHandlers()
		{
			DetachPartDocumentEventHandlers();
			base.DetachEventHandlers();
		}

		#endregion Protected methods
		#region Private methods
		private int RaiseActiveDisplayStateChangePostNotify(string displayStateName)
		{
			// Unlike the base class traces, this line carries neither the file name nor the
			// display state name.
			if(TraceEvents)
				Trace.WriteLine("ActiveDisplayStateChangePostNotify", _TracePartCategory);
			try
			{
				if(ActiveDisplayStateChangePostNotifyEventHandler != null)
					ActiveDisplayStateChangePostNotifyEventHandler(_partDocument, displayStateName);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		private int RaiseActiveDisplayStateChangePreNotify()
		{
			if(TraceEvents)
				Trace.WriteLine("ActiveDisplayStateChangePreNotify", _TracePartCategory);
			try
			{
				if(ActiveDisplayStateChangePreNotifyEventHandler != null)
					ActiveDisplayStateChangePreNotifyEventHandler(_partDocument);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		#endregion Private methods
		/// <summary>
		/// The base Dispose calls the overriding DetachEventHandlers first, so the part reference
		/// is cleared only after the handlers are detached.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			_partDocument = null;
		}
		PartDoc _partDocument;
	}
}
