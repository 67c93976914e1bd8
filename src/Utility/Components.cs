/*
 * Passes a component's model document to Documents.IsFutureVersion and returns its answer; when
 * the component has no model document the result is false.
 */
using SolidWorks.Interop.sldworks;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    public static class Components
    {
        public static bool IsFutureVersion(Component2 component)
        {
            bool isFutureVersion = false;

            ModelDoc2 componentModelDocument = (ModelDoc2)component.GetModelDoc2();
            if (componentModelDocument != null)
            {
                isFutureVersion = Documents.IsFutureVersion(componentModelDocument);
            }

            return isFutureVersion;
        }
    }
}
