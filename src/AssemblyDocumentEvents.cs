/*
 * Wraps one SolidWorks assembly document so that its display-state change notification reaches
 * subscribers of a static event shared by every instance. The constructor casts the document and
 * attaches handlers. RaiseActiveDisplayStateChangePostNotify traces the call, forwards the display
 * state name and reports any subscriber exception to the add-in. Detaching and Dispose run the
 * assembly detach step before the base class removes the wrapper from its SolidWorksEvents
 * registry.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	public partial class AssemblyDocumentEvents : DocumentEvents
	{
		protected const string _TraceAssemblyCategory = "AssemblyDocument Event";
		#region Events and Delegates
		public delegate void ActiveDisplayStateChangePostNotify(AssemblyDoc assemblyDocument, string displayStateName);
		/// <summary>
		/// Receive an ActiveDisplayStateChangePostNotify events.
		/// </summary>
		public static event ActiveDisplayStateChangePostNotify ActiveDisplayStateChangePostNotifyEventHandler;

		#endregion Events and Delegates
		#region Internal methods
		internal AssemblyDocumentEvents(SolidWorksEvents solidworksEvents, ModelDoc2 modelDocument) : base(solidworksEvents, modelDocument)
		{
			// The base constructor has already stored the document and its path; this cast throws
			// if the document is not an assembly, before any handler is attached.
			_assemblyDocument = (AssemblyDoc)modelDocument;
			AttachEventHandlers();
		}
		#endregion Internal methods
		#region Protected methods
		protected override void AttachEventHandlers()
		{
			AttachAssemblyDocumentEventHandlers();
		}

		protected override void DetachEventHandlers()
		{
			DetachAssemblyDocumentEventHandlers();
			base.DetachEventHandlers();
		}

		#endregion Protected methods
		#region Private methods
		private int RaiseActiveDisplayStateChangePostNotify(string displayStateName)
		{
			if(TraceEvents)
				Trace.WriteLine("ActiveDisplayStateChangePostNotify", _TraceAssemblyCategory);
			try
			{
				if(ActiveDisplayStateChangePostNotifyEventHandler != null)
					ActiveDisplayStateChangePostNotifyEventHandler(_assemblyDocument, displayStateName);
			}
			catch(Exception e)
			{
				_solidworksEvents._eventManager.Addin.ReportException(e);
			}

			return 0;
		}

		#endregion Private methods
		public override void Dispose()
		{
			base.Dispose();
			_assemblyDocument = null;
		}
		AssemblyDoc _assemblyDocument;
	}
}
