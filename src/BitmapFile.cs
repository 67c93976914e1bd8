using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Manages the working with a Bitmap stored in a file.
	/// </summary>
	/// This class is intended for working with Bitmaps that must be passed as a file name.  That is,
	/// various User Interface Items can be associated with either a bitmap file name or an Icon. By working
	/// with this class there is no need for the developer to understand how files are managed with SolidWorks.
	/// The BitmapFile class maintains a refrerence to the BitmapManager and until that instance is no longer
	/// referenced, and subsequently disposed, the Bitmap file will be maintained on the disk.
	public class BitmapFile
	{
		#region Properties
		public string ResourceName { get; private set; }

		public Assembly ResourceAssembly { get; private set; }

		/// <summary>
		/// The file is created on first read and then reused for the same resource name; an empty
		/// name gives an empty file name.
		/// </summary>
		public string FileName
		{
			get
			{
				if(_bitmapManager == null)
					throw new ApplicationException("Bitmap Manager not set");
				// A null assembly makes the manager fall back to its own assembly.
				return _bitmapManager.GetFilenameForResource(ResourceName, ResourceAssembly);
			}
		}

		#endregion Properties
		public BitmapFile(BitmapManager bitmapManager)
		{
			_bitmapManager = bitmapManager;
			ResourceName = "";
			ResourceAssembly = null;
		}

		public BitmapFile(BitmapManager bitmapManager, string resourceName, Assembly assembly)
		{
			_bitmapManager = bitmapManager;
			// Null is stored as empty so the file lookup returns an empty name instead of failing.
			if(resourceName == null)
				ResourceName = "";
			else
				ResourceName = resourceName;
			ResourceAssembly = assembly;
		}

		public void SetResource(string resourceName, Assembly assembly)
		{
			// A null name leaves both the name and the assembly unchanged.
			if(resourceName == null)
				return;
			ResourceName = resourceName;
			ResourceAssembly = assembly;
		}

		#region Fields
		protected BitmapManager _bitmapManager;
		#endregion Fields
	}
}
