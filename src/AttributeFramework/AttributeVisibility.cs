namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework
{
    /// <summary>
    ///     An attribute's visibility representation.
    /// </summary>
    public enum AttributeVisibility
    {
        /// <summary>
        /// Visible is 0, so an unset or default AttributeVisibility means visible.
        /// </summary>
        Visible,

        Hidden
    }
}
