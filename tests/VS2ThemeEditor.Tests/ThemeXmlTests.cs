/*
 * Round-trip tests between the editor's model and theme.xml. Save writes the theme through
 * SaveTheme and returns its State elements, while Open and OpenXml read a file, or a bare
 * theme.xml, back through OpenTheme in a fresh editor. The writer stores some editor values in a
 * different form in the file and the reader maps them back. For some models the reader also folds
 * equal lung sounds together.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    /// <summary>What SaveTheme writes to theme.xml and what OpenTheme reads back from it.</summary>
    public class ThemeXmlTests
    {
        /// <summary>
        /// Saves to the given path, waits for the background save, and returns the State elements
        /// of the saved theme.xml in list order.
        /// </summary>
        static XElement[] Save(ShellViewModel shell, string path)
        {
            Editor.Answer(path);
            shell.SaveTheme();
            Editor.Idle();
            using (ZipArchive zip = ZipFile.OpenRead(path))
                return XDocument.Load(zip.GetEntry("theme.xml").Open()).Root.Element("WaitingStates").Elements("State").ToArray();
        }

        /// <summary>
        /// Starts a new editor each time, so the opened theme shares no objects with the theme that
        /// was saved.
        /// </summary>
        static ShellViewModel Open(string path)
        {
            ShellViewModel shell = Editor.Start();
            Editor.Answer(path);
            shell.OpenTheme();
            Editor.Idle();
            return shell;
        }

        /// <summary>
        /// Builds a zip holding only theme.xml and opens it, for tests that write the XML by hand;
        /// no sound entries are added.
        /// </summary>
        static ShellViewModel OpenXml(string xml)
        {
            string path = Editor.TempFile(".thm");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("theme.xml").Open()))
                writer.Write(xml);
            return Open(path);
        }

        static string Value(XElement state, string name)
        {
            // Returns the value of the first Parameter with that name, or null when the state has
            // none, which is how the tests check that a parameter was left out.
            return (string)state.Elements("Parameter").Where(p => (string)p.Element("name") == name).Select(p => p.Element("value")).FirstOrDefault();
        }

        static string Param(string name, string value)
        {
            // Values are inserted without escaping, so callers pass plain text.
            return "<Parameter><name>" + name + "</name><value>" + value + "</value></Parameter>";
        }

        [Fact]
        public void SavedThemeOpensWithWhatWasEdited()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            State calm = shell.CurrentTheme.ActiveWaitingState;
            calm.HR = 72;
            calm.BPSystolic = 110;
            calm.SpO2 = 95;
            calm.etCO2 = 4.5;
            calm.LeftLungSound = "Wheezes";
            calm.KorotkoffGap = true;
            calm.TheECG = new ECG { Rhythm = "Sinus", PEA = false };
            calm.AllNormal = false;
            shell.AddState();
            shell.AddEvent();
            shell.AddFavorite();
            string path = Editor.TempFile(".thm");

            // AllNormal set to false is written as the ALL_NORMAL parameter with the text "false".
            Assert.Equal("false", Value(Save(shell, path)[0], "ALL_NORMAL"));
            Theme theme = Open(path).CurrentTheme;

            Assert.Equal(shell.CurrentTheme.Name, theme.Name);
            Assert.Equal(1, theme.SimulatorType);
            Assert.Equal(new[] { "State name", "State name (1)" }, theme.WaitingStates.Select(s => s.Name));
            State state = theme.WaitingStates[0];
            // Every edited value comes back, including the double etCO2 of 4.5 and the ECG's
            // rhythm and PEA, and the first state is still the start state.
            Assert.Equal(new object[] { 72, 110, 95, 4.5, "Wheezes", true, "Sinus", false, false, true },
                new object[] { state.HR, state.BPSystolic, state.SpO2, state.etCO2, state.LeftLungSound, state.KorotkoffGap, state.TheECG.Rhythm, state.TheECG.PEA, state.AllNormal, state.StartState });
            Assert.Null(theme.WaitingStates[1].AllNormal);
            Assert.Equal("Event name", Assert.Single(theme.ActiveEventGroup.Events).Name);
            Assert.Equal("Event name", Assert.Single(theme.FavoriteEvents.Events).Name);
        }

        [Fact]
        public void WriterStoresEditorValuesInTheFileFormAndReaderTurnsThemBack()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            State vf = shell.CurrentTheme.ActiveWaitingState;
            vf.TheECG = new ECG { Rhythm = "VF" };
            vf.HR = 3;
            vf.SeizureType = -1;
            shell.AddState();
            State qt = shell.CurrentTheme.ActiveWaitingState;
            qt.TheECG = new ECG { Rhythm = "Long QT" };
            qt.etCO2Waveform = "IN3EX2";
            qt.SeizureType = 2;
            qt.LungSoundRightPreset = "Normal";
            qt.LungSoundLeftAnteriorUpper = "Crackles";
            qt.LungSoundVolumeLeftAnteriorLower = 5;
            shell.AddState();
            State leftPreset = shell.CurrentTheme.ActiveWaitingState;
            leftPreset.LungSoundLeftPreset = "Normal";
            leftPreset.LungSoundLeftAnteriorUpper = "Crackles";
            string path = Editor.TempFile(".thm");

            XElement[] xml = Save(shell, path);
            // For VF, the editor's HR of 3 is written as VFAmplitude 3 with HR 0. A SeizureType of
            // -1 is written as SeizureOn false with no SeizureType parameter.
            Assert.Equal(new[] { "0", "3", "VF", "false", null }, new[] { "HR", "VFAmplitude", "Rhythm", "SeizureOn", "SeizureType" }.Select(n => Value(xml[0], n)));
            // "Long QT" is stored as the Rhythm Hypokalemic, and the etCO2Waveform IN3EX2 as
            // slopes of 100 and 50. A SeizureType of 2 gives SeizureOn true plus SeizureType 2.
            // With only a right preset set, the left region values are still written.
            Assert.Equal(new[] { "Hypokalemic", "100", "50", "true", "2", "Crackles", "5", "Normal" },
                new[] { "Rhythm", "EtCO2InspirationSlope", "EtCO2ExpirationSlope", "SeizureOn", "SeizureType", "LungSoundLeftAnteriorUpper", "LungSoundVolumeLeftAnteriorLower", "LungSoundRightPreset" }.Select(n => Value(xml[1], n)));
            // When a left preset is set, the left region value Crackles is not written.
            Assert.Null(Value(xml[2], "LungSoundLeftAnteriorUpper"));

            Theme theme = Open(path).CurrentTheme;
            State[] states = theme.WaitingStates.ToArray();
            // Reading maps the values back: VFAmplitude 3 becomes HR 3, a missing SeizureType
            // gives -1, and Hypokalemic with those slopes becomes Long QT with IN3EX2.
            Assert.Equal(new object[] { 3, "VF", -1 }, new object[] { states[0].HR, states[0].TheECG.Rhythm, states[0].SeizureType });
            Assert.Equal(new object[] { "Long QT", "IN3EX2", 2, "Crackles", 5 },
                new object[] { states[1].TheECG.Rhythm, states[1].etCO2Waveform, states[1].SeizureType, states[1].LungSoundLeftAnteriorUpper, states[1].LungSoundVolumeLeftAnteriorLower });
            // The region value that was not written stays null after the round trip.
            Assert.Null(states[2].LungSoundLeftAnteriorUpper);
        }

        [Fact]
        public void ReaderTakesTheSimulatorTypeAndFoldsEqualLungSoundsOnlyForTypes32And100()
        {
            string lungs = "<WaitingStates><State name=\"S\">" + Param("LungSoundLeft", "Normal") + Param("LungSoundLeftPosterior", "Normal")
                + Param("LungSoundRight", "Normal") + Param("LungSoundRightPosterior", "Normal") + "</State></WaitingStates>";
            // A missing or empty simulator attribute reads as model 1. Four lung regions that are
            // all Normal are folded into LinkedLungSound with SoundsLinked set, but only for
            // models 32 and 100; for model 1 they stay on LeftLungSound.
            foreach (var (simulator, type) in new[] { ("", 1), ("simulator=\"\"", 1), ("simulator=\"32\"", 32), ("simulator=\"100\"", 100) })
            {
                Theme theme = OpenXml("<Theme name=\"T\" " + simulator + ">" + lungs + "</Theme>").CurrentTheme;
                State state = Assert.Single(theme.WaitingStates);
                Assert.Equal(type, theme.SimulatorType);
                Assert.Equal(type > 1, state.SoundsLinked);
                Assert.Equal("Normal", type > 1 ? state.LinkedLungSound : state.LeftLungSound);
            }

            // Regions that agree within each side fold only when both sides agree too.
            foreach (string right in new[] { "Normal", "Wheezes" })
            {
                // Each side's general value matches its four regions, and the right side is either
                // Normal like the left or Wheezes.
                string regions = Param("LungSoundLeft", "Normal") + Param("LungSoundRight", right);
                foreach (string region in new[] { "AnteriorUpper", "AnteriorLower", "PosteriorUpper", "PosteriorLower" })
                    regions += Param("LungSoundLeft" + region, "Normal") + Param("LungSoundRight" + region, right);
                State state = Assert.Single(OpenXml("<Theme name=\"T\" simulator=\"32\"><WaitingStates><State name=\"S\">" + regions + "</State></WaitingStates></Theme>").CurrentTheme.WaitingStates);
                Assert.Equal(right == "Normal", state.SoundsLinked);
                // When the sounds are folded, RightLungSound is null; when the sides differ, it
                // keeps Wheezes.
                Assert.Equal(right == "Normal" ? null : right, state.RightLungSound);
            }

            // A root element that is not Theme gives an empty theme: name "", model 0, and no
            // states or groups, with the simulator attribute ignored.
            Theme empty = OpenXml("<Other name=\"T\" simulator=\"20\" />").CurrentTheme;
            Assert.Equal("", empty.Name);
            Assert.Equal(0, empty.SimulatorType);
            Assert.Empty(empty.WaitingStates);
            Assert.Empty(empty.EventGroups);
        }

        [Fact]
        public void Type20ShowsTongueFallbackAsAirwayObstructionAndStoresItBack()
        {
            ShellViewModel shell = OpenXml("<Theme name=\"T\" simulator=\"20\"><WaitingStates>"
                + "<State name=\"A\">" + Param("AirwayBlockage", "3") + "</State>"
                + "<State name=\"B\">" + Param("AirwayBlockage", "0") + "</State>"
                + "<State name=\"C\">" + Param("AirwayBlockage", "0") + Param("TongueFallback", "true") + "</State></WaitingStates></Theme>");

            // Model 20 files store AirwayBlockage and TongueFallback, and the reader turns them
            // into one AirwayObstruction value: a blockage of 3 becomes 5, 0 becomes 4, and 0 with
            // TongueFallback true becomes 6.
            Assert.Equal(new int?[] { 5, 4, 6 }, shell.CurrentTheme.WaitingStates.Select(s => s.AirwayObstruction));

            XElement[] xml = Save(shell, Editor.TempFile(".thm"));
            // Saving reverses the mapping, giving back the same blockage values and TongueFallback
            // true for the third state.
            Assert.Equal(new[] { "3", "0", "0" }, xml.Select(s => Value(s, "AirwayBlockage")));
            Assert.Equal("true", Value(xml[2], "TongueFallback"));
        }
    }
}
