namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework
{
    /// <summary>
    ///     A command's enable representation.
    /// </summary>
    public enum EnableState
    {
        /// <summary>
        /// The underlying values follow declaration order, from Disabled at 0 to Hidden at 4.
        /// Reordering or inserting members changes the ints returned through the enable hooks.
        /// </summary>
        Disabled,

        Enabled,

        SelectedDisabled,

        SelecedEnabled,

        Hidden
    }

    /// <summary>
    ///     A command's blocking mode representation.
    /// </summary>
    public enum BlockingMode
    {
        /// <summary>
        ///     No blocking, command will be enabled if you are in a part, assembly or drawing.
        /// </summary>
        NoBlock,

        /// <summary>
        ///     Will only enable command whilst the model is not being modified. A feature is being dragged, rebuilding etc.
        /// </summary>
        PartialModifyBlock,

        /// <summary>
        ///     Will disable command when the model is in a state of modification.
        /// </summary>
        ModifyBlock,

        /// <summary>
        ///     Will disable command when another document or application is communicating with this originating document.
        /// </summary>
        FullBlock
    }
}
