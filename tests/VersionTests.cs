/*
 * Tests SolidWorksVersion, which parses a "major.minor.subminor" revision string, names the
 * release, and compares it against version numbers. The tests also check that the library's own
 * Version class reports its assembly version.
 */
using System.Diagnostics;
using System.Reflection;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class VersionTests
    {
        [Fact]
        public void ARevisionNumberIsParsedNamedAndCompared()
        {
            // "24.3.1" splits into 24, 3 and 1. Major 24 is named as release year 2016, and the
            // service pack is shown as minor.subminor, giving "SP3.1".
            var version = new SolidWorksVersion("24.3.1");

            Assert.Equal(24, version.Major);
            Assert.Equal(3, version.Minor);
            Assert.Equal(1, version.Subminor);
            Assert.Equal("SolidWorks 2016 SP3.1", version.Version);

            // Comparison runs part by part, and omitted parts count as lower. So 24.3.1 is at
            // least 24.2.9 and 23, but not 24.3.2 or 24.4.
            Assert.True(version.IsAtLeast(24, 3, 1));
            Assert.True(version.IsAtLeast(24, 2, 9));
            Assert.True(version.IsAtLeast(23));
            Assert.False(version.IsAtLeast(24, 3, 2));
            Assert.False(version.IsAtLeast(24, 4));
            Assert.False(version.IsAtLeast(25));

            Assert.True(version.IsBefore(24, 3, 2));
            Assert.True(version.IsBefore(25));
            Assert.False(version.IsBefore(24, 3, 1));
            // IsBefore(24, 3) is false because 24.3.1 is not lower than 24.3.
            Assert.False(version.IsBefore(24, 3));
        }

        [Fact]
        public void AMajorBelowEightHasNoReleaseYear()
        {
            // Below 8 the year shows as "???". The expected names put major 8 at 2000, which fits
            // 24 giving 2016.
            Assert.Equal("SolidWorks ??? SP0.0", SolidWorksVersion.VersionString(7));
            Assert.Equal("SolidWorks 2000 SP2.0", SolidWorksVersion.VersionString(8, 2));
        }

        [Fact]
        public void APartThatIsNoNumberStaysZero()
        {
            // Trace listeners are detached during the malformed parses below and restored in
            // finally, even if an assertion fails.
            TraceListener[] listeners = new TraceListener[Trace.Listeners.Count];
            Trace.Listeners.CopyTo(listeners, 0);
            Trace.Listeners.Clear();
            try
            {
                // The non-numeric "x" leaves Minor at 0, while the other parts still parse.
                var version = new SolidWorksVersion("25.x.2");
                Assert.Equal(25, version.Major);
                Assert.Equal(0, version.Minor);
                Assert.Equal(2, version.Subminor);
                // Only two parts are given, which is expected to raise IndexOutOfRangeException.
                Assert.Throws<System.IndexOutOfRangeException>(() => new SolidWorksVersion("25.1"));
            }
            finally
            {
                Trace.Listeners.AddRange(listeners);
            }
        }

        [Fact]
        public void TheLibraryVersionIsTheAssemblyVersion()
        {
            // Version here is the library's own class, not System.Version, which is written out in
            // full.
            System.Version assemblyVersion = typeof(Version).Assembly.GetName().Version;
            Assert.Equal(assemblyVersion.ToString(), Version.VersionString);
            Assert.Equal(assemblyVersion.Major, Version.Major);
            Assert.Equal(assemblyVersion.Minor, Version.Minor);
        }
    }
}
