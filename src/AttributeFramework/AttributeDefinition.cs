/*
 * Describes one kind of SolidWorks attribute. A subclass supplies its parameters, and the
 * definition hands itself to an AttributeManager on construction. Once the manager passes back the
 * SolidWorks AttributeDef through Registered, the definition can attach new instances to a
 * document and find existing ones, with each SolidWorks Attribute wrapped by the subclass's
 * CreateInstance. Parameters can only be added before registration.
 */
using System;
using System.Collections.Generic;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Runtime.InteropServices;
using Attribute = SolidWorks.Interop.sldworks.Attribute;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework
{
    public abstract class AttributeDefinition : IEnumerable<AttributeParameter>, IDisposable
    {
        public string Name { get; private set; }
        public AttributeManager AttributeManager { get; private set; }
        protected AttributeDef SolidWorksAttributeDefinition { get; private set; }
        /// <summary>
        /// Registration is marked only by a non-null SolidWorks definition, so a definition reads
        /// as unregistered again after Dispose.
        /// </summary>
        public bool IsRegistered { get { return SolidWorksAttributeDefinition != null; } }
        /// <summary>
        /// Visibility and InstanceName start as Hidden and "Attribute"; subclasses may change them,
        /// and AttachToDocument reads them on each call.
        /// </summary>
        protected AttributeVisibility Visibility { get; set; }
        protected string InstanceName { get; set; }
        private List<AttributeParameter> _parameters;

        public AttributeDefinition(string name, AttributeManager manager)
        {
            Name = name;
            AttributeManager = manager;
            SolidWorksAttributeDefinition = null;
            _parameters = new List<AttributeParameter>();
            Visibility = AttributeVisibility.Hidden;
            InstanceName = "Attribute";

            // The base constructor runs before the subclass constructor body, so the manager
            // receives the definition before any subclass setup.
            AttributeManager.Add(this);
        }

        public abstract void DefineParameters();
        public abstract AttributeInstance CreateInstance(Attribute attribute, ModelDoc2 modelDocument, Feature feature);

        protected void AddParameter(AttributeParameter parameter)
        {
            // Adding is refused once Registered has been called, so the parameter list is fixed
            // from then on.
            if (IsRegistered)
                throw new ApplicationException("Attribute definition is already registered");

            // Names must be unique whatever their type: a second "Length" throws even if its value
            // type differs.
            foreach (AttributeParameter param in _parameters)
            {
                if (param.Name == parameter.Name)
                    throw new ApplicationException("Parameter already added");
            }

            _parameters.Add(parameter);
        }

        internal void Registered(AttributeDef solidWorksAttributeDefinition)
        {
            SolidWorksAttributeDefinition = solidWorksAttributeDefinition;
        }

        internal bool HasParameter(string name, swParamType_e parameterType)
        {
            foreach (AttributeParameter parameter in _parameters)
            {
                // Both name and type must match; the right name with another swParamType_e counts
                // as absent.
                if (parameter.Name == name && parameter.ValueType == parameterType)
                    return true;
            }

            return false;
        }

        public AttributeInstance AttachToDocument(ModelDoc2 modelDocument)
        {
            try
            {
                string instanceName = AttributeManager.GetUniqueInstanceName(modelDocument, InstanceName);
                // The instance applies in every configuration. Registered must have been called
                // first; without a SolidWorks definition this throws and ends in the catch.
                Attribute attribute = SolidWorksAttributeDefinition.CreateInstance5(modelDocument, null, instanceName, (int)Visibility, (int)swInConfigurationOpts_e.swAllConfiguration);
                return CreateInstance(attribute, modelDocument, null);
            }
            catch (System.Exception ex)
            {
                // Failures are reported through the add-in rather than thrown, so callers get null
                // and must check for it.
                AttributeManager.Addin.ReportException(ex);
            }

            return null;
        }

        public AttributeInstance FindFirstDocumentInstance(ModelDoc2 modelDocument)
        {
            FindFirstAttribute search = new FindFirstAttribute(modelDocument, Utility.FeatureSearchMode.TopLevelOnly, this);
            if (search.HasFound)
                return search.FirstAttribute;

            return null;
        }

        public List<AttributeInstance> FindAllDocumentInstances(ModelDoc2 modelDocument)
        {
            List<AttributeInstance> instanceList = new List<AttributeInstance>();

            // Always returns a list, empty when nothing is found, so callers need no null check.
            FindAllAttributes search = new FindAllAttributes(modelDocument, Utility.FeatureSearchMode.TopLevelOnly, this);
            if (search.HasFound)
            {
                foreach (AttributeInstance attribute in search)
                    instanceList.Add(attribute);
            }

            return instanceList;
        }

        internal bool IsInstance(Attribute attribute)
        {
            // An attribute belongs here when its definition is the same object reference as the
            // registered one.
            AttributeDef instanceDefinition = (AttributeDef)attribute.GetDefinition();
            return instanceDefinition == SolidWorksAttributeDefinition;
        }

        public IEnumerator<AttributeParameter> GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        public void Dispose()
        {
            _parameters.Clear();
            // The reference is released only when it is a COM object, then cleared so IsRegistered
            // reads false.
            if (SolidWorksAttributeDefinition != null && Marshal.IsComObject(SolidWorksAttributeDefinition)) Marshal.ReleaseComObject(SolidWorksAttributeDefinition);
            SolidWorksAttributeDefinition = null;
        }
    }
}
