/*
 * Keeps the add-in's attribute definitions and registers each one with SolidWorks as it is added.
 * Add rejects a name already in the list and has the definition build its parameters.
 * RegisterDefinition then creates the CAD-side definition, adds every parameter, registers it and
 * hands it to the definition before storing it. Lookups scan that list, so only definitions whose
 * registration succeeded can be found, and Dispose disposes and empties it.
 */
using System;
using System.Collections.Generic;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework
{
    public class AttributeManager : IDisposable
    {

        internal SolidWorksAddin Addin { get; private set; }

        List<AttributeDefinition> _attributeDefinitions;

        internal AttributeManager(SolidWorksAddin addin)
        {
            Addin = addin;
            _attributeDefinitions = new List<AttributeDefinition>();
        }

        /// <summary>
        /// The duplicate check compares Name exactly and case-sensitively, and only against stored
        /// definitions, so a definition whose registration failed earlier can be added again.
        /// DefineParameters must run before RegisterDefinition, which reads the parameters by
        /// enumerating the definition.
        /// </summary>
        internal void Add(AttributeDefinition attributeDefinition)
        {
            foreach (var definition in _attributeDefinitions)
            {
                if(definition.Name == attributeDefinition.Name)
                {
                    throw new ApplicationException("Attribute definition already exist");
                }
            }

            attributeDefinition.DefineParameters();

            RegisterDefinition(attributeDefinition);
        }

        private void RegisterDefinition(AttributeDefinition attributeDefinition)
        {

            // The CAD-side name is the definition's Name with the "Melradex." prefix, e.g. "Hole"
            // is registered as "Melradex.Hole". GetDefinition(string) compares against the
            // unprefixed Name.
            global::SolidWorks.Interop.sldworks.AttributeDef swAttributeDefinition = (global::SolidWorks.Interop.sldworks.AttributeDef)Addin.SolidWorks.DefineAttribute("Melradex." + attributeDefinition.Name);

            // A null here is thrown outside the try below, so it reaches the caller of Add instead
            // of going to ReportException.
            if (swAttributeDefinition == null)
            {
                throw new ApplicationException("Failed to define attribute definition");
            }

            // Any failure from here on is caught and reported, not rethrown. Add returns normally
            // and the definition is left out of the list, so a later GetDefinition for it throws.
            try
            {
                foreach (var parameter in attributeDefinition)
                {
                    if (!swAttributeDefinition.AddParameter(parameter.Name, (int)parameter.ValueType, parameter.DefaultValue, 0))
                    {
                        throw new ApplicationException("Failed to add parameter to attribute definition");
                    }
                }

                if (!swAttributeDefinition.Register())
                {
                    throw new ApplicationException("Failed to register attribute definition");
                }

                attributeDefinition.Registered(swAttributeDefinition);
                // Clearing the local after Registered takes the object keeps the catch block from
                // releasing a COM object the definition now holds.
                swAttributeDefinition = null;

                _attributeDefinitions.Add(attributeDefinition);


            }
            catch (Exception ex)
            {
                if (swAttributeDefinition != null && System.Runtime.InteropServices.Marshal.IsComObject(swAttributeDefinition))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(swAttributeDefinition);

                Addin.ReportException(ex);
            }
        }


        /// <summary>
        /// Matches the exact runtime type, not subclasses. The first match wins, and a type that
        /// was never stored throws rather than returning null.
        /// </summary>
        public AttributeDefinition GetDefinition(Type type)
        {
            foreach (var definition in _attributeDefinitions)
            {
                if (definition.GetType() == type)
                    return definition;
            }

            //not created
            throw new ApplicationException("Attribute definition '" + type.Name + "' not added.");
        }


        /// <summary>
        /// Throws instead of returning null when no stored definition has this name.
        /// </summary>
        private AttributeDefinition GetDefinition(String name)
        {
            foreach (var definition in _attributeDefinitions)
            {
                if (definition.Name == name)
                    return definition;
            }

            //not created
            throw new ApplicationException("Attribute definition '" + name + "' not added.");
        }


        internal static string GetUniqueInstanceName(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, string instanceName)
        {
            return Utility.Features.GetUniqueFeatureName(modelDocument, instanceName);
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes each definition and then empties the list, so a second Dispose finds nothing to
        /// dispose.
        /// </summary>
        public void Dispose()
        {
            foreach (var definition in _attributeDefinitions)
            {
                definition.Dispose();
            }

            _attributeDefinitions.Clear();
        }

        #endregion
    }
}
