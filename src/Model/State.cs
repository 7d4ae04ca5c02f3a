/*
 * Holds the settings of one simulator scenario as a bindable object: most properties wrap a
 * private field, and each such setter returns when the value is unchanged, otherwise stores it and
 * calls the inherited RaisePropertyChanged with the property's name. Some setters also update
 * related properties: they keep blood pressures ordered, move linked temperatures together, switch
 * lung sounds between preset, linked and per-zone modes, and tie airway obstruction to tongue
 * fallback and blink rate to eye seizure. Many getters only read the FeatureManager.Instance
 * singleton. Three internal methods rewrite stored values. Two convert them into the forms these
 * properties expect, and BeforeCommit clears unused ones.
 */
using System.Xml.Serialization;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Object for holding a particular scenario
    /// </summary>
    public class State : Notifier
    {
        /// <summary>
        /// _name starts as an empty string rather than null, so Name reads as empty until something
        /// assigns it. Most of the other fields start as null.
        /// </summary>
        private string _name = string.Empty;
        private ECG _ecg;
        /// <summary>
        /// Nullable fields let a scenario hold null instead of a number or flag. The setters
        /// compare with lifted equality, where two nulls are equal and null never equals a value,
        /// so replacing a number with null does raise a change event.
        /// </summary>
        private bool? _pacingResponse;
        private int? _pacingThreshold;
        private int? _hr;
        private int? _spo2;
        private double? _etCO2;
        private string _etCO2Wave;
        private bool? _cyanosis;
        private int? _cyanosisThreshold;
        private int? _respirationRate;
        private int? _bpSystolic;
        private int? _bpDiastolic;
        private int? _temperature;
        private int? _tperi;
        private string _leftLungSound;
        private int? _leftLungSoundVolume;
        private string _rightLungSound;
        private int? _rightLungSoundVolume;
        private string _leftLungSoundPosterior;
        private int? _leftLungSoundVolumePosterior;
        private string _rightLungSoundPosterior;
        private int? _rightLungSoundVolumePosterior;
        private string _linkedLungSound;
        private int? _linkedLungSoundVolume;
        private string _LungSoundLeftAnteriorLower;
        private string _LungSoundLeftAnteriorUpper;
        private string _LungSoundRightAnteriorLower;
        private string _LungSoundRightAnteriorUpper;
        private string _LungSoundLeftPosteriorLower;
        private string _LungSoundLeftPosteriorUpper;
        private string _LungSoundRightPosteriorLower;
        private string _LungSoundRightPosteriorUpper;
        private int? _LungSoundVolumeLeftAnteriorLower;
        private int? _LungSoundVolumeLeftAnteriorUpper;
        private int? _LungSoundVolumeRightAnteriorLower;
        private int? _LungSoundVolumeRightAnteriorUpper;
        private int? _LungSoundVolumeLeftPosteriorLower;
        private int? _LungSoundVolumeLeftPosteriorUpper;
        private int? _LungSoundVolumeRightPosteriorLower;
        private int? _LungSoundVolumeRightPosteriorUpper;
        private string _LungSoundLeftPreset;
        private string _LungSoundRightPreset;
        /// <summary>
        /// _soundsLinked is a plain bool starting false, so SoundsLinked is never null, unlike the
        /// preset strings that decide UsingPresets.
        /// </summary>
        private bool _soundsLinked = false;
        private string _bowelSound;
        private int? _bowelSoundVolume;

        private string _BowelSoundUpperLeft;
        private string _BowelSoundUpperRight;
        private string _BowelSoundLowerLeft;
        private string _BowelSoundLowerRight;

        private int? _BowelSoundUpperLeftVolume;
        private int? _BowelSoundUpperRightVolume;
        private int? _BowelSoundLowerLeftVolume;
        private int? _BowelSoundLowerRightVolume;

        private string _heartSound;
        private int? _heartSoundVolume;
        private int? _airwayObstruction;
        private bool? _tongueFallback;
        private int? _pulmonaryResistance;
        private bool? _overridePulse;
        private int? _pulseCentral;
        private int? _pulsePeripheral;
        private int? _pulseUmbilical;
        private bool? _korotkoffGap;
        private int? _korotkoffVolume;
        private bool? _allNormal;
        private int? _transitionTime;
        private bool? _shockActivation;
        private bool? _exhaleCO2;
        private int? _chestRise;
        private int? _BreathingPattern;
        private bool? _silencepulses;
        private int? _muscleTone;
        private string _vocalSound;
        private int? _vocalSoundVolume;
        private bool? _vocalSoundRepeat;
        private bool? _startState = null;
        private int? _tongueEdema;
        private int? _stomachDistension;
        private bool? _seizureOn;
        private bool? _EyeSeizure;
        private bool? _HeadSeizure;
        private int? _LimpHead;
        private int? _seizureStrength;
        private int? _seizureType;
        private bool? _compressorOn;
        private int? _compressorSetting;
        private bool? _pneumothoraxLeft;
        private bool? _pneumothoraxRight;
        private int? _EyesLightSensitivity;
        private int? _EyesBlinkRate;
        private int? _EyesEyelidStatus;
        private int? _EyesPupilSizeLeft;
        private int? _EyesPupilSizeRight;
        private int? _CapillaryRefillTimeEnabled;
        private int? _CapillaryRefillTimeSternum_Seconds;
        private int? _CapillaryRefillTimeLeftHand_Seconds;
        private int? _Fontanelle;
        private int? _EnlargedLiver;
        private int? _LungCompliance;
        private int? _OpeningBreathsCount;
        private int? _Laryngospasm;
        private bool? _PharyngealObstruction;
        #region scenario properties
        /// <summary>
        /// Name of the scenario
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Returning on an equal value means that assigning the same name raises no
                // PropertyChanged. The setters that keep this guard only announce a change when
                // the stored value really changed.
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        #endregion

        #region electrocardiogram
        /// <summary>
        /// Electrocardiogram rhythm.
        /// </summary>
        public ECG TheECG
        {
            get
            {
                return _ecg;
            }
            set
            {
                // Whether an equal-looking rhythm counts as unchanged depends on how the ECG type
                // defines ==.
                if (_ecg == value)
                    return;
                _ecg = value;
                RaisePropertyChanged("TheECG");
            }
        }

        /// <summary>
        /// Flag for pacing response.
        /// </summary>
        public bool? PacingResponse
        {
            get
            {
                return _pacingResponse;
            }
            set
            {
                // Comparing two bool? values: null against null returns early, while null against
                // false counts as a change and raises the event.
                if (_pacingResponse == value)
                    return;
                _pacingResponse = value;
                RaisePropertyChanged("PacingResponse");
            }
        }

        /// <summary>
        /// Threshold for starting a pacing response.
        /// </summary>
        public int? PacingThreshold
        {
            get
            {
                return _pacingThreshold;
            }
            set
            {
                // PacingThreshold is stored as given. No range is applied here, unlike the clamp
                // in Temperature.
                if (_pacingThreshold == value)
                    return;
                _pacingThreshold = value;
                RaisePropertyChanged("PacingThreshold");
            }
        }
        #endregion

        #region peripheral
        /// <summary>
        /// Heartrate.
        /// </summary>
        public int? HR
        {
            get
            {
                return _hr;
            }
            set
            {
                if (_hr == value)
                    return;
                _hr = value;
                RaisePropertyChanged("HR");
            }
        }

        /// <summary>
        /// Peripheral oxygen saturation level.
        /// </summary>
        public int? SpO2
        {
            get
            {
                return _spo2;
            }
            set
            {
                if (_spo2 == value)
                    return;
                _spo2 = value;
                RaisePropertyChanged("SpO2");
            }
        }

        /// <summary>
        /// End tidal CO2 level.
        /// </summary>
        public double? etCO2
        {
            get
            {
                return _etCO2;
            }
            set
            {
                // etCO2 is a double?, so the early return needs an exact match. A value that
                // differs only slightly still raises a change.
                if (_etCO2 == value)
                    return;
                _etCO2 = value;
                RaisePropertyChanged("etCO2");
            }
        }

        /// <summary>
        /// End tidal CO2 waveform.
        /// </summary>
        public string etCO2Waveform
        {
            get
            {
                return _etCO2Wave;
            }
            set
            {
                // String == compares content, so assigning an equal string from another instance
                // raises nothing.
                if (_etCO2Wave == value)
                    return;
                _etCO2Wave = value;
                RaisePropertyChanged("etCO2Waveform");
            }
        }

        /// <summary>
        /// Flag for sustained cyanosis.
        /// </summary>
        public bool? Cyanosis
        {
            get
            {
                return _cyanosis;
            }
            set
            {
                if (_cyanosis == value)
                    return;
                _cyanosis = value;
                RaisePropertyChanged("Cyanosis");
            }
        }

        /// <summary>
        /// Threshold for sustained cyanosis.
        /// </summary>
        public int? CyanosisThreshold
        {
            get
            {
                return _cyanosisThreshold;
            }
            set
            {
                if (_cyanosisThreshold == value)
                    return;
                _cyanosisThreshold = value;
                RaisePropertyChanged("CyanosisThreshold");
            }
        }

        /// <summary>
        /// Respiration Rate.
        /// </summary>
        public int? RespirationRate
        {
            get
            {
                return _respirationRate;
            }
            set
            {
                if (_respirationRate == value)
                    return;
                _respirationRate = value;
                RaisePropertyChanged("RespirationRate");
            }
        }

        /// <summary>
        /// Systolic blood pressure.
        /// </summary>
        public int? BPSystolic
        {
            get
            {
                return _bpSystolic;
            }
            set
            {
                if (_bpSystolic == value)
                    return;

                // A missing diastolic is filled with 0 before the comparison below. After any
                // change to systolic, including setting it to null, diastolic is therefore not
                // left null.
                if (_bpDiastolic == null)
                {
                    _bpDiastolic = 0;

                
                    RaisePropertyChanged("BPDiastolic");
                }

                

                // Systolic may not drop below diastolic: with diastolic 80, setting systolic 70
                // also lowers diastolic to 70. A null value makes the lifted < false, so diastolic
                // then stays as it is.
                if (value < _bpDiastolic)
                {
                    _bpDiastolic = value;

                    RaisePropertyChanged("BPDiastolic");
                }

                // Systolic is stored and announced only after the diastolic events above, so
                // handlers of those events still read the old systolic value.
                _bpSystolic = value;
                RaisePropertyChanged("BPSystolic");
                // CalculatedMAP has no field of its own, so each pressure setter must raise its
                // name or bound MAP displays stay stale.
                RaisePropertyChanged("CalculatedMAP");
            }
        }


        /// <summary>
        /// Diastolic blood pressure.
        /// </summary>
        public int? BPDiastolic
        {
            get
            {
                return _bpDiastolic;
            }
            set
            {
                if (_bpDiastolic == value)
                    return;

                // When systolic is null, this assigns null to it again and raises BPSystolic.
                // Systolic is therefore not filled in the way BPSystolic fills a missing
                // diastolic.
                if (_bpSystolic == null)
                {
                    _bpSystolic = null;

                    RaisePropertyChanged("BPSystolic");
                }

              

                // Diastolic may not exceed systolic: with systolic 120, setting diastolic 130
                // raises systolic to 130, and an equal value reassigns systolic to the same
                // number. With either side null the lifted >= is false and nothing is pushed.
                if (value >= _bpSystolic)
                {
                    _bpSystolic = value;

                    RaisePropertyChanged("BPSystolic");
                }

                _bpDiastolic = value;
                RaisePropertyChanged("BPDiastolic");
                RaisePropertyChanged("CalculatedMAP");
            }
        }

        /// <summary>
        /// BPSysMax and BPDiaMax read their limits from FeatureManager on every get and are never
        /// announced here. A bound view sees a new limit only when it reads the property again.
        /// </summary>
        public int BPSysMax
        {
            get
            {
                return FeatureManager.Instance.BPSysMax;
            }
        }

        public int BPDiaMax
        {
            get
            {
                return FeatureManager.Instance.BPDiaMax;
            }
        }

        public int? CalculatedMAP
        {
            get
            {
                // The mean pressure is null whenever either pressure is null.
                if (_bpSystolic == null || _bpDiastolic == null)
                    return null;
                // Diastolic plus a third of the difference, using integer division that truncates:
                // 120 over 80 gives (40 / 3) + 80 = 13 + 80 = 93.
                return ((_bpSystolic - _bpDiastolic) / 3) + _bpDiastolic;
            }
            set
            {
                //hack so MAP can be mapped.. it won't let us map a read only so we'll have a blank setter
            }
        }

        /// <summary>
        /// Body temperature.
        /// </summary>
        public int? Temperature
        {
            get
            {
                return _temperature;
            }
            set
            {
                // Values are clamped to 200..450 before the equality check, so assigning 500 when
                // 450 is stored returns quietly. A null value passes both lifted comparisons
                // unchanged.
                if (value < 200)
                    value = 200;

                if (value > 450)
                    value = 450;

                if (_temperature == value)
                    return;

                // Linking only runs when the simulator offers peripheral temperature and the new
                // value is not null, so clearing Temperature leaves TPeri untouched.
                if (FeatureManager.Instance.IsTempPeriAvailable && value.HasValue)
                {
                    // _changingLinked marks a linked update in progress, so the TPeri setter
                    // called below does not move Temperature back. It must be reset afterwards,
                    // otherwise both setters skip linking from then on.
                    if (TempLinked == true && _changingLinked == false)
                    {
                        _changingLinked = true;
                        // TPeri moves by the same difference, computed from _temperature before it
                        // is overwritten further down, which is why this block runs first. For
                        // example, core 370 to 380 with TPeri 359 sets TPeri to 369. If
                        // _temperature is null the difference is null and TPeri becomes null. With
                        // no peripheral value yet, TPeri takes the old core value instead.
                        if (TPeri.HasValue)
                            TPeri = TPeri + (value - _temperature);
                        else
                            TPeri = _temperature;
                        _changingLinked = false;
                    }
                   
                }


                _temperature = value;

                // Without peripheral support, TPeri and TempLinked are reset on every temperature
                // change that gets past the guard. A TempLinked of null still reads back as false.
                if (!FeatureManager.Instance.IsTempPeriAvailable)
                {
                    TPeri = null;
                    TempLinked = null;
                }

                RaisePropertyChanged("Temperature");
                // TempLinkPossible has no field, so it is announced whenever either temperature
                // changes to let bindings read the feature flag again.
                RaisePropertyChanged("TempLinkPossible");
                // ThisState returns this object, so raising it makes bindings that take the whole
                // State as their source evaluate again.
                RaisePropertyChanged("ThisState");
            }
        }

        /// <summary>
        /// Peripheral temperature.
        /// </summary>
        public int? TPeri
        {
            get
            {
                return _tperi;
            }
            set
            {
                // TPeri uses the same 200..450 clamp as Temperature, applied before the equality
                // check.
                if (value < 200)
                    value = 200;

                if (value > 450)
                    value = 450;

                if (_tperi == value)
                    return;

                // Linking needs a non-null new value and TempLinked on. Unlike Temperature, no
                // FeatureManager check is made here.
                if (value.HasValue)
                {
                    if (TempLinked == true && _changingLinked == false)
                    {
                        _changingLinked = true;
                        // Core moves by the same difference, taken against the old _tperi: TPeri
                        // 359 to 349 with core 370 sets core to 360. The Temperature setter sees
                        // _changingLinked set and does not push the change back to TPeri.
                        if (Temperature.HasValue)
                            Temperature = Temperature + (value - _tperi);
                        else
                            Temperature = _tperi;
                        _changingLinked = false;
                    }
                }

               

                _tperi = value;
                RaisePropertyChanged("TPeri");
                RaisePropertyChanged("TempLinkPossible");
                RaisePropertyChanged("ThisState");
            }
        }

        /// <summary>
        /// ThisState has no field and returns the object itself. It is announced by the temperature
        /// setters.
        /// </summary>
        public State ThisState
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// _changingLinked guards the Temperature and TPeri pair against bouncing updates. It is
        /// true only while one of them, or TempLinked, is assigning the other.
        /// </summary>
        private bool? _changingLinked = false;

        /// <summary>
        /// TempLinkPossible and IsTempPeriAvailable return the same FeatureManager flag under two
        /// names.
        /// </summary>
        public bool? TempLinkPossible
        {
            get
            {
                return FeatureManager.Instance.IsTempPeriAvailable;
            }
        }

        public bool? IsTempPeriAvailable
        {
            get
            {
                return FeatureManager.Instance.IsTempPeriAvailable;
            }
        }

        /// <summary>
        /// TempMin and TempMax multiply FeatureManager's limits by ten, while the Text variants
        /// return them unscaled. A minimum of 30 gives 300 here and 30 from TempMinText.
        /// </summary>
        public double TempMin
        {
            get
            {
                return 10 * FeatureManager.Instance.TempMin;
            }
        }

        public int TempMinText
        {
            get { return FeatureManager.Instance.TempMin; }
        }

        public double TempMax
        {
            get
            {
                return 10 * FeatureManager.Instance.TempMax;
            }
        }

        public int TempMaxText
        {
            get { return FeatureManager.Instance.TempMax; }
        }

        /// <summary>
        /// _tempLinked starts false. TempLinked's getter reports only true as true, so a null
        /// stored here reads as false.
        /// </summary>
        private bool? _tempLinked = false;

        public bool? TempLinked
        {
            get
            {
                return _tempLinked == true;
            }
            set
            {
                // The early return compares the raw field, so assigning false while null is stored
                // counts as a change and raises the event.
                if (_tempLinked == value)
                    return;

                // Turning linking on fills whichever side is missing from the other with a fixed
                // offset of 11: core 370 gives TPeri 359, and TPeri 359 gives core 370. When both
                // sides or neither are set, nothing is filled.
                if (value == true)
                {
                    // _tempLinked is not yet true during these assignments, so the setters would
                    // skip linking anyway. The flag keeps them from linking whatever the order of
                    // the fields.
                    _changingLinked = true;
                    if (TPeri == null && Temperature != null)
                        TPeri = Temperature - 11;
                    else if (TPeri != null && Temperature == null)
                        Temperature = TPeri + 11;

                    _changingLinked = false;
                }

                // The flag is stored only after the fill. Turning linking off changes neither
                // temperature.
                _tempLinked = value;
                RaisePropertyChanged("TempLinked");
            }
        }

        #endregion

        #region lung sound
        /// <summary>
        /// Left anterior lung sound.
        /// </summary>
        public string LeftLungSound
        {
            get
            {
                return _leftLungSound;
            }
            set
            {
                if (_leftLungSound == value)
                    return;
                // The four side sounds (left and right, anterior and posterior) are compared by
                // convertLungSoundLinking to decide linking. BeforeCommit clears them when
                // SoundsLinked is on.
                _leftLungSound = value;
                RaisePropertyChanged("LeftLungSound");
            }
        }

        /// <summary>
        /// Volume of the left anterior lung sound.
        /// </summary>
        public int? LeftLungSoundVolume
        {
            get
            {
                return _leftLungSoundVolume;
            }
            set
            {
                if (_leftLungSoundVolume == value)
                    return;
                _leftLungSoundVolume = value;
                RaisePropertyChanged("LeftLungSoundVolume");
            }
        }

        /// <summary>
        /// Right anterior lung sound.
        /// </summary>
        public string RightLungSound
        {
            get
            {
                return _rightLungSound;
            }
            set
            {
                if (_rightLungSound == value)
                    return;
                _rightLungSound = value;
                RaisePropertyChanged("RightLungSound");
            }
        }

        /// <summary>
        /// Volume of the right anterior lung sound.
        /// </summary>
        public int? RightLungSoundVolume
        {
            get
            {
                return _rightLungSoundVolume;
            }
            set
            {
                if (_rightLungSoundVolume == value)
                    return;
                _rightLungSoundVolume = value;
                RaisePropertyChanged("RightLungSoundVolume");
            }
        }

        /// <summary>
        /// Left posterior lung sound.
        /// </summary>
        public string LeftLungSoundPosterior
        {
            get
            {
                return _leftLungSoundPosterior;
            }
            set
            {
                if (_leftLungSoundPosterior == value)
                    return;
                _leftLungSoundPosterior = value;
                RaisePropertyChanged("LeftLungSoundPosterior");
            }
        }

        /// <summary>
        /// Volume of the left posterior lung sound.
        /// </summary>
        public int? LeftLungSoundVolumePosterior
        {
            get
            {
                return _leftLungSoundVolumePosterior;
            }
            set
            {
                if (_leftLungSoundVolumePosterior == value)
                    return;
                _leftLungSoundVolumePosterior = value;
                RaisePropertyChanged("LeftLungSoundVolumePosterior");
            }
        }

        /// <summary>
        /// Right poserior lung sound.
        /// </summary>
        public string RightLungSoundPosterior
        {
            get
            {
                return _rightLungSoundPosterior;
            }
            set
            {
                if (_rightLungSoundPosterior == value)
                    return;
                _rightLungSoundPosterior = value;
                RaisePropertyChanged("RightLungSoundPosterior");
            }
        }

        /// <summary>
        /// Volume of the right poserior lung sound.
        /// </summary>
        public int? RightLungSoundVolumePosterior
        {
            get
            {
                return _rightLungSoundVolumePosterior;
            }
            set
            {
                if (_rightLungSoundVolumePosterior == value)
                    return;
                _rightLungSoundVolumePosterior = value;
                RaisePropertyChanged("RightLungSoundVolumePosterior");
            }
        }

        /// <summary>
        /// Linked lung sound.
        /// </summary>
        public string LinkedLungSound
        {
            get
            {
                return _linkedLungSound;
            }
            set
            {
                if (_linkedLungSound == value)
                    return;
                // LinkedLungSound and its volume hold the single sound used when SoundsLinked is
                // on. convertLungSoundLinking fills them from the four side sounds.
                _linkedLungSound = value;
                RaisePropertyChanged("LinkedLungSound");
            }
        }

        /// <summary>
        /// Volume of the linked lung sound.
        /// </summary>
        public int? LinkedLungSoundVolume
        {
            get
            {
                return _linkedLungSoundVolume;
            }
            set
            {
                if (_linkedLungSoundVolume == value)
                    return;
                _linkedLungSoundVolume = value;
                RaisePropertyChanged("LinkedLungSoundVolume");
            }
        }

        /// <summary>
        /// Left Anterior Lower lung sound
        /// </summary>
        public string LungSoundLeftAnteriorLower
        {
            get
            {
                return _LungSoundLeftAnteriorLower;
            }
            set
            {
                if (_LungSoundLeftAnteriorLower == value)
                    return;
                // The eight zone sounds and eight zone volumes are cleared together whenever
                // presets are turned on or SoundsLinked switches on.
                _LungSoundLeftAnteriorLower = value;
                RaisePropertyChanged("LungSoundLeftAnteriorLower");
            }
        }
        /// <summary>
        /// Left Anterior Upper lung sound
        /// </summary>
        public string LungSoundLeftAnteriorUpper
        {
            get
            {
                return _LungSoundLeftAnteriorUpper;
            }
            set
            {
                if (_LungSoundLeftAnteriorUpper == value)
                    return;
                _LungSoundLeftAnteriorUpper = value;
                RaisePropertyChanged("LungSoundLeftAnteriorUpper");
            }
        }
        /// <summary>
        /// Right Anterior Lower lung sound
        /// </summary>
        public string LungSoundRightAnteriorLower
        {
            get
            {
                return _LungSoundRightAnteriorLower;
            }
            set
            {
                if (_LungSoundRightAnteriorLower == value)
                    return;
                _LungSoundRightAnteriorLower = value;
                RaisePropertyChanged("LungSoundRightAnteriorLower");
            }
        }
        /// <summary>
        /// Right Anterior Upper lung sound
        /// </summary>
        public string LungSoundRightAnteriorUpper
        {
            get
            {
                return _LungSoundRightAnteriorUpper;
            }
            set
            {
                if (_LungSoundRightAnteriorUpper == value)
                    return;
                _LungSoundRightAnteriorUpper = value;
                RaisePropertyChanged("LungSoundRightAnteriorUpper");
            }
        }
        /// <summary>
        /// Left Posterior Lower lung sound
        /// </summary>
        public string LungSoundLeftPosteriorLower
        {
            get
            {
                return _LungSoundLeftPosteriorLower;
            }
            set
            {
                if (_LungSoundLeftPosteriorLower == value)
                    return;
                _LungSoundLeftPosteriorLower = value;
                RaisePropertyChanged("LungSoundLeftPosteriorLower");
            }
        }
        /// <summary>
        /// Left Posterior Upper lung sound
        /// </summary>
        public string LungSoundLeftPosteriorUpper
        {
            get
            {
                return _LungSoundLeftPosteriorUpper;
            }
            set
            {
                if (_LungSoundLeftPosteriorUpper == value)
                    return;
                _LungSoundLeftPosteriorUpper = value;
                RaisePropertyChanged("LungSoundLeftPosteriorUpper");
            }
        }
        /// <summary>
        /// Right Posterior Lower lung sound
        /// </summary>
        public string LungSoundRightPosteriorLower
        {
            get
            {
                return _LungSoundRightPosteriorLower;
            }
            set
            {
                if (_LungSoundRightPosteriorLower == value)
                    return;
                _LungSoundRightPosteriorLower = value;
                RaisePropertyChanged("LungSoundRightPosteriorLower");
            }
        }
        /// <summary>
        /// Right Posterior Upper lung sound
        /// </summary>
        public string LungSoundRightPosteriorUpper
        {
            get
            {
                return _LungSoundRightPosteriorUpper;
            }
            set
            {
                if (_LungSoundRightPosteriorUpper == value)
                    return;
                _LungSoundRightPosteriorUpper = value;
                RaisePropertyChanged("LungSoundRightPosteriorUpper");
            }
        }
        /// <summary>
        /// Volume of left anterior lower lung sound
        /// </summary>
        public int? LungSoundVolumeLeftAnteriorLower
        {
            get
            {
                return _LungSoundVolumeLeftAnteriorLower;
            }
            set
            {
                if (_LungSoundVolumeLeftAnteriorLower == value)
                    return;
                // Zone volumes are int? and use lifted equality. convertLungSoundLinking compares
                // them with the side volumes, where two nulls match.
                _LungSoundVolumeLeftAnteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeLeftAnteriorLower");
            }
        }
        /// <summary>
        /// Volume of left anteiror upper lung sound
        /// </summary>
        public int? LungSoundVolumeLeftAnteriorUpper
        {
            get
            {
                return _LungSoundVolumeLeftAnteriorUpper;
            }
            set
            {
                if (_LungSoundVolumeLeftAnteriorUpper == value)
                    return;
                _LungSoundVolumeLeftAnteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeLeftAnteriorUpper");
            }
        }
        /// <summary>
        /// Volume of the right anterior lower lung sound
        /// </summary>
        public int? LungSoundVolumeRightAnteriorLower
        {
            get
            {
                return _LungSoundVolumeRightAnteriorLower;
            }
            set
            {
                if (_LungSoundVolumeRightAnteriorLower == value)
                    return;
                _LungSoundVolumeRightAnteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeRightAnteriorLower");
            }
        }
        /// <summary>
        /// Volume of the right anterior ulpper lung sound
        /// </summary>
        public int? LungSoundVolumeRightAnteriorUpper
        {
            get
            {
                return _LungSoundVolumeRightAnteriorUpper;
            }
            set
            {
                if (_LungSoundVolumeRightAnteriorUpper == value)
                    return;
                _LungSoundVolumeRightAnteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeRightAnteriorUpper");
            }
        }
        /// <summary>
        /// Volume of the left posterior lower lung sound
        /// </summary>
        public int? LungSoundVolumeLeftPosteriorLower
        {
            get
            {
                return _LungSoundVolumeLeftPosteriorLower;
            }
            set
            {
                if (_LungSoundVolumeLeftPosteriorLower == value)
                    return;
                _LungSoundVolumeLeftPosteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeLeftPosteriorLower");
            }
        }
        /// <summary>
        /// Volume of the left posterior upper sound
        /// </summary>
        public int? LungSoundVolumeLeftPosteriorUpper
        {
            get
            {
                return _LungSoundVolumeLeftPosteriorUpper;
            }
            set
            {
                if (_LungSoundVolumeLeftPosteriorUpper == value)
                    return;
                _LungSoundVolumeLeftPosteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeLeftPosteriorUpper");
            }
        }
        /// <summary>
        /// Volume of the right posterior lower lung sound
        /// </summary>
        public int? LungSoundVolumeRightPosteriorLower
        {
            get
            {
                return _LungSoundVolumeRightPosteriorLower;
            }
            set
            {
                if (_LungSoundVolumeRightPosteriorLower == value)
                    return;
                _LungSoundVolumeRightPosteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeRightPosteriorLower");
            }
        }
        /// <summary>
        /// Volume of the right posterior upper lung sound
        /// </summary>
        public int? LungSoundVolumeRightPosteriorUpper
        {
            get
            {
                return _LungSoundVolumeRightPosteriorUpper;
            }
            set
            {
                if (_LungSoundVolumeRightPosteriorUpper == value)
                    return;
                _LungSoundVolumeRightPosteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeRightPosteriorUpper");
            }
        }
        /// <summary>
        /// Left Lung Sound Preset
        /// </summary>
        public string LungSoundLeftPreset
        {
            get
            {
                return _LungSoundLeftPreset;
            }
            set
            {
                if (_LungSoundLeftPreset == value)
                    return;
                _LungSoundLeftPreset = value;
                RaisePropertyChanged("LungSoundLeftPreset");
                // UsingPresets is derived from both presets, so each preset setter announces it
                // too. Clearing the last remaining preset flips UsingPresets to false.
                RaisePropertyChanged("UsingPresets");
            }
        }
        /// <summary>
        /// Right Lung Sound Preset
        /// </summary>
        public string LungSoundRightPreset
        {
            get
            {
                return _LungSoundRightPreset;
            }
            set
            {
                if (_LungSoundRightPreset == value)
                    return;
                _LungSoundRightPreset = value;
                RaisePropertyChanged("LungSoundRightPreset");
                RaisePropertyChanged("UsingPresets");
            }
        }

        /// <summary>
        /// UsingPresets has no field: it is derived from the two preset strings, and its setter
        /// drives them.
        /// </summary>
        public bool UsingPresets
        {
            get
            {
                // Presets count as in use when either side has one, so a single remaining preset
                // keeps UsingPresets true.
                return
                (LungSoundLeftPreset != null || LungSoundRightPreset != null);
            }
            set
            {
                // The setter has no early return and raises UsingPresets on every assignment.
                // False clears both presets, and each of those setters also raises UsingPresets.
                if (!value)
                {
                    LungSoundRightPreset = null;
                    LungSoundLeftPreset = null;
                }
                else
                {
                    // Only a missing preset gets the default "Normal". An existing preset is kept.
                    if (LungSoundLeftPreset == null)
                        LungSoundLeftPreset = "Normal";
                    if (LungSoundRightPreset == null)
                        LungSoundRightPreset = "Normal";

                    // Turning presets on switches linking off. SoundsLinked = false does not call
                    // back into UsingPresets, so the two setters cannot loop.
                    SoundsLinked = false;
                    // A chained assignment passes null to every setter in the chain, right to
                    // left, so each zone that held a value raises its own change event.
                    LungSoundRightAnteriorLower = LungSoundRightAnteriorUpper = LungSoundRightPosteriorLower = LungSoundRightPosteriorUpper
                        = LungSoundLeftAnteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftPosteriorUpper = null;

                    LungSoundVolumeRightAnteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightPosteriorUpper
                        = LungSoundVolumeLeftAnteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftPosteriorUpper = null;
                }
                RaisePropertyChanged("UsingPresets");
            }
        }

        /// <summary>
        /// SoundsLinked switches the lung sounds to one shared LinkedLungSound. Turning it on
        /// clears presets and zones but not the four side sounds.
        /// </summary>
        public bool SoundsLinked
        {
            get
            {
                return _soundsLinked;
            }
            set
            {
                if (_soundsLinked == value)
                    return;

                // The field is stored before the cascade below. Any nested call that reaches this
                // setter with the same value then returns at the guard.
                _soundsLinked = value;

                if (value) {
                    // Turning linking on clears both presets and every zone sound and volume. It
                    // leaves the four side sounds in place, and BeforeCommit clears those when
                    // linking is on. Turning linking off changes nothing else.
                    UsingPresets = false;
                    LungSoundRightAnteriorLower = LungSoundRightAnteriorUpper = LungSoundRightPosteriorLower = LungSoundRightPosteriorUpper
                        = LungSoundLeftAnteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftPosteriorUpper = null;

                    LungSoundVolumeRightAnteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightPosteriorUpper
                        = LungSoundVolumeLeftAnteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftPosteriorUpper = null;
                }

                RaisePropertyChanged("SoundsLinked");
            }
        }
        #endregion

        #region bowel sound
        /// <summary>
        /// Bowel sound.
        /// </summary>
        public string BowelSound
        {
            get
            {
                return _bowelSound;
            }
            set
            {
                if (_bowelSound == value)
                    return;
                // BowelSound and BowelSoundVolume are not cleared or compared by any method here,
                // unlike the lung sounds.
                _bowelSound = value;
                RaisePropertyChanged("BowelSound");
            }
        }

        /// <summary>
        /// Volume of the bowel sound.
        /// </summary>
        public int? BowelSoundVolume
        {
            get
            {
                return _bowelSoundVolume;
            }
            set
            {
                if (_bowelSoundVolume == value)
                    return;
                _bowelSoundVolume = value;
                RaisePropertyChanged("BowelSoundVolume");
            }
        }


        /// <summary>
        /// has extended bowel sounds
        /// </summary>
        public bool HasExtendedBowelSounds
        {
            get
            {
                // HasExtendedBowelSounds asks FeatureManager on every read. The four quadrant
                // sounds below are stored whatever it returns and independently of BowelSound.
                return FeatureManager.Instance.HasExtendedBowelSounds();
            }
        }
        /// <summary>
        /// Bowel sound, Upper Left.
        /// </summary>
        public string BowelSoundUpperLeft
        {
            get
            {
                return _BowelSoundUpperLeft;
            }
            set
            {
                if (_BowelSoundUpperLeft == value)
                    return;
                _BowelSoundUpperLeft = value;
                RaisePropertyChanged("BowelSoundUpperLeft");
            }
        }

        /// <summary>
        /// Bowel sound, Upper Right.
        /// </summary>
        public string BowelSoundUpperRight
        {
            get
            {
                return _BowelSoundUpperRight;
            }
            set
            {
                if (_BowelSoundUpperRight == value)
                    return;
                _BowelSoundUpperRight = value;
                RaisePropertyChanged("BowelSoundUpperRight");
            }
        }

        /// <summary>
        /// Bowel sound, Lower Left.
        /// </summary>
        public string BowelSoundLowerLeft
        {
            get
            {
                return _BowelSoundLowerLeft;
            }
            set
            {
                if (_BowelSoundLowerLeft == value)
                    return;
                _BowelSoundLowerLeft = value;
                RaisePropertyChanged("BowelSoundLowerLeft");
            }
        }

        /// <summary>
        /// Bowel sound, Lower Right.
        /// </summary>
        public string BowelSoundLowerRight
        {
            get
            {
                return _BowelSoundLowerRight;
            }
            set
            {
                if (_BowelSoundLowerRight == value)
                    return;
                _BowelSoundLowerRight = value;
                RaisePropertyChanged("BowelSoundLowerRight");
            }
        }

        /// <summary>
        /// Bowel sound volume, Upper Left.
        /// </summary>
        public int? BowelSoundUpperLeftVolume
        {
            get
            {
                return _BowelSoundUpperLeftVolume;
            }
            set
            {
                if (_BowelSoundUpperLeftVolume == value)
                    return;
                _BowelSoundUpperLeftVolume = value;
                RaisePropertyChanged("BowelSoundUpperLeftVolume");
            }
        }
        /// <summary>
        /// Bowel sound volume, Upper Right.
        /// </summary>
        public int? BowelSoundUpperRightVolume
        {
            get
            {
                return _BowelSoundUpperRightVolume;
            }
            set
            {
                if (_BowelSoundUpperRightVolume == value)
                    return;
                _BowelSoundUpperRightVolume = value;
                RaisePropertyChanged("BowelSoundUpperRightVolume");
            }
        }
        /// <summary>
        /// Bowel sound volume, Lower Left.
        /// </summary>
        public int? BowelSoundLowerLeftVolume
        {
            get
            {
                return _BowelSoundLowerLeftVolume;
            }
            set
            {
                if (_BowelSoundLowerLeftVolume == value)
                    return;
                _BowelSoundLowerLeftVolume = value;
                RaisePropertyChanged("BowelSoundLowerLeftVolume");
            }
        }

        /// <summary>
        /// Bowel sound volume, Lower Right.
        /// </summary>
        public int? BowelSoundLowerRightVolume
        {
            get
            {
                return _BowelSoundLowerRightVolume;
            }
            set
            {
                if (_BowelSoundLowerRightVolume == value)
                    return;
                _BowelSoundLowerRightVolume = value;
                RaisePropertyChanged("BowelSoundLowerRightVolume");
            }
        }
        #endregion

        #region heart sound
        /// <summary>
        /// Heart sound.
        /// </summary>
        public string HeartSound
        {
            get
            {
                return _heartSound;
            }
            set
            {
                if (_heartSound == value)
                    return;
                // HeartSound and HeartSoundVolume are independent: neither setter touches the
                // other.
                _heartSound = value;
                RaisePropertyChanged("HeartSound");
            }
        }

        /// <summary>
        /// Volume of the heart sound.
        /// </summary>
        public int? HeartSoundVolume
        {
            get
            {
                return _heartSoundVolume;
            }
            set
            {
                if (_heartSoundVolume == value)
                    return;
                _heartSoundVolume = value;
                RaisePropertyChanged("HeartSoundVolume");
            }
        }
        #endregion

        #region airway obstruction
        /// <summary>
        /// Airway obstruction.
        /// </summary>
        public int? AirwayObstruction
        {
            get
            {
                return _airwayObstruction;
            }
            set
            {
                if (_airwayObstruction == value)
                    return;

                // Tongue fallback is forced on for value 6, and kept on for values below 4 when it
                // is already on. For example, with fallback on, 2 keeps it on, while 5 or null
                // goes to the branch below.
                if ((value == 6) || (value < 4 && TongueFallback.HasValue && TongueFallback.Value == true))
                {
                    TongueFallback = true;
                }
                else if (FeatureManager.Instance.GetAirwayObstructionConfig().TongueFallback)
                {
                    // When the configuration supports tongue fallback, every other value turns it
                    // off; otherwise TongueFallback is left as it was. This runs before the value
                    // is stored, so TongueFallback handlers still see the old obstruction.
                    TongueFallback = false;
                }

                _airwayObstruction = value;
                RaisePropertyChanged("AirwayObstruction");
                // The three derived views below have no fields, so they are announced here
                // whenever the obstruction changes.
                RaisePropertyChanged("AirwayObstructionWithPartials");
                RaisePropertyChanged("AirwayObstructionWithoutPartials");
                RaisePropertyChanged("AirwayObstructionAsLungInflation");
            }
        }

        /// <summary>
        /// For one FeatureManager configuration, exactly one of the three views returns the
        /// obstruction and the other two return null. Lung inflation selects
        /// AirwayObstructionAsLungInflation; otherwise the partial-blockage setting chooses between
        /// the other two. All three are null when no obstruction is set.
        /// </summary>
        public int? AirwayObstructionWithPartials
        {
            get
            {
                if (!_airwayObstruction.HasValue)
                    return null;

                // Null when partial blockage is off or lung inflation is available.
                if (!FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage || FeatureManager.Instance.HasLungInflation)
                    return null;
                return _airwayObstruction;
            }
        }

        public int? AirwayObstructionWithoutPartials
        {
            get
            {
                if (!_airwayObstruction.HasValue)
                    return null;

                // The mirror of the check in AirwayObstructionWithPartials: null when partial
                // blockage is on or lung inflation is available.
                if (FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage || FeatureManager.Instance.HasLungInflation)
                    return null;


                
                return _airwayObstruction;
            }
        }

        public int? AirwayObstructionAsLungInflation
        {
             get
            {
                if (!_airwayObstruction.HasValue)
                    return null;

                 // Only lung inflation decides this view; the partial-blockage setting is ignored.
                 if (!FeatureManager.Instance.HasLungInflation)
                    return null;

                 return _airwayObstruction;
            }
        }
        #endregion

        #region tongue fall back
        /// <summary>
        /// Tongue fallback.
        /// </summary>
        public bool? TongueFallback
        {
            get
            {
                return _tongueFallback;
            }
            set
            {
                if (_tongueFallback == value)
                    return;

                // Setting TongueFallback does not change AirwayObstruction. Only the other
                // direction is coupled.
                _tongueFallback = value;

                RaisePropertyChanged("TongueFallback");
            }
        }

        /// <summary>
        /// Rewrites the obstruction from the fallback flag. Fallback true sets 6; otherwise 0
        /// becomes 4 and 3 becomes 5, and any other value, including null, stays.
        /// </summary>
        internal void convertTongueFallbackStateToShowing()
        {
            if (TongueFallback != null)
            {
                if (TongueFallback.Value)
                {
                    // Going through the setter applies its fallback rule again: 6 forces
                    // TongueFallback true, which it already is here.
                    AirwayObstruction = 6;
                    return;
                }
            }

            // Setting 4 or 5 takes the setter's else branch. That turns TongueFallback false when
            // the configuration supports fallback.
            if (AirwayObstruction == 0)
                AirwayObstruction = 4;
            else if (AirwayObstruction == 3)
                AirwayObstruction = 5;
        }
        #endregion

        #region pulmonary resistance
        /// <summary>
        /// Pulmonary resistance.
        /// </summary>
        public int? PulmonaryResistance
        {
            get
            {
                return _pulmonaryResistance;
            }
            set
            {
                if (_pulmonaryResistance == value)
                    return;
                _pulmonaryResistance = value;
                RaisePropertyChanged("PulmonaryResistance");
            }
        }
        #endregion

        #region pulse
        /// <summary>
        /// Flag for overriding acute pulse 
        /// </summary>
        public bool? OverridePulse
        {
            get
            {
                return _overridePulse;
            }
            set
            {
                if (_overridePulse == value)
                    return;

                // Turning the override on fills a missing central or peripheral pulse with 0
                // before the flag is stored. Existing values are kept, PulseUmbilical is not
                // filled, and turning the override off clears nothing.
                if (value != null && value == true)
                {
                    if (PulseCentral == null)
                        PulseCentral = 0;

                    if (PulsePeripheral == null)
                        PulsePeripheral = 0;
                }


                _overridePulse = value;
                RaisePropertyChanged("OverridePulse");
            }
        }

        /// <summary>
        /// Central pulse.
        /// </summary>
        public int? PulseCentral
        {
            get
            {
                return _pulseCentral;
            }
            set
            {
                if (_pulseCentral == value)
                    return;
                _pulseCentral = value;
                RaisePropertyChanged("PulseCentral");
            }
        }

        /// <summary>
        /// Peripheral pulse.
        /// </summary>
        public int? PulsePeripheral
        {
            get
            {
                return _pulsePeripheral;
            }
            set
            {
                if (_pulsePeripheral == value)
                    return;
                _pulsePeripheral = value;
                RaisePropertyChanged("PulsePeripheral");
            }
        }

        /// <summary>
        /// Umbilical artery pulse.
        /// </summary>
        public int? PulseUmbilical
        {
            get
            {
                return _pulseUmbilical;
            }
            set
            {
                if (_pulseUmbilical == value)
                    return;
                _pulseUmbilical = value;
                RaisePropertyChanged("PulseUmbilical");
            }
        }

        /// <summary>
        /// Is the umbilical pulse available
        /// </summary>
        public bool HasUmbilical
        {
            get
            {
                // Read from FeatureManager. PulseUmbilical is stored whether or not this is true.
                return FeatureManager.Instance.HasUmbilical();
            }
        }

        /// <summary>
        /// Flag for current Korotkoff gap.
        /// </summary>
        public bool? KorotkoffGap
        {
            get
            {
                return _korotkoffGap;
            }
            set
            {
                if (_korotkoffGap == value)
                    return;
                // KorotkoffGap and KorotkoffVolume are independent; setting the gap does not
                // change the volume.
                _korotkoffGap = value;
                RaisePropertyChanged("KorotkoffGap");
            }
        }

        /// <summary>
        /// Volume of the Korotkoff sound during measurements in non gap states.
        /// </summary>
        public int? KorotkoffVolume
        {
            get
            {
                return _korotkoffVolume;
            }
            set
            {
                if (_korotkoffVolume == value)
                    return;
                _korotkoffVolume = value;
                RaisePropertyChanged("KorotkoffVolume");
            }
        }
        #endregion


        #region all normals options
        /// <summary>
        /// Yes - used with ultrasound probe to check for all normals.
        /// </summary>
        public bool? AllNormal
        {
            get
            {
                return _allNormal;
            }
            set
            {
                if (_allNormal == value)
                    return;
                _allNormal = value;
                RaisePropertyChanged("AllNormal");
            }
        }
        #endregion



        #region state properties
        /// <summary>
        /// Duration to ramp up from previous scenario.
        /// </summary>
        public int? TransitionTime
        {
            get
            {
                return _transitionTime;
            }
            set
            {
                if (_transitionTime == value)
                    return;
                _transitionTime = value;
                RaisePropertyChanged("TransitionTime");
            }
        }
        #endregion

        #region scenario properties

        /// <summary>
        /// Flag for starting scenario running - this is used to set on start after all feature changing is complete
        /// </summary>
         public bool? StartState
        {
            get
            {
                return _startState;
            }
            set
            {
                if (_startState == value)
                    return;
                // StartState is stored and announced like any other flag. Nothing else in this
                // class reads it.
                _startState = value;
                RaisePropertyChanged("StartState");
            }
        }
        #endregion

        #region simulator properties
        /// <summary>
        /// Flag for activating or deactivation a shock scenario.
        /// </summary>
        public bool? ShockActivation
        {
            get
            {
                return _shockActivation;
            }
            set
            {
                if (_shockActivation == value)
                    return;
                _shockActivation = value;
                RaisePropertyChanged("ShockActivation");
            }
        }

        /// <summary>
        /// Flag for inhalation and exhalation display of the capnograph.
        /// </summary>
        public bool? ExhaleCO2
        {
            get
            {
                return _exhaleCO2;
            }
            set
            {
                if (_exhaleCO2 == value)
                    return;
                _exhaleCO2 = value;
                RaisePropertyChanged("ExhaleCO2");
            }
        }

        /// <summary>
        /// Flag for rising chest.
        /// </summary>
        public int? ChestRise
        {
            get
            {
                return _chestRise;
            }
            set
            {
                if (_chestRise == value)
                    return;
                _chestRise = value;
                RaisePropertyChanged("ChestRise");
                // ChestRiseNormalName and ChestRiseAltName are views of ChestRise, so both are
                // announced here.
                RaisePropertyChanged("ChestRiseNormalName");
                RaisePropertyChanged("ChestRiseAltName");
            }
        }

        /// <summary>
        /// Exactly one of the two chest rise views returns ChestRise, chosen by
        /// FeatureManager.HasChestRiseAltName, and the other returns null. Both are null when
        /// ChestRise is null.
        /// </summary>
        public int? ChestRiseNormalName
        {
            get
            {
                if (FeatureManager.Instance.HasChestRiseAltName)
                    return null;
                return ChestRise;
            }
        }

        public int? ChestRiseAltName
        {
            get
            {
                if (!FeatureManager.Instance.HasChestRiseAltName)
                    return null;
                return ChestRise;
            }
        }

        /// <summary>
        /// HasChestRiseOff and HasChestRiseExtended pass FeatureManager's answers through unchanged
        /// and are never announced here.
        /// </summary>
        public bool HasChestRiseOff
        {
            get
            {
                return FeatureManager.Instance.HasChestRiseOff;
            }
        }

        public bool HasChestRiseExtended
        {
            get
            {
                return FeatureManager.Instance.HasChestRiseExtended();
            }
        }

        /// <summary>
        /// Breathing Pattern
        /// </summary>
        public int? BreathingPattern
        {
            get
            {
                return _BreathingPattern;
            }
            set
            {
                if (_BreathingPattern == value)
                    return;
                _BreathingPattern = value;
                RaisePropertyChanged("BreathingPattern");
            }
        }

        /// <summary>
        /// Silence Pulses
        /// </summary>
        public bool? SilencePulses
        {
            get
            {
                return _silencepulses;
            }
            set
            {
                if (_silencepulses == value)
                    return;
                _silencepulses = value;
                RaisePropertyChanged("SilencePulses");
            }
        }


        /// <summary>
        /// muscle tone
        /// </summary>
        public int? MuscleTone
        {
            get
            {
                return _muscleTone;
            }
            set
            {
                if (_muscleTone == value)
                    return;
                _muscleTone = value;
                RaisePropertyChanged("MuscleTone");
            }
        }

        public bool HasMuscleToneArmSeizures
        {
            get
            {
                return FeatureManager.Instance.HasMuscleToneArmSeizures();
            }
        }

        /// <summary>
        /// Vocal Sounds.
        /// </summary>
        public string VocalSound
        {
            get
            {
                return _vocalSound;
            }
            set
            {
                if (_vocalSound == value)
                    return;
                _vocalSound = value;
                RaisePropertyChanged("VocalSound");
            }
        }

        /// <summary>
        /// Volume of the selected vocal sound.
        /// </summary>
        public int? VocalSoundVolume
        {
            get
            {
                return _vocalSoundVolume;
            }
            set
            {
                if (_vocalSoundVolume == value)
                    return;
                _vocalSoundVolume = value;
                RaisePropertyChanged("VocalSoundVolume");
            }
        }

        /// <summary>
        /// Is the sound real-repeat played
        /// </summary>
        public bool? VocalSoundRepeat
        {
            get
            {
                return _vocalSoundRepeat;
            }
            set
            {
                if (_vocalSoundRepeat == value)
                    return;
                _vocalSoundRepeat = value;
                RaisePropertyChanged("VocalSoundRepeat");
            }
        }

        /// <summary>
        /// Tongue swelling.
        /// </summary>
        public int? TongueEdema
        {
            get
            {
                return _tongueEdema;
            }
            set
            {
                if (_tongueEdema == value)
                    return;
                _tongueEdema = value;
                RaisePropertyChanged("TongueEdema");
            }
        }

        /// <summary>
        /// Amount of stomach distension to simulate.
        /// </summary>
        public int? StomachDistension
        {
            get
            {
                return _stomachDistension;
            }
            set
            {
                if (_stomachDistension == value)
                    return;
                _stomachDistension = value;
                RaisePropertyChanged("StomachDistension");
            }
        }
        /// <summary>
        /// does the simulator have extended stomach distension enabled?
        /// </summary>
        public bool HasExtendedStomachDistension
        {
            get
            {
                return FeatureManager.Instance.HasExtendedStomachDistension;
            }
        }

        /// <summary>
        /// Seizure on/off flag
        /// </summary>
        public bool? SeizureOn
        {
            get
            {
                return _seizureOn;
            }
            set
            {
                if (_seizureOn == value)
                    return;
                // SeizureOn does not set or clear EyeSeizure, HeadSeizure or LimpHead; those are
                // stored independently.
                _seizureOn = value;
                RaisePropertyChanged("SeizureOn");
            }
        }



        /// <summary>
        /// The four seizure capability flags are read from FeatureManager on each get. None of the
        /// seizure setters checks them before storing.
        /// </summary>
        public bool? HasEyeSeizure
        {
            get
            {
                return FeatureManager.Instance.HasEyeSeizure();
            }
        }

        public bool? HasSeizure
        {
            get
            {
                return FeatureManager.Instance.HasSeizure();
            }
        }

        public bool? HasHeadSeizure
        {
            get
            {
                return FeatureManager.Instance.HasHeadSeizure();
            }
        }

        public bool? HasLimpHead
        {
            get
            {
                return FeatureManager.Instance.HasLimpHead();
            }
        }

        /// <summary>
        /// Is the eye blink controlled by a repeating seizure?
        /// </summary>
        public bool? EyeSeizure
        {
            get
            {
                return _EyeSeizure;
            }
            set
            {
                if (_EyeSeizure == value)
                    return;
                // The field is stored before EyesBlinkRate is set. When the blink rate setter then
                // sets EyeSeizure true again, it hits the equality guard and the recursion ends.
                _EyeSeizure = value;
                // Turning the eye seizure on sets the blink rate to 8. Turning it off or to null
                // leaves the rate unchanged.
                if (value == true)
                    EyesBlinkRate = 8;
                RaisePropertyChanged("EyeSeizure");
            }
        }

        /// <summary>
        /// Is the Head moveed controlled by a repeating seizure?
        /// </summary>
        public bool? HeadSeizure
        {
            get
            {
                return _HeadSeizure;
            }
            set
            {
                if (_HeadSeizure == value)
                    return;
                // Unlike EyeSeizure, HeadSeizure is not tied to any other property.
                _HeadSeizure = value;
                RaisePropertyChanged("HeadSeizure");
            }
        }

        public int? LimpHead
        {
            get
            {
                return _LimpHead;
            }
            set
            {
                if (_LimpHead == value)
                    return;
                _LimpHead = value;
                RaisePropertyChanged("LimpHead");
            }
        }



        /// <summary>
        /// Strength of the seizure.
        /// </summary>
        public int? SeizureStrength
        {
            get
            {
                return _seizureStrength;
            }
            set
            {
                if (_seizureStrength == value)
                    return;
                _seizureStrength = value;
                RaisePropertyChanged("SeizureStrength");
            }
        }

        /// <summary>
        /// Combined severity and duration rating, larger is more severe and longer duration
        /// </summary>
        public int? SeizureType
        {
            get
            {
                return _seizureType;
            }
            set
            {
                if (_seizureType == value)
                    return;
                _seizureType = value;
                RaisePropertyChanged("SeizureType");
            }
        }

        /// <summary>
        /// CPR Compressor flag.
        /// </summary>
        public bool? CompressorOn
        {
            get
            {
                return _compressorOn;
            }
            set
            {
                if (_compressorOn == value)
                    return;
                _compressorOn = value;
                RaisePropertyChanged("CompressorOn");
            }
        }

        public int? CompressorSetting
        {
            get
            {
                return _compressorSetting;
            }
            set
            {
                if (_compressorSetting == value)
                    return;
                // CompressorSetting is stored regardless of CompressorOn.
                _compressorSetting = value;
                RaisePropertyChanged("CompressorSetting");
            }
        }

        /// <summary>
        /// Simulate left tension pneumothorax.
        /// </summary>
        public bool? PneumothoraxLeft
        {
            get
            {
                return _pneumothoraxLeft;
            }
            set
            {
                if (_pneumothoraxLeft == value)
                    return;
                _pneumothoraxLeft = value;
                RaisePropertyChanged("PneumothoraxLeft");
            }
        }

        /// <summary>
        /// Simulate right tension ptneumothorax.
        /// </summary>
        public bool? PneumothoraxRight
        {
            get
            {
                return _pneumothoraxRight;
            }
            set
            {
                if (_pneumothoraxRight == value)
                    return;
                _pneumothoraxRight = value;
                RaisePropertyChanged("PneumothoraxRight");
            }
        }

        /// <summary>
        /// Eyes: how photosensitive
        /// </summary>
        public int? EyesLightSensitivity
        {
            get
            {
                return _EyesLightSensitivity;
            }
            set
            {
                if (_EyesLightSensitivity == value)
                    return;
                _EyesLightSensitivity = value;
                RaisePropertyChanged("EyesLightSensitivity");
            }
        }

        /// <summary>
        /// Eyes blink rate
        /// </summary>
        public int? EyesBlinkRate
        {
            get
            {
                return _EyesBlinkRate;
            }
            set
            {
                if (_EyesBlinkRate == value)
                    return;
                // The value is stored first for the same reason as in EyeSeizure: the nested
                // setter call then finds its own value unchanged.
                _EyesBlinkRate = value;
                // Rate 8 turns EyeSeizure on. Any other rate, including null, clears an active eye
                // seizure to null rather than false, and a seizure that is already false or null
                // stays as it is.
                if (value == 8)
                {
                    EyeSeizure = true;
                }
                else
                {
                    if (EyeSeizure == true)
                        EyeSeizure = null;
                }
                    
                RaisePropertyChanged("EyesBlinkRate");
            }
        }

        /// <summary>
        /// Eyelids - open or closed
        /// </summary>
        public int? EyesEyelidStatus
        {
            get
            {
                return _EyesEyelidStatus;
            }
            set
            {
                if (_EyesEyelidStatus == value)
                    return;
                _EyesEyelidStatus = value;
                RaisePropertyChanged("EyesEyelidStatus");
            }
        }

        /// <summary>
        /// Left Pupil Size
        /// </summary>
        public int? EyesPupilSizeLeft
        {
            get
            {
                return _EyesPupilSizeLeft;
            }
            set
            {
                if (_EyesPupilSizeLeft == value)
                    return;
                // Left and right pupil sizes are stored separately, with no check against
                // HasPupils.
                _EyesPupilSizeLeft = value;
                RaisePropertyChanged("EyesPupilSizeLeft");
            }
        }

        /// <summary>
        /// Right Pupil Size
        /// </summary>
        public int? EyesPupilSizeRight
        {
            get
            {
                return _EyesPupilSizeRight;
            }
            set
            {
                if (_EyesPupilSizeRight == value)
                    return;
                _EyesPupilSizeRight = value;
                RaisePropertyChanged("EyesPupilSizeRight");
            }
        }

        public bool HasPupils
        {
            get
            {
                return FeatureManager.Instance.HasPupils();
            }
        }

        /// <summary>
        /// Capillary refill - enables the refill
        /// </summary>
        public int? CapillaryRefillTimeEnabled
        {
            get
            {
                return _CapillaryRefillTimeEnabled;
            }
            set
            {
                if (_CapillaryRefillTimeEnabled == value)
                    return;
                // CapillaryRefillTimeEnabled is an int? rather than a flag. The two delay
                // properties are stored whether or not it is set.
                _CapillaryRefillTimeEnabled = value;
                RaisePropertyChanged("CapillaryRefillTimeEnabled");
            }
        }

        /// <summary>
        /// Capillary refill - set delay on sternum
        /// </summary>
        public int? CapillaryRefillTimeSternum_Seconds
        {
            get
            {
                return _CapillaryRefillTimeSternum_Seconds;
            }
            set
            {
                if (_CapillaryRefillTimeSternum_Seconds == value)
                    return;
                _CapillaryRefillTimeSternum_Seconds = value;
                RaisePropertyChanged("CapillaryRefillTimeSternum_Seconds");
            }
        }

        /// <summary>
        /// Capillary refill - set delay on nail
        /// </summary>
        public int? CapillaryRefillTimeLeftHand_Seconds
        {
            get
            {
                return _CapillaryRefillTimeLeftHand_Seconds;
            }
            set
            {
                if (_CapillaryRefillTimeLeftHand_Seconds == value)
                    return;
                _CapillaryRefillTimeLeftHand_Seconds = value;
                RaisePropertyChanged("CapillaryRefillTimeLeftHand_Seconds");
            }
        }

        /// <summary>
        /// how tense?
        /// </summary>
        public int? Fontanelle
        {
            get
            {
                return _Fontanelle;
            }
            set
            {
                if (_Fontanelle == value)
                    return;
                _Fontanelle = value;
                RaisePropertyChanged("Fontanelle");
            }
        }

        /// <summary>
        /// how hard the liver is.
        /// </summary>
        public int? EnlargedLiver
        {
            get
            {
                return _EnlargedLiver;
            }
            set
            {
                if (_EnlargedLiver == value)
                    return;
                _EnlargedLiver = value;
                RaisePropertyChanged("EnlargedLiver");
            }
        }

        /// <summary>
        /// how resistant the lungs are.
        /// </summary>
        public int? LungCompliance
        {
            get
            {
                return _LungCompliance;
            }
            set
            {
                if (_LungCompliance == value)
                    return;
                // LungCompliance is stored independently of HasExtendedLungCompliance, which only
                // reports the FeatureManager setting.
                _LungCompliance = value;
                RaisePropertyChanged("LungCompliance");
            }
        }

        /// <summary>
        /// check for Extended Lung Compliance
        /// </summary>
        public bool HasExtendedLungCompliance
        {
            get
            {
                return FeatureManager.Instance.HasExtendedLungCompliance();
            }
        }

        /// <summary>
        /// Number of olonging breaths
        /// </summary>
        public int? OpeningBreathsCount
        {
            get
            {
                return _OpeningBreathsCount;
            }
            set
            {
                if (_OpeningBreathsCount == value)
                    return;
                _OpeningBreathsCount = value;
                RaisePropertyChanged("OpeningBreathsCount");
            }
        }

        /// <summary>
        /// Tightness of airway at glotis
        /// </summary>
        public int? Laryngospasm
        {
            get
            {
                return _Laryngospasm;
            }
            set
            {
                if (_Laryngospasm == value)
                    return;
                _Laryngospasm = value;
                RaisePropertyChanged("Laryngospasm");
            }
        }

        /// <summary>
        /// Is the Pharynx Blocked
        /// </summary>
        public bool? PharyngealObstruction
        {
            get
            {
                return _PharyngealObstruction;
            }
            set
            {
                if (_PharyngealObstruction == value)
                    return;
                // PharyngealObstruction is not coupled to AirwayObstruction or TongueFallback.
                _PharyngealObstruction = value;
                RaisePropertyChanged("PharyngealObstruction");
            }
        }

        /// <summary>
        /// Turns SoundsLinked on when the stored lung sounds agree and moves the common sound into
        /// LinkedLungSound. Otherwise it turns linking off and clears the linked pair. Volumes use
        /// lifted equality, so volumes that are all null count as matching.
        /// </summary>
        internal void convertLungSoundLinking()
        {
            // First case: the four side sounds are non-null and identical and their four volumes
            // match, whatever the zone values are.
            if (LeftLungSound != null && LeftLungSound == LeftLungSoundPosterior && LeftLungSound == RightLungSound &&
                LeftLungSound == RightLungSoundPosterior && LeftLungSoundVolume == LeftLungSoundVolumePosterior &&
                LeftLungSoundVolume == RightLungSoundVolume && LeftLungSoundVolume == RightLungSoundVolumePosterior)
            {
                // SoundsLinked is set first, and when it was off its setter clears presets and
                // zones. The side sounds are still intact, so the next two lines copy the left
                // anterior sound and volume before the side fields are cleared.
                SoundsLinked = true;
                LinkedLungSound = LeftLungSound;
                LinkedLungSoundVolume = LeftLungSoundVolume;
                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;
            }
            else if ((LeftLungSound != null) && (LeftLungSound == LungSoundLeftAnteriorLower) && (LeftLungSound == LungSoundLeftAnteriorUpper) && (LeftLungSound == LungSoundLeftPosteriorLower) && (LeftLungSound == LungSoundLeftPosteriorUpper) &&
                (LeftLungSoundVolume == LungSoundVolumeLeftAnteriorLower) && (LeftLungSoundVolume == LungSoundVolumeLeftAnteriorUpper) && (LeftLungSoundVolume == LungSoundVolumeLeftPosteriorLower) && (LeftLungSoundVolume == LungSoundVolumeLeftPosteriorUpper) &&
                (RightLungSound == LeftLungSound) && (RightLungSoundVolume == LeftLungSoundVolume) && (RightLungSound == LungSoundRightAnteriorLower) && (RightLungSound == LungSoundRightAnteriorUpper) && (RightLungSound == LungSoundRightPosteriorLower) && (RightLungSound == LungSoundRightPosteriorUpper) &&
                (RightLungSoundVolume == LungSoundVolumeRightAnteriorLower) && (RightLungSoundVolume == LungSoundVolumeRightAnteriorUpper) && (RightLungSoundVolume == LungSoundVolumeRightPosteriorLower) && (RightLungSoundVolume == LungSoundVolumeRightPosteriorUpper))
            {
                // Second case: the left sound equals all four left zones, the right sound equals
                // the left and all four right zones, and each zone volume matches its side volume.
                // The posterior side sounds are not compared here.
                SoundsLinked = true;
                LinkedLungSound = LeftLungSound;
                LinkedLungSoundVolume = LeftLungSoundVolume;
                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;
                // When linking was already on, SoundsLinked's setter returned early without
                // clearing anything. These lines clear the zones in either case.
                LungSoundLeftAnteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftPosteriorUpper =
                    LungSoundRightAnteriorLower = LungSoundRightAnteriorUpper = LungSoundRightPosteriorLower = LungSoundRightPosteriorUpper = null;
                LungSoundVolumeLeftAnteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftPosteriorUpper =
                    LungSoundVolumeRightAnteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightPosteriorUpper = null;
            }
            else
            {
                // Mismatched sounds, or a null left anterior sound, turn linking off and drop the
                // linked pair. Side and zone sounds are left as they are, and presets are not
                // restored.
                SoundsLinked = false;
                LinkedLungSound = null;
                LinkedLungSoundVolume = null;
            }

        }

        /// <summary>
        /// Trims stored values in three steps. Linked mode clears the four side sounds,
        /// FeatureManager's lung linking copies the left sound to the right, and a pulse for which
        /// the pulse configuration offers no values is set to null.
        /// </summary>
        internal void BeforeCommit()
        {
            if (SoundsLinked)
            {
                // With SoundsLinked on, only LinkedLungSound and its volume carry the lung sound,
                // so the side sounds and volumes are dropped.
                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;
            }

            // LungSoundsLinked is FeatureManager's setting, separate from SoundsLinked. Only the
            // sound is copied to the right, not the volume, and a null or empty left sound copies
            // nothing. After the clearing above, nothing is copied when SoundsLinked is on.
            if (LungSoundsLinked)
            {
                if (!string.IsNullOrEmpty(LeftLungSound))
                    RightLungSound = LeftLungSound;
            }


            // GetPulseConfig is called once for each pulse. A null value list clears that pulse
            // even if OverridePulse had filled it with 0.
            if (FeatureManager.Instance.GetPulseConfig().CentralValues == null )
                    PulseCentral = null;
            if (FeatureManager.Instance.GetPulseConfig().PeripheralValues == null)
                PulsePeripheral = null;
        }

        /// <summary>
        /// LungSoundsLinked reads FeatureManager on every get and has no setter or change event.
        /// </summary>
        public bool LungSoundsLinked
        {
            get
            {
                return FeatureManager.Instance.AreLungSoundsLinked();
            }
        }
        #endregion
    }
}
