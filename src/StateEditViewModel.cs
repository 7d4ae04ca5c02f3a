/*
 * Backs a dialog that edits a copy of one State. The constructor clones the given state and
 * subscribes to the copy's changes. It also sets slider ranges, labels and visibility flags from
 * FeatureManager configuration, according to the parameter names it is given. Edits to the copy
 * run through StateValueChanged, which keeps HRText and the ECG's AV block ratio in step with HR,
 * and RhythmChanged resets the slider for a new rhythm. Commit copies the edited values back onto
 * the original by reflection and closes, Cancel closes without copying, and UnSet clears the
 * listed properties on the original and closes; all three act only while the screen is active.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    public class StateEditViewModel : Caliburn.Micro.Screen 
    {
        #region -------- Local Variables --------

        /// <summary>
        /// Property names passed to the constructor; the first recognised one picks the setup
        /// branch, and UnSet resets each of them on the original state.
        /// </summary>
        private List<string> _params;
        /// <summary>
        /// The state handed in; it is changed only by Commit, UnSet, or the tongue fallback
        /// conversion in the constructor.
        /// </summary>
        private State _origState;
        /// <summary>
        /// The working clone that the view edits, backing CurrentState.
        /// </summary>
        private State _state;
        private List<string> _availableVocalSounds;
        private List<Extrasystole> _availableExtrasystoles;
        private int _sliderMin;
        private int _sliderMax;
        private int _sliderLargeMove;
        /// <summary>
        /// The allowed slider stops for stepped and ratio rates; null for the other rate types.
        /// </summary>
        private List<double> _sliderValues;
        private string _hrText;
        /// <summary>
        /// Either HR or Amplitude, set by RhythmChanged.
        /// </summary>
        private string _hrLabel;
        private bool _showWeakPulseStrength;
        private bool _showStrongPulseStrength;
        private List<double> _centralPulseValues;
        private List<double> _peripheralPulseValues;
        private bool _showBlockage;
        private bool _showPartialBlockage;
        private bool _showAirwayOpen;
        private bool _showAirwayClosed;
        private bool _showTongueFallback;
        private bool _showCyanosis;
        private bool _showNormalTongueEdema;
        private bool _showMediumTongueEdema;
        private bool _showMaxTongueEdema;
        #endregion

        #region -------- Public Bindable Properties --------
        
        public State CurrentState 
        {
            get { return _state; }
            // Each non-null state assigned here gets StateValueChanged attached to its
            // PropertyChanged, so edits to it flow into HRText and the AV block ratio.
            set
            {
                _state = value;
                this.NotifyOfPropertyChange(() => CurrentState);
                if (_state != null)
                    _state.PropertyChanged += new PropertyChangedEventHandler(StateValueChanged);
            }
        }

        public List<string> AvailableVocalSounds
        {
            get { return _availableVocalSounds; }
            set { _availableVocalSounds = value; this.NotifyOfPropertyChange(() => AvailableVocalSounds); }
        }

        public List<Extrasystole> AvailableExtrasystoles
        {
            get { return _availableExtrasystoles; }
            set 
            { 
                _availableExtrasystoles = value;
                this.NotifyOfPropertyChange(() => AvailableExtrasystoles); 
                this.NotifyOfPropertyChange(()=>ExtrasystolesEnabled);
            }
        }

        /// <summary>
        /// Derived from AvailableExtrasystoles, whose setter raises this property's change notice;
        /// true only for a non-null, non-empty list.
        /// </summary>
        public bool ExtrasystolesEnabled
        {
            get { return AvailableExtrasystoles != null  && AvailableExtrasystoles.Count > 0; }
        }

        public int SliderMin
        {
            get { return _sliderMin; }
            set { _sliderMin = value; this.NotifyOfPropertyChange(() => SliderMin); }
        }
        public int SliderMax
        {
            get { return _sliderMax; }
            set { _sliderMax = value; this.NotifyOfPropertyChange(() => SliderMax);  }
        }
        public int SliderLargeMove
        {
            get { return _sliderLargeMove; }
            set { _sliderLargeMove = value; this.NotifyOfPropertyChange(() => SliderLargeMove); }
        }
        public List<double> SliderValues
        {
            get { return _sliderValues; }
            set { _sliderValues = value; this.NotifyOfPropertyChange(() => SliderValues); }
        }
        public string HRText
        {
            get { return _hrText; }
            set { _hrText = value; this.NotifyOfPropertyChange(() => HRText); }
        }
        public string HRLabel
        {
            get { return _hrLabel; }
            set { _hrLabel = value; this.NotifyOfPropertyChange(() => HRLabel); }
        }
        public bool ShowWeakPulseStrength
        {
            get { return _showWeakPulseStrength; }
            set { _showWeakPulseStrength = value; this.NotifyOfPropertyChange(() => ShowWeakPulseStrength); }
        }

        public bool ShowStrongPulseStrength
        {
            get { return _showStrongPulseStrength; }
            set { _showStrongPulseStrength = value; this.NotifyOfPropertyChange(() => ShowStrongPulseStrength); }
        }

        public List<double> CentralPulseValues
        {
            get { return _centralPulseValues; }
            set { _centralPulseValues = value; this.NotifyOfPropertyChange(() => CentralPulseValues); }
        }
        public List<double> PeripheralPulseValues
        {
            get { return _peripheralPulseValues; }
            set { _peripheralPulseValues = value; this.NotifyOfPropertyChange(() => PeripheralPulseValues); }
        }

        public bool ShowBlockage
        {
            get { return _showBlockage; }
            set
            {
                _showBlockage = value;
                this.NotifyOfPropertyChange(() => ShowBlockage);
            }
        }

        public bool ShowPartialBlockage
        {
            get { return _showPartialBlockage; }
            set
            {
                _showPartialBlockage = value;
                this.NotifyOfPropertyChange(() => ShowPartialBlockage);
            }
        }

        public bool ShowAirwayOpen
        {
            get { return _showAirwayOpen; }
            set
            {
                _showAirwayOpen = value;
                this.NotifyOfPropertyChange(() => ShowAirwayOpen);
            }
        }

        public bool ShowAirwayClosed
        {
            get { return _showAirwayClosed; }
            set
            {
                _showAirwayClosed = value;
                this.NotifyOfPropertyChange(() => ShowAirwayClosed);
            }
        }

        public bool ShowTongueFallback
        {
            get { return _showTongueFallback; }
            set
            {
                _showTongueFallback = value;
                this.NotifyOfPropertyChange(() => ShowTongueFallback);
            }
        }

        public bool ShowCyanosis
        {
            get { return _showCyanosis; }
            set
            {
                _showCyanosis = value;
                this.NotifyOfPropertyChange(() => ShowCyanosis);
            }
        }

        public bool ShowNormalTongueEdema
        {
            get { return _showNormalTongueEdema; }
            set
            {
                _showNormalTongueEdema = value;
                this.NotifyOfPropertyChange(() => ShowNormalTongueEdema);
            }
        }

        public bool ShowMediumTongueEdema
        {
            get { return _showMediumTongueEdema; }
            set
            {
                _showMediumTongueEdema = value;
                this.NotifyOfPropertyChange(() => ShowMediumTongueEdema);
            }
        }

        public bool ShowMaxTongueEdema
        {
            get { return _showMaxTongueEdema; }
            set
            {
                _showMaxTongueEdema = value;
                this.NotifyOfPropertyChange(() => ShowMaxTongueEdema);
            }
        }

        /// <summary>
        /// These lists are read from FeatureManager on every get and never raise a change notice.
        /// </summary>
        public List<string> BowelSounds { get { return FeatureManager.Instance.BowelSounds; } }
        public List<string> HeartSounds { get { return FeatureManager.Instance.HeartSounds; } }
        public List<string> LungSounds { get { return FeatureManager.Instance.LungSounds; } }
        public List<string> VocalSounds { get { return FeatureManager.Instance.VocalSounds; } }
        #endregion

        #region -------- ctors --------
        public StateEditViewModel(State theState, List<string> parameters)
        {
            // The conversion runs on the original before cloning, so both the original and the
            // working copy carry it.
            if(parameters.Contains("AirwayObstruction"))
                theState.convertTongueFallbackStateToShowing();

            _params = parameters;
            _origState = theState;
            // Edits go to the clone, and the original stays as it is until Commit or UnSet.
            CurrentState = _origState.Clone();
            // Assigning HR on the clone runs StateValueChanged with HR, which fills HRText and,
            // for a ratio rhythm, the ECG's AV block ratio.
            CurrentState.HR = 0; // need this or the 'changed' event does not get fired!
            CurrentState.HR = _origState.HR;

            // Setting up to show the ECG slider?
            // If so, there may be an ECG left over from the previous state so we'll update the state UI for the rhythm.
            // otherwise, we'll assume 'Sinus' as the default ECG (it is the default shown in the data editor)
            if (parameters.Contains("TheECG"))
            {
                // With no ECG carried over, a default Sinus ECG is created and HR starts at the
                // Sinus minimum rate, so RhythmChanged below has a rhythm to look up.
                if (CurrentState.TheECG == null)
                {
                    CurrentState.TheECG = new ECG() { ACArtifacts = false, AVBlockRatio = 0, Extrasystole = 0, ExtrasystoleFrequency = 0, MuscularArtifacts = false, Rhythm = "Sinus", VFAmplitude = 0, PEA=false };
                    CurrentState.HR = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMin;
                }
                RhythmChanged();
            }
            else if(parameters.Contains("HR")) // setting up to show the HR slider
            {
                if (CurrentState.TheECG == null) // or a raw slider where there is no ECG
                {
                    // With no ECG, the HR slider spans the Sinus rate range from configuration.
                    SliderMin = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMin;
                    SliderMax = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMax;
                    StateValueChanged(null,null); 
                }
                else // on a heart beat slider - get config for current ECG
                {
                    RhythmChanged();
                }

            }
            else if(parameters.Contains("SpO2"))
            {
                // Reached only when neither TheECG nor HR is in the list, because the branches
                // form an else-if chain; the cyanosis flag comes straight from configuration.
                ShowCyanosis = FeatureManager.Instance.GetCyanosisOnSpO2Config();
            }
            else if (parameters.Contains("AirwayObstruction"))
            {
                // Each airway flag is read from the airway obstruction configuration. This branch
                // is skipped when TheECG, HR or SpO2 is also listed, even though the tongue
                // fallback conversion above still ran.
                ShowTongueFallback = FeatureManager.Instance.GetAirwayObstructionConfig().TongueFallback;
                ShowAirwayClosed = FeatureManager.Instance.GetAirwayObstructionConfig().AirwayClosed;
                ShowAirwayOpen = FeatureManager.Instance.GetAirwayObstructionConfig().AirwayOpen;
                ShowBlockage = FeatureManager.Instance.GetAirwayObstructionConfig().Blockage;
                ShowPartialBlockage = FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage;

            }
            else if (parameters.Contains("TongueEdema"))
            {
                // Each edema option is shown only if the configured list of tongue edema values
                // contains it.
                ShowNormalTongueEdema   = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Normal);
                ShowMediumTongueEdema   = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Medium);
                ShowMaxTongueEdema      = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Max);
            }
            // Pulse settings are set up whatever parameters were passed. The strong option shows
            // when either the central or the peripheral list contains 3, and the weak option when
            // either contains 1; a null list counts as not containing the value.
            this.ShowStrongPulseStrength = (FeatureManager.Instance.GetPulseConfig().CentralValues != null && FeatureManager.Instance.GetPulseConfig().CentralValues.Contains(3)) || 
                                           (FeatureManager.Instance.GetPulseConfig().PeripheralValues != null && FeatureManager.Instance.GetPulseConfig().PeripheralValues.Contains(3));
            this.ShowWeakPulseStrength = (FeatureManager.Instance.GetPulseConfig().CentralValues != null && FeatureManager.Instance.GetPulseConfig().CentralValues.Contains(1)) || 
                                           (FeatureManager.Instance.GetPulseConfig().PeripheralValues != null && FeatureManager.Instance.GetPulseConfig().PeripheralValues.Contains(1));
            // These may be null when the configuration has no list.
            this.CentralPulseValues = FeatureManager.Instance.GetPulseConfig().CentralValues;
            this.PeripheralPulseValues = FeatureManager.Instance.GetPulseConfig().PeripheralValues;
        }
        #endregion

        #region -------- ctors --------
        /// <summary>
        /// Runs the main constructor first, so the vocal sound list is set after all slider and
        /// flag setup.
        /// </summary>
        public StateEditViewModel(State theState, List<string> availableVocalSounds, List<string> parameters)
            : this(theState, parameters)
        {
            AvailableVocalSounds = availableVocalSounds;
        }
        #endregion

        #region -------- Public methods -------- 
        
        /// <summary>
        /// Requires CurrentState.TheECG to be non-null, since its rhythm selects the ECGConfig. The
        /// slider range, stops, large step and label follow that config's RateType, and then HR is
        /// reprocessed so HRText and the AV block ratio match the new rhythm.
        /// </summary>
        public void RhythmChanged()
        {
            ECGConfig currentConfig = FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm);

            AvailableExtrasystoles = currentConfig.Extrasystoles;
            // A rhythm with no extrasystoles forces the selection back to 0, and Asystole clears
            // PEA, so the ECG does not keep a value the new rhythm cannot use.
            if(AvailableExtrasystoles == null || AvailableExtrasystoles.Count == 0)
                CurrentState.TheECG.Extrasystole = 0;
            if (CurrentState.TheECG.Rhythm == "Asystole")
                CurrentState.TheECG.PEA = false;

            // The label is reset to HR first and changed only in the amplitude case; a RateType
            // that matches no branch keeps the previous slider settings.
            this.HRLabel = "HR";
            if (currentConfig.RateType == HeartRateTypes.RATE_VARIABLE)
            {
                SliderMax = currentConfig.RateMax;
                SliderMin = currentConfig.RateMin;
                SliderValues = null;
                SliderLargeMove = 10;
            }
            else if (currentConfig.RateType == HeartRateTypes.RATE_FIXED)
            {
                // Minimum and maximum are both the fixed rate, so the slider offers a single
                // value.
                SliderMax = currentConfig.FixedRate;
                SliderMin = currentConfig.FixedRate;
                SliderValues = null;
                SliderLargeMove = 10;
            }
            else if (currentConfig.RateType == HeartRateTypes.RATE_AMPLITUDE)
            {
                SliderMax = currentConfig.AmplitudeMax;
                SliderMin = currentConfig.AmplitudeMin;
                SliderValues = null;
                SliderLargeMove = 10;
                HRLabel = "Amplitude";
            }
            else if (currentConfig.RateType == HeartRateTypes.RATE_STEPS)
            {
                // The first and last entries are taken as the ends, so Rates is expected in
                // ascending order; an empty list throws here.
                SliderMax = (int)currentConfig.Rates[currentConfig.Rates.Count-1];
                SliderMin = (int)currentConfig.Rates[0];
                SliderValues = currentConfig.Rates;
                int max = 0;
                // The large move is half the widest gap between neighbouring rates, plus one,
                // using integer division. For example, rates 30, 40, 60, 100 have gaps 10, 20 and
                // 40, so the move is 40 / 2 + 1 = 21. A single rate leaves the loop unrun and
                // gives 1.
                for (int i = currentConfig.Rates.Count - 1; i > 0; i--) max = (int)Math.Max(max, currentConfig.Rates[i] - currentConfig.Rates[i - 1]);
                SliderLargeMove = max / 2 + 1;
            }
            else if (currentConfig.RateType == HeartRateTypes.RATE_RATIOS)
            {
                // Uses the same scheme as steps, but the stops are the Rate of each AV block
                // ratio, read in list order.
                SliderMin = currentConfig.Ratios[0].Rate;
                SliderMax = currentConfig.Ratios[currentConfig.Ratios.Count - 1].Rate;
                SliderValues = currentConfig.Ratios.Select(r => (double)r.Rate).ToList();
                int max = 0;
                for (int i = currentConfig.Ratios.Count - 1; i > 0; i--) max = Math.Max(max, currentConfig.Ratios[i].Rate - currentConfig.Ratios[i - 1].Rate);
                SliderLargeMove = max / 2 + 1;
            }

            // Passing HR explicitly makes StateValueChanged refresh HRText and AVBlockRatio even
            // though HR itself did not change.
            StateValueChanged(null, new PropertyChangedEventArgs("HR"));

        }
        /// <summary>
        /// Handles every PropertyChanged raised by the working copy and is also called directly.
        /// Only HR and etCO2 changes do anything, and a null args is ignored.
        /// </summary>
        public void StateValueChanged(object sender, PropertyChangedEventArgs args)
        {
            if(args != null && args.PropertyName == "HR")
            {
                // Without an ECG, the Sinus config decides how HR is shown.
                ECGConfig currentConfig = CurrentState.TheECG == null ? 
                                                FeatureManager.Instance.GetConfigForRhythm("Sinus") : 
                                                FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm);

                if (currentConfig.RateType == HeartRateTypes.RATE_RATIOS)
                {
                    // An HR that matches no configured ratio rate gets the default ratio: an
                    // empty text and a ratio of 0. HRText shows the rate with the ratio text on a
                    // second line.
                    AVBlockRatio  ratio = currentConfig.Ratios.Where(r => r.Rate == CurrentState.HR ).FirstOrDefault();
                    // For example, HR 40 with a matching ratio whose text is T shows 40 on one
                    // line and (T) on the next, and the ECG's AVBlockRatio becomes that ratio's
                    // Ratio cast to int.
                    HRText = CurrentState.HR + "\n(" + ratio.Text + ")";
                    if(CurrentState != null && CurrentState.TheECG != null)
                        CurrentState.TheECG.AVBlockRatio = (int)ratio.Ratio;
                }
                else
                {
                    // Outside ratio rhythms, the AV block ratio is cleared to null and HRText is
                    // the plain rate.
                    if(CurrentState != null && CurrentState.TheECG != null)
                        CurrentState.TheECG.AVBlockRatio = null;
                    HRText = CurrentState.HR.ToString();
                }
            }
            else if(args != null && args.PropertyName == "etCO2")
            {
                CurrentState.etCO2 = (int)CurrentState.etCO2;
            }

        }
        /// <summary>
        /// Acts only while the screen is active. BeforeCommit runs on the working copy first, so
        /// whatever it adjusts is included in the copy onto the original. Afterwards the original's
        /// reference-typed properties point at the same objects as the working copy's.
        /// </summary>
        public void Commit()
        {
            if (IsActive)
            {
                CurrentState.BeforeCommit();
                CopyProperties(CurrentState, _origState);
                TryCloseAsync();
            }

        }
        /// <summary>
        /// Closes without copying, so the working copy's edits are dropped; Escape in StateEditView
        /// also ends up here.
        /// </summary>
        public void Cancel()
        {
            if (IsActive)
            {
                TryCloseAsync();
            }
        }
        /// <summary>
        /// Clears each listed property on the original, not on the working copy. Nullable and
        /// reference types, including string, become null, bool becomes false, and any other value
        /// type is set to a boxed int 0; names that match no property are skipped.
        /// </summary>
        public void UnSet()
        {
            if (IsActive)
            {
                // set property to null
                if (_params.Count > 0)
                {
                    foreach (string param in _params)
                    {
                        var prop = _origState.GetType().GetProperty(param);
                        if(prop != null)
                        {
                            if ((prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                                    || prop.PropertyType.IsClass)
                            {
                                prop.SetValue(_origState, null,null);
                            }
                            else if(prop.PropertyType == typeof(bool))
                            {
                                prop.SetValue(_origState, false,null);
                            }
                            else
                            {
                                // have to set to something for enums
                                prop.SetValue(_origState, 0, null);

                            }
                        }
                    }
                }
                TryCloseAsync();
            }

        }

        // copy all properties from Src to Dest
        // This is designed for creating a new Dest from a clone of an old Dest and then copying all the properties of interest
        // from the UI to the new Dest so all of the other stuff is not lost.
        public static void CopyProperties<T,Q>(T Src, Q Dest) where T : new() where Q : new()
        {
            // Properties are matched by name on the runtime types, and ones missing or read-only
            // on Dest are skipped. An enum on Dest gets the source value unboxed to Int32, and
            // identical types are assigned directly, so reference values are shared rather than
            // copied. A different non-value Dest type gets a fresh instance filled by recursion.
            // Anything else, including a null source with differing types, leaves Dest as it was.
            foreach (PropertyInfo srcProp in Src.GetType().GetProperties())
            {
                // get the matching property by name
                PropertyInfo destProp = Dest.GetType().GetProperty(srcProp.Name);
                object srcValue = null;
                if (destProp != null)
                {
                    // The source value must unbox to Int32, so it has to be an int or an
                    // int-backed enum, and it is read even when Dest cannot be written.
                    if (destProp.PropertyType.BaseType == typeof(System.Enum))
                    {

                        // Enums
                        // cant copy an int to an enum so handle it here
                        Int32 i = (Int32)srcProp.GetValue(Src, null);
                        if (destProp.CanWrite)
                        {
                            destProp.SetValue(Dest, i, null);
                        }

                    }
                    else if (destProp.PropertyType == srcProp.PropertyType)
                    {
                        // Same property type
                        srcValue = srcProp.GetValue(Src, null);
                        if (destProp.CanWrite)
                        {
                            destProp.SetValue(Dest, srcValue, null);
                        }

                    }
                    else if (destProp.PropertyType != srcProp.PropertyType && !destProp.PropertyType.IsValueType
                        && !destProp.PropertyType.IsPrimitive && (srcProp.GetValue(Src, null) != null))
                    {
                        // Different property type
                        object destValue = Activator.CreateInstance(destProp.PropertyType);
                        srcValue = srcProp.GetValue(Src, null);
                        // The recursive call runs with T and Q as object; Activator.CreateInstance
                        // above throws if the Dest type has no parameterless constructor.
                        CopyProperties(srcValue, destValue);
                        if (destProp.CanWrite)
                        {
                            destProp.SetValue(Dest, destValue, null);
                        }
                    }

                }
            }
        }
        #endregion
    }
}
