/*
 * Reads a document's current selection through its SelectionMgr, returning either the objects of
 * one selection type, the selected components themselves, or the component that owns each selected
 * entity. The mark argument limits each query to selections made with that mark.
 */
using System.Collections.Generic;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    public static class Selections
    {
        public static void Clear(ModelDoc2 modelDocument)
        {
            modelDocument.ClearSelection2(true);
        }

        public static ICollection<object> GetSelectedObjectsOfType(ModelDoc2 modelDocument, swSelectType_e selectType, int mark)
        {
            List<object> objects = new List<object>();

            SelectionMgr selectionManager = (SelectionMgr)modelDocument.SelectionManager;
            int count = selectionManager.GetSelectedObjectCount2(mark);
            // Selection indexes are 1-based, so the loop runs from 1 to count inclusive; a count
            // of zero leaves the list empty.
            for (int index = 1; index <= count; index++)
            {
                if (selectionManager.GetSelectedObjectType3(index, mark) == (int)selectType)
                {
                    object selected = selectionManager.GetSelectedObject6(index, mark);
                    objects.Add(selected);
                }
            }

            return objects;
        }

        public static ICollection<Component2> GetSelectedComponents(ModelDoc2 modelDocument, int mark)
        {
            List<Component2> components = new List<Component2>();

            ICollection<object> selectedComponents = GetSelectedObjectsOfType(modelDocument, swSelectType_e.swSelCOMPONENTS, mark);

            foreach (object obj in selectedComponents)
            {
                // The type check already kept only component selections; the as-cast still skips
                // any object that is not a Component2.
                Component2 component = obj as Component2;
                if (component != null)
                    components.Add(component);
            }

            return components;
        }

        public static ICollection<Component2> GetComponentOfSelectedObjects(ModelDoc2 modelDocument, int mark)
        {
            List<Component2> components = new List<Component2>();

            SelectionMgr selectionManager = (SelectionMgr)modelDocument.SelectionManager;
            int count = selectionManager.GetSelectedObjectCount2(mark);
            for (int index = 1; index <= count; index++)
            {
                // Entities that belong to no component give null and are skipped. Several selected
                // entities in one component each add that component, so the list can hold
                // duplicates.
                Component2 component = selectionManager.GetSelectedObjectsComponent3(index, mark);
                if (component != null)
                {
                    components.Add(component);
                }
            }

            return components;
        }
    }
}
