using System.Reflection;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks {
	/// <summary>
	/// The Version class represents the version numbers of the library or add-in.
	/// </summary>
	public class Version {
		/// <summary>
		/// The build revision number.
		/// </summary>
		public const int REVISION = 83;
		
		/// <summary>
		/// The svn Revision in string form.
		/// </summary>
		public const string REVISIONSTR = "83";
		
		/// <summary>
		/// The auto version. Value is major.minor + "." + revision.
		/// </summary>
		public const string AUTOVERSION = "1.00.83";
		
		/// <summary>
		/// The svn version.
		/// </summary>
		public const string SVNVERSION = "r83-dev";
		
		/// <summary>
		/// The build date.
		/// </summary>
		public const string DATE = "6.1.2016";
		
		/// <summary>
		/// The day number.
		/// </summary>
		public const string DAYNUMBER = "16006";
		
		/// <summary>
		/// The build year.
		/// </summary>
		public const string YEAR = "2016";
		
		/// <summary>
		/// Modified flag.
		/// </summary>
		public const int MODIFIED = 0;

		/// <summary>
		/// Obtains the major version number of this assembly.
		/// </summary>
		public static int Major {
			// Major, Minor and VersionString come from the assembly attributes, not from the
			// constants above, so both can differ.
			get { return Assembly.GetExecutingAssembly().GetName().Version.Major; }
		}
		/// <summary>
		/// Obtains the minor version number of this assembly.
		/// </summary>
		public static int Minor {
			get { return Assembly.GetExecutingAssembly().GetName().Version.Minor; }
		}
		/// <summary>
		/// Obtains the complete version string of this assembly.
		/// </summary>
		public static string VersionString {
			get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}
	}
}
