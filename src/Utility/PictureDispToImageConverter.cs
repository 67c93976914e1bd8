using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using stdole;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
  /// <summary>
  /// IPictureDispConvert extends AxHost to access the static methods GetIpictureDispFromPicture.
  ///   and GetPictureFromIPicture
  /// </summary>
  class PictureDispToImageConverter : AxHost
  {
    /// <summary>
    /// The constructor is private and only exists to reach AxHost's protected static conversion
    /// methods through inheritance.
    /// </summary>
    private PictureDispToImageConverter() : base("") {} // To prevent instantiating this class
    /// <summary>
    /// Convert an Image to a IPictureDisp
    /// </summary>
    /// <param name="image">Input Image</param>
    /// <returns>IPictureDisp</returns>
    public static IPictureDisp ImageToPictureDisp(System.Drawing.Image image)
    {
      // AxHost performs the GDI+ to OLE picture conversion. This is the form the CAD program's COM
      // API expects for images.
      return (IPictureDisp) AxHost.GetIPictureDispFromPicture(image);
    }
    /// <summary>
    /// Convert IPictureDisp an Image
    /// </summary>
    /// <param name="pictureDisp">Input IPictureDisp</param>
    /// <returns>Image</returns>
    public static System.Drawing.Image PictureDispToImage(IPictureDisp pictureDisp)
    {
      return (System.Drawing.Image) AxHost.GetPictureFromIPicture(pictureDisp);
    }
  }
}
