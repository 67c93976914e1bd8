/*
 * Searches a model's attribute features for those that are instances of one attribute definition
 * and wraps them as AttributeInstance objects. Both classes pass the attribute feature type to
 * their base search. They narrow its filter by asking the definition whether each feature's
 * specific Attribute object belongs to it. FindAllAttributes collects a wrapper for each match as
 * the base reports it and enumerates that list. FindFirstAttribute keeps only the base's first hit
 * and wraps it when FirstAttribute is read.
 */
using System;
using System.Collections.Generic;

using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework
{
    /// <summary>
    /// Lists the attribute features of a model that are instances of one definition. The first
    /// enumeration walks the tree and calls FeatureAdded for every match; later ones reuse it.
    /// </summary>
    public class FindAllAttributes : FindAllFeatures, IEnumerable<AttributeInstance>
    {
        AttributeDefinition _attributeDefinition;
        /// <summary>
        /// Filled only through FeatureAdded during ListFeatures; both GetEnumerator methods return
        /// enumerators over this same list.
        /// </summary>
        List<AttributeInstance> _attributes;


        public FindAllAttributes(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, FeatureSearchMode mode, AttributeDefinition attributeDefiniton)
            : base(modelDocument, mode, global::SolidWorks.Interop.swconst.swFeatureNameID_e.swFmAttribute, true)
        {
            _attributeDefinition = attributeDefiniton;
            _attributes = new List<AttributeInstance>();
        }

    
        /// <summary>
        /// The base filter runs first, so the cast to Attribute is only tried on features it
        /// accepted, and IsInstance then decides whether this definition owns the attribute.
        /// </summary>
        protected override bool IsThisFeatureSearched(global::SolidWorks.Interop.sldworks.Feature feature)
        {
            if (base.IsThisFeatureSearched(feature))
            {
                global::SolidWorks.Interop.sldworks.Attribute attribute = (global::SolidWorks.Interop.sldworks.Attribute)feature.GetSpecificFeature2();
                return _attributeDefinition.IsInstance(attribute);
            }
            return false;
        }

        protected override void FeatureAdded(global::SolidWorks.Interop.sldworks.Feature feature)
        {
            global::SolidWorks.Interop.sldworks.Attribute attribute = (global::SolidWorks.Interop.sldworks.Attribute)feature.GetSpecificFeature2();
            // Each wrapper receives the attribute, the searched document and the feature it came
            // from.
            _attributes.Add(_attributeDefinition.CreateInstance(attribute, ModelDocument, feature));
        }


        #region IEnumerable<AttributeInstance> Members

        public IEnumerator<AttributeInstance> GetEnumerator()
        {
            // ListFeatures walks the tree only once, so a second enumeration of the same object
            // returns the same instances.
            ListFeatures();

            return _attributes.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Behaves the same as the generic enumerator, for callers that use the non-generic
        /// IEnumerable.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            ListFeatures();

            return _attributes.GetEnumerator();
        }

        #endregion
    }



    public class FindFirstAttribute : FindFirstFeature
    {
        AttributeDefinition _attributeDefinition;

        /// <summary>
        /// Builds a new wrapper through CreateInstance on every read rather than caching one, and
        /// returns null when the search found nothing.
        /// </summary>
        public AttributeInstance FirstAttribute
        {
            get
            {
                if (HasFound)
                {
                    global::SolidWorks.Interop.sldworks.Feature feature = FirstFeature;

                    global::SolidWorks.Interop.sldworks.Attribute attribute = (global::SolidWorks.Interop.sldworks.Attribute)feature.GetSpecificFeature2();
                    return _attributeDefinition.CreateInstance(attribute, ModelDocument, feature);
                }
                else
                {
                    return null;
                }
            }

        }


        public FindFirstAttribute(global::SolidWorks.Interop.sldworks.ModelDoc2 modelDocument, FeatureSearchMode mode, AttributeDefinition attributeDefiniton)
            : base(modelDocument, mode, global::SolidWorks.Interop.swconst.swFeatureNameID_e.swFmAttribute, true)
        {
            _attributeDefinition = attributeDefiniton;
        }

        /// <summary>
        /// Same filter as FindAllAttributes: the base check first, then IsInstance on the feature's
        /// Attribute.
        /// </summary>
        protected override bool IsThisFeatureSearched(global::SolidWorks.Interop.sldworks.Feature feature)
        {
            if (base.IsThisFeatureSearched(feature))
            {
                global::SolidWorks.Interop.sldworks.Attribute attribute = (global::SolidWorks.Interop.sldworks.Attribute)feature.GetSpecificFeature2();
                return _attributeDefinition.IsInstance(attribute);
            }
            return false;
        }


    }
}
