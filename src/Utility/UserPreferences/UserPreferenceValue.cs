using System.Collections.Generic;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.CommandFramework;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility.UserPreferences
{
    /// <summary>
    /// Base class to represent a user preferece value.
    /// </summary>
    public abstract class PreferenceValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreferenceValue"/> class.
        /// </summary>
        protected PreferenceValue()
        {
        }
    }

    /// <summary>
    /// Class to represent a boolean preference values
    /// </summary>
    public class ToggleValue : PreferenceValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToggleValue"/> class.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public ToggleValue(bool value)
        {
            // Holds the bool exactly as passed. There is no default; the caller always decides the
            // starting state.
            this.Value = value;
        }
    }

    /// <summary>
    /// Class to represent a integer preference values
    /// </summary>
    public class IntegerValue : PreferenceValue 
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public int Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public IntegerValue(int value)
        {
            this.Value = value;
        }
    }

    /// <summary>
    /// Class to represent a double preference values
    /// </summary>
    public class DoubleValue : PreferenceValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public DoubleValue(double value)
        {
            this.Value = value;
        }

    }

    /// <summary>
    /// Class to represent a string preference values
    /// </summary>
    public class StringValue : PreferenceValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public StringValue(string value)
        {
            // Null is stored as given, so an empty string and a missing string stay different
            // values.
            this.Value = value;
        }
    }

    /// <summary>
    /// Class to represent a collection of string preference values
    /// </summary>    
    public class StringListValue : PreferenceValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public List<string> Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringListValue"/> class.
        /// </summary>        
        public StringListValue()
        {
            // Starts with an empty list rather than null, so callers can add entries without
            // creating one first.
            this.Value = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringListValue"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public StringListValue(List<string> value)
        {
            // Stores the caller's list as given, so later changes the caller makes to that list
            // also show up in this preference.
            this.Value = value;
        }
    }

    /// <summary>
    /// Class to represent a text format preference value
    /// </summary>
    public class TextFormatValue : PreferenceValue
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public TextFormat Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFormatValue"/> class.
        /// </summary>        
        public TextFormatValue()
        {
            // Null here means no text format has been chosen yet, so readers of Value must check
            // for null first.
            this.Value = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFormatValue"/> class.
        /// </summary>
        public TextFormatValue(TextFormat value)
        {
            this.Value = value;
        }
    }
}
