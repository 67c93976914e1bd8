/*
 * Tests EquationManager on a new part: listing global variables, evaluating equations, and writing
 * new values with or without solving. It also tests the UserPreference wrappers for document and
 * application settings. Each wrapper reads and writes one preference of its type, and Reset
 * restores the value held before the last set. Toggles, integers and text formats can be copied to
 * another document; the string list, which the host keeps as one newline-joined string, cannot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility;
using Melradex.Software.Shared.Cad.Addin.SolidWorks.Utility.UserPreferences;
using SolidWorks.Interop.swconst;
using SolidWorks.StandIn;
using Xunit;

namespace Melradex.Software.Shared.Cad.Addin.SolidWorks.Tests
{
    public class EquationAndPreferenceTests
    {
        private readonly HostApplication _host = new HostApplication("24.0.0", 1);
        private readonly HostDocument _part;

        public EquationAndPreferenceTests()
        {
            _part = _host.NewDocument(swDocumentTypes_e.swDocPART, "Part1");
        }

        [Fact]
        public void GlobalVariablesAreListedSetAndSolved()
        {
            _part.Equations.Add("\"Width\" = 20");
            // The second argument marks Height as suppressed, which IsSuppressed then reports.
            _part.Equations.Add("\"Height\" = 10", true);
            _part.Equations.Add("\"D1@Sketch1\" = \"Width\" * 2");
            // Refers to an undefined variable, so this equation reports an error.
            _part.Equations.Add("\"D2@Sketch1\" = \"Unknown\" + 1");
            // With the 0.001 passed here, setting Width to 20.0005 leaves the equation text at 20,
            // and setting Height to 10.0001 reads back as 10.
            EquationManager equations = new EquationManager(_part, 0.001);

            // Only the two global variables are listed, in equation order; dimension equations
            // show up in Equations alone.
            Assert.Equal(new[] { "\"Width\"", "\"Height\"" }, equations.GlobalVariables.Select(v => v.Name));
            Assert.True(equations.GlobalVariables[1].IsSuppressed);
            EquationManager.Equation dimension = equations.Equations[2];
            Assert.Equal("\"D1@Sketch1\" = \"Width\" * 2", dimension.EquationString);
            Assert.Equal(40, dimension.Value);
            Assert.False(dimension.HasError);
            Assert.True(equations.Equations[3].HasError);

            equations.SetGlobalVariableValue("\"Width\"", 20.0005, true);
            Assert.Equal("\"Width\" = 20", _part.Equations.get_Equation(0));
            // With false, the equation text changes but dependent values do not: D1 stays 40 until
            // SolveAllEquations gives 25 * 2 = 50. With true, D1 becomes 30 * 2 = 60 at once.
            equations.SetGlobalVariableValue("\"Width\"", 25, false);
            Assert.Equal("\"Width\" = 25", _part.Equations.get_Equation(0));
            Assert.Equal(40, equations.Equations[2].Value);
            equations.SolveAllEquations();
            Assert.Equal(50, equations.Equations[2].Value);

            // The unknown "Other" is passed over without an error.
            equations.SetGlobalVariableValues(new Dictionary<string, double> { { "\"Width\"", 30 }, { "\"Height\"", 10.0001 }, { "\"Other\"", 1 } }, true);
            Assert.Equal(new[] { 30.0, 10.0 }, equations.GlobalVariables.Select(v => v.Value));
            Assert.Equal(60, equations.Equations[2].Value);
        }

        [Fact]
        public void DocumentAndApplicationPreferencesAreSetResetAndCopied()
        {
            HostDocument other = _host.NewDocument(swDocumentTypes_e.swDocPART, "Part2");
            var toggle = new UserPreferenceToggle(_part, (swUserPreferenceToggle_e)1);
            var integer = new UserPreferenceInteger(_part, (swUserPreferenceIntegerValue_e)2);
            var text = new UserPreferenceString(_host, (swUserPreferenceStringValue_e)3);
            var number = new UserPreferenceDouble(_host, (swUserPreferenceDoubleValue_e)4);
            var format = new UserPreferenceTextFormat(_part, (swUserPreferenceTextFormat_e)5);

            // Reset before any set has nothing to restore and throws.
            Assert.Equal("Cannot reset a preference which never set.", Assert.Throws<ApplicationException>(() => toggle.Reset()).Message);
            toggle.Value = true;
            integer.Value = 4;
            // Set twice, so Reset later brings back 4, the value before the last set, not the
            // document's original value.
            integer.Value = 9;
            text.Value = "path";
            number.Value = 0.5;
            HostTextFormat font = new HostTextFormat();
            format.Value = font;
            Assert.Equal(new object[] { true, 9, "path", 0.5, font }, new object[] { toggle.Value, integer.Value, text.Value, number.Value, format.Value });
            // An application preference is written to the host under the same number the wrapper
            // was built with.
            Assert.Equal("path", _host.GetUserPreferenceStringValue(3));

            toggle.TransferToDocument(other);
            integer.TransferToDocument(other);
            format.TransferToDocument(other);
            Assert.True(new UserPreferenceToggle(other, (swUserPreferenceToggle_e)1).Value);
            Assert.Equal(9, new UserPreferenceInteger(other, (swUserPreferenceIntegerValue_e)2).Value);
            // The text format arrives in the other document as the same object.
            Assert.Same(font, new UserPreferenceTextFormat(other, (swUserPreferenceTextFormat_e)5).Value);

            toggle.Reset();
            integer.Reset();
            text.Reset();
            // A toggle set once returns to false, and the text preference, whose value before its
            // set was null, returns to null.
            Assert.False(toggle.Value);
            Assert.Equal(4, integer.Value);
            Assert.Null(text.Value);
        }

        [Fact]
        public void AStringListIsKeptAsLinesOfTheApplication()
        {
            var list = new UserPreferenceStringList(_host, (swUserPreferenceStringListValue_e)6);
            Assert.Empty(list.Value);

            list.Value = new List<string> { "C:\\one", "C:\\two" };
            // Stored as one string, with the entries joined by a newline.
            Assert.Equal("C:\\one\nC:\\two", _host.GetUserPreferenceStringListValue(6));
            Assert.Equal(new[] { "C:\\one", "C:\\two" }, list.Value);
            list.Value = new List<string>();
            // An empty list becomes an empty string, and Reset then restores the two entries set
            // before it.
            Assert.Equal("", _host.GetUserPreferenceStringListValue(6));
            list.Reset();
            Assert.Equal(2, list.Value.Count);
            // This list was built on the application, and transferring it to a document throws.
            Assert.Throws<ApplicationException>(() => list.TransferToDocument(_part));
        }
    }
}
