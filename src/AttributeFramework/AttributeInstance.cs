using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using Attribute = SolidWorks.Interop.sldworks.Attribute;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework {
	/// <summary>
	/// Wraps one SolidWorks attribute on a model and gives typed access to its parameters; each
	/// access is checked against the definition and against the stored parameter type.
	/// </summary>
	public abstract class AttributeInstance {
		//########################################################################
		#region Instance management  

		public AttributeInstance(Attribute solidWorksAttribute, ModelDoc2 modelDocument, Feature feature, AttributeDefinition definition) {
			_solidWorksAttribute = solidWorksAttribute;
			ModelDocument = modelDocument;
			// The feature may be null here; it is then looked up lazily on first use of Feature.
			_solidWorksFeature = feature;
			Definition = definition;
		}

		//························································································
		/// <summary>
		/// Deletes this attribute instance from the model document.
		/// </summary>
		public void Delete() {
			// After deleting, the handle is cleared, so any further parameter access on this
			// instance fails with a null reference.
			_solidWorksAttribute.Delete(false);
			_solidWorksAttribute = null;
		}
		#endregion

		//########################################################################
		#region Instance properties and events      

		//························································································
		/// <summary>
		/// Obtains the definition or type of this attribute instance.
		/// </summary>
		public AttributeDefinition Definition {
			get;
			private set;
		}
		//························································································
		/// <summary>
		/// Obtains the SolidWorks feature of this attribute.
		/// </summary>
		public Feature Feature {
			get {
				ObtainFeature();
				return _solidWorksFeature;
			}
		}
		//························································································
		/// <summary>
		/// Obtains the model document this attribute is associated.
		/// </summary>
		public ModelDoc2 ModelDocument {
			get;
			private set;
		}
		//························································································
		/// <summary>
		/// Obtains wether this instance is hidden.
		/// </summary>
		public bool IsHidden {
			get {
				// Goes through Feature, so reading or setting this may trigger the lookup and
				// throw if no feature matches.
				return Feature.GetUIState((int)swUIStates_e.swIsHiddenInFeatureMgr);
			}
			set {
				Feature.SetUIState((int)swUIStates_e.swIsHiddenInFeatureMgr, value);
			}
		}
		#endregion

		//########################################################################
		#region Instance methods and operators      

		//························································································
		/// <summary>
		/// Obtains the specific parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the string parameter.</param>
		/// <returns>A attribute parameter via the ValueType known by AttributeParameter.</returns>
		protected AttributeParameter GetParameter(string name) {
			// Unlike the typed getters, this does not consult the definition; an unknown name
			// gives a null parameter and fails on the next line.
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			switch((swParamType_e)parameter.GetType()) {
			case swParamType_e.swParamTypeInteger:
				// Integers are stored as doubles; the cast truncates toward zero, so 2.9 reads
				// back as 2.
				return new IntegerAttributeParameter(name, 0) { Value = (int)(parameter.GetDoubleValue()) };
			case swParamType_e.swParamTypeDouble:
				return new DoubleAttributeParameter(name, 0) { Value = parameter.GetDoubleValue() };
			case swParamType_e.swParamTypeString:
				return new StringAttributeParameter(name) { Value = parameter.GetStringValue() };
			case swParamType_e.swParamTypeDVector:
				var p = new VectorAttributeParameter(name);
				// Vectors always hold exactly three components in x, y, z order.
				var v = new double[3];
				parameter.GetVector(out v[0], out v[1], out v[2]);
				p.Value = v;
				return p;
			default:
				throw new ApplicationException("Unknown parameter type");
			}
		}
		//························································································
		/// <summary>
		/// Obtains the specific string parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the string parameter.</param>
		/// <returns>A string value of the parameter.</returns>
		protected string GetStringParameter(string name) {
			// The name must be declared in the definition with this type and the stored parameter
			// must match too; both checks throw the same message.
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeString)) {
				throw new ApplicationException("Attribute has no string parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeString) {
				throw new ApplicationException("Attribute has no string parameter '" + name + "'.");
			}
			return parameter.GetStringValue();
		}
		//························································································
		/// <summary>
		/// Obtains the specific integer parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the integer parameter.</param>
		/// <returns>An integer value of the parameter.</returns>
		protected int GetIntegerParameter(string name) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeInteger)) {
				throw new ApplicationException("Attribute has no integer parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeInteger) {
				throw new ApplicationException("Attribute has no integer parameter '" + name + "'.");
			}
			// Stored as a double and truncated toward zero, as in GetParameter.
			return (int)parameter.GetDoubleValue();
		}
		//························································································
		/// <summary>
		/// Obtains the specific double parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the double parameter.</param>
		/// <returns>A double value of the parameter.</returns>
		protected double GetDoubleParameter(string name) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeDouble)) {
				throw new ApplicationException("Attribute has no double parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeDouble) {
				throw new ApplicationException("Attribute has no double parameter '" + name + "'.");
			}
			return parameter.GetDoubleValue();
		}
		//························································································
		/// <summary>
		/// Sets a specific parameter by name.
		/// </summary>
		/// <param name="attributeParameter">Specifies the attribute parameter object.</param>
		protected void SetParameter(AttributeParameter attributeParameter) {
			if(!Definition.HasParameter(attributeParameter.Name, attributeParameter.ValueType)) {
				throw new ApplicationException("Attribute has no string parameter '" + attributeParameter.Name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(attributeParameter.Name) as Parameter;
			// The stored type must equal the parameter object's ValueType, so the casts in the
			// switch below match the object.
			if(parameter.GetType() != ((int)attributeParameter.ValueType)) {
				throw new ApplicationException("Attribute has not this parameter type.");
			}
			switch(attributeParameter.ValueType) {
			case swParamType_e.swParamTypeInteger:
				var i = (IntegerAttributeParameter)attributeParameter;
				// Writes apply to all configurations; the empty name is unused with that option.
				// The boolean result is not checked here, unlike the typed setters.
				parameter.SetDoubleValue2(i.Value, (int)swInConfigurationOpts_e.swAllConfiguration, "");
				break;
			case swParamType_e.swParamTypeDouble:
				var d = (DoubleAttributeParameter)attributeParameter;
				parameter.SetDoubleValue2(d.Value, (int)swInConfigurationOpts_e.swAllConfiguration, "");
				break;
			case swParamType_e.swParamTypeString:
				var s = (StringAttributeParameter)attributeParameter;
				parameter.SetStringValue2(s.Value, (int)swInConfigurationOpts_e.swAllConfiguration, "");
				break;
			case swParamType_e.swParamTypeDVector:
				var v = (VectorAttributeParameter)attributeParameter;
				parameter.SetVector2(v.XValue, v.YValue, v.ZValue, (int)swInConfigurationOpts_e.swAllConfiguration, "");
				break;
			default:
				throw new ApplicationException("Unknown parameter type");
			}
		}
		//························································································
		/// <summary>
		/// Sets a specific string parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the string parameter.</param>
		/// <param name="value">Specifies the string value.</param>
		protected void SetParameter(string name, string value) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeString)) {
				throw new ApplicationException("Attribute has no string parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeString) {
				throw new ApplicationException("Attribute has no string parameter '" + name + "'.");
			}
			if(!parameter.SetStringValue2(value, (int)swInConfigurationOpts_e.swAllConfiguration, "")) {
				throw new ApplicationException("Failed to set string value for parameter '" + name + "'.");
			}
		}
		//························································································
		/// <summary>
		/// Sets a specific integer parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the integer parameter.</param>
		/// <param name="value">Specifies the integer value.</param>
		protected void SetParameter(string name, int value) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeInteger)) {
				throw new ApplicationException("Attribute has no integer parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeInteger) {
				throw new ApplicationException("Attribute has no integer parameter '" + name + "'.");
			}
			// The int is widened to double for storage, exact for every int value.
			if(!parameter.SetDoubleValue2(value, (int)swInConfigurationOpts_e.swAllConfiguration, "")) {
				throw new ApplicationException("Failed to set integer value for parameter '" + name + "'.");
			}
		}
		//························································································
		/// <summary>
		/// Sets a specific double parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the double parameter.</param>
		/// <param name="value">Specifies the double value.</param>
		protected void SetParameter(string name, double value) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeDouble)) {
				throw new ApplicationException("Attribute has no double parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeDouble) {
				throw new ApplicationException("Attribute has no double parameter '" + name + "'.");
			}
			if(!parameter.SetDoubleValue2(value, (int)swInConfigurationOpts_e.swAllConfiguration, "")) {
				throw new ApplicationException("Failed to set double value for parameter '" + name + "'.");
			}
		}
		//························································································
		/// <summary>
		/// Sets a specific vector parameter by name.
		/// </summary>
		/// <param name="name">Specifies the name of the vector parameter.</param>
		/// <param name="value">Specifies the vector value.</param>
		protected void SetParameter(string name, double[] value) {
			if(!Definition.HasParameter(name, swParamType_e.swParamTypeDVector)) {
				throw new ApplicationException("Attribute has no vector parameter '" + name + "'.");
			}
			var parameter = _solidWorksAttribute.GetParameter(name) as Parameter;
			if(parameter.GetType() != (int)swParamType_e.swParamTypeDVector) {
				throw new ApplicationException("Attribute has no vector parameter '" + name + "'.");
			}
			// The array must hold at least three values; only the first three are used.
			if(!parameter.SetVector2(value[0], value[1], value[2], (int)swInConfigurationOpts_e.swAllConfiguration, "")) {
				throw new ApplicationException("Failed to set vector value for parameter '" + name + "'.");
			}
		}
		//························································································
		/// <summary>
		/// Obtains the SolidWorks feature of this attribute. If the feature is not cached yet,
		/// it is searched by the attribute name in the model document and cached.
		/// </summary>
		private void ObtainFeature() {
			// Cached after the first successful lookup; the search uses the attribute's name as
			// the feature name.
			if(_solidWorksFeature == null) {
				// Find feature by attribute name.
				_solidWorksFeature = Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility.Features.GetFeatureByName(ModelDocument, _solidWorksAttribute.GetName());
				if(_solidWorksFeature == null) {
					throw new ApplicationException("Failed to find feature of attribute by name");
				}
			}
		}
		#endregion

		//########################################################################
		#region Instance variables  

		private Attribute _solidWorksAttribute;      //!< The SolidWorks attribute handle of this attribute instance.
		private Feature _solidWorksFeature;          //!< The SolidWorks feature handle of this attribute instance.
		#endregion
	}
}
