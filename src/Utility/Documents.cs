using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using stdole;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility {
	/// <summary>
	/// Utility class for dealing with SolidWorks documents, like opening, saving,
	/// closing or obtaining informations.
	/// </summary>
	public static class Documents {
		/// <summary>
		/// The default options used for loading documents.
		/// </summary>
		private const swOpenDocOptions_e defaultLoadOptions = swOpenDocOptions_e.swOpenDocOptions_Silent | swOpenDocOptions_e.swOpenDocOptions_OverrideDefaultLoadLightweight;
		/// <summary>
		/// The default options used for saving documents.
		/// </summary>
		private const swSaveAsOptions_e defaultSaveOptions = swSaveAsOptions_e.swSaveAsOptions_Silent | swSaveAsOptions_e.swSaveAsOptions_SaveReferenced;
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains the type of the of a document.
		/// </summary>
		/// <param name="documentFullFileName">Specifies the full file name of the document.</param>
		/// <returns>The type of the document given its path.</returns>
		public static swDocumentTypes_e GetDocumentType(string documentFullFileName) {
			// The extension is compared case-insensitively, so ".SLDPRT" and ".sldprt" map alike;
			// any other extension, or none, throws rather than guessing a type.
			switch(Path.GetExtension(documentFullFileName).ToLower()) {
			case ".sldprt":
				return swDocumentTypes_e.swDocPART;
			case ".sldasm":
				return swDocumentTypes_e.swDocASSEMBLY;
			case ".slddrw":
				return swDocumentTypes_e.swDocDRAWING;
			default:
				throw new ApplicationException(String.Format("Unknown document type of document '{0}'.", documentFullFileName));
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains the display units string for a given document for example: "mm" or "inch".
		/// </summary>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <param name="unitsType">Specifies the type of units e.g. length or angle.</param>
		/// <returns>The units string for given type.</returns>
		public static string GetDocumentUnitsString(ModelDoc2 modelDocument, swUserUnitsType_e unitsType) {
			// GetUserUnit returns an object; the cast yields null for an unexpected type, which
			// would fail on the next line.
			var units = modelDocument.GetUserUnit((int)unitsType) as UserUnit;
			return units.GetUnitsString(true);
		}
		//------------------------------------------------------------------------

		#region Document obtainment

		/// <summary>
		/// Obtains whether a document needs a rebuild.
		/// </summary>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <returns>true if document needs a rebuild, false otherwise.</returns>
		public static bool NeedsRebuild(ModelDoc2 modelDocument) {
			var extension = modelDocument.Extension as ModelDocExtension;
			return extension.NeedsRebuild;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains whether the modeling document is dirty, i.e. not saved.
		/// </summary>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <returns>true if the model document is dirty.</returns>
		public static bool IsDirty(ModelDoc2 modelDocument) {
			return modelDocument.GetSaveFlag();
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains whether the modeling document has been saved at least once.
		/// </summary>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <returns>true if the model document has a path name.</returns>
		public static bool IsSavedAtLeastOnce(ModelDoc2 modelDocument) {
			return !String.IsNullOrEmpty(modelDocument.GetPathName());
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains whether the document is from a future version. If the document 
		/// is from a future version the application does not work with this document.
		/// </summary>
		/// <param name="modelDocument">Specifies the model.</param>
		/// <returns>true if the document is not compatible.</returns>
		public static bool IsFutureVersion(ModelDoc2 modelDocument) {
			return modelDocument.Extension.IsFutureVersion();
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains if an assembly document has components from future SolidWorks versions.
		/// </summary>
		/// <param name="assemblyDocument">Specifies an assembly document.</param>
		/// <returns>true if an assembly document has components from future SolidWorks versions.</returns>
		public static bool HasFutureVersionComponents(AssemblyDoc assemblyDocument) {
			// Passing true lists only top-level components; deeper levels are reached by the
			// recursion below.
			var components = assemblyDocument.GetComponents(true) as object[];
			if(components != null) {
				foreach(Component2 component in components) {
					// Components that are suppressed or loaded without a model yield no document
					// and are skipped, so they never count as future versions.
					var modelDocumentOfComponent = component.GetModelDoc2() as ModelDoc2;
					if(modelDocumentOfComponent != null) {
						if(IsFutureVersion(modelDocumentOfComponent)) {
							return true;
						}
						// Only sub-assemblies recurse; a part component is fully judged by the
						// check above.
						var assemblyDocumentOfComponent = modelDocumentOfComponent as AssemblyDoc;
						if(assemblyDocumentOfComponent != null) {
							if(HasFutureVersionComponents(assemblyDocumentOfComponent)) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains whether a document has frozen features.
		/// </summary>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <returns>true if document has frozen features.</returns>
		public static bool HasFroozenFeatures(ModelDoc2 modelDocument) {
			// Drawings and any other type fall through to false, so they never report frozen
			// features.
			switch(modelDocument.GetType()) {
			case (int)swDocumentTypes_e.swDocPART:
				// A non-null freeze location means the freeze bar sits below at least one feature.
				return modelDocument.FeatureManager.GetFreezeLocation() != null;
			case (int)swDocumentTypes_e.swDocASSEMBLY:
				var assemblyDocument = modelDocument as AssemblyDoc;
				// Top-level components only; nested assemblies are covered because the recursion
				// re-enters this switch with the component's document.
				var components = assemblyDocument.GetComponents(true) as object[];
				if(components != null) {
					foreach(Component2 component in components) {
						var modelDocumentOfComponent = component.GetModelDoc2() as ModelDoc2;
						if(modelDocumentOfComponent != null) {
							if(HasFroozenFeatures(modelDocumentOfComponent)) {
								return true; // recursion using depth first.
							}
						}
					}
				}
				return false;
			}
			return false;
		}
		#endregion

		#region Document loading, saving, closing

		//------------------------------------------------------------------------
		/// <summary>
		/// Opens a document by given path and options.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fullFileName">Specifies the full file name of the document.</param>
		/// <param name="options">Specifies the options for loading.</param>
		/// <returns>null if document cannot be load, otherwise the model document.</returns>
		public static ModelDoc2 OpenDocument(SldWorks solidWorks, string fullFileName, swOpenDocOptions_e options) {
			// determine the type of the document.
			swDocumentTypes_e documentType = GetDocumentType(fullFileName);
			// open the document using the given options.
			int errors = 0;
			int warnings = 0;
			// An empty configuration name opens the document in its last active configuration.
			var modelDocument = solidWorks.OpenDoc6(fullFileName, (int)documentType, (int)options, "", ref errors, ref warnings) as ModelDoc2;
			// Load errors throw before the document is returned, so callers see either a document
			// or an exception for the reported error kinds; warnings are ignored.
			ReportLoadErrors((swFileLoadError_e)errors, fullFileName);
			return modelDocument;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Opens a document using default options.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fullFileName">Specifies the full file name of the document.</param>
		/// <returns>null if document cannot be load, otherwise the model document.</returns>
		public static ModelDoc2 OpenDocument(SldWorks solidWorks, string fullFileName) {
			return OpenDocument(solidWorks, fullFileName, defaultLoadOptions);
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Opens a document by given path and options in hidden mode.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fullFileName">Specifies the full file name of the document.</param>
		/// <param name="options">Specifies the options for loading.</param>
		/// <returns>null if document cannot be load, otherwise the model document.</returns>
		public static ModelDoc2 OpenDocumentHidden(SldWorks solidWorks, string fullFileName, swOpenDocOptions_e options) {
			// determine the type of the document.
			swDocumentTypes_e documentType = Documents.GetDocumentType(fullFileName);
			ModelDoc2 modelDocument = null;
			// hide all documents of document's type.
			solidWorks.DocumentVisible(false, (int)documentType);
			// The finally restores visibility even when OpenDoc6 or the error report throws, so
			// documents are never left hidden.
			try {
				// open the document using the given options.
				int errors = 0;
				int warnings = 0;
				modelDocument = solidWorks.OpenDoc6(fullFileName, (int)documentType, (int)options, "", ref errors, ref warnings) as ModelDoc2;
				ReportLoadErrors((swFileLoadError_e)errors, fullFileName);
			} finally {
				// make all documents of document's visible again.
				solidWorks.DocumentVisible(true, (int)documentType);
			}
			return modelDocument;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Opens a document in hidden mode using default options.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fullFileName">Specifies the full file name of the document.</param>
		/// <returns>null if document cannot be load, otherwise the model document.</returns>
		public static ModelDoc2 OpenDocumentHidden(SldWorks solidWorks, string fullFileName) {
			return OpenDocumentHidden(solidWorks, fullFileName, defaultLoadOptions);
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Finds a document by given file name.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fileName">Specifies the file name.</param>
		/// <returns>null if no document found with given file name, otherwise the document.</returns>
		public static ModelDoc2 FindOpenDocument(SldWorks solidWorks, string fileName) {
			return solidWorks.GetOpenDocumentByName(fileName) as ModelDoc2;
		}
		//------------------------------------------------------------------------
		public static void SaveDocument(ModelDoc2 modelDocument, swSaveAsOptions_e options) {
			// An unsaved document has no path; its title is used only to name the file in the
			// error message.
			var fileName = modelDocument.GetPathName();
			if(String.IsNullOrEmpty(fileName)) {
				fileName = modelDocument.GetTitle();
			}
			int errors = 0;
			int warnings = 0;
			// Save3 writes to the existing path; errors are then turned into exceptions, warnings
			// are ignored.
			modelDocument.Save3((int)options, ref errors, ref warnings);
			ReportSaveErrors((swFileSaveError_e)errors, fileName);
		}
		//------------------------------------------------------------------------
		public static void SaveDocument(ModelDoc2 modelDocument) {
			SaveDocument(modelDocument, defaultSaveOptions);
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Closes a given document.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="modelDocument">Specifies the model document.</param>
		public static void CloseDocument(SldWorks solidWorks, ref ModelDoc2 modelDocument) {
			// CloseDoc takes a name, so an unsaved document is closed by its title instead of an
			// empty path.
			var fileName = modelDocument.GetPathName();
			if(String.IsNullOrEmpty(fileName)) {
				fileName = modelDocument.GetTitle();
			}
			solidWorks.CloseDoc(fileName);
			// Clearing the caller's reference stops it from using the closed document's handle
			// afterwards.
			modelDocument = null;
		}

		#endregion

		#region Document activation

		//------------------------------------------------------------------------
		/// <summary>
		/// Activates the document of given path.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fullFileName">Specifies the path name of the document to activate.</param>
		/// <returns>False if document was already active, true if document is newly activated.</returns>
		public static bool ActivateDocument(SldWorks solidWorks, string fullFileName) {
			// determine wether the current active document has already the given path name.
			var currentActiveDocument = solidWorks.ActiveDoc as ModelDoc2;
			// The path comparison is exact and case-sensitive, so the same file spelled with other
			// casing is activated again.
			if(currentActiveDocument != null && currentActiveDocument.GetPathName() == fullFileName) {
				return false;
			}
			// activate document.
			int errors = 0;
			solidWorks.ActivateDoc2(fullFileName, true, ref errors);
			// Only the generic activation error throws; other error codes are ignored and the call
			// still reports success.
			if(errors == (int)swActivateDocError_e.swGenericActivationError) {
				throw new ApplicationException(String.Format("Failed to activate document '{0}'.", fullFileName));
			}
			return true;
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Activates a given document.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="modelDocument">Specifies the model document.</param>
		/// <returns>False if document was already active, true if document is newly activated.</returns>
		public static bool ActivateDocument(SldWorks solidWorks, ModelDoc2 modelDocument) {
			// Unsaved documents have no path, so their title is passed to ActivateDoc2 instead.
			var fileName = modelDocument.GetPathName();
			if(String.IsNullOrEmpty(fileName)) {
				fileName = modelDocument.GetTitle();
			}
			return ActivateDocument(solidWorks, fileName);
		}

		#endregion

		#region Error reporting

		//------------------------------------------------------------------------
		/// <summary>
		/// Reports given load errors as application exceptions. If errors equals 0
		/// no errors will be reported.
		/// </summary>
		/// <param name="errors">Specifies the errors found.</param>
		/// <param name="fileName">Specifies the file name.</param>
		public static void ReportLoadErrors(swFileLoadError_e errors, string fileName) {
			// Errors are bit flags; when several are set, only the first match in this order is
			// reported. Flags not listed here raise nothing.
			if(errors > 0) {
				if((errors & swFileLoadError_e.swFileNotFoundError) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht geladen werden. Sie konnte nicht gefunden werden.", fileName));
				} else if((errors & swFileLoadError_e.swFutureVersion) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht geladen werden. Sie ist aus einer zukünftigen Version.", fileName));
				} else if((errors & swFileLoadError_e.swFileWithSameTitleAlreadyOpen) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht geladen werden. Eine Datei mit dem Namen ist bereits geöffnet.", fileName));
				} else if((errors & swFileLoadError_e.swLiquidMachineDoc) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht geladen werden. Sie ist verflüssigt worden.", fileName));
				} else if((errors & swFileLoadError_e.swGenericError) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht geladen werden. Es ist ein unbekannte Fehler aufgetreten.", fileName));
				}
			}
		}
		//------------------------------------------------------------------------
		/// <summary>
		/// Reports given save errors as application exceptions. If the errors equals 0
		/// no errors will be reported.
		/// </summary>
		/// <param name="errors">Specifies the errors found.</param>
		/// <param name="fileName">Specifies the file name.</param>
		public static void ReportSaveErrors(swFileSaveError_e errors, string fileName) {
			// Same first-match rule as for load errors; unlisted flags pass silently.
			if(errors > 0) {
				if((errors & swFileSaveError_e.swReadOnlySaveError) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Sie ist schreibgeschützt.", fileName));
				} else if((errors & swFileSaveError_e.swFileNameEmpty) > 0) {
					// This message has no placeholder, so the file name argument is not shown.
					throw new ApplicationException(String.Format("Die Datei kann nicht gespeichert werden. Kein Dateiname festgelegt ", fileName));
				} else if((errors & swFileSaveError_e.swFileNameContainsAtSign) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Der Dateiname enthält das '@' Zeichen.", fileName));
				} else if((errors & swFileSaveError_e.swFileLockError) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Sie ist gesperrt.", fileName));
				} else if((errors & swFileSaveError_e.swFileSaveFormatNotAvailable) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Das Format wird nicht unterstützt.", fileName));
				} else if((errors & swFileSaveError_e.swFileSaveAsDoNotOverwrite) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Eine existierende Datei darf nicht überschrieben werden.", fileName));
				} else if((errors & swFileSaveError_e.swFileSaveAsInvalidFileExtension) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Der Dokumenttype passt nicht zur Dateierweiterung.", fileName));
				} else if((errors & swFileSaveError_e.swFileSaveAsNameExceedsMaxPathLength) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Der Dateiname ist zu lang", fileName));
				} else if((errors & swFileSaveError_e.swGenericSaveError) > 0) {
					throw new ApplicationException(String.Format("Die Datei '{0}' kann nicht gespeichert werden. Es ist ein unbekannte Fehler aufgetreten.", fileName));
				}
			}
		}
		#endregion

		#region File Manipulations

		//------------------------------------------------------------------------
		/// <summary>
		/// Copies a document from the given source path to a destination path. It is
		/// ensured that the copied target document is writable and has the given time-stamps.
		/// If the target document already exists and this document has NOT read-only
		/// set, the target document is replaced, otherwise an exception is thrown.
		/// </summary>
		/// <param name="sourceFileName">Specifies the full source file name of the document to copy.</param>
		/// <param name="destinationFileName">Specifies the full destination file name of the document copy.</param>
		public static void CopyDocument(string sourceFileName, string destinationFileName)
		{
			// obtain the file info of the source document.
			var sourceFileInfo = new FileInfo(sourceFileName);
			// preflight checks. Is source filename valid.
			if(!sourceFileInfo.Exists) {
				throw new ApplicationException(String.Format("Kann Dokument '{0}' nicht kopieren. " +
					"Sie existiert nicht.", sourceFileInfo.FullName));
			}
			// obtain the file info of the destination document. Carefully, it might 
			// not exist yet, so you should not dynamically create the FileInfo from FullName.
			var destinationFileInfo = new FileInfo(destinationFileName);
			// The read-only check runs before copying because overwriting a read-only file would
			// fail inside CopyTo anyway, here with a clearer message.
			if(destinationFileInfo.Exists) {
				// preflight checks. destination is writable ?
				if(destinationFileInfo.IsReadOnly) {
					throw new ApplicationException(String.Format("Kann Dokument '{0}' " +
						"nicht überschreiben. Sie ist schreibgeschützt.", destinationFileInfo.FullName)
					);
				}
				try {
					// copy document overwriting an existing file.
					sourceFileInfo.CopyTo(destinationFileInfo.FullName, true);
				} catch(IOException exception) {
					throw new ApplicationException(String.Format("Kann Dokument '{0}' nicht nach " +
						"'{1}' kopieren. {2}", sourceFileInfo.FullName, destinationFileInfo.FullName, exception.Message)
					);
				}
			} else {
				// Without the overwrite flag CopyTo throws IOException if the file appeared after
				// the existence check.
				try {
					// copy document that is not already existing.
					sourceFileInfo.CopyTo(destinationFileInfo.FullName);
				} catch(IOException exception) {
					throw new ApplicationException(String.Format("Kann Dokument '{0}' nicht nach " +
						"'{1}' kopieren. {2}", sourceFileInfo.FullName, destinationFileInfo.FullName, exception.Message)
					);
				}
			}
			// obtain the file info of the destination document.
			var newDestinationFileInfo = new FileInfo(destinationFileInfo.FullName);
			// remove read-only flag of target file if set (is it set by copy ?).
			FileAttributes attributes = newDestinationFileInfo.Attributes;
			// The copy keeps the source attributes, so a read-only source gives a read-only
			// target; clearing it keeps the target writable as the summary promises.
			if(attributes.HasFlag(FileAttributes.ReadOnly)) {
				newDestinationFileInfo.Attributes = attributes & ~FileAttributes.ReadOnly;
			}
			// set the time-stamps, since WiX mind them for Windows setup package.
			newDestinationFileInfo.CreationTime = DateTime.Now;
			newDestinationFileInfo.LastWriteTime = newDestinationFileInfo.CreationTime;
			newDestinationFileInfo.LastAccessTime = newDestinationFileInfo.CreationTime;
		}
		//------------------------------------------------------------------------
		public static void CopyDocuments(Dictionary<string, string> fileNamesFromTo) {
			// Copies run in dictionary order and stop at the first failure, leaving earlier copies
			// in place.
			foreach(KeyValuePair<string, string> fileNames in fileNamesFromTo) {
				CopyDocument(fileNames.Key, fileNames.Value);
			}
		}
		//------------------------------------------------------------------------
		public static void CopyDocumentsAndReplaceReferences(SldWorks solidWorks, Dictionary<string, string> fileNamesFromTo) {
			// replace file names so replacement is super fast
			var fileNamesReplacement = new Dictionary<string, string>();
			foreach(KeyValuePair<string, string> fileNames in fileNamesFromTo) {
				CopyDocument(fileNames.Key, fileNames.Value);
				// Keys are lower-cased file names without folder, so lookups below are
				// case-insensitive; two sources with the same name in different folders make Add
				// throw.
				fileNamesReplacement.Add(Path.GetFileName(fileNames.Key).ToLower(CultureInfo.InvariantCulture), fileNames.Value);
			}
			// now adjust file references
			foreach(var fileName in fileNamesFromTo.Values) {
				// The flat array holds pairs of name then full path, so the loop steps by two and
				// reads the path at i + 1.
				var dependencies = solidWorks.GetDocumentDependencies2(fileName, false, false, false) as string[];
				if(dependencies != null) {
					for(int i = 0; i < dependencies.Length; i += 2) {
						var fileReference = dependencies[i + 1];
						string fileNameReplacement;
						// Matching is by file name only, so any reference with the same name is
						// redirected whatever its folder.
						if(fileNamesReplacement.TryGetValue(Path.GetFileName(fileReference).ToLower(CultureInfo.InvariantCulture), out fileNameReplacement)) {
							if(!solidWorks.ReplaceReferencedDocument(fileName, fileReference, fileNameReplacement)) {
								throw new ApplicationException(String.Format("Kann in Dokument '{0}' das referenzierte Dokument '{1}' nicht durch Dokument '{2}' ersetzen.", fileName, fileReference, fileNameReplacement));
							}
						}
					}
				}
			}
		}
		#endregion

		#region Document Preview

		//------------------------------------------------------------------------
		/// <summary>
		/// Obtains the preview bitmap of a document by given configuraiton.
		/// </summary>
		/// <param name="solidWorks">Specifies the SolidWorks object to use.</param>
		/// <param name="fileName">Specifies the file name of the document.</param>
		/// <param name="configuration">Specifies the configuration.</param>
		/// <returns>The preview of the document and configuration given.</returns>
		public static Bitmap GetDocumentPreview(SldWorks solidWorks, string fileName, string configuration) {
			// Returns null when no preview exists; the caller then also receives null.
			var iDispatch = solidWorks.GetPreviewBitmap(fileName, configuration);
			if(iDispatch == null) {
				return null;
			}
			Image image = PictureDispToImageConverter.PictureDispToImage(iDispatch as IPictureDisp);
			// If the converted image is not a Bitmap, the cast yields null.
			return image as Bitmap;
		}
		#endregion
	}
}
