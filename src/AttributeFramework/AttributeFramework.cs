using System;
using System.Linq;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.sldworks;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.AttributeFramework
{
    /// <summary>
    /// Base class for attribute parameters.
    /// </summary>
    public abstract class AttributeParameter 
    {        
        
        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The type of the parameter.
        /// </summary>
        public swParamType_e ValueType { get; private set; }

        /// <summary>
        /// Default value for this parameter
        /// *hidden from user, settting this is pointless
        /// </summary>
        internal double DefaultValue {get; private set;}
        
        /// <summary>
        /// Create an attribute parameter of the sepcified type.
        /// </summary>
        /// <param name="name"></param> The parameter name.
        /// <param name="valueType"></param> The parameter value type.
        /// <param name="defaultValue"></param> The default value.
        protected AttributeParameter(string name, swParamType_e valueType, double defaultValue)
        {
            Name = name;
            ValueType = valueType;
            // Kept as a double for every type, so string and vector parameters use 0 here.
            DefaultValue = defaultValue;
        }        
    }

    /// <summary>
    /// Integer attribute parameter.
    /// </summary>
    public class IntegerAttributeParameter : AttributeParameter
    {
        /// <summary>
        /// The value.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Create an integer parameter.
        /// </summary>
        /// <param name="name"></param> The parameter name.
        /// <param name="defaultValue"></param> The default value.
        public IntegerAttributeParameter(string name, int defaultValue) : base(name, swParamType_e.swParamTypeInteger, defaultValue) 
        { 
            // The int default is widened to double for the base class, so every int value survives
            // exactly.
            Value = defaultValue; 
        }
    }

    /// <summary>
    /// Double attribute parameter.
    /// </summary>
    public class DoubleAttributeParameter : AttributeParameter
    {
        /// <summary>
        /// The value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Create a double parameter.
        /// </summary>
        /// <param name="name"></param> The parameter name.
        /// <param name="defaultValue"></param> The default value.
        public DoubleAttributeParameter(string name, double defaultValue) : base(name, swParamType_e.swParamTypeDouble, defaultValue)
        { 
            Value = defaultValue; 
        }
    }

    /// <summary>
    /// String attribute parameter.
    /// </summary>
    public class StringAttributeParameter : AttributeParameter
    {
        /// <summary>
        /// The value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Create a string parameter.
        /// </summary>
        /// <param name="name"></param> The parameter name.        
        public StringAttributeParameter(string name) : base(name, swParamType_e.swParamTypeString, 0) 
        {
            // Starts empty, not null, since this type takes no default value.
            Value = "";
        }
    }

    /// <summary>
    /// Vector attribute parameter.
    /// </summary>
    public class VectorAttributeParameter : AttributeParameter
    {
        /// <summary>
        /// The value array.
        /// </summary>
        public double[] Value { get; set; }

        /// <summary>
        /// The x-component value.
        /// </summary>
        public double XValue { get { return Value[0]; } set { Value[0] = value; } }

        /// <summary>
        /// The y-component value.
        /// </summary>
        public double YValue { get { return Value[1]; } set { Value[1] = value; } }

        /// <summary>
        /// The z-component value.
        /// </summary>
        public double ZValue { get { return Value[2]; } set { Value[2] = value; } }

        /// <summary>
        /// Create a vector paramter.
        /// </summary>
        /// <param name="name"></param> The name of the vector parameter.
        public VectorAttributeParameter(string name) : base(name, swParamType_e.swParamTypeDVector, 0) 
        {
             // Always exactly three parts. The X, Y and Z accessors rely on that, and setting
             // Value to a shorter array makes them throw.
             Value = new double[3];
             // A new double array is already all zeros. These assignments only make the starting
             // vector explicit.
             XValue = 0.0;
             YValue = 0.0;
             ZValue = 0.0;
        }

    }
    
}
