/*
 * Tests for the shell's list commands and sound import, each starting a fresh editor with a theme
 * for simulator model 1. The list commands take an item plus the ListBox container found for it,
 * so each test builds a ListBox over the theme's WaitingStates. Dialog answers are queued on the
 * console with Editor.Answer before the call that reads them, and Editor.Idle lets deferred work
 * finish before the checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class ListAndSoundTests
    {
        [Fact]
        public void DuplicateNamesTheCopyWithTheNextNumberAndSelectsIt()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            var states = shell.CurrentTheme.WaitingStates;
            states[0].BPSystolic = 120;
            ListBox list = new ListBox { ItemsSource = states };

            // The second call duplicates the copy, not the original, yet its name still takes the
            // next free number, "(2)", instead of adding a second suffix.
            shell.DuplicateItemInList(states[0], list.ContainerFromItem(states[0]));
            shell.DuplicateItemInList(states[1], list.ContainerFromItem(states[1]));

            Assert.Equal(new[] { "State name", "State name (1)", "State name (2)" }, states.Select(s => s.Name));
            Assert.NotSame(states[0], states[1]);
            // Duplicating copies values onto a new object: the BPSystolic of 120 set on the
            // original shows up on the copy.
            Assert.Equal(120, states[1].BPSystolic);
            Assert.Same(states[2], list.SelectedItem);
        }

        [Fact]
        public void DeleteAsksAndKeepsANeighbourSelected()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            shell.AddState();
            shell.AddState();
            var states = shell.CurrentTheme.WaitingStates;
            State last = states[2];
            ListBox list = new ListBox { ItemsSource = states };

            // Cancel keeps the state in the list; Idle runs before each check so that any deferred
            // removal has already happened.
            Editor.Answer("Cancel");
            shell.DeleteItemFromList(last, list.ContainerFromItem(last));
            Editor.Idle();
            Assert.Contains(last, states);

            Editor.Answer("OK");
            shell.DeleteItemFromList(last, list.ContainerFromItem(last));
            Editor.Idle();
            Assert.DoesNotContain(last, states);
            // With three states and the last one deleted, the selection moves to index 1, its
            // remaining neighbour.
            Assert.Equal(1, list.SelectedIndex);
        }

        [Fact]
        public void ImportedRawSoundPlaysAsSixteenKilohertzWave()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            string folder = Directory.CreateDirectory(Editor.TempFile("")).FullName;
            string path = Path.Combine(folder, "cough.raw");
            // The player is expected to report 32000 bytes as 1.00 s at 16000 Hz, which works out
            // to 2 bytes per sample frame.
            byte[] samples = Enumerable.Range(0, 32000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, samples);

            // The file path is the answer to the open prompt, and the sound's name is the file
            // name without its extension.
            Editor.Answer(path);
            shell.SelectSound();

            Sound sound = Assert.Single(shell.CurrentTheme.Sounds);
            Assert.Equal("cough", sound.Name);
            Assert.Equal(samples, sound.Stream.ToArray());

            MediaElement player = new MediaElement();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Playback details are written to Console.Out, so they are captured here, and finally
            // restores the real writer even if playing throws.
            Console.SetOut(output);
            try
            {
                shell.SetActiveSound(sound, player);
                shell.PlaySound(player);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("16000 Hz", output.ToString());
            // The samples follow a 44-byte header, the size of a canonical PCM WAV header.
            Assert.Contains("32000 bytes of data at 44", output.ToString());
            Assert.Contains("1.00 s", output.ToString());
            // Playing leaves the sound's own stream holding only the raw samples, with no header
            // added.
            Assert.Equal(samples, sound.Stream.ToArray());
        }
    }
}
