/*
 * Checks the editor's value converters through two helpers. To calls Convert with invariant
 * culture and a target type of object unless one is given; Back calls ConvertBack with no
 * parameter. FeatureManager.Instance.SimulatorType and the current culture are shared static
 * state, so each test that depends on them sets them itself first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// A null target falls back to typeof(object); only the nullable test passes a real target
        /// type.
        /// </summary>
        static object To(IValueConverter c, object value, object parameter = null, Type target = null)
        {
            return c.Convert(value, target ?? typeof(object), parameter, CultureInfo.InvariantCulture);
        }

        static object Back(IValueConverter c, object value)
        {
            return c.ConvertBack(value, typeof(object), null, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void RhythmIconIsTheBlankEntryKeyedByEachRhythmThatFeatureManagerNames()
        {
            RhythmToIconConverter c = new RhythmToIconConverter();
            foreach (string rhythm in new[] { "Sinus", "AtrialTach", "SVT", "JuncRhythm", "AtrialFib", "AtrialFlutter", "AV1",
                "AV2Type1", "AV2Type2", "AV3", "Idioventricular", "VT", "VT2", "TDePointes", "VF", "Asystole", "Pacemaker",
                "WPW", "Hyperkalemic", "Ischemia", "Long QT", "InfAMI", "LBBB", "RBBB" })
                Assert.IsType<Grid>(To(c, rhythm));
            // Rhythm keys are case-sensitive, so lower-case "sinus" finds no entry.
            Assert.Null(To(c, "sinus"));
            Assert.Null(To(c, null));
        }

        // Each label converter: Convert and ConvertBack are inverse over exactly the listed codes,
        // value text falls back to the parameter, and unknown codes and labels give null.
        [Theory]
        [InlineData(typeof(AirwayObstructionToStringConverter), "0 1 2 3 4 5 6 8 10 12", 10, "Left side partial, right side blockage")]
        [InlineData(typeof(MuscleToneToStringConverter), "1 2 3 4 5 6", 5, "Seizure, left arm")]
        [InlineData(typeof(PulmonaryResistanceToStringConverter), "0 1 2 3 4 5 8 10 12", 4, "Left open, right partial")]
        [InlineData(typeof(PulseToStringConverter), "0 1 2 3", 3, "Strong")]
        [InlineData(typeof(SimulatorTypeToStringConverter), "1 2 3 4 5 6 7 8 9 14 16 20 21 22 23 30 32 50 100 101 150", 22, "SimMom")]
        public void LabelsRoundTripAndFallBackToTheParameter(Type type, string codes, int code, string label)
        {
            IValueConverter c = (IValueConverter)Activator.CreateInstance(type);
            // The range covers -1 to 198. The exact code list must match, so adding or removing a
            // label in that span means updating the InlineData.
            int[] labelled = Enumerable.Range(-1, 200).Where(i => To(c, i) != null).ToArray();
            Assert.Equal(codes, string.Join(" ", labelled));
            // Each labelled code converts to its label and back to the same int.
            foreach (int i in labelled)
                Assert.Equal(i, Back(c, To(c, i)));
            // A numeric string is read as the code: for the first row, "10" gives its label.
            Assert.Equal(label, To(c, code.ToString()));
            // A value that is no code, here "x", falls back to the parameter, which may be an int.
            Assert.Equal(label, To(c, "x", code));
            Assert.Equal(label, To(c, null, code.ToString()));
            // A null value with a non-numeric parameter leaves nothing to look up, so the result
            // is null.
            Assert.Null(To(c, null, "x"));
            // Label lookup on the way back is case-sensitive, so an upper-cased label gives null.
            Assert.Null(Back(c, label.ToUpper()));
        }

        [Fact]
        public void SimulatorPositionsCoverTheLabelledModelsExcept22()
        {
            SimulatorTypeConverter c = new SimulatorTypeConverter();
            SimulatorTypeToStringConverter labels = new SimulatorTypeToStringConverter();
            // Codes 1–9, 14, 16, 20, 21, 23, 30, 32, 50, 100, 101 and 150 make twenty codes once
            // 22 is dropped.
            int[] codes = Enumerable.Range(0, 200).Where(i => To(labels, i) != null && i != 22).ToArray();
            // The twenty positions are exactly 0 to 19, each used once, so positions and codes map
            // one to one.
            Assert.Equal(Enumerable.Range(0, 20), codes.Select(i => (int)To(c, i)).OrderBy(p => p));
            foreach (int i in codes)
                Assert.Equal(i, Back(c, To(c, i)));
            // For example, code 3 sits at position 12.
            Assert.Equal(12, To(c, 3));
            Assert.Null(To(c, 22));
            Assert.Null(To(c, 0));
            Assert.Null(To(c, null));
            Assert.Null(Back(c, -1));
            Assert.Null(Back(c, null));
            // Unlike the label converters, this converter does not parse strings: "3" throws
            // rather than being read as 3.
            Assert.Throws<InvalidCastException>(() => To(c, "3"));
        }

        [Fact]
        public void TemperatureInTenthsShowsCelsiusFahrenheitAndTPeriPlaceholders()
        {
            // To already passes the invariant culture. Setting the current culture too pins the
            // decimal point, whichever culture the converter formats with.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            TempToStringConverter c = new TempToStringConverter();
            // The value is in tenths: 375 is 37.5 °C.
            Assert.Equal("37.5 °C", To(c, 375));
            // Full adds Fahrenheit: 37.5 × 9 / 5 + 32 = 99.5.
            Assert.Equal("37.5 °C  (99.5°F)", To(c, 375, "Full"));
            // TPeri wraps the reading in parentheses; Small on its own changes nothing for a
            // value.
            Assert.Equal("(37.5 °C)", To(c, 375, "Small,TPeri"));
            Assert.Equal("37.5 °C", To(c, 375, "Small"));
            Assert.Null(To(c, "375"));

            FeatureManager.Instance.SimulatorType = 1;
            // With no value, TPeri gives a placeholder for type 1, shortened when Small is also
            // given. Type 101 gets none.
            Assert.Equal("(Automatic)", To(c, null, "TPeri"));
            Assert.Equal("(Auto)", To(c, null, "TPeri,Small"));
            Assert.Null(To(c, null, "Full"));
            FeatureManager.Instance.SimulatorType = 101;
            Assert.Null(To(c, null, "TPeri"));
        }

        [Fact]
        public void TransitionTimeShowsMinutesAndSecondsWithoutHours()
        {
            TransitionTimeToStringConverter c = new TransitionTimeToStringConverter();
            Assert.Equal("01:15", To(c, 75));
            // 3675 s is 1 h 1 min 15 s, and the hour is dropped.
            Assert.Equal("01:15", To(c, 3675));
            Assert.Null(To(c, "75"));
            Assert.Null(To(c, null));
        }

        [Fact]
        public void IconIndexesMapToPathsAndBackExactly()
        {
            IconSourceConverter c = new IconSourceConverter();
            // Index 0 maps to the empty string, and 0 still round-trips below.
            Assert.Equal("", To(c, 0));
            Assert.Equal("Graphics/Icon_Event_A.png", To(c, 1));
            Assert.Equal("Graphics/Icon_event_Wrong.png", To(c, 66));
            Assert.Null(To(c, 67));
            Assert.Null(To(c, null));
            for (int i = 0; i < 67; i++)
                Assert.Equal(i, Back(c, To(c, i)));
            // Back is case-sensitive about paths: the lower-case "event" spelling matches no icon
            // and gives 0, not null.
            Assert.Equal(0, Back(c, "Graphics/Icon_event_A.png"));
            Assert.Null(Back(c, null));
        }

        // Rows per simulator type; columns follow the parameters: V visible, C collapsed.
        [Fact]
        public void MainFeatureVariantsPickOneDisplayThenFollowTheBaseFeature()
        {
            MainFeatureConverter c = new MainFeatureConverter();
            string[] parameters = { "AirwayObstructionWithPartials", "AirwayObstructionWithoutPartials",
                "AirwayObstructionAsLungInflation", "ChestRiseNormalName", "ChestRiseAltName", "Pacing", "NoSuchFeature" };
            // Take the type 100 row: WithPartials is visible, while WithoutPartials and
            // AsLungInflation are collapsed. At most one of the three airway variants is visible
            // per row, and type 2 shows none. NoSuchFeature is visible in every row.
            foreach (var (type, expected) in new[] { (100, "VCCVCVV"), (1, "CVCVCVV"), (101, "CCVCVCV"), (2, "CCCCCVV") })
            {
                FeatureManager.Instance.SimulatorType = type;
                Assert.Equal(expected, string.Concat(parameters.Select(p => To(c, 1, p).Equals(Visibility.Visible) ? "V" : "C")));
            }
            // A null value collapses even a feature name that other rows never test.
            Assert.Equal(Visibility.Collapsed, To(c, null, "Rhythm"));
        }

        [Fact]
        public void NullableChecksStatesByTheListedPropertiesForVisibilityOrBool()
        {
            NullableToVisibilityConverter c = new NullableToVisibilityConverter();
            Assert.Equal(Visibility.Collapsed, To(c, null, null, typeof(Visibility)));
            Assert.Equal(Visibility.Visible, To(c, "x", null, typeof(Visibility)));
            // A bool target gives the inverse of Visibility: null is true.
            Assert.Equal(true, To(c, null, null, typeof(bool)));
            Assert.Equal(false, To(c, "x", null, typeof(bool)));
            Assert.Null(To(c, "x", null, typeof(string)));

            State state = new State();
            // A state with no property list gives null.
            Assert.Null(To(c, state, null, typeof(Visibility)));
            // Listed properties are checked on the state; NoSuchProperty does not stop the check,
            // and HR alone decides here.
            Assert.Equal(Visibility.Collapsed, To(c, state, "NoSuchProperty,HR", typeof(Visibility)));
            state.HR = 80;
            Assert.Equal(Visibility.Visible, To(c, state, "NoSuchProperty,HR", typeof(Visibility)));
            Assert.Equal("x", Back(c, "x"));
        }

        // The stand-in's TextBlock measures 7 px a character.
        [Fact]
        public void ElideRemovesMiddleCharactersUntilTheTextAndDotsFit()
        {
            ElideTextConverter c = new ElideTextConverter();
            object fits = 123;
            // "123" is 3 characters, 21 px, which fits the width exactly, so the value comes back
            // as the same object.
            Assert.Same(fits, To(c, fits, "21"));
            // Ten characters are 70 px, more than 56. Dropping the middle "defgh" leaves
            // "abc...ij", 8 characters at 56 px.
            Assert.Equal("abc...ij", To(c, "abcdefghij", "56"));
        }
    }
}
