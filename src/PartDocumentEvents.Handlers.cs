/*
 * Hooks the part document's configuration, save, display-state and destroy notifications to the
 * matching Raise methods of PartDocumentEvents, and unhooks them in the same order. The two lists
 * must stay identical. An event missing from Detach keeps calling its Raise method after
 * detaching, and calling Attach twice delivers each notification twice.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Subscribes the Raise methods to the part's events of the same name, and takes them off again.
	/// </summary>
	public partial class PartDocumentEvents
	{
		/// <summary>
		/// Nine events; of the three document lists, only this one takes both the Pre and the Post
		/// display-state notifications.
		/// </summary>
		private void AttachPartDocumentEventHandlers()
		{
			_partDocument.ActiveConfigChangeNotify += RaiseActiveConfigChangeNotify;
			_partDocument.ActiveConfigChangePostNotify += RaiseActiveConfigChangePostNotify;
			_partDocument.DestroyNotify2 += RaiseDestroyNotify2;
			_partDocument.FileSaveAsNotify2 += RaiseFileSaveAsNotify2;
			_partDocument.FileSaveNotify += RaiseFileSaveNotify;
			_partDocument.FileSavePostNotify += RaiseFileSavePostNotify;
			_partDocument.FileSavePostCancelNotify += RaiseFileSavePostCancelNotify;
			_partDocument.ActiveDisplayStateChangePostNotify += RaiseActiveDisplayStateChangePostNotify;
			_partDocument.ActiveDisplayStateChangePreNotify += RaiseActiveDisplayStateChangePreNotify;
		}

		/// <summary>
		/// Mirrors the nine subscriptions above, so a single Detach undoes a single Attach.
		/// </summary>
		private void DetachPartDocumentEventHandlers()
		{
			_partDocument.ActiveConfigChangeNotify -= RaiseActiveConfigChangeNotify;
			_partDocument.ActiveConfigChangePostNotify -= RaiseActiveConfigChangePostNotify;
			_partDocument.DestroyNotify2 -= RaiseDestroyNotify2;
			_partDocument.FileSaveAsNotify2 -= RaiseFileSaveAsNotify2;
			_partDocument.FileSaveNotify -= RaiseFileSaveNotify;
			_partDocument.FileSavePostNotify -= RaiseFileSavePostNotify;
			_partDocument.FileSavePostCancelNotify -= RaiseFileSavePostCancelNotify;
			_partDocument.ActiveDisplayStateChangePostNotify -= RaiseActiveDisplayStateChangePostNotify;
			_partDocument.ActiveDisplayStateChangePreNotify -= RaiseActiveDisplayStateChangePreNotify;
		}
	}
}
