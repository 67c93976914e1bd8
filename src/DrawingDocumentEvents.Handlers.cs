/*
 * Hooks the drawing document's configuration, save and destroy notifications to the matching Raise
 * methods of DrawingDocumentEvents, and unhooks them in the same order. The two lists must stay
 * identical, or a handler left subscribed keeps firing after detaching, and a second Attach
 * doubles every notification.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Subscribes the Raise methods to the drawing's events of the same name, and takes them off again.
	/// </summary>
	public partial class DrawingDocumentEvents
	{
		/// <summary>
		/// Seven events, the ones shared with parts and assemblies, with no display-state event.
		/// </summary>
		private void AttachDrawingDocumentEventHandlers()
		{
			_drawingDocument.ActiveConfigChangeNotify += RaiseActiveConfigChangeNotify;
			_drawingDocument.ActiveConfigChangePostNotify += RaiseActiveConfigChangePostNotify;
			_drawingDocument.DestroyNotify2 += RaiseDestroyNotify2;
			_drawingDocument.FileSaveAsNotify2 += RaiseFileSaveAsNotify2;
			_drawingDocument.FileSaveNotify += RaiseFileSaveNotify;
			_drawingDocument.FileSavePostNotify += RaiseFileSavePostNotify;
			_drawingDocument.FileSavePostCancelNotify += RaiseFileSavePostCancelNotify;
		}

		/// <summary>
		/// Removes exactly the seven subscriptions added above, one per event.
		/// </summary>
		private void DetachDrawingDocumentEventHandlers()
		{
			_drawingDocument.ActiveConfigChangeNotify -= RaiseActiveConfigChangeNotify;
			_drawingDocument.ActiveConfigChangePostNotify -= RaiseActiveConfigChangePostNotify;
			_drawingDocument.DestroyNotify2 -= RaiseDestroyNotify2;
			_drawingDocument.FileSaveAsNotify2 -= RaiseFileSaveAsNotify2;
			_drawingDocument.FileSaveNotify -= RaiseFileSaveNotify;
			_drawingDocument.FileSavePostNotify -= RaiseFileSavePostNotify;
			_drawingDocument.FileSavePostCancelNotify -= RaiseFileSavePostCancelNotify;
		}
	}
}
