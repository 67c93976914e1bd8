/*
 * Wraps one SolidWorks drawing document: the constructor casts it and attaches the drawing
 * handlers, and detaching or disposing removes them before the base class unregisters the wrapper.
 * No drawing-specific event is raised here; the shared document events come from the base class.
 */
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	public partial class DrawingDocumentEvents : DocumentEvents
	{
		protected const string _TraceDrawingCategory = "DrawingDocument Event";
		#region Internal methods
		internal DrawingDocumentEvents(SolidWorksEvents solidworksEvents, ModelDoc2 modelDocument) : base(solidworksEvents, modelDocument)
		{
			_drawingDocument = (DrawingDoc)modelDocument;
			AttachEventHandlers();
		}
		#endregion Internal methods
		#region Protected methods
		protected override void AttachEventHandlers()
		{
			AttachDrawingDocumentEventHandlers();
		}

		protected override void DetachEventHandlers()
		{
			DetachDrawingDocumentEventHandlers();
			base.DetachEventHandlers();
		}

		#endregion Protected methods
		public override void Dispose()
		{
			base.Dispose();
			_drawingDocument = null;
		}
		DrawingDoc _drawingDocument;
	}
}
