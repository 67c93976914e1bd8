using System.Windows.Forms;
using System.ComponentModel;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
	/// <summary>
	/// Lets the host decide whether a command is licensed before it is made available.
	/// </summary>
	public interface ILicenseFramework
	{
		/// <summary>
		/// Grants a License to the command from the License Manager
		/// </summary>
		/// <param name="commandDefinition"></param>
		void GrantLicense(CommandDefinition commandDefinition);
	}
}
