using System.Collections.Generic;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class ComponentTests
    {
        private readonly HostApplication _host = new HostApplication("24.0.0", 1);
        private readonly HostAssembly _assembly;

        /// <summary>
        /// xUnit constructs the class anew for every test, so each test gets a fresh host and tree.
        /// </summary>
        public ComponentTests()
        {
            _assembly = (HostAssembly)_host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Top");
            HostDocument part = _host.NewDocument(swDocumentTypes_e.swDocPART, "Part");
            HostDocument future = _host.NewDocument(swDocumentTypes_e.swDocPART, "Future");
            // FutureVersion is a document flag, so the component is marked through its document
            // rather than on the component itself.
            future.FutureVersion = true;
            HostComponent root = _assembly.Root;
            root.AddChild("Plain", part);
            HostComponent sub = root.AddChild("Sub", _host.NewDocument(swDocumentTypes_e.swDocASSEMBLY, "Sub"));
            // Inner holds Innermost, giving a third level that only the all-levels searches reach.
            sub.AddChild("Inner", part).AddChild("Innermost", part);
            sub.AddChild("Inner2", part);
            root.AddChild("Suppressed", part).Suppressed = true;
            root.AddChild("Virtual", part).IsVirtual = true;
            root.AddChild("Unloaded", part).Loaded = false;
            root.AddChild("Envelope", part).Envelope = true;
            root.AddChild("Pattern", part).PatternInstance = true;
            root.AddChild("Mirror", part).Mirrored = true;
            root.AddChild("Hidden", part).Visible = (int)swComponentVisibilityState_e.swComponentHidden;
            root.AddChild("Future", future);
        }

        private string[] Find(ComponentSearchMode mode, ComponentSearchLevel level, ComponentSearchFilter filter)
        {
            return new FindAllComponents(_assembly, mode, level, filter).Select(c => ((HostComponent)c).Name).ToArray();
        }

        private static readonly string[] TopLevel = { "Plain", "Sub", "Suppressed", "Virtual", "Unloaded", "Envelope", "Pattern", "Mirror", "Hidden", "Future" };

        [Fact]
        public void ComponentsAreFoundInAnyOrderOrInTreeOrder()
        {
            Assert.Equal(TopLevel, Find(ComponentSearchMode.AnyOrder, ComponentSearchLevel.TopLevelOnly, ComponentSearchFilter.NoFilter));
            Assert.Equal(TopLevel, Find(ComponentSearchMode.Orderly, ComponentSearchLevel.TopLevelOnly, ComponentSearchFilter.NoFilter));
            // Any order lists each level before the next: the ten top-level names, then Sub's
            // children, then Innermost.
            Assert.Equal(TopLevel.Concat(new[] { "Inner", "Inner2", "Innermost" }), Find(ComponentSearchMode.AnyOrder, ComponentSearchLevel.AllLevels, ComponentSearchFilter.NoFilter));
            // Orderly walks depth first, so Sub is followed by Inner, Innermost and Inner2 before
            // the remaining top-level names.
            Assert.Equal(new[] { "Plain", "Sub", "Inner", "Innermost", "Inner2" }.Concat(TopLevel.Skip(2)), Find(ComponentSearchMode.Orderly, ComponentSearchLevel.AllLevels, ComponentSearchFilter.NoFilter));
            // A null assembly yields no components rather than throwing.
            Assert.Empty(new FindAllComponents(null, ComponentSearchMode.Orderly, ComponentSearchLevel.AllLevels, ComponentSearchFilter.NoFilter));
        }

        [Theory]
        [InlineData(ComponentSearchFilter.NoSuppressed, "Suppressed")]
        [InlineData(ComponentSearchFilter.NoVirtual, "Virtual")]
        [InlineData(ComponentSearchFilter.NoUnLoaded, "Unloaded")]
        [InlineData(ComponentSearchFilter.NoEnvelope, "Envelope")]
        [InlineData(ComponentSearchFilter.NoPattern, "Pattern")]
        [InlineData(ComponentSearchFilter.NoMirror, "Mirror")]
        [InlineData(ComponentSearchFilter.NoHidden, "Hidden")]
        [InlineData(ComponentSearchFilter.NoFutureVersion, "Future")]
        public void EachFilterAloneDropsOnlyItsKind(ComponentSearchFilter filter, string dropped)
        {
            // Order is kept, so the expected list is the top level with only the dropped name
            // removed.
            Assert.Equal(TopLevel.Where(name => name != dropped), Find(ComponentSearchMode.AnyOrder, ComponentSearchLevel.TopLevelOnly, filter));
        }

        [Fact]
        public void SelectedObjectsAndTheirComponentsAreRead()
        {
            HostSelectionMgr selection = (HostSelectionMgr)_assembly.SelectionManager;
            HostComponent plain = _assembly.Root.Children[0];
            HostComponent inner = _assembly.Root.Children[1].Children[0];
            object face = new object();
            // Each selection carries an object, a type, a mark and its owning component; the
            // string is selected as a component type with no owner.
            selection.Select(plain, swSelectType_e.swSelCOMPONENTS, 0, plain);
            selection.Select(face, (swSelectType_e)2, 1, inner);
            selection.Select("not a component", swSelectType_e.swSelCOMPONENTS, 0, null);

            // Mark -1 matches any mark here, so both component-type entries come back, the string
            // included.
            Assert.Equal(new object[] { plain, "not a component" }, Selections.GetSelectedObjectsOfType(_assembly, swSelectType_e.swSelCOMPONENTS, -1));
            Assert.Equal(new[] { face }, Selections.GetSelectedObjectsOfType(_assembly, (swSelectType_e)2, 1));
            // GetSelectedComponents with mark 0 skips the string and keeps only real components.
            Assert.Equal(new Component2[] { plain }, Selections.GetSelectedComponents(_assembly, 0));
            // The owner of each selected object is returned, so the face yields inner and the
            // ownerless entry is skipped; mark 1 narrows the result to the face's owner.
            Assert.Equal(new Component2[] { plain, inner }, Selections.GetComponentOfSelectedObjects(_assembly, -1));
            Assert.Equal(new Component2[] { inner }, Selections.GetComponentOfSelectedObjects(_assembly, 1));

            Selections.Clear(_assembly);
            Assert.Empty(Selections.GetComponentOfSelectedObjects(_assembly, -1));
        }
    }
}
