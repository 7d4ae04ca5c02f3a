/*
 * Tests for the state-edit dialog that ShellViewModel.EditState opens. The context string picks a
 * view class in VS2ThemeEditor.StateEdit, and the dialog's DataContext is a StateEditViewModel
 * whose CurrentState is a working copy of the theme's active waiting state. Commit, Cancel, Escape
 * or UnSet end the edit. The checks cover how the copy is written back, which options each
 * simulator model shows, and how the rhythm shapes the rate slider.
 */
using System.Linq;
using System.Windows.Input;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class StateEditTests
    {
        /// <summary>
        /// Opens the editor for one context and returns its model, taken from the newest dialog's
        /// DataContext.
        /// </summary>
        static StateEditViewModel Edit(ShellViewModel shell, string context)
        {
            shell.EditState(context);
            return (StateEditViewModel)Editor.Dialog.DataContext;
        }

        [Fact]
        public void CommitCopiesTheEditOntoTheActiveState()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            State active = shell.CurrentTheme.ActiveWaitingState;
            StateEditViewModel edit = Edit(shell, "BP");
            Assert.IsType<StateEdit.BP>(Editor.Dialog.Content);
            Assert.Equal("Blood pressure", Editor.Dialog.Title);

            edit.CurrentState.BPSystolic = 130;
            // The edit works on a copy, so the active state still has no systolic value until
            // Commit.
            Assert.Null(active.BPSystolic);
            edit.Commit();

            // Commit copies the edited values onto the same active object instead of putting the
            // copy in its place, so other references to that state see the change.
            Assert.Same(active, shell.CurrentTheme.ActiveWaitingState);
            Assert.Equal(130, active.BPSystolic);
            Assert.Null(Editor.Dialog);
        }

        [Fact]
        public void TheViewsLoadedHandlerGivesAnUnsetValueOne()
        {
            ShellViewModel shell = Editor.StartWithTheme(8);
            State active = shell.CurrentTheme.ActiveWaitingState;
            // Nothing in the test sets EnlargedLiver; the committed value of 1 comes from the
            // view's Loaded handler finding it unset.
            Assert.Null(active.EnlargedLiver);

            Edit(shell, "EnlargedLiver").Commit();
            Assert.Equal(1, active.EnlargedLiver);
        }

        [Fact]
        public void EscapeCancelsThroughTheTemplateRootAndLeavesTheStateAsItWas()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            StateEditViewModel edit = Edit(shell, "BP");
            StateEditView view = (StateEditView)Editor.Dialog.Content;
            edit.CurrentState.BPSystolic = 130;

            // Enter does not close the dialog, but Escape does, and it cancels rather than
            // commits.
            view.RaiseKeyDown(Key.Enter);
            Assert.True(edit.IsActive);
            view.RaiseKeyDown(Key.Escape);
            // After Escape the model is already closed, so this late Commit copies nothing and
            // BPSystolic stays null.
            edit.Commit(); // closed: a late OK does nothing

            Assert.Null(Editor.Dialog);
            Assert.Null(shell.CurrentTheme.ActiveWaitingState.BPSystolic);
        }

        [Fact]
        public void UnSetClearsEveryListedParameterOfTheOriginal()
        {
            ShellViewModel shell = Editor.StartWithTheme(32);
            State active = shell.CurrentTheme.ActiveWaitingState;
            // The five bowel-sound parameters and their Volume twins are set by reflection, to
            // show that UnSet on the BowelSound context clears the whole group while HR, which is
            // outside it, stays 80.
            string[] sounds = { "BowelSound", "BowelSoundUpperLeft", "BowelSoundUpperRight", "BowelSoundLowerLeft", "BowelSoundLowerRight" };
            foreach (string sound in sounds)
            {
                typeof(State).GetProperty(sound).SetValue(active, "Normal");
                typeof(State).GetProperty(sound + "Volume").SetValue(active, 50);
            }
            active.SoundsLinked = true;
            active.HR = 80;

            Edit(shell, "BowelSound").UnSet();
            Assert.All(sounds, s => Assert.Null(typeof(State).GetProperty(s).GetValue(active)));
            Assert.All(sounds, s => Assert.Null(typeof(State).GetProperty(s + "Volume").GetValue(active)));
            Assert.Equal(80, active.HR);

            // UnSet on LungSound also turns SoundsLinked off, and each UnSet closes its dialog.
            Edit(shell, "LungSound").UnSet();
            Assert.False(active.SoundsLinked);
            Assert.Null(Editor.Dialog);
        }

        [Fact]
        public void EveryEditStateContextFindsItsView()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            // Each context name must match a view class of the same name under
            // VS2ThemeEditor.StateEdit. Each dialog is closed before the next one opens, so
            // Editor.Dialog is always the new one.
            string contexts = "BP RR HR Temp SpO2 etCO2 TransitionTime Rhythm Pacing HeartSound Pulse Korotkoff AirwayObstruction "
                + "PulmonaryResistance LungSound LungSoundExtra LungSoundPresets ChestRise DifficultAirway LungCompliance OpeningBreathsCount "
                + "BreathingPattern SilencePulses ExhaleCO2 BowelSound MuscleTone AllNormal VocalSound TongueEdema StomachDistension Seizure "
                + "Compressor TongueFallback CyanosisThreshold Pneumothorax Eyes CapillaryRefill Fontanelle EnlargedLiver";
            foreach (string context in contexts.Split(' '))
            {
                shell.EditState(context);
                Assert.Equal("VS2ThemeEditor.StateEdit." + context, Editor.Dialog.Content.GetType().FullName);
                Editor.Dialog.Close();
            }
            // For model 32, the LungSound context opens the LungSoundExtra view instead.
            Edit(Editor.StartWithTheme(32), "LungSound");
            Assert.IsType<StateEdit.LungSoundExtra>(Editor.Dialog.Content);
        }

        /// <summary>
        /// Each row gives a rhythm, the slider minimum, maximum and large step, the label, and the
        /// allowed values where the rate moves in fixed steps. For example, AtrialFlutter allows
        /// only 75, 100 and 150 with a large step of 26, TDePointes pins both ends at 180, and VF
        /// switches the label to Amplitude with a range of 10 to 100.
        /// </summary>
        [Theory]
        [InlineData("Sinus", 20, 200, 10, "HR", null)]
        [InlineData("TDePointes", 180, 180, 10, "HR", null)]
        [InlineData("VF", 10, 100, 10, "Amplitude", null)]
        [InlineData("AtrialFlutter", 75, 150, 26, "HR", "75 100 150")]
        [InlineData("AV2Type1", 50, 65, 6, "HR", "50 60 65")]
        public void RhythmShapesTheSliderByItsRateType(string rhythm, int min, int max, int largeMove, string label, string steps)
        {
            StateEditViewModel edit = Edit(Editor.StartWithTheme(1), "Rhythm");
            edit.CurrentState.TheECG.Rhythm = rhythm;
            // RhythmChanged is called after setting Rhythm, as the view would call it, so that the
            // slider fields are recomputed.
            edit.RhythmChanged();

            Assert.Equal(new[] { min, max, largeMove }, new[] { edit.SliderMin, edit.SliderMax, edit.SliderLargeMove });
            Assert.Equal(label, edit.HRLabel);
            // SliderValues is null for rhythms with a free range.
            Assert.Equal(steps, edit.SliderValues == null ? null : string.Join(" ", edit.SliderValues));
        }

        [Fact]
        public void RatioRhythmsShowTheAVBlockTextAndOtherRhythmsClearTheRatio()
        {
            ShellViewModel shell = Editor.StartWithTheme(1);
            shell.CurrentTheme.ActiveWaitingState.TheECG = new ECG { Rhythm = "AV2Type1" };
            shell.CurrentTheme.ActiveWaitingState.HR = 60;
            StateEditViewModel edit = Edit(shell, "Rhythm");
            // For AV2Type1 at a rate of 60, the text adds the 4:3 block ratio on a second line,
            // and opening the editor sets the ECG's AVBlockRatio to the matching enum value.
            Assert.Equal("60\n(4:3)", edit.HRText);
            Assert.Equal((int)AVBlockRatios.AVBLOCKRATIO1_4TO3, edit.CurrentState.TheECG.AVBlockRatio);

            edit.CurrentState.TheECG.Rhythm = "Sinus";
            edit.RhythmChanged();
            edit.CurrentState.HR = 80;
            Assert.Equal("80", edit.HRText);
            // Switching to Sinus clears AVBlockRatio, and the text shows only the rate.
            Assert.Null(edit.CurrentState.TheECG.AVBlockRatio);
        }

        [Fact]
        public void HeartRateSliderFollowsSinusWithoutAnECGAndTheRhythmWithOne()
        {
            ShellViewModel shell = Editor.StartWithTheme(8);
            StateEditViewModel edit = Edit(shell, "HR");
            // With no ECG on the state, the HR slider for model 8 spans 20 to 320. Once the state
            // has a VF ECG, the HR editor shows Amplitude just as the Rhythm editor does. Cancel
            // closes the first dialog before the second opens.
            Assert.Equal(new[] { 20, 320 }, new[] { edit.SliderMin, edit.SliderMax });
            edit.Cancel();

            shell.CurrentTheme.ActiveWaitingState.TheECG = new ECG { Rhythm = "VF" };
            Assert.Equal("Amplitude", Edit(shell, "HR").HRLabel);
        }

        [Fact]
        public void RhythmsWithoutExtrasystolesResetItAndAsystoleClearsPEA()
        {
            StateEditViewModel edit = Edit(Editor.StartWithTheme(1), "Rhythm");
            ECG ecg = edit.CurrentState.TheECG;
            ecg.Extrasystole = 3;
            ecg.PEA = true;
            edit.RhythmChanged();
            // Under the starting rhythm, extrasystoles stay enabled and the value of 3 is kept.
            Assert.True(edit.ExtrasystolesEnabled);
            Assert.Equal(3, ecg.Extrasystole);

            ecg.Rhythm = "VF";
            edit.RhythmChanged();
            Assert.False(edit.ExtrasystolesEnabled);
            // VF disables extrasystoles and resets the count to 0 but keeps PEA; in this test only
            // Asystole clears PEA.
            Assert.Equal(0, ecg.Extrasystole);
            Assert.True(ecg.PEA);

            ecg.Rhythm = "Asystole";
            edit.RhythmChanged();
            Assert.False(ecg.PEA);
        }

        /// <summary>
        /// Each row gives a simulator type and whether the strong and weak pulse options show. In
        /// every row the value lists must equal those in FeatureManager's pulse config.
        /// </summary>
        [Theory]
        [InlineData(1, true, true)]
        [InlineData(5, true, true)]
        [InlineData(21, false, true)]
        [InlineData(30, false, false)]
        public void PulseOptionsFollowTheSimulatorsConfig(int simulatorType, bool strong, bool weak)
        {
            StateEditViewModel edit = Edit(Editor.StartWithTheme(simulatorType), "Pulse");
            Assert.Equal(strong, edit.ShowStrongPulseStrength);
            Assert.Equal(weak, edit.ShowWeakPulseStrength);
            Assert.Equal(FeatureManager.Instance.GetPulseConfig().CentralValues, edit.CentralPulseValues);
            Assert.Equal(FeatureManager.Instance.GetPulseConfig().PeripheralValues, edit.PeripheralPulseValues);
        }

        /// <summary>
        /// The five flags are joined in the order blockage, closed, open, tongue fallback, partial.
        /// For example, "11100" for model 101 shows only the first three, and the dialog title also
        /// changes with the model.
        /// </summary>
        [Theory]
        [InlineData(100, "Airway resistance", "11111")]
        [InlineData(101, "Lung inflation", "11100")]
        [InlineData(1, "Airway obstruction", "11110")]
        public void AirwayOptionsAndTitleFollowTheSimulator(int simulatorType, string title, string options)
        {
            StateEditViewModel edit = Edit(Editor.StartWithTheme(simulatorType), "AirwayObstruction");
            bool[] shown = { edit.ShowBlockage, edit.ShowAirwayClosed, edit.ShowAirwayOpen, edit.ShowTongueFallback, edit.ShowPartialBlockage };
            Assert.Equal(options, string.Concat(shown.Select(s => s ? "1" : "0")));
            Assert.Equal(title, Editor.Dialog.Title);
        }

        [Fact]
        public void Type32OffersCyanosisAndTongueEdemaWithoutMedium()
        {
            ShellViewModel shell = Editor.StartWithTheme(32);
            Assert.True(Edit(shell, "SpO2").ShowCyanosis);
            Editor.Dialog.Close();

            StateEditViewModel edit = Edit(shell, "TongueEdema");
            // Model 32 shows the normal and maximum tongue edema options but not the medium one.
            Assert.Equal(new[] { true, false, true }, new[] { edit.ShowNormalTongueEdema, edit.ShowMediumTongueEdema, edit.ShowMaxTongueEdema });
        }

        [Fact]
        public void EtCO2IsKeptWhole()
        {
            StateEditViewModel edit = Edit(Editor.StartWithTheme(1), "etCO2");
            edit.CurrentState.etCO2 = 4.7;
            // Setting 4.7 reads back as 4, so the value is truncated, not rounded.
            Assert.Equal(4, edit.CurrentState.etCO2);
        }
    }
}
