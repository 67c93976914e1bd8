using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
  /// <summary>
  /// Finds dimensions once, lazily, on the first enumeration. Dimensions kept in the list are
  /// released only by Dispose.
  /// </summary>
  public abstract class FindDimensions : IEnumerable<Dimension>, IDisposable
  {
    public ModelDoc2 ModelDocument { get; private set; }
    public Feature Feature { get; private set; }

    protected List<Dimension> _dimensions;

    #region Constructor

    public FindDimensions(ModelDoc2 modelDocument)
    {
      ModelDocument = modelDocument;
      Feature = null;
      _dimensions = null;
    }
    public FindDimensions(Feature feature)
    {
      Feature = feature;
      ModelDocument = null;
      _dimensions = null;
    }

    #endregion

    #region Scan document or feature for dimension

    /// <summary>
    /// Returns false to stop the enumeration. Rejected dimensions are released right away so their
    /// COM references don't build up.
    /// </summary>
    private bool ListDimension(Dimension dimension)
    {
      // The test of the filtering is specific how you define
      // dimensions in operation.

      if (IsThisDimensionSearched(dimension))
      {
        // This dimension is in the search result. We have to list it
        _dimensions.Add(dimension);

        // Notify the dimension is added
        DimensionAdded(dimension);

        // Do we stop the search
        if (StopSearch())
          return false;
      }
      else
      {
        // This dimension is not in the search result
        if (Marshal.IsComObject(dimension)) Marshal.ReleaseComObject(dimension);
      }

      return true;
    }
    /// <summary>
    /// The search runs only once. Later enumerations reuse the list, even if the model has changed
    /// since.
    /// </summary>
    protected void ListDimensions()
    {
      if (_dimensions == null)
      {
        // To avoid multiple search, first search create a list of
        // all the dimension found

        _dimensions = new List<Dimension>();

        if (ModelDocument != null)
          EnumDocumentDimensions(ModelDocument, ListDimension);

        if (Feature != null)
          EnumFeatureDimensions(Feature, ListDimension);
      }
    }
    protected abstract bool IsThisDimensionSearched(Dimension dimension);
    protected virtual void DimensionAdded(Dimension dimension) { } // Notify this dimension is searched and added in the list
    protected virtual bool StopSearch() { return false; } // Return true if we stop the search

    private delegate bool ProcessDimensionHandler(Dimension dimension);

    #endregion

    #region IEnumerable Members

    public IEnumerator<Dimension> GetEnumerator()
    {
      ListDimensions();
      return _dimensions.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      ListDimensions();
      return _dimensions.GetEnumerator();
    }

    #endregion

    #region Static methodes

    /// <summary>
    /// Features before "OriginProfileFeature" are skipped. If that feature is never found, nothing
    /// is listed. Sub-features are scanned after their parent.
    /// </summary>
    private static bool EnumDocumentDimensions(ModelDoc2 modelDocument, ProcessDimensionHandler processDimension)
    {
      bool begun = false;

      for (Feature feature = (Feature)modelDocument.FirstFeature();
          feature != null;
          feature = (Feature)feature.GetNextFeature())
      {
        // We skip the first features until we find "OriginProfileFeature"

        if (!begun)
        {
          if (feature.GetTypeName2() == "OriginProfileFeature")
            begun = true;
        }
        else
        {
          // Now list all the dimension from feature

          if (!EnumFeatureDimensions(feature, processDimension))
            return false;

          // Now list all the dimension from sub features

          for (Feature subFeature = (Feature)feature.GetFirstSubFeature();
              subFeature != null;
              subFeature = (Feature)subFeature.GetNextSubFeature())
          {
            if (!EnumFeatureDimensions(subFeature, processDimension))
              return false;
          }
        }
      }

      return true;
    }
    private static bool EnumFeatureDimensions(Feature feature, ProcessDimensionHandler processDimension)
    {
      for (DisplayDimension displayDimension = (DisplayDimension)feature.GetFirstDisplayDimension();
          displayDimension != null;
          displayDimension = (DisplayDimension)feature.GetNextDisplayDimension(displayDimension))
      {
        // Chamfer dimension holds two dimensions
        if (displayDimension.Type2 == (int)swDimensionType_e.swChamferDimension)
        {
          if (!processDimension(displayDimension.GetDimension2(0)))
            return false;
          if (!processDimension(displayDimension.GetDimension2(1)))
            return false;
        }
        else
        {
          if (!processDimension(displayDimension.GetDimension2(0)))
            return false;
        }
      }

      return true;
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Releases every listed dimension. Enumerating after Dispose returns an empty list, because
    /// _dimensions is then non-null and empty.
    /// </summary>
    public void Dispose()
    {
      if (_dimensions == null)
        return;

      foreach (Dimension dimension in _dimensions)
      {
        if (Marshal.IsComObject(dimension)) Marshal.ReleaseComObject(dimension);
      }
      _dimensions.Clear();
    }
    #endregion
  }

  public class FindAllDimensions : FindDimensions
  {
    protected DimensionSearchFilter _filter;

    public FindAllDimensions(ModelDoc2 modelDocument, DimensionSearchFilter filter) : base(modelDocument) { _filter = filter; }
    public FindAllDimensions(Feature feature, DimensionSearchFilter filter) : base(feature) { _filter = filter; }

    /// <summary>
    /// The filters are applied in order. NoInTable accepts a dimension before the
    /// driven and sketch filters are checked, but only after the read-only and reference
    /// exclusions.
    /// </summary>
    protected override bool IsThisDimensionSearched(Dimension dimension)
    {
      if ((_filter & DimensionSearchFilter.NoReadOnly) > 0)
      {
        // Exclude read only dimension
        if (dimension.ReadOnly)
          return false;
      }

      if ((_filter & DimensionSearchFilter.NoReferenced) > 0)
      {
        // Exclude reference dimensions ((REFERENCED)
        if (dimension.IsReference())
          return false;
      }
      
      if ((_filter & DimensionSearchFilter.NoInTable) > 0)
      {
        // Include design table driven dimensions
        if (dimension.IsDesignTableDimension())
          return true;
      }

      if ((_filter & DimensionSearchFilter.NoDriven) > 0)
      {
        switch ((swDimensionDrivenState_e)dimension.DrivenState)
        {
          case swDimensionDrivenState_e.swDimensionDriven:
            // Driven dimension is not searched
            return false;
          default:
            break;
        }
      }

      if ((_filter & DimensionSearchFilter.NoUnnamed) > 0)
      {
        string name = dimension.Name;
        // A name such as "D12" (D followed by digits) is taken as a sketch element dimension and
        // excluded. Other names starting with D, such as "Dx", are accepted at once, without any
        // later check.
        if (name.StartsWith("D") && name.Length > 1)
        {
          int id = 0;
          if (Int32.TryParse(name.Substring(1), out id))
          {
            // This dimension is from a circle or arc or line. These dimensions
            // are exclued from the search
            return false;
          }

          // Consider other dimension. We may want some of them
          return true;
        }
      }
       
      return true;
    }
  }
  /// <summary>
  /// A dimension must pass the base filter and its name must match an entry in the list exactly,
  /// case included.
  /// </summary>
  public class FindDimensionsByName : FindAllDimensions
  {
    protected List<string> _names;

    public FindDimensionsByName(ModelDoc2 modelDocument, List<string> names, DimensionSearchFilter filter)
      : base(modelDocument, filter)
    {
      _names = names;
    }
    public FindDimensionsByName(Feature feature, List<string> names, DimensionSearchFilter filter)
      : base(feature, filter)
    {
      _names = names;
    }

    protected override bool IsThisDimensionSearched(Dimension dimension)
    {
      if (base.IsThisDimensionSearched(dimension))
      {
        // The base class has filter the undesired dimension.
        // The names in the list are the one we are interested in

        if (_names.Contains(dimension.Name))
          return true;
      }

      return false;
    }
  }
}
