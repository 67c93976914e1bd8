/*
 * Hooks the assembly document's configuration, save, display-state and destroy notifications to
 * the matching Raise methods of AssemblyDocumentEvents, and unhooks them in the same order. The
 * two lists must stay identical. An event missing from Detach keeps calling its Raise method after
 * detaching, and calling Attach twice delivers each notification twice.
 */
namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Subscribes the Raise methods to the assembly's events of the same name, and takes them off again.
	/// </summary>
	public partial class AssemblyDocumentEvents
	{
		/// <summary>
		/// Subscribes eight events; unlike the part list, this one does not include
		/// ActiveDisplayStateChangePreNotify.
		/// </summary>
		private void AttachAssemblyDocumentEventHandlers()
		{
			_assemblyDocument.ActiveConfigChangeNotify += RaiseActiveConfigChangeNotify;
			_assemblyDocument.ActiveConfigChangePostNotify += RaiseActiveConfigChangePostNotify;
			_assemblyDocument.DestroyNotify2 += RaiseDestroyNotify2;
			_assemblyDocument.FileSaveAsNotify2 += RaiseFileSaveAsNotify2;
			_assemblyDocument.FileSaveNotify += RaiseFileSaveNotify;
			_assemblyDocument.FileSavePostNotify += RaiseFileSavePostNotify;
			_assemblyDocument.FileSavePostCancelNotify += RaiseFileSavePostCancelNotify;
			_assemblyDocument.ActiveDisplayStateChangePostNotify += RaiseActiveDisplayStateChangePostNotify;
		}

		/// <summary>
		/// One -= for each += above, so a single Detach undoes a single Attach.
		/// </summary>
		private void DetachAssemblyDocumentEventHandlers()
		{
			_assemblyDocument.ActiveConfigChangeNotify -= RaiseActiveConfigChangeNotify;
			_assemblyDocument.ActiveConfigChangePostNotify -= RaiseActiveConfigChangePostNotify;
			_assemblyDocument.DestroyNotify2 -= RaiseDestroyNotify2;
			_assemblyDocument.FileSaveAsNotify2 -= RaiseFileSaveAsNotify2;
			_assemblyDocument.FileSaveNotify -= RaiseFileSaveNotify;
			_assemblyDocument.FileSavePostNotify -= RaiseFileSavePostNotify;
			_assemblyDocument.FileSavePostCancelNotify -= RaiseFileSavePostCancelNotify;
			_assemblyDocument.ActiveDisplayStateChangePostNotify -= RaiseActiveDisplayStateChangePostNotify;
		}
	}
}
