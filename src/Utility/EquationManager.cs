using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using SolidWorks.Interop.sldworks;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility
{
    /// <summary>
    /// This class manages equations of a ModelDoc2 object.
    /// </summary>
    public class EquationManager
    {
        #region Equation class

        /// <summary>
        /// Represents an equation in a ModelDoc2.
        /// </summary>
        public class Equation
        {
            /// <summary>
            /// The name on the left side of the = symbol of the equation.
            /// Can refer to either a feature/dimension name or a global variable.
            /// </summary>
            public string LeftSide { get; private set; }

            /// <summary>
            /// The text on the right side of the = symbol of the equation.
            /// </summary>
            public string RightSide { get; private set; }

            /// <summary>
            /// The entire equation string.
            /// </summary>
            public string EquationString => LeftSide + @" = " + RightSide;

            /// <summary>
            /// If the right side of the euqation is a number then the value of the number, otherwise the computed value.
            /// </summary>
            public double Value { get; private set; }

            /// <summary>
            /// If true then this equation is suppressed.
            /// </summary>
            public bool IsSuppressed { get; private set; }

            /// <summary>
            /// If true then this equation has an error.
            /// </summary>
            public bool HasError { get; private set; }

            /// <summary>
            /// The index into the EquationMgr.
            /// </summary>
            public int Index { get; private set; }

            /// <summary>
            /// Constructor.
            /// </summary>
            public Equation(string leftSide, string rightSide, double value, int index, bool isSuppressed, bool hasError)
            {
                // Blank left or right sides are rejected because GetEquations only creates
                // equations from text split around a single =.
                Trace.Assert(!string.IsNullOrEmpty(leftSide));
                Trace.Assert(!string.IsNullOrEmpty(rightSide));
                Trace.Assert(index >= 0);

                LeftSide = leftSide;
                RightSide = rightSide;
                Value = value;
                Index = index;
                IsSuppressed = isSuppressed;
                HasError = hasError;
            }
        }

        #endregion Equation class

        #region GlobalVariable class

        /// <summary>
        /// Represents a global variable equation. An equation whose left side contains no @
        /// and whose right side is a plain number is a GlobalVariable.
        /// </summary>
        public class GlobalVariable : Equation
        {
            /// <summary>
            /// The name of the variable without its value.
            /// </summary>
            public string Name => LeftSide;

            /// <summary>
            /// Constructor.
            /// </summary>
            public GlobalVariable(string name, string valueText, double value, int index, bool isSuppressed, bool hasError)
                : base(name, valueText, value, index, isSuppressed, hasError)
            {
            }
        }

        #endregion GlobalVariable class

        #region Properties

        /// <summary>
        /// The model to manage.
        /// </summary>
        public ModelDoc2 ModelDocument { get; private set; }

        /// <summary>
        /// The equation manager.
        /// </summary>
        public EquationMgr EquationMgr { get; private set; }

        /// <summary>
        /// The equations of the ModelDoc2 object.
        /// </summary>
        public ReadOnlyCollection<Equation> Equations
        {
            get
            {
                // Cache the equations.
                if (_equations == null)
                {
                    // The list is built once and reused until a set method clears it, so edits
                    // made to the model elsewhere are not seen until then.
                    _equations = GetEquations();
                }

                // A fresh read-only wrapper over the cached list is returned on each read, so
                // callers cannot alter the cache.
                return _equations.AsReadOnly();
            }
        }

        /// <summary>
        /// Just the global variables from all the equations.
        /// </summary>
        public List<GlobalVariable> GlobalVariables
        {
            get
            {
                var globalVariables = new List<GlobalVariable>();

                // Each read of GlobalVariables builds a new list from the cached equations, in
                // equation order.
                foreach (var equation in Equations)
                {
                    var globalVariable = equation as GlobalVariable;
                    if (globalVariable != null)
                    {
                        globalVariables.Add(globalVariable);
                    }
                }

                return globalVariables;
            }
        }

        #endregion

        #region Non-public fields

        /// <summary>
        /// The equation manager status that marks a failed equation.
        /// </summary>
        private const int FailedStatus = -1;

        /// <summary>
        /// The equations of the managed model doc.
        /// </summary>
        private List<Equation> _equations;

        /// <summary>
        /// The epsilon to use for comparing numbers.
        /// </summary>
        private double _eps;

        #endregion Non-public fields

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public EquationManager(ModelDoc2 modelDocument, double eps)
        {
            Trace.Assert(modelDocument != null);

            ModelDocument = modelDocument;
            // The EquationMgr is fetched once; all later reads and writes go through this
            // instance.
            EquationMgr = modelDocument.GetEquationMgr();
            _equations = null;
            _eps = eps;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the value of a global variable. The global variable must exist in the model doc.
        /// </summary>
        /// <param name="name">the name of the global variable without its value</param>
        /// <param name="value">the new value of the global variable</param>
        /// <param name="evaluate">if true, then solve all equations; this is computationally intensive so do only at the end</param>
        public void SetGlobalVariableValue(string name, double value, bool evaluate)
        {
            Trace.Assert(!string.IsNullOrEmpty(name));

            foreach (var globalVariable in GlobalVariables)
            {
                if (globalVariable.Name == name)
                {
                    // The stored value is compared instead of the equation text, so a value within
                    // _eps of the current one is left untouched and the model is not marked
                    // changed; for example with _eps 0.001, 2.0005 against 2.0 is skipped.
                    if (Math.Abs(globalVariable.Value - value) > _eps)
                    {
                        // The rewritten equation keeps the original left side and index; only the
                        // right side is replaced by the new number formatted with the current
                        // culture.
                        EquationMgr.set_Equation(globalVariable.Index, globalVariable.LeftSide + @" = " + value);
                    }

                    // Only the first global variable with a matching name is changed; if no name
                    // matches, nothing is written but the evaluate step and cache reset still run.
                    break;
                }
            }

            if (evaluate)
            {
                EquationMgr.EvaluateAll();
            }

            // The cache is dropped even when nothing was written, so the next read of Equations
            // queries the EquationMgr again and picks up values changed by evaluation.
            _equations = null;
        }

        /// <summary>
        /// Sets the values of global variables. The global variables must exist in the model doc.
        /// </summary>
        /// <param name="nameValues">the names of the global variables without their values, mapped to their new values</param>
        /// <param name="evaluate">if true, then solve all equations; this is computationally intensive so do only at the end</param>
        public void SetGlobalVariableValues(Dictionary<string, double> nameValues, bool evaluate)
        {
            Trace.Assert(nameValues != null);

            foreach (var globalVariable in GlobalVariables)
            {
                // Names missing from nameValues keep their current equation; keys that match no
                // global variable are ignored.
                var value = 0.0;
                if (nameValues.TryGetValue(globalVariable.Name, out value))
                {
                    if (Math.Abs(globalVariable.Value - value) > _eps)
                    {
                        EquationMgr.set_Equation(globalVariable.Index, globalVariable.LeftSide + @" = " + value);
                    }
                }
            }

            if (evaluate)
            {
                EquationMgr.EvaluateAll();
            }

            _equations = null;
        }

        /// <summary>
        /// Solves all equations of the managed model doc.
        /// </summary>
        public void SolveAllEquations()
        {
            EquationMgr.EvaluateAll();
            _equations = null;
        }

        /// <summary>
        /// Gets the equations of the managed model doc.
        /// </summary>
        private List<Equation> GetEquations()
        {
            Trace.Assert(EquationMgr != null);

            var equations = new List<Equation>();

            var count = EquationMgr.GetCount();
            for (var index = 0; index < count; ++index)
            {
                // Get equation data.
                var suppression = EquationMgr.get_Suppression(index);
                var equationText = EquationMgr.get_Equation(index);
                var value = EquationMgr.get_Value(index);
                // Status is read after get_Value, so it is assumed to reflect the outcome of that
                // last call for this index.
                var status = EquationMgr.Status;
                var hasError = status == FailedStatus;
                if (!string.IsNullOrEmpty(equationText) && equationText.Contains(@"="))
                {
                    // Break up name and value.
                    var words = equationText.Split("=".ToCharArray());
                    if (words.Length == 2)
                    {
                        var leftSide = words[0].Trim();
                        var rightSide = words[1].Trim();

                        // Add as either an equation or a global variable.
                        var isGlobalVariable = false;
                        var globalVariableValue = 0.0;
                        // A left side containing @ names a dimension or feature, so only bare
                        // names can become global variables.
                        if (!leftSide.Contains(@"@"))
                        {
                            try
                            {
                                // double.Parse uses the current culture, so a right side such as
                                // 2.5 may fail to parse where the decimal separator is a comma and
                                // the equation is then kept as a plain Equation.
                                globalVariableValue = double.Parse(rightSide);
                                isGlobalVariable = true;
                            }
                            catch (FormatException)
                            {
                            }
                            catch (OverflowException)
                            {
                            }
                        }

                        if (isGlobalVariable)
                        {
                            // A global variable stores the parsed number rather than the value
                            // reported by the EquationMgr, while ordinary equations store the
                            // reported value.
                            equations.Add(new GlobalVariable(leftSide, rightSide, globalVariableValue, index, suppression,
                                hasError));
                        }
                        else
                        {
                            equations.Add(new Equation(leftSide, rightSide, value, index, suppression, hasError));
                        }
                    }
                }
            }

            return equations;
        }

        #endregion Methods
    }
}
