/*
 * Collects the components of an assembly that a subclass accepts, walking them either in the order
 * GetComponents returns them or depth first through the active configuration's tree. The list is
 * built on the first enumeration and reused afterwards, so later changes to the assembly are not
 * seen. Each accepted component is stored and passed to ComponentAdded, and then StopSearch is
 * asked whether to end the walk, which lets a subclass stop after a first match. FindAllComponents
 * accepts components by a set of exclusion flags.
 */
using System;
using System.Collections.Generic;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    public abstract class FindComponents : IEnumerable<Component2>
    {
        public AssemblyDoc AssemblyDocument { get; private set; }
        /// <summary>
        /// Null means not yet listed; ListComponents fills it once and later calls reuse it.
        /// </summary>
        protected List<Component2> _components;
        protected ComponentSearchMode _mode;
        protected ComponentSearchLevel _level;

        public FindComponents(AssemblyDoc assemblyDocument, ComponentSearchMode mode, ComponentSearchLevel level)
        {
            AssemblyDocument = assemblyDocument;
            _mode = mode;
            _level = level;
            _components = null;
        }

        private delegate bool ProcessComponentHandler(Component2 component);
        protected abstract bool IsThisComponentSearched(Component2 component);

        private bool ListComponent(Component2 component)
        {
            // Returning false ends the walk; rejected components never end it, only StopSearch
            // after an accepted one.
            if (IsThisComponentSearched(component))
            {
                _components.Add(component);

                ComponentAdded(component);
                if (StopSearch())
                    return false;
            }

            return true;
        }

        protected void ListComponents()
        {
            if (_components == null)
            {
                _components = new List<Component2>();

                // With no assembly the list stays empty rather than failing.
                if (AssemblyDocument != null)
                {
                    switch (_mode)
                    {
                        case ComponentSearchMode.AnyOrder:
                            EnumComponentsAnyOrder(AssemblyDocument, _level, new ProcessComponentHandler(ListComponent));
                            break;
                        case ComponentSearchMode.Orderly:
                            EnumComponentsOrderly(AssemblyDocument, _level, new ProcessComponentHandler(ListComponent));
                            break;
                        default:
                            throw new ApplicationException("Unknown component search mode");
                    }
                }
            }
        }

        protected virtual void ComponentAdded(Component2 component)
        {

        }

        protected virtual bool StopSearch()
        {
            return false;
        }

        public IEnumerator<Component2> GetEnumerator()
        {
            ListComponents();
            return _components.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            ListComponents();
            return _components.GetEnumerator();
        }

        private static void EnumComponentsAnyOrder(AssemblyDoc assemblyDocument, ComponentSearchLevel level, ProcessComponentHandler processComponent)
        {
            // The argument is true only for TopLevelOnly, so AllLevels gets components from every
            // depth in one flat array.
            object[] components = (object[])assemblyDocument.GetComponents((level == ComponentSearchLevel.TopLevelOnly));

            if (components != null)
            {
                foreach (object currentComponent in components)
                {
                    Component2 component = (Component2)currentComponent;
                    if (!processComponent(component))
                        break;
                }
            }
        }

        /// <summary>
        /// Nothing hands names to order by, so the components come in the tree order of the active
        /// configuration: each component, then, for all levels, its children, depth first.
        /// </summary>
        private static void EnumComponentsOrderly(AssemblyDoc assemblyDocument, ComponentSearchLevel level, ProcessComponentHandler processComponent)
        {
            Configuration configuration = (Configuration)((ModelDoc2)assemblyDocument).GetActiveConfiguration();
            // The root component itself is never passed to the handler; only its children and, for
            // AllLevels, their descendants are.
            EnumChildrenOrderly(configuration.GetRootComponent3(true), level, processComponent);
        }

        private static bool EnumChildrenOrderly(Component2 parent, ComponentSearchLevel level, ProcessComponentHandler processComponent)
        {
            object[] children = (object[])parent.GetChildren();
            if (children != null)
            {
                foreach (object child in children)
                {
                    Component2 component = (Component2)child;
                    // Each component is handled before its children, and a false result from any
                    // depth is passed back up so the whole walk ends at once.
                    if (!processComponent(component))
                        return false;
                    // With TopLevelOnly the recursion is skipped, so only the root's direct
                    // children are seen.
                    if (level == ComponentSearchLevel.AllLevels && !EnumChildrenOrderly(component, level, processComponent))
                        return false;
                }
            }

            return true;
        }
    }

    public class FindAllComponents : FindComponents
    {
        protected ComponentSearchFilter _filter;

        public FindAllComponents(AssemblyDoc assemblyDocument, ComponentSearchMode mode, ComponentSearchLevel level, ComponentSearchFilter filter)
            : base(assemblyDocument, mode, level)
        {
            _filter = filter;
        }

        /// <summary>
        /// Each flag set in the filter excludes one kind of component; NoFilter keeps everything. A
        /// component is kept only if no set flag excludes it.
        /// </summary>
        protected override bool IsThisComponentSearched(Component2 component)
        {
            // Example: with NoSuppressed and NoHidden set, a suppressed component fails the first
            // check, a hidden unsuppressed one fails the NoHidden check, and every other component
            // is kept.
            if (_filter == (ComponentSearchFilter.NoFilter))
                return true;

            if ((_filter & (ComponentSearchFilter.NoSuppressed)) > 0 && component.IsSuppressed())
                return false;

            if ((_filter & (ComponentSearchFilter.NoVirtual)) > 0 && component.IsVirtual)
                return false;

            if ((_filter & (ComponentSearchFilter.NoUnLoaded)) > 0 && !component.IsLoaded())
                return false;

            if ((_filter & (ComponentSearchFilter.NoEnvelope)) > 0 && component.IsEnvelope())
                return false;

            if ((_filter & (ComponentSearchFilter.NoPattern)) > 0 && component.IsPatternInstance())
                return false;

            if ((_filter & (ComponentSearchFilter.NoMirror)) > 0 && component.IsMirrored())
                return false;

            // Only the hidden visibility state excludes; any other Visible value passes.
            if ((_filter & (ComponentSearchFilter.NoHidden)) > 0 && component.Visible == (int)swComponentVisibilityState_e.swComponentHidden)
                return false;

            // A component without a model document is not counted as a future version, so it is
            // kept.
            if ((_filter & (ComponentSearchFilter.NoFutureVersion)) > 0  && Components.IsFutureVersion(component))
                return false;

            return true;
        }
    }
}
