/*
 * Checks the file-level helpers of Documents against real files: reading the document type from a
 * path's extension, and copying a document file. Each test works in its own temporary folder. The
 * TemporaryFolder base creates that folder when xUnit builds the test instance and deletes it,
 * with everything in it, on disposal, so files a test makes read-only don't outlive it.
 */
using System;
using System.IO;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using SolidWorks.Interop.swconst;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    /// <summary>A new folder for each test, removed with its files, read-only ones too.</summary>
    public abstract class TemporaryFolder : IDisposable
    {
        /// <summary>
        /// A GUID-named subfolder of the temp path, so tests running at the same time don't share
        /// files.
        /// </summary>
        protected readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        protected TemporaryFolder()
        {
            Directory.CreateDirectory(_folder);
        }

        public virtual void Dispose()
        {
            // Attributes are reset first because Directory.Delete refuses to remove read-only
            // files, and several tests create such files on purpose.
            foreach (string file in Directory.GetFiles(_folder, "*", SearchOption.AllDirectories))
                File.SetAttributes(file, FileAttributes.Normal);
            Directory.Delete(_folder, true);
        }

        /// <summary>A file in the folder holding the text, or its own name.</summary>
        protected string NewFile(string name, string text = null)
        {
            string path = Path.Combine(_folder, name);
            // Without text the file holds its own name: NewFile("plate.sldprt") writes
            // plate.sldprt, which lets a test tell from a copy's content which file it came from.
            File.WriteAllText(path, text ?? name);
            return path;
        }
    }

    public class DocumentFileTests : TemporaryFolder
    {

        [Fact]
        public void TheDocumentTypeComesFromTheExtensionInAnyCase()
        {
            Assert.Equal(swDocumentTypes_e.swDocPART, Documents.GetDocumentType(@"C:\models\bracket.SLDPRT"));
            Assert.Equal(swDocumentTypes_e.swDocASSEMBLY, Documents.GetDocumentType("frame.sldasm"));
            Assert.Equal(swDocumentTypes_e.swDocDRAWING, Documents.GetDocumentType("frame.SldDrw"));
            Assert.Throws<ApplicationException>(() => Documents.GetDocumentType("notes.txt"));
            // A name with no extension is refused in the same way as an unknown extension.
            Assert.Throws<ApplicationException>(() => Documents.GetDocumentType("bracket"));
        }

        [Fact]
        public void ACopyIsWritableAndNewlyStamped()
        {
            string source = NewFile("source.sldprt", "part");
            File.SetAttributes(source, FileAttributes.ReadOnly);
            string destination = Path.Combine(_folder, "copy.sldprt");
            // Taken just before copying, with two seconds of slack; the copy's write time must not
            // be earlier than this.
            DateTime before = DateTime.Now.AddSeconds(-2);

            Documents.CopyDocument(source, destination);

            Assert.Equal("part", File.ReadAllText(destination));
            // The read-only attribute of the source must not carry over to the copy.
            Assert.False(new FileInfo(destination).IsReadOnly);
            Assert.True(File.GetLastWriteTime(destination) >= before);
        }

        [Fact]
        public void AWritableDestinationIsReplaced()
        {
            string source = NewFile("new.sldprt", "new");
            string destination = NewFile("old.sldprt", "old");

            Documents.CopyDocument(source, destination);

            Assert.Equal("new", File.ReadAllText(destination));
        }

        [Fact]
        public void AMissingSourceOrReadOnlyDestinationIsRefused()
        {
            string source = NewFile("a.sldprt", "a");
            string destination = NewFile("b.sldprt", "b");
            File.SetAttributes(destination, FileAttributes.ReadOnly);

            Assert.Throws<ApplicationException>(() => Documents.CopyDocument(Path.Combine(_folder, "missing.sldprt"), Path.Combine(_folder, "c.sldprt")));
            Assert.Throws<ApplicationException>(() => Documents.CopyDocument(source, destination));
            // A refused copy leaves the read-only destination's content as it was.
            Assert.Equal("b", File.ReadAllText(destination));
        }
    }
}
