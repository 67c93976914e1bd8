using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Manages the working with a Bitmap stored in a file.
	/// </summary>
	/// This class is intended for managing BitmapBars which is a file that is a compilation of a number of
	/// bitmaps. When Toolbar Buttons and Toolbar Dropdowns are defined then a BitmapBar must be defined which
	/// will define all of the icons that those Toolbar items will display. Each Icon is a single bitmap within
	/// the BitmapBar.
	/// By working with this class there is no need for the developer to understand how files are managed with
	/// SolidWorks. The BitmapBarFile class maintains a refrerence to the BitmapManager and until that instance
	/// is no longer referenced, and subsequently disposed, the Bitmap file will be maintained on the disk.
	public class BitmapBarFile
	{
		#region Properties
		/// <summary>
		/// Every read writes a new strip file, because strips are not cached by resource set.
		/// </summary>
		public string FileName
		{
			get
			{
				if(_bitmapManager == null)
					throw new ApplicationException("Bitmap Manager not set");
				return _bitmapManager.GetFilenameForResources(_resourceNames);
			}
		}
		#endregion Properties
		public BitmapBarFile(BitmapManager bitmapManager)
		{
			_bitmapManager = bitmapManager;
			_resourceNames = new Dictionary<string, Assembly>();
		}

		public BitmapBarFile(BitmapManager bitmapManager, Dictionary<string, Assembly> resourceNames)
		{
			_bitmapManager = bitmapManager;
			// Copied, so later appends do not change the caller's dictionary.
			_resourceNames = new Dictionary<string, Assembly>(resourceNames);
		}

		/// <summary>
		/// Returns the new entry's position in the strip, which is the icon index, or -1 for an
		/// empty name. A duplicate name throws from the dictionary.
		/// </summary>
		public int Append(string resourceName, Assembly assembly)
		{
			if(resourceName != "")
			{
				// Dictionary order is used as strip order; that holds only while entries are added
				// and never removed.
				_resourceNames.Add(resourceName, assembly);
				return _resourceNames.Count - 1;
			}
			return -1;
		}

		#region Fields
		protected BitmapManager _bitmapManager;
		protected Dictionary<string, Assembly> _resourceNames;
		#endregion Fields
	}
}
