/*
 * Tests the feature and dimension searches on a part built in the constructor. The part holds a
 * Comments folder moved ahead of the Origin it already contains, then Sketch1, Boss with Sketch2
 * and a Point nested beneath it, and Fillet1. Feature searches walk the tree depth-first, parents
 * before children; they can stay at the top level, filter by type name or type ID, and with the
 * boolean set skip everything up to and including the Origin. Dimension searches apply combined
 * DimensionSearchFilter flags and are disposed after use.
 */
using System.Collections.Generic;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class FeatureTests
    {
        private readonly HostApplication _host = new HostApplication("24.0.0", 1);
        private readonly HostDocument _part;
        private readonly HostFeature _sketch;

        public FeatureTests()
        {
            _part = _host.NewDocument(swDocumentTypes_e.swDocPART, "Part1");
            HostFeature comments = _part.AddFeature("Comments", "CommentsFolder");
            // Moved to the front so it comes before the Origin, where searches that start after
            // the Origin must not reach it.
            _part.Features.Remove(comments);
            _part.Features.Insert(0, comments);
            // This dimension sits before the Origin and is missing from every dimension result
            // below.
            comments.AddDisplayDimension(0, new HostDimension("Early"));
            _sketch = _part.AddFeature("Sketch1", "ProfileFeature");
            HostFeature boss = _part.AddFeature("Boss", "Extrusion");
            // Two levels below Boss: Sketch2, and beneath it Point.
            boss.AddSubFeature("Sketch2", "ProfileFeature").AddSubFeature("Point", "RefPoint");
            _part.AddFeature("Fillet1", "Fillet");
        }

        private static string[] Names(IEnumerable<Feature> features) { return features.Select(f => ((HostFeature)f).Name).ToArray(); }

        [Fact]
        public void FeaturesAreFoundAtTheTopLevelOrAtAllLevelsAfterTheOrigin()
        {
            // All levels, depth-first: Sketch2 and Point follow Boss, and Comments and Origin are
            // included.
            Assert.Equal(new[] { "Comments", "Origin", "Sketch1", "Boss", "Sketch2", "Point", "Fillet1" }, Names(new FindAllFeatures(_part)));
            Assert.Equal(new[] { "Sketch1", "Boss", "Fillet1" }, Names(new FindAllFeatures(_part, FeatureSearchMode.TopLevelOnly, "", true)));
            Assert.Equal(new[] { "Sketch1", "Sketch2" }, Names(new FindAllFeatures(_part, "ProfileFeature", true)));
            Assert.Equal(new[] { "Sketch1" }, Names(new FindAllFeatures(_part, FeatureSearchMode.TopLevelOnly, "ProfileFeature", true)));
            Assert.Equal(new[] { "Comments" }, Names(new FindAllFeatures(_part, "CommentsFolder", false)));
            // The same folder search, started after the Origin, finds nothing.
            Assert.Empty(new FindAllFeatures(_part, "CommentsFolder", true));
        }

        [Fact]
        public void TheFirstFeatureStopsTheWalk()
        {
            FindFirstFeature first = new FindFirstFeature(_part, "ProfileFeature", true);
            Assert.True(first.HasFound);
            Assert.Same(_sketch, first.FirstFeature);
            // Enumerates only the one match, although Sketch2 also fits.
            Assert.Single(first);
            // Point exists only below Boss, so a top-level search finds nothing and FirstFeature
            // is null.
            FindFirstFeature none = new FindFirstFeature(_part, FeatureSearchMode.TopLevelOnly, "RefPoint", true);
            Assert.False(none.HasFound);
            Assert.Null(none.FirstFeature);
            Assert.Equal("Point", ((HostFeature)new FindFirstFeature(_part, "RefPoint", true).FirstFeature).Name);
        }

        [Fact]
        public void FeaturesAreNamedAndFoundByNameAndType()
        {
            // Sketch1 and the nested Sketch2 both count, so the first free number is 3.
            Assert.Equal("Sketch3", Features.GetUniqueFeatureName(_part, "Sketch"));
            Assert.Same(_sketch, Features.GetFeatureByName(_part, "Sketch1"));
            Assert.Equal("Point", ((HostFeature)Features.GetFeatureByName(_part, "Point")).Name);
            Assert.Null(Features.GetFeatureByName(_part, "Missing"));
            HostDocument assembly = _host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Assem1");
            HostDocument drawing = _host.NewDocument(swDocumentTypes_e.swDocDRAWING, "Draw1");
            // Lookup by name works on assemblies and drawings too, and returns null until the
            // feature exists.
            Assert.Null(Features.GetFeatureByName(assembly, "Mates"));
            assembly.AddFeature("Mates", "MateGroup");
            drawing.AddFeature("Sheet1", "DrSheet");
            Assert.Equal("Mates", ((HostFeature)Features.GetFeatureByName(assembly, "Mates")).Name);
            Assert.Equal("Sheet1", ((HostFeature)Features.GetFeatureByName(drawing, "Sheet1")).Name);
            Assert.Equal("Attribute", Features.GetFeatureTypeName(_part, swFeatureNameID_e.swFmAttribute));
            _part.AddFeature("Attribute1", "Attribute");
            Assert.Equal(new[] { "Attribute1" }, Names(new FindAllFeatures(_part, swFeatureNameID_e.swFmAttribute, true)));
        }

        private List<string> DimensionNames(DimensionSearchFilter filter)
        {
            // The results are copied into a list inside the using block, before the search is
            // disposed.
            using (FindAllDimensions search = new FindAllDimensions(_part, filter))
                return search.Select(d => d.Name).ToList();
        }

        [Fact]
        public void DimensionsAreFilteredByTheirKindAndName()
        {
            _sketch.AddDisplayDimension(0, new HostDimension("D1"));
            _sketch.AddDisplayDimension(0, new HostDimension("D2") { ReadOnly = true });
            _sketch.AddDisplayDimension(0, new HostDimension("Width") { Reference = true });
            // Depth is both driven and from a design table; Dx is only driven.
            _sketch.AddDisplayDimension(0, new HostDimension("Depth") { DesignTable = true, DrivenState = (int)swDimensionDrivenState_e.swDimensionDriven });
            _sketch.AddDisplayDimension(0, new HostDimension("Dx") { DrivenState = (int)swDimensionDrivenState_e.swDimensionDriven });
            // One chamfer display dimension carries two dimensions, and both are listed.
            _sketch.AddDisplayDimension((int)swDimensionType_e.swChamferDimension, new HostDimension("C1"), new HostDimension("C2"));
            ((HostFeature)_part.FeatureByName("Sketch2")).AddDisplayDimension(0, new HostDimension("D3"));

            Assert.Equal(new[] { "D1", "D2", "Width", "Depth", "Dx", "C1", "C2", "D3" }, DimensionNames(DimensionSearchFilter.NoFilter));
            Assert.Equal(new[] { "D1", "Width", "Depth", "Dx", "C1", "C2", "D3" }, DimensionNames(DimensionSearchFilter.NoReadOnly));
            Assert.Equal(new[] { "D1", "D2", "Depth", "Dx", "C1", "C2", "D3" }, DimensionNames(DimensionSearchFilter.NoReferenced));
            Assert.Equal(new[] { "D1", "D2", "Width", "C1", "C2", "D3" }, DimensionNames(DimensionSearchFilter.NoDriven));
            // NoDriven drops Depth and Dx; adding NoInTable brings Depth back, so the design-table
            // dimension is kept although it is driven.
            Assert.Equal(new[] { "D1", "D2", "Width", "Depth", "C1", "C2", "D3" }, DimensionNames(DimensionSearchFilter.NoDriven | DimensionSearchFilter.NoInTable));
            // D1, D2 and D3 count as unnamed and are dropped, while Dx is kept.
            Assert.Equal(new[] { "Width", "Depth", "Dx", "C1", "C2" }, DimensionNames(DimensionSearchFilter.NoUnnamed));
            Assert.Equal(new[] { "Width", "C1", "C2" }, DimensionNames(DimensionSearchFilter.NoUnnamed | DimensionSearchFilter.NoDriven | DimensionSearchFilter.NoReadOnly));

            // Only the seven dimensions of Sketch1 are searched; without the reference dimension
            // Width, 6 remain.
            using (FindAllDimensions ofFeature = new FindAllDimensions(_sketch, DimensionSearchFilter.NoReferenced))
                Assert.Equal(6, ofFeature.Count());
            // D2 is read-only and excluded, and d1 does not match D1, so names are compared with
            // case; only C2 is left.
            using (FindDimensionsByName byName = new FindDimensionsByName(_part, new List<string> { "D2", "C2", "d1" }, DimensionSearchFilter.NoReadOnly))
                Assert.Equal(new[] { "C2" }, byName.Select(d => d.Name));
        }
    }
}
