// Stand-in for the CAD host, not the host: in-memory attribute definitions, attributes put into a
// document as features, their parameters, and a document's equations.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Attribute = SolidWorks.Interop.sldworks.Attribute;

namespace SolidWorks.StandIn
{
    public class HostAttributeDef : AttributeDef
    {
        private readonly HostApplication _host;
        private readonly List<Tuple<string, int, double>> _parameters = new List<Tuple<string, int, double>>();

        public HostAttributeDef(HostApplication host)
        {
            _host = host;
        }

        public bool IsRegistered { get; private set; }

        /// <summary>Refused after registration and for a name already added.</summary>
        public bool AddParameter(string name, int type, double defaultValue, int options)
        {
            if (IsRegistered || _parameters.Any(p => p.Item1 == name))
                return false;
            _parameters.Add(Tuple.Create(name, type, defaultValue));
            return true;
        }

        public bool Register()
        {
            if (IsRegistered)
                return false;
            IsRegistered = true;
            return true;
        }

        /// <summary>Puts an attribute into the document as a feature of the attribute type.</summary>
        public Attribute CreateInstance5(object ownerDocument, object ownerEntity, string name, int options, int configurationOptions)
        {
            if (!IsRegistered)
                return null;
            // The owner entity and the configuration options are ignored, so the attribute belongs
            // to the document alone, while the host attaches it to the given entity.
            HostDocument document = (HostDocument)ownerDocument;
            HostFeature feature = document.AddFeature(name, _host.FeatureTypeNames[(int)swFeatureNameID_e.swFmAttribute]);
            feature.Hidden = options == 1;
            HostAttribute attribute = new HostAttribute(this, feature, _parameters.ToDictionary(p => p.Item1, p => new HostParameter(p.Item2, p.Item3)));
            feature.Specific = attribute;
            return attribute;
        }
    }

    public class HostAttribute : Attribute
    {
        private readonly HostAttributeDef _definition;
        private readonly HostFeature _feature;
        private readonly Dictionary<string, HostParameter> _parameters;

        internal HostAttribute(HostAttributeDef definition, HostFeature feature, Dictionary<string, HostParameter> parameters)
        {
            _definition = definition;
            _feature = feature;
            _parameters = parameters;
        }

        public object GetDefinition() { return _definition; }
        public string GetName() { return _feature.Name; }

        public object GetParameter(string name)
        {
            HostParameter parameter;
            return _parameters.TryGetValue(name, out parameter) ? parameter : null;
        }

        public bool Delete(bool recordHistory)
        {
            _feature.Remove();
            return true;
        }
    }

    public class HostParameter : Parameter
    {
        private readonly int _type;
        private double _value;
        private string _text = "";
        private double[] _vector = new double[3];

        public HostParameter(int type, double defaultValue)
        {
            _type = type;
            _value = defaultValue;
        }

        public new int GetType() { return _type; }
        public double GetDoubleValue() { return _value; }
        public string GetStringValue() { return _text; }

        public bool GetVector(out double x, out double y, out double z)
        {
            x = _vector[0];
            y = _vector[1];
            z = _vector[2];
            return true;
        }

        /// <summary>
        /// The configuration arguments are ignored, so one value serves every configuration, while
        /// the host can set a parameter per configuration. The same holds for the string and vector
        /// setters.
        /// </summary>
        public bool SetDoubleValue2(double value, int configurationOptions, string configurationName)
        {
            _value = value;
            return true;
        }

        public bool SetStringValue2(string value, int configurationOptions, string configurationName)
        {
            _text = value;
            return true;
        }

        public bool SetVector2(double x, double y, double z, int configurationOptions, string configurationName)
        {
            _vector = new[] { x, y, z };
            return true;
        }
    }

    /// <summary>
    /// Equations such as "Width" = 20 or "D1@Sketch1" = "Width" * 2: evaluating replaces each quoted
    /// name by the value of the equation that sets it and computes the right side. A value is read
    /// as last evaluated; Status tells whether that evaluation failed (-1).
    /// </summary>
    public class HostEquationMgr : EquationMgr
    {
        public class Entry
        {
            public string Text;
            public bool Suppressed;
            public double Value;
            public bool Failed;
        }

        public List<Entry> Entries { get; } = new List<Entry>();

        public int Status { get; private set; }

        public void Add(string equation, bool suppressed = false)
        {
            Entries.Add(new Entry { Text = equation, Suppressed = suppressed });
            EvaluateAll();
        }

        public int GetCount() { return Entries.Count; }
        public string get_Equation(int index) { return Entries[index].Text; }
        public void set_Equation(int index, string equation) { Entries[index].Text = equation; }
        public bool get_Suppression(int index) { return Entries[index].Suppressed; }

        public double get_Value(int index)
        {
            Status = Entries[index].Failed ? -1 : 0;
            return Entries[index].Value;
        }

        public int EvaluateAll()
        {
            Dictionary<string, double> values = new Dictionary<string, double>();
            // Suppressed entries are still evaluated here and feed later equations, while the host
            // leaves suppressed equations out.
            foreach (Entry entry in Entries)
            {
                string[] sides = entry.Text.Split('=');
                string name = sides[0].Trim().Trim('"');
                try
                {
                    string expression = Regex.Replace(sides[1], "\"([^\"]*)\"", m => values[m.Groups[1].Value].ToString(CultureInfo.InvariantCulture));
                    // DataTable.Compute only handles plain arithmetic. So equations using the
                    // host's functions or units are marked failed here even though the host would
                    // accept them.
                    entry.Value = Convert.ToDouble(new DataTable().Compute(expression, ""), CultureInfo.InvariantCulture);
                    entry.Failed = false;
                    values[name] = entry.Value;
                }
                catch (Exception)
                {
                    entry.Failed = true;
                }
            }
            return 1;
        }
    }
}
