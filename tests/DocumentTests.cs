/*
 * Drives the Documents and Components helpers against a fresh HostApplication: opening documents
 * visible or hidden, finding, saving, activating and closing them. It also checks that host load
 * and save error flags become exceptions with German messages, reads document and component state
 * through a nested assembly, and copies documents while their references are replaced. Files come
 * from the TemporaryFolder base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class DocumentTests : TemporaryFolder
    {
        /// <summary>
        /// One host per test instance, so documents opened by one test are not seen by another.
        /// </summary>
        private readonly HostApplication _host = new HostApplication("24.0.0", 1);

        [Fact]
        public void DocumentsAreOpenedFoundSavedActivatedAndClosed()
        {
            string partFile = NewFile("plate.sldprt");
            string drawingFile = NewFile("plate.slddrw");

            ModelDoc2 part = Documents.OpenDocument(_host, partFile);
            // Opened hidden, this drawing is not visible, whereas a drawing opened with
            // OpenDocument is.
            ModelDoc2 drawing = Documents.OpenDocumentHidden(_host, drawingFile);
            // Created in the host without a file and never saved; it is later activated and closed
            // by object rather than by path.
            ModelDoc2 unsaved = _host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Assem1");

            Assert.Equal((int)swDocumentTypes_e.swDocPART, part.GetType());
            Assert.True(((HostDocument)part).Visible);
            Assert.False(((HostDocument)drawing).Visible);
            Assert.True(((HostDocument)Documents.OpenDocument(_host, NewFile("sheet.slddrw"))).Visible);
            // Lookup by path returns the same object that OpenDocument gave back.
            Assert.Same(part, Documents.FindOpenDocument(_host, partFile));
            Assert.True(Documents.IsSavedAtLeastOnce(part));
            Assert.False(Documents.IsSavedAtLeastOnce(unsaved));

            ((HostDocument)part).Dirty = true;
            Assert.True(Documents.IsDirty(part));
            // Saving clears the dirty flag set just before.
            Documents.SaveDocument(part);
            Assert.False(Documents.IsDirty(part));

            Assert.True(Documents.ActivateDocument(_host, part));
            // Activating the part again, this time by its path, reports false.
            Assert.False(Documents.ActivateDocument(_host, partFile));
            Assert.True(Documents.ActivateDocument(_host, unsaved));
            // A path with no open document is an error, not a false result.
            Assert.Throws<ApplicationException>(() => Documents.ActivateDocument(_host, Path.Combine(_folder, "closed.sldprt")));

            // Closing takes the variable by ref and sets it to null, so the caller cannot go on
            // using the closed document.
            Documents.CloseDocument(_host, ref part);
            Assert.Null(part);
            Assert.Null(Documents.FindOpenDocument(_host, partFile));
            Documents.CloseDocument(_host, ref unsaved);
            // Four documents were open (the plate part, the plate drawing, the unsaved assembly
            // and sheet.slddrw) and two were closed, leaving 2.
            Assert.Equal(2, _host.Documents.Count);
        }

        [Fact]
        public void LoadAndSaveErrorsBecomeMessages()
        {
            // A path to a file that does not exist fails with a not-found message.
            ApplicationException missing = Assert.Throws<ApplicationException>(() => Documents.OpenDocument(_host, Path.Combine(_folder, "missing.sldprt")));
            Assert.Contains("konnte nicht gefunden werden", missing.Message);
            // With swFutureVersion and swGenericError both set, the message names the future
            // version, so the specific flag wins over the generic one.
            Assert.Contains("zukünftigen Version", Assert.Throws<ApplicationException>(() => Documents.ReportLoadErrors(swFileLoadError_e.swFutureVersion | swFileLoadError_e.swGenericError, "f")).Message);
            Assert.Contains("bereits geöffnet", Assert.Throws<ApplicationException>(() => Documents.ReportLoadErrors(swFileLoadError_e.swFileWithSameTitleAlreadyOpen, "f")).Message);
            Assert.Contains("verflüssigt", Assert.Throws<ApplicationException>(() => Documents.ReportLoadErrors(swFileLoadError_e.swLiquidMachineDoc, "f")).Message);
            Assert.Contains("unbekannte Fehler", Assert.Throws<ApplicationException>(() => Documents.ReportLoadErrors(swFileLoadError_e.swGenericError, "f")).Message);
            // With no flags set, nothing is thrown.
            Documents.ReportLoadErrors(0, "f");

            ModelDoc2 unsaved = _host.NewDocument(swDocumentTypes_e.swDocPART, "Part1");
            Assert.Contains("Kein Dateiname", Assert.Throws<ApplicationException>(() => Documents.SaveDocument(unsaved)).Message);
            string lockedFile = NewFile("locked.sldprt");
            ModelDoc2 locked = Documents.OpenDocument(_host, lockedFile);
            // The file is made read-only after opening, so only the save meets the attribute; the
            // whole message, with the path in quotes, is checked.
            File.SetAttributes(lockedFile, FileAttributes.ReadOnly);
            Assert.Equal("Die Datei '" + lockedFile + "' kann nicht gespeichert werden. Sie ist schreibgeschützt.", Assert.Throws<ApplicationException>(() => Documents.SaveDocument(locked)).Message);
            // The at-sign flag wins over the lock flag, and the lock flag wins over the generic
            // save error.
            Assert.Contains("'@'", Assert.Throws<ApplicationException>(() => Documents.ReportSaveErrors(swFileSaveError_e.swFileNameContainsAtSign | swFileSaveError_e.swFileLockError, "f")).Message);
            Assert.Contains("gesperrt", Assert.Throws<ApplicationException>(() => Documents.ReportSaveErrors(swFileSaveError_e.swFileLockError | swFileSaveError_e.swGenericSaveError, "f")).Message);
            Assert.Contains("zu lang", Assert.Throws<ApplicationException>(() => Documents.ReportSaveErrors(swFileSaveError_e.swFileSaveAsNameExceedsMaxPathLength, "f")).Message);
        }

        [Fact]
        public void TheStateOfDocumentsAndComponentsIsRead()
        {
            HostDocument part = Documents.OpenDocument(_host, NewFile("state.sldprt")) as HostDocument;
            HostAssembly assembly = (HostAssembly)_host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Top");
            HostAssembly sub = (HostAssembly)_host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Sub");
            // Builds Top > Sub-1 > state-1, so the part sits two levels deep and the assembly-wide
            // checks must reach past direct children.
            assembly.Root.AddChild("Sub-1", sub);
            HostComponent partComponent = sub.Root.AddChild("state-1", part);
            // The unit is stored under the same type value that GetDocumentUnitsString is asked
            // for below, and its first text is what comes back.
            part.Units[2] = new HostUserUnit("mm", "millimeters");
            part.NeedsRebuild = true;

            Assert.True(Documents.NeedsRebuild(part));
            Assert.Equal("mm", Documents.GetDocumentUnitsString(part, (swUserUnitsType_e)2));
            Assert.False(Documents.HasFutureVersionComponents(assembly));
            Assert.False(Documents.HasFroozenFeatures(assembly));

            // Marking the part as a future version and freezing it at Boss turns the per-part
            // check and both assembly-wide checks true.
            part.FutureVersion = true;
            part.FreezeLocation = part.AddFeature("Boss", "Extrusion");
            Assert.True(Documents.IsFutureVersion(part));
            Assert.True(Components.IsFutureVersion(partComponent));
            Assert.True(Documents.HasFutureVersionComponents(assembly));
            Assert.True(Documents.HasFroozenFeatures(assembly));
            // An unloaded component no longer counts as a future version, and the assembly-wide
            // check follows it.
            partComponent.Loaded = false;
            Assert.False(Components.IsFutureVersion(partComponent));
            Assert.False(Documents.HasFutureVersionComponents(assembly));
            Assert.Null(Documents.GetDocumentPreview(_host, part.PathName, "Default"));
        }

        [Fact]
        public void CopiedDocumentsHaveTheirReferencesReplacedByFileName()
        {
            string partFile = NewFile("Bolt.sldprt");
            string assemblyFile = NewFile("frame.sldasm");
            Directory.CreateDirectory(Path.Combine(_folder, "copy"));
            string partCopy = Path.Combine(_folder, "copy", "bolt-copy.sldprt");
            string assemblyCopy = Path.Combine(_folder, "copy", "frame-copy.sldasm");
            // References are recorded under the copy's path. The part path is upper-cased to show
            // that matching ignores case, and the library path matches no source and must stay as
            // it is.
            _host.References[assemblyCopy] = new List<string> { partFile.ToUpperInvariant(), @"C:\library\washer.sldprt" };

            Documents.CopyDocumentsAndReplaceReferences(_host, new Dictionary<string, string> { { partFile, partCopy }, { assemblyFile, assemblyCopy } });

            // The copy holds the source's content, which NewFile set to the source's own name.
            Assert.Equal("frame.sldasm", File.ReadAllText(assemblyCopy));
            // The part reference now points at the part's copy.
            Assert.Equal(new[] { partCopy, @"C:\library\washer.sldprt" }, _host.References[assemblyCopy]);
        }
    }
}
