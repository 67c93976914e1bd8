namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    using System;

    /// <summary>
    ///     Determines how far through the assembly tree the search extends.
    ///     Illustrate in console:
    ///     Base assembly
    ///     * toplevel part
    ///     Subassembly 1
    ///     * second level part
    ///     * c level subassembly
    ///     * third level part
    ///     Subassembly 2
    ///     * another second level part
    /// </summary>
    public enum ComponentSearchLevel
    {
        /// <summary>
        ///     Will return results no lower in the tree than toplevel.
        /// </summary>
        TopLevelOnly,

        /// <summary>
        ///     Will return all results regardless of depth in tree.
        /// </summary>
        AllLevels
    }

    /// <summary>
    ///     Determines whether the return component array order should be explicitly matching with the input names array.
    ///     Illustrate in console:
    ///     Base assembly
    ///     * part1
    ///     * part2
    ///     * part3
    /// </summary>
    public enum ComponentSearchMode
    {
        /// <summary>
        ///     Results returned will match the order of requested names, regardless of what order they are in in the assembly
        ///     tree.
        ///     For parts: order part2,3,1 is returned. Missing names requested will return null slots in the array.
        /// </summary>
        Orderly,

        /// <summary>
        ///     Results will return regardless of order. If ordered 2,3,1 but requested 1,2,3, the array will return in actual
        ///     order.
        /// </summary>
        AnyOrder
    }

    /// <summary>
    ///     Determines which components to be excluded from a component seacrh result.
    ///     The flag based syntax means you are able to mash up exclusion requirements.
    /// </summary>
    [Flags]
    public enum ComponentSearchFilter
    {
        /// <summary>
        ///     Includes non loaded, visual, suppressed, patterned components etc... a total mess.
        /// </summary>
        NoFilter = 0,

        /// <summary>
        ///     Will exclude component from results if it is a suppressed component.
        /// </summary>
        NoSuppressed = 1 << 0,

        /// <summary>
        ///     Will exclude component from results if not useable in real time. Internal use.
        /// </summary>
        NoVirtual = 1 << 1,

        /// <summary>
        ///     Will exclude component from results if not yet loaded into memory. Does not make component loaded automatically.
        /// </summary>
        NoUnLoaded = 1 << 2,

        /// <summary>
        ///     Will exclude component from results if it is recognised as an assembly envelope.
        /// </summary>
        NoEnvelope = 1 << 3,

        /// <summary>
        ///     Will exclude component from results if it is recognised as a patterned instance and not the pattern master.
        /// </summary>
        NoPattern = 1 << 4,

        /// <summary>
        ///     Will exclude component from results if it is recognised as a mirrored copy of another.
        /// </summary>
        NoMirror = 1 << 5,

        /// <summary>
        ///     Will exclude component from results if it is recognised as a hidden component. No know code to filter this however.
        /// </summary>
        NoHidden = 1 << 6,

        /// <summary>
        ///     Will exclude component from results if it was created with a future verison of the application. Not in use yet.
        /// </summary>
        NoFutureVersion = 1 << 7
    }

    /// <summary>
    ///     Determines the end point depth of the tree search for features inside a model.
    /// </summary>
    public enum FeatureSearchMode
    {
        /// <summary>
        ///     Returns only the top level features.
        /// </summary>
        TopLevelOnly,

        /// <summary>
        ///     Returns all the nested sub features possible, including those inside parent features.
        /// </summary>
        AllLevels
    }

    /// <summary>
    ///     Determines which dimensions to be excluded from a dimension search result.
    ///     The flag based syntax means you are able to mash up exclusion requirements.
    ///     <see cref="ComponentSearchFilter" />
    /// </summary>
    [Flags]
    public enum DimensionSearchFilter
    {
        /// <summary>
        ///     Include all dimensions found.
        /// </summary>
        NoFilter = 0,

        /// <summary>
        ///     Exclude dimensions that are used for reference such as in built measurements or simulations.
        /// </summary>
        NoReadOnly = 1 << 0,

        /// <summary>
        ///     Exclude dimensions that are used in sketch relations. Not yet in use.
        /// </summary>
        NoReferenced = 1 << 1,

        /// <summary>
        ///     Exclude dimensions that are driven in design tables. Not yet in use.
        /// </summary>
        NoInTable = 1 << 2,

        /// <summary>
        ///     Exclude driven dimensions such as those in equations, and those calculated such as those in screw features.
        /// </summary>
        NoDriven = 1 << 3,

        /// <summary>
        ///     Exclude dimensions that have not been given a name. Either found in the feature manager or in unnamed sketches.
        /// </summary>
        NoUnnamed = 1 << 4
    }
}
