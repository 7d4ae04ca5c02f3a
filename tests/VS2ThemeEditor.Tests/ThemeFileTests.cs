/*
 * Tests for creating, saving and opening theme files. A theme file is a zip holding theme.xml plus
 * one entry per sound, named by the sound's FileName. SaveTheme and OpenTheme take their path from
 * the console answer and finish only after Editor.Idle, so the busy state and the theme are
 * checked after it. A failed open leaves its reason on the busy overlay.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class ThemeFileTests
    {
        [Fact]
        public void NewThemeStartsWithOneNormalStartStateAndAsksBeforeReplacingATheme()
        {
            ShellViewModel shell = Editor.Start();
            shell.NewTheme();

            Theme first = shell.CurrentTheme;
            // New theme names end in three digits.
            Assert.Matches(new Regex(@"^Theme name\d{3}$"), first.Name);
            Assert.Equal("Favorite name", first.FavoriteEvents.Name);
            State state = Assert.Single(first.WaitingStates);
            Assert.Equal("State name", state.Name);
            // The single start state is all normal, and editing states is enabled right away.
            Assert.True(state.AllNormal);
            Assert.True(state.StartState);
            Assert.True(shell.CanEditState);

            // A second NewTheme asks before replacing the theme: Cancel keeps the current one, and
            // a lower-case "ok" still confirms.
            Editor.Answer("Cancel");
            shell.NewTheme();
            Assert.Same(first, shell.CurrentTheme);

            Editor.Answer("ok");
            shell.NewTheme();
            Assert.NotSame(first, shell.CurrentTheme);
        }

        [Fact]
        public void ChoosingASimulatorModelEnablesAddingStates()
        {
            ShellViewModel shell = Editor.Start();
            shell.NewTheme();
            Assert.True(shell.ShouldShowSimulatorCue);

            // Before a model is set, SimulatorTypeChanged leaves adding states disabled.
            shell.SimulatorTypeChanged();
            Assert.False(shell.CanAddState);

            shell.CurrentTheme.SimulatorType = 20;
            shell.SimulatorTypeChanged();
            // Choosing model 20 also passes it to the FeatureManager singleton and hides the cue
            // to pick a model.
            Assert.Equal(20, FeatureManager.Instance.SimulatorType);
            Assert.True(shell.CanAddState);
            Assert.False(shell.ShouldShowSimulatorCue);
        }

        [Fact]
        public void AddedItemsAreNumberedAndAnEventWithoutCategoryMakesOne()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            shell.AddState();
            shell.AddState();
            // New states take the next free number. The newest one becomes active and has
            // AllNormal null, unlike the first state, whose AllNormal is true.
            Assert.Equal(new[] { "State name", "State name (1)", "State name (2)" }, shell.CurrentTheme.WaitingStates.Select(s => s.Name));
            Assert.Same(shell.CurrentTheme.WaitingStates[2], shell.CurrentTheme.ActiveWaitingState);
            Assert.Null(shell.CurrentTheme.WaitingStates[2].AllNormal);

            // Adding an event when there is no category first creates "Category name" and then
            // puts the event in it.
            shell.AddEvent();
            EventGroup group = Assert.Single(shell.CurrentTheme.EventGroups);
            Assert.Equal("Category name", group.Name);
            Assert.Equal("Event name", Assert.Single(group.Events).Name);

            shell.AddEventGroup();
            Assert.Same(shell.CurrentTheme.EventGroups[1], shell.CurrentTheme.ActiveEventGroup);

            shell.AddFavorite();
            Assert.Equal("Event name", Assert.Single(shell.CurrentTheme.FavoriteEvents.Events).Name);
        }

        [Fact]
        public void SaveThemeWritesAZipWithTheXmlAndEverySound()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            byte[] samples = { 1, 2, 3, 4, 5, 6 };
            // The sound's stream is written to the zip under its FileName, beep.raw.
            shell.CurrentTheme.Sounds.Add(new Sound { Name = "beep", FileName = "beep.raw", Stream = new MemoryStream(samples) });
            string path = Editor.TempFile(".thm");

            Editor.Answer(path);
            shell.SaveTheme();
            Editor.Idle();

            // IsBusy being false after Idle shows that the save finished and cleared the overlay.
            Assert.False(shell.IsBusy);
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                XDocument xml = XDocument.Load(zip.GetEntry("theme.xml").Open());
                Assert.Equal(shell.CurrentTheme.Name, (string)xml.Root.Attribute("name"));
                MemoryStream sound = new MemoryStream();
                zip.GetEntry("beep.raw").Open().CopyTo(sound);
                Assert.Equal(samples, sound.ToArray());
            }
        }

        [Fact]
        public void SaveThemeWithoutAPathSavesNothing()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            // An empty answer means no path was chosen; nothing is saved, and no busy message is
            // ever set.
            Editor.Answer("");
            shell.SaveTheme();
            Editor.Idle();
            Assert.Null(shell.BusyMessage);
        }

        [Fact]
        public void OpenThemeLoadsStatesEventsFavoritesAndSounds()
        {
            // File format: a state's parameters are Parameter elements with name and value
            // children. Events sit in named Groups, favorites sit in a Favorites element, and each
            // Sound element names its zip entry by filename.
            string xml = @"<Theme name=""Ward"" simulator=""1"">
  <WaitingStates>
    <State name=""Calm""><Parameter><name>HR</name><value>80</value></Parameter><Parameter><name>BPSystolic</name><value>120</value></Parameter></State>
    <State name=""Shock""><Parameter><name>Rhythm</name><value>Sinus</value></Parameter><Parameter><name>HR</name><value>140</value></Parameter></State>
  </WaitingStates>
  <Events><Group name=""Airway"" icon=""3""><Event><name>Intubate</name></Event><Event><name>Suction</name></Event></Group></Events>
  <Favorites name=""Quick""><Event><name>Call help</name></Event></Favorites>
  <Sounds><Sound name=""cough"" filename=""cough.raw"" /></Sounds>
</Theme>";
            byte[] samples = { 9, 8, 7, 6 };
            string path = Editor.TempFile(".thm");
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                using (Stream entry = zip.CreateEntry("theme.xml").Open())
                    entry.Write(Encoding.UTF8.GetBytes(xml));
                using (Stream entry = zip.CreateEntry("cough.raw").Open())
                    entry.Write(samples);
            }
            ShellViewModel shell = Editor.Start();

            Editor.Answer(path);
            shell.OpenTheme();
            Editor.Idle();

            Theme theme = shell.CurrentTheme;
            Assert.False(shell.IsBusy);
            Assert.Equal("Ward", theme.Name);
            Assert.Equal(new[] { "Calm", "Shock" }, theme.WaitingStates.Select(s => s.Name));
            // Opening makes the first state and the first event group active.
            Assert.Same(theme.WaitingStates[0], theme.ActiveWaitingState);
            Assert.Equal(80, theme.ActiveWaitingState.HR);
            Assert.Equal(120, theme.ActiveWaitingState.BPSystolic);
            // A Rhythm parameter ends up on the state's ECG object, not on the state itself.
            Assert.Equal("Sinus", theme.WaitingStates[1].TheECG.Rhythm);
            Assert.Same(theme.EventGroups[0], theme.ActiveEventGroup);
            Assert.Equal(new[] { "Intubate", "Suction" }, theme.ActiveEventGroup.Events.Select(e => e.Name));
            Assert.Equal("Call help", Assert.Single(theme.FavoriteEvents.Events).Name);
            Assert.Equal(samples, Assert.Single(theme.Sounds).Stream.ToArray());
            Assert.True(shell.CanEditState);
        }

        [Fact]
        public void OpeningAFileThatIsNotAZipLeavesTheReasonOnTheBusyOverlay()
        {
            string path = Editor.TempFile(".thm");
            File.WriteAllText(path, "not a zip");
            ShellViewModel shell = Editor.Start();

            Editor.Answer(path);
            shell.OpenTheme();
            Editor.Idle();

            // The overlay stays up with a message that starts with the fixed prefix and has reason
            // text after it, and no theme is loaded.
            Assert.True(shell.IsBusy);
            Assert.StartsWith("\n\nCouldn't open file because:\n", shell.BusyMessage);
            Assert.True(shell.BusyMessage.Length > "\n\nCouldn't open file because:\n".Length);
            Assert.Null(shell.CurrentTheme);
        }
    }
}
