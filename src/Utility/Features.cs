using System;
using System.Diagnostics;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
  public static class Features
  {
    /// <summary>
    /// Obtain unique feature name
    /// </summary>
    /// <param name="modelDocument">Model document</param>
    /// <param name="name">Prefered feature name</param>
    /// <returns></returns>
    public static string GetUniqueFeatureName(ModelDoc2 modelDocument, string name)
    {
      string uniqueFeatureName = name;

      int i = 0;
      bool used = true;

      FeatureManager featureManager = modelDocument.FeatureManager;
      while (used)
      {
        i++;
        uniqueFeatureName = name + i.ToString();
        used = featureManager.IsNameUsed((int)swNameType_e.swFeatureName, uniqueFeatureName);
      }

      return uniqueFeatureName;
    }
    /// <summary>
    /// Return feature type name from feature manager
    /// </summary>
    /// <param name="featureManager">Feature manager</param>
    /// <param name="featureNameId">Feature type identifier</param>
    //@return Feature type name.
    public static string GetFeatureTypeName(FeatureManager featureManager, swFeatureNameID_e featureNameId)
    {
      // Ex: swFeatNameID_linearpattern returns Lpattern
      return featureManager.get_FeatureName((int)featureNameId);
    }
    /// <summary>
    /// Return feature type name from model document
    /// </summary>
    /// <param name="modelDocument">Model document</param>
    /// <param name="featureNameId">Feature type identifier</param>
    //@return Feature type name.
    public static string GetFeatureTypeName(ModelDoc2 modelDocument, swFeatureNameID_e featureNameId)
    {
      return GetFeatureTypeName(modelDocument.FeatureManager, featureNameId);
    }
    /// <summary>
    /// Get a feature by its name.
    /// </summary>
    /// <param name="modelDocument">SolidWorks.Interop.sldworks.ModelDoc2 object
    /// that specifies the document to which the feature belongs.
    /// </param>
    /// <param name="featureName">Name of feature to get.</param>
    /// @return Feature with name that matches the specified name.
    public static Feature GetFeatureByName(ModelDoc2 modelDocument, string featureName)
    {
      Feature feature = null;

      try
      {
        // The document type decides which interface FeatureByName is called through. The same COM
        // object is cast to that interface.
        switch ((swDocumentTypes_e)modelDocument.GetType())
        {
          case swDocumentTypes_e.swDocASSEMBLY:
            AssemblyDoc assemblyDocument = modelDocument as AssemblyDoc;
            feature = (Feature)assemblyDocument.FeatureByName(featureName);
            break;

          case swDocumentTypes_e.swDocPART:
            PartDoc partDocument = modelDocument as PartDoc;
            feature = (Feature)partDocument.FeatureByName(featureName);
            break;

          case swDocumentTypes_e.swDocDRAWING:
            DrawingDoc drawingDocument = modelDocument as DrawingDoc;
            feature = (Feature)drawingDocument.FeatureByName(featureName);
            break;

          default:
            throw new ApplicationException("Unknown document type");
        }
      }
      catch (Exception e)
      {
        Trace.TraceError(e.Message);
      }

      return feature;
    }
  }
}
