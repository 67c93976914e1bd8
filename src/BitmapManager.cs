using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// This class is responsible for tracking all bitmap files that are saved to the disk.  This object must
	/// be disposed in order to delete the unmanaged resources in the form of bitmap files stored on the disk.
	/// 
	/// This class is a set up so that we can associate a number of names of resources that are contained in the
	/// assembly with the bitmap file stores on the disk.
	/// </summary>
	public class BitmapManager : IDisposable
	{
		#region Constructors

		/// <summary>
		/// this constructor initializes the class properly so that we can then save out the list of resources
		/// to a bitmap file.
		/// </summary>
		/// <param name="assembly"></param>
		internal BitmapManager(Assembly assembly)
		{
			_assembly = assembly;
			_resourceFiles = new Dictionary<string, string>();
			_bitmapbarFiles = new List<string>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a filename containing a Bitmap of the resource specified in the parameter.
		/// 
		/// If the filename does not exist then the bitmap is read out of the associated resource, written to a
		/// temporary file.
		/// </summary>
		/// <param name="resourceName">Resource name to be written as a bitmap</param>
		/// <returns>Filename of the Bitmap file</returns>
		internal string GetFilenameForResource(string resourceName, Assembly assembly)
		{
			// Empty name means no bitmap; no file is created.
			if(resourceName == "")
				return "";
			string filename = "";
			// The cache is keyed by name only, so the same name from another assembly returns the
			// first file made.
			if(_resourceFiles.TryGetValue(resourceName, out filename))
				return filename;
			try
			{
				Assembly useableAssembly = assembly;
				if(useableAssembly == null)
					useableAssembly = _assembly;
				// Checked first because GetManifestResourceStream returns null for an unknown name
				// rather than throwing.
				List<string> resourceNames = new List<string>(useableAssembly.GetManifestResourceNames());
				if(!resourceNames.Contains(resourceName))
					throw new ApplicationException(string.Format("Resource '{0}' not defined in assembly", resourceName));
				using(Stream stream = useableAssembly.GetManifestResourceStream(resourceName))
				{
					using(Bitmap bitmap = new Bitmap(stream))
					{
						//Get temporary file
						filename = System.IO.Path.GetTempFileName();
						//Save bitmap file to temp file
						bitmap.Save(filename, ImageFormat.Bmp);
						//Add Resource name and file to the dictionary for future reference.
						_resourceFiles.Add(resourceName, filename);
					}
				}
			}
			catch(IOException e)
			{
				// The IOException handler wraps disk write errors; all other failures, including a
				// missing resource, are rewrapped by the general handler below.
				throw new ApplicationException(string.Format("Failed to save bitmap file '{0}' with error: ", filename), e);
			}
			catch(Exception e)
			{
				throw new ApplicationException(string.Format("Failed to create bitmap from resource '{0}' with error: ", resourceName), e);
			}
			return filename;
		}

		/// <summary>
		/// Returns a bitmapbarFileName containing a Bitmap of the resources specified in the parameter
		/// concatenated together.
		/// 
		/// The BitmapBars are each stored in the resource as icons. We need to extract the icons out of the
		/// resource and write them out as a single Bitmap in order for SolidWorks to display the individual
		/// icons within the bitmap.
		/// 
		/// It is important to note that if more than one assembly is being used in the resourceNames input then
		/// they must be consistent over time.  There is a possibility that this routine will create too many
		/// temporary bitmap3 files if the resourceNames are randomly sorted.
		/// </summary>
		/// <param name="resourceNames">Resource name to be written as a bitmap</param>
		/// <returns>bitmapbarFileName of the Bitmap bitmapbarFileName</returns>
		internal string GetFilenameForResources(Dictionary<string,Assembly> resourceNames)
		{
			// An empty set gives an empty name, and no file is created.
			if(resourceNames.Count == 0)
				return "";
			string bitmapbarFileName = "";
			int maxHeight = 0;
			int totalWidths = 0;
			// The source bitmaps and the streams they are read from stay open until the strip is
			// drawn and are disposed in the finally block, even on failure.
			List<Bitmap> bitmaps = new List<Bitmap>();
			List<Stream> streams = new List<Stream>();
			try
			{
				//Get overall dimensions of the bitmaps
				foreach(KeyValuePair<string,Assembly> pair in resourceNames)
				{
					Assembly useableAssembly = pair.Value;
					if(useableAssembly == null)
						useableAssembly = _assembly;
					// Checked first because GetManifestResourceStream returns null for an unknown
					// name.
					List<string> assemblyResourceNames = new List<string>(useableAssembly.GetManifestResourceNames());
					if(!assemblyResourceNames.Contains(pair.Key))
						throw new ApplicationException(string.Format("Resource '{0}' not defined in assembly", pair.Key));
					Stream stream = useableAssembly.GetManifestResourceStream(pair.Key);
					streams.Add(stream);
					{
						try
						{
							// Icons are laid left to right. For example, widths 16 and 16 with
							// heights 16 and 15 give a 32 by 16 strip.
							Bitmap bitmap = new Bitmap(stream);
							if(maxHeight < bitmap.Height)
								maxHeight = bitmap.Height;
							totalWidths += bitmap.Width;
							//We need to maintain this bitmap so keep a list.
							bitmaps.Add(bitmap);
						}
						catch(Exception e)
						{
							throw new ApplicationException(string.Format("Failed to create bitmap from Resource '{0}' with error: ", pair.Key), e);
						}
					}
				}
				//Now write out the bitmaps to the Bitmap file
				using(Bitmap compiledBitmap = new Bitmap(totalWidths, maxHeight, PixelFormat.Format24bppRgb))
				{
					using(Graphics graphic = Graphics.FromImage(compiledBitmap))
					{
						graphic.FillRectangle(Brushes.Black, 0, 0, totalWidths, maxHeight);
						int currentWidth = 0;
						foreach(Bitmap bitmap in bitmaps)
						{
							graphic.DrawImageUnscaled(bitmap, currentWidth, 0);
							currentWidth += bitmap.Width;
						}
		               //Get temporary file
		               bitmapbarFileName = System.IO.Path.GetTempFileName();
		               //Save bitmap file to temp file
		               compiledBitmap.Save(bitmapbarFileName, ImageFormat.Bmp);
							// Each strip file is recorded so that Dispose deletes it.
							_bitmapbarFiles.Add(bitmapbarFileName);
						}
					}
				}
			finally
			{
				//Release all of the local resource bitmaps.
				foreach(Bitmap bitmap in bitmaps)
				{
					bitmap.Dispose();
				}
				bitmaps.Clear();
				foreach(Stream stream in streams)
				{
					stream.Dispose();
				}
			}
			return bitmapbarFileName;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Delete all of the bitmap files created for the SolidWorks API calls to disk
		/// </summary>
		public void Dispose()
		{
			// A failed delete is traced and skipped, so one locked file does not stop the others
			// being removed.
			foreach(string filename in _resourceFiles.Values)
			{
				try
				{
					File.Delete(filename);
				}
				catch(Exception e)
				{
					Trace.TraceError(e.Message);
				}
			}
			// Cleared so a second Dispose does not try to delete the same files again.
			_resourceFiles.Clear();
			foreach(string filename in _bitmapbarFiles)
			{
				try
				{
					File.Delete(filename);
				}
				catch(Exception e)
				{
					Trace.TraceError(e.Message);
				}
			}
			_bitmapbarFiles.Clear();
		}

		#endregion

		#region Private Data

		private Assembly _assembly;
		private Dictionary<string, string> _resourceFiles;
		private List<string> _bitmapbarFiles;
		#endregion
	}
}
