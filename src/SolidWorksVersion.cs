/*
 * Parses a SolidWorks revision string of the form "major.minor.subminor" into numbers, and offers
 * ordered comparisons and a readable release name.
 */
using System;
using System.Diagnostics;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks
{
  public class SolidWorksVersion
  {
    public string RevisionNumber { get; private set; }
    public int Major { get; private set; }
    public int Minor { get; private set; }
    public int Subminor { get; private set; }

    public string Version { get; private set; }

    /// <summary>
    /// Expects three dot-separated integers, e.g. "20.3.1" gives Major 20, Minor 3, Subminor 1.
    /// Checks go through Trace.Assert, and a part that fails to parse stays 0.
    /// </summary>
    public SolidWorksVersion(string revisionNumber)
    {
      Trace.Assert(!String.IsNullOrEmpty(revisionNumber), "No revision number");
      RevisionNumber = revisionNumber;

      string[] element = RevisionNumber.Split(new char[] { '.' });
      Trace.Assert(element.Length==3, String.Format("Not a valid revision number '{0}'.", revisionNumber));

      int major = 0, minor = 0, subminor = 0;
      Trace.Assert(Int32.TryParse(element[0], out major), String.Format("Failed to obtain major version from revision number '{0}'.", revisionNumber));
      Trace.Assert(Int32.TryParse(element[1], out minor), String.Format("Failed to obtain minor version from revision number '{0}'.", revisionNumber));
      Trace.Assert(Int32.TryParse(element[2], out subminor), String.Format("Failed to obtain subminor version from revision number '{0}'.", revisionNumber));

      Major = major;
      Minor = minor;
      Subminor = subminor;

      Version = VersionString(Major, Minor, Subminor);
    }

    /// <summary>
    /// The year is 2000 + major - 8, so (20, 3, 1) gives "SolidWorks 2012 SP3.1"; majors below 8
    /// show "???".
    /// </summary>
    public static string VersionString(int major, int minor, int subminor)
    {
      string solidWorksYear = "???";
      if (major >= 8)
        solidWorksYear = (2000 + major - 8).ToString();

      string currentSP = minor.ToString() + "." + subminor.ToString();

      return String.Format("SolidWorks {0} SP{1}", solidWorksYear, currentSP);
    }
    public static string VersionString(int major, int minor)
    {
      return VersionString(major, minor, 0);
    }
    public static string VersionString(int major)
    {
      return VersionString(major, 0, 0);
    }

    /// <summary>
    /// Compares major, then minor, then subminor, with equality included: 20.3.1 is at least (20,
    /// 2, 5) since its minor is higher, and at least (20, 3, 1).
    /// </summary>
    public bool IsAtLeast(int major, int minor, int subminor)
    {
      if (Major>major || 
          (Major==major && Minor > minor) ||
          (Major==major && Minor==minor && Subminor>=subminor))
        return true;
      else
        return false;
    }
    /// <summary>
    /// Omitted parts count as 0, so IsAtLeast(20, 3) holds for any 20.3.x.
    /// </summary>
    public bool IsAtLeast(int major, int minor)
    {
      return IsAtLeast(major, minor, 0);
    }
    public bool IsAtLeast(int major)
    {
      return IsAtLeast(major, 0, 0);
    }

    /// <summary>
    /// Strict comparison, the complement of IsAtLeast: 20.3.1 is before (20, 3, 2) but not before
    /// (20, 3, 1).
    /// </summary>
    public bool IsBefore(int major, int minor, int subminor)
    {
      if (Major < major ||
          (Major == major && Minor < minor) ||
          (Major == major && Minor == minor && Subminor < subminor))
        return true;
      else
        return false;
    }
    public bool IsBefore(int major, int minor)
    {
      return IsBefore(major, minor, 0);
    }
    public bool IsBefore(int major)
    {
      return IsBefore(major, 0, 0);
    }
  }
}
