/*
 * Handles the shell's editing actions. It opens a dialog for one group of fields on the theme's
 * active waiting state. It turns commands on or off as the simulator type and active state change,
 * and sizes layout regions from grid and window size changes. It imports raw sound files into the
 * theme and plays them by adding a WAV header to their bytes, and it duplicates an item inside the
 * nearest enclosing list box. Editing depends on CurrentTheme and its ActiveWaitingState, which
 * ActiveStateChanged checks before CanEditState is raised, and SetActiveSound must load a source
 * into a MediaElement before PlaySound can play it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using VS2ThemeEditor.Model;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using WaveMSS;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// Each param picks a list of field names and a title for a StateEditViewModel over
        /// CurrentTheme.ActiveWaitingState; a param that matches no case leaves vm null, so no
        /// dialog opens and nothing else happens.
        /// </summary>
        public void EditState(string param)
        {
            CloseAllMenus();
            StateEditViewModel vm = null;
            // For simulator type 32 the plain lung sound request becomes the extended set with
            // posterior and linked fields; because param itself is reassigned, the dialog later
            // receives "LungSoundExtra" as its context, not "LungSound".
            if (param == "LungSound" && CurrentTheme.SimulatorType == 32)
            {
                param = "LungSoundExtra";
            }
            switch (param)
            {
                case "BP":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BPSystolic", "BPDiastolic" });
                    vm.DisplayName = "Blood pressure";
                    break;
                case "RR":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "RespirationRate" });
                    vm.DisplayName = "Respiration rate";
                    break;
                case "HR":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "HR" });
                    vm.DisplayName = "Heartrate";
                    break;
                case "Temp":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Temperature", "TPeri", "TempLinked" });
                    vm.DisplayName = "Temperature";
                    break;
                case "SpO2":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SpO2", "Cyanosis" });
                    vm.DisplayName = "SpO2";
                    break;
                case "etCO2":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "etCO2", "etCO2Waveform" });
                    vm.DisplayName = "etCO2";
                    break;
                case "TransitionTime":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TransitionTime" });
                    vm.DisplayName = "Transition time";
                    break;
                // Rhythm also carries "HR", so heart rate can be edited from both the HR and the
                // Rhythm dialogs.
                case "Rhythm":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TheECG", "HR" });
                    vm.DisplayName = "Rhythm";
                    break;
                case "Pacing":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PacingResponse", "PacingThreshold" });
                    vm.DisplayName = "Pacing threshold";
                    break;
                case "HeartSound":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "HeartSound", "HeartSoundVolume" });
                    vm.DisplayName = "Heart Sound";
                    break;
                case "Pulse":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "OverridePulse", "PulseCentral", "PulsePeripheral" });
                    vm.DisplayName = "Pulse override";
                    break;
                case "Korotkoff":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "KorotkoffGap", "KorotkoffVolume"});
                    vm.DisplayName = "Korotkoff sound";
                    break;
                // The title depends on feature flags in order: lung inflation wins, then partial
                // blockage gives "Airway resistance", otherwise "Airway obstruction"; the edited
                // field list is the same in all three cases.
                case "AirwayObstruction":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "AirwayObstruction" });
                    vm.DisplayName = FeatureManager.Instance.HasLungInflation ? "Lung inflation" : FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage ? "Airway resistance" : "Airway obstruction";
                    break;
                case "PulmonaryResistance":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PulmonaryResistance" });
                    vm.DisplayName = "Pulmonary resistance";
                    break;
                case "LungSound":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LeftLungSound", "LeftLungSoundVolume", "RightLungSound", "RightLungSoundVolume" });
                    vm.DisplayName = "Lung sound";
                    break;
                case "LungSoundExtra":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LeftLungSound", "LeftLungSoundVolume", "RightLungSound", "RightLungSoundVolume", 
                        "LeftLungSoundPosterior", "LeftLungSoundVolumePosterior", "RightLungSoundPosterior", "RightLungSoundVolumePosterior", 
                        "LinkedLungSound", "LinkedLungSoundVolume", "SoundsLinked"});
                    vm.DisplayName = "Lung sound";
                    break;
                // The preset variant edits the sixteen per-zone sounds and volumes, the left/right
                // presets and the linked settings together, under the same "Lung sound" title as
                // the other two lung variants.
                case "LungSoundPresets":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LungSoundLeftAnteriorLower", "LungSoundLeftAnteriorUpper", "LungSoundLeftPosteriorLower", "LungSoundLeftPosteriorUpper", 
                        "LungSoundRightAnteriorLower", "LungSoundRightAnteriorUpper", "LungSoundRightPosteriorLower", "LungSoundRightPosteriorUpper", 
                        "LungSoundVolumeLeftAnteriorLower", "LungSoundVolumeLeftAnteriorUpper", "LungSoundVolumeLeftPosteriorLower", "LungSoundVolumeLeftPosteriorUpper", 
                        "LungSoundVolumeRightAnteriorLower", "LungSoundVolumeRightAnteriorUpper", "LungSoundVolumeRightPosteriorLower", "LungSoundVolumeRightPosteriorUpper",
                        "LungSoundLeftPreset", "LungSoundRightPreset", "LinkedLungSound", "LinkedLungSoundVolume", "SoundsLinked"});
                        
                    vm.DisplayName = "Lung sound";
                    break;
                case "ChestRise":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "ChestRise" });
                    vm.DisplayName = FeatureManager.Instance.HasChestRiseAltName ? "Spontaneous effort" : "Chest rise";
                    break;
                case "DifficultAirway":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Laryngospasm", "PharyngealObstruction" });
                    vm.DisplayName = "Difficult Airway";
                    break;
                case "LungCompliance":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LungCompliance" });
                    vm.DisplayName = "Lung compliance";
                    break;
                case "OpeningBreathsCount":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "OpeningBreathsCount" });
                    vm.DisplayName = "Lung recruitment";
                    break;
                case "BreathingPattern":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BreathingPattern" });
                    vm.DisplayName = "Breathing pattern";
                    break;
                case "SilencePulses":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SilencePulses" });
                    vm.DisplayName = "Silence pulses";
                    break;
                case "ExhaleCO2":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "ExhaleCO2" });
                    vm.DisplayName = "Exhale CO2";
                    break;
                case "BowelSound":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BowelSound", "BowelSoundVolume", "BowelSoundUpperLeft", "BowelSoundUpperLeftVolume", 
                        "BowelSoundUpperRight", "BowelSoundUpperRightVolume", "BowelSoundLowerLeft", "BowelSoundLowerLeftVolume", "BowelSoundLowerRight", "BowelSoundLowerRightVolume"});
                    vm.DisplayName = "Bowel sound";
                    break;
                case "MuscleTone":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "MuscleTone" });
                    vm.DisplayName = "Muscle tone";
                    break;
                case "AllNormal":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "AllNormal" });
                    vm.DisplayName = "All other values are normal";
                    break;
                // Only this case uses the overload that also passes AvailableVocalSounds,
                // alongside the field names.
                case "VocalSound":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, AvailableVocalSounds, new List<string>() { "VocalSound", "VocalSoundVolume", "VocalSoundRepeat" });
                    vm.DisplayName = "Vocal sound";
                    break;
                case "TongueEdema":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TongueEdema" });
                    vm.DisplayName = "Tongue edema";
                    break;
                case "StomachDistension":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "StomachDistension" });
                    vm.DisplayName = "Stomach distension";
                    break;
                case "Seizure":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SeizureOn", "SeizureStrength", "SeizureType", "HeadSeizure", "EyeSeizure" });
                    vm.DisplayName = "Seizure";
                    break;
                case "Compressor":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CompressorOn", "CompressorSetting" });
                    vm.DisplayName = "Compressor";
                    break;
                case "TongueFallback":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TongueFallback" });
                    vm.DisplayName = "Tongue fallback";
                    break;
                case "CyanosisThreshold":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CyanosisThreshold" });
                    vm.DisplayName = "Cyanosis threshold";
                    break;
                case "Pneumothorax":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PneumothoraxLeft", "PneumothoraxRight" });
                    vm.DisplayName = "Pneumothorax";
                    break;
                case "Eyes":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "EyesEyelidStatus", "EyesPupilSizeLeft", "EyesPupilSizeRight", "EyesBlinkRate", "EyesLightSensitivity" });
                    vm.DisplayName = "Eyes";
                    break;
                case "CapillaryRefill":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CapillaryRefillTimeEnabled","CapillaryRefillTimeSternum_Seconds", "CapillaryRefillTimeLeftHand_Seconds" });
                    vm.DisplayName = "Capillary Refill";
                    break;
                case "Fontanelle":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Fontanelle" });
                    vm.DisplayName = "Fontanelle";
                    break;
                case "EnlargedLiver":
                    vm = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "EnlargedLiver" });
                    vm.DisplayName = "Enlarged liver";
                    break;
            }
            // The possibly remapped param is handed to Caliburn's WindowManager as the dialog
            // context; the call opens the dialog as a modal window.
            if (vm != null)
            {
                new WindowManager().ShowDialog(vm, param, null);
            }
        }

        /// <summary>
        /// Only a positive simulator type is pushed into the FeatureManager singleton and allows
        /// adding states; with no theme or type 0, adding is turned off and FeatureManager keeps
        /// whatever type it had before. Both notifications let bindings on the theme and the cue
        /// re-read their values after the change.
        /// </summary>
        public void SimulatorTypeChanged()
        {
            if (CurrentTheme != null && CurrentTheme.SimulatorType > 0)
            {
                FeatureManager.Instance.SimulatorType = CurrentTheme.SimulatorType;
                CanAddState = true;
            }
            else
            {
                CanAddState = false;
            }
            NotifyOfPropertyChange(() => CurrentTheme);
            NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
        }

        /// <summary>
        /// True when a simulator may be chosen but the theme still has type 0, i.e. none has been
        /// picked yet.
        /// </summary>
        public bool ShouldShowSimulatorCue
        {
            get { return CanSelectSimulator && CurrentTheme.SimulatorType == 0; }
        }

        /// <summary>
        /// EditState reads ActiveWaitingState, so editing is allowed only when both the theme and
        /// its active waiting state exist.
        /// </summary>
        public void ActiveStateChanged()
        {
            if (CurrentTheme != null && CurrentTheme.ActiveWaitingState != null)
            {
                CanEditState = true;
            }
            else
            {
                CanEditState = false;
            }
        }

        /// <summary>
        /// The help dialog is sized to 80% of the host content, truncated by the int cast; for
        /// example a 1600 by 900 host gives 1280 by 720.
        /// </summary>
        public void OpenHelp()
        {
            HelpViewModel help = new HelpViewModel();
            help.ScreenWidth = (int)(Application.Current.Host.Content.ActualWidth * 0.8);
            help.ScreenHeight = (int)(Application.Current.Host.Content.ActualHeight * 0.8);
            help.DisplayName = "Help";
            new WindowManager().ShowDialog(help, null, null);
        }

        public double ParameterSize
        {
            get { return _parameterSize; }
            set
            {
                _parameterSize = value;
                NotifyOfPropertyChange(() => ParameterSize);
            }
        }

        public double ParameterSizeSmall
        {
            get { return _parameterSizeSmall; }
            set
            {
                _parameterSizeSmall = value;
                NotifyOfPropertyChange(() => ParameterSizeSmall);
            }
        }

        /// <summary>
        /// Normal tiles get a third of the grid width and small tiles a quarter, each capped at
        /// half the grid height so two rows still fit; for a 600 by 500 grid, ParameterSize is
        /// min(200, 250) = 200 and ParameterSizeSmall is min(150, 250) = 150.
        /// </summary>
        public void StateGridSizeChanged(SizeChangedEventArgs e)
        {
            double parameterWidth = e.NewSize.Width / 3;
            double smallParameterWidth = e.NewSize.Width / 4;
            double height = e.NewSize.Height / 2;
            ParameterSize = Math.Min(parameterWidth, height);
            ParameterSizeSmall = Math.Min(smallParameterWidth, height);
        }

        public double StateWidth
        {
            get { return _stateWidth; }
            set 
            {
                _stateWidth = value;
                NotifyOfPropertyChange(() => StateWidth);
            }
        }
        public double EventWidth
        {
            get { return _eventWidth; }
            set 
            { 
                _eventWidth = value;
                NotifyOfPropertyChange(() => EventWidth);
            }
        }
        public double SoundWidth
        {
            get { return _soundWidth; }
            set 
            { 
                _soundWidth = value;
                NotifyOfPropertyChange(() => SoundWidth);
            }
        }

        /// <summary>
        /// The window width is floored at 1270 so the columns never shrink below that total, 34 is
        /// reserved for the scrollbar, sounds get a fixed 260, and the rest is split evenly between
        /// events and states. For a 1600-wide window: 1600 - 34 = 1566, minus 260 gives 1306, so
        /// EventWidth = 653 and StateWidth = 653; any width up to 1270 gives 488 each.
        /// </summary>
        public void WindowSizeChanged(SizeChangedEventArgs e)
        {
            double remaining = Math.Max(1270, e.NewSize.Width);
            remaining -= 34; // scrollbar

            SoundWidth = 260;
            remaining -= SoundWidth;

            EventWidth = remaining * 0.5;
            remaining -= EventWidth;
            StateWidth = remaining;
        }

        /// <summary>
        /// Opens a file picker limited to .raw files and, if the user confirms, copies the chosen
        /// file's bytes into a new Sound that is appended to CurrentTheme.Sounds.
        /// </summary>
        public void SelectSound()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "RAW sound files|*.raw";
            if ((bool)openFileDialog.ShowDialog())
            {
                var stream = openFileDialog.File.OpenRead();
                Sound sound = new Sound();
                sound.FileName = openFileDialog.File.Name;
                // The display name is the file name without its last extension, e.g. "breath.raw"
                // becomes "breath".
                sound.Name = openFileDialog.File.Name.Substring(0, openFileDialog.File.Name.LastIndexOf("."));
                // The bytes are copied into the Sound's own stream so the file stream can be
                // closed at once; the position is then reset to 0 so later readers start at the
                // beginning rather than at the end of the copied data.
                stream.CopyTo(sound.Stream);
                stream.Close();
                sound.Stream.Position = 0;
                CurrentTheme.Sounds.Add(sound);
            }
        }

        /// <summary>
        /// Plays whatever source SetActiveSound last set on the element.
        /// </summary>
        public void PlaySound(MediaElement element)
        {
            element.Play();
        }

        /// <summary>
        /// Raw sound data has no header, so a WAV header is prepended before the stream is wrapped
        /// in a WaveMediaStreamSource that the MediaElement can play.
        /// </summary>
        public void SetActiveSound(Sound sound, MediaElement element)
        {
            var mss = new WaveMediaStreamSource(AddWaveHeaderToRawStream(sound.Stream));
            element.SetSource(mss);
        }

        /// <summary>
        /// Builds a complete RIFF/WAVE file in memory: a 12-byte RIFF header, a 24-byte "fmt "
        /// chunk and an 8-byte "data" chunk header, followed by the raw bytes unchanged. The raw
        /// data is assumed to be 16-bit mono PCM at 16000 Hz. BitConverter writes fields in the
        /// machine's byte order, which matches WAV's little-endian layout on little-endian hosts.
        /// </summary>
        private MemoryStream AddWaveHeaderToRawStream(System.IO.MemoryStream rawStream)
        {
            // ToArray copies the whole buffer regardless of the stream's current Position, so the
            // caller's position does not affect the result.
            List<byte> soundBytes = rawStream.ToArray().ToList<Byte>();
            List<byte> dataBytes = new List<byte>();
            dataBytes.AddRange(Encoding.UTF8.GetBytes("data"));
            // The data chunk size is the raw byte count, e.g. 32000 for one second at 16000
            // samples of 2 bytes.
            dataBytes.AddRange(BitConverter.GetBytes(soundBytes.Count));
            List<byte> fmtBytes = new List<byte>();
            fmtBytes.AddRange(Encoding.UTF8.GetBytes("fmt "));
            // Fmt chunk body length 16, then format 1 (PCM) and 1 channel.
            fmtBytes.AddRange(BitConverter.GetBytes(16));
            fmtBytes.AddRange(BitConverter.GetBytes((Int16)1));
            fmtBytes.AddRange(BitConverter.GetBytes((Int16)1));
            // Sample rate 16000, byte rate 16000 × 1 channel × 2 bytes = 32000, block align 2
            // bytes per frame and 16 bits per sample; these must stay consistent with each other
            // if the rate or channel count changes.
            fmtBytes.AddRange(BitConverter.GetBytes(16000));
            fmtBytes.AddRange(BitConverter.GetBytes(32000));
            fmtBytes.AddRange(BitConverter.GetBytes((Int16)2));
            fmtBytes.AddRange(BitConverter.GetBytes((Int16)16));
            List<byte> headerBytes = new List<byte>();
            headerBytes.AddRange(Encoding.UTF8.GetBytes("RIFF"));
            // The RIFF size counts everything after this field: 4 for "WAVE" plus the 24-byte fmt
            // chunk, the 8-byte data header and the data. For 32000 data bytes this is 32036, and
            // the whole stream is 32044 bytes.
            headerBytes.AddRange(BitConverter.GetBytes(soundBytes.Count + dataBytes.Count + fmtBytes.Count + 4));
            headerBytes.AddRange(Encoding.UTF8.GetBytes("WAVE"));
            headerBytes.AddRange(fmtBytes);
            headerBytes.AddRange(dataBytes);
            headerBytes.AddRange(soundBytes);

            return new MemoryStream(headerBytes.ToArray());
        }

        /// <summary>
        /// item is the item to copy and source the element the command came from. When source is
        /// not a FrameworkElement, or no ListBox ancestor is found, nothing happens.
        /// </summary>
        public void DuplicateItemInList(object item, object source)
        {
            FrameworkElement element = source as FrameworkElement;
            if (element == null)
            {
                return;
            }
            // Walks up the visual tree from the source element and stops at the first ancestor
            // whose type name ends in "ListBox"; matching is by name suffix, not by type check.
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent.GetType().FullName.EndsWith("ListBox")))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            if (parent != null)
            {
                ListBox listBox = parent as ListBox;
                // ItemsSource and the copy are dynamic, so Add and Name are resolved at run time;
                // a collection without Add or an item without Name fails only when this line runs.
                dynamic items = listBox.ItemsSource;
                dynamic newItem = item.Clone();
                // The copy gets a name computed by IncreaseCountOnName from the existing items and
                // the original name before it is added to the collection.
                newItem.Name = IncreaseCountOnName(items, newItem.Name);
                items.Add(newItem);
                // Selecting the copy makes it the list box's current item right after it is added.
                listBox.SelectedItem = newItem;
            }
        }
    }
}
