/*
 * Names the two file dialog kinds: saving and opening.
 */
using System.Windows.Forms;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	public enum FileDialogPrompt
	{
		Save,
		Open
	}
}
