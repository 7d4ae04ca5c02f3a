/*
 * Answers capability questions for a simulator model identified by one integer code: which
 * clinical features, sound names, ECG rate settings, pulse values, tongue edema levels, airway
 * options and vital-sign limits apply. The shared instance holds that code in SimulatorType. Every
 * member recomputes its answer from the current value on each call, so callers must set the code
 * first, and nothing is cached. Each returned list is newly built, so a caller may change it
 * freely. The small structs carry the returned settings, and Sound pairs a name and a file name
 * with an in-memory stream and raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Single shared instance reached through Instance. The constructor is private, so code outside
    /// the class cannot create another, and all callers therefore read and write the same simulator
    /// code.
    /// </summary>
    public sealed class FeatureManager
    {
        /// <summary>
        /// Built once by the static initializer; Instance returns this same object every time.
        /// </summary>
        private static readonly FeatureManager instance = new FeatureManager();
        /// <summary>
        /// Zero matches no case in any switch below. Until SimulatorType is set, the sound lists
        /// are null, IsInfant is false, GetPulseConfig leaves both lists null, and every gated
        /// feature in IsMainFeatureAvailable reports false.
        /// </summary>
        private int _simulatorType = 0;

        // Make the constructor private
        private FeatureManager()
        {

        }

        public static FeatureManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The setter accepts any integer without checking it; a code with no case simply falls to
        /// each member's fallback result.
        /// </summary>
        public int SimulatorType
        {
            get { return _simulatorType; }
            set { _simulatorType = value; }
        }

        /// <summary>
        /// Codes 1, 2, 4, 6, 8, 14, 16, 20 and 21 get five base sounds. Codes 3, 5, 22 and 150 add
        /// three fetal entries after those five, so the first five positions match in both lists.
        /// </summary>
        public List<string> BowelSounds
        {
            get
            {
                switch (this._simulatorType)
                {
                    case 1:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 2:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 3:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound", "Fetal Normal 140 BPM", "Fetal Tachy 200 BPM", "Fetal Brady 100 BPM"};
                    case 4:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 5:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound", "Fetal Normal 140 BPM", "Fetal Tachy 200 BPM", "Fetal Brady 100 BPM"};
                    case 6:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 8:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 14:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 16:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 20:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 21:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound"};
                    case 22:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound", "Fetal Normal 140 BPM", "Fetal Tachy 200 BPM", "Fetal Brady 100 BPM"};
                    case 150:
                        return new List<string> { "Normal", "Borborygmus",  "Hyperactive",  "Hypoactive",  "No sound", "Fetal Normal 140 BPM", "Fetal Tachy 200 BPM", "Fetal Brady 100 BPM"};
                }

                // Every unlisted code reaches this line, including 0, 23, 30, 32, 50, 100 and 101.
                // For example, code 100 gets null here and IsMainFeatureAvailable(BowelSound) is
                // also false for it, so callers must null-check rather than assume a list.
                return null;
            }
        }

        /// <summary>
        /// There are three vocal sets. The adult set covers codes 1 to 6, 14, 16, 20 to 23, 32 and
        /// 150. A cry-based set covers 8, 30, 100 and 101, and code 50 gets a three-item subset of
        /// it. Every code IsInfant accepts falls in the last two groups.
        /// </summary>
        public List<string> VocalSounds
        {
            get
            {
                switch (this._simulatorType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 14:
                    case 16:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 32:
                    case 150:
                        return new List<string> { "Yes", "No", "Coughing", "Moaning", "SOB breathing", "Vomiting", "Screaming"};
                    case 8:
                    case 30:
                    case 100:
                    case 101:
                        return new List<string> { "Cough", "Weakcry", "Strongcry", "Grunt", "Screaming","Hiccup", "Content"};
                    case 50:
                        return new List<string> { "Weakcry","Grunt", "Content"};
                }

                // Null for codes outside the three groups, such as 0 or 7.
                return null;
            }
        }

        /// <summary>
        /// Five list variants keyed by code: eight entries for 1, 2, 4, 5, 14, 20, 22, 32 and 150;
        /// twelve for 3; seven for 6, 16 and 21; eight for 8, 30 and 50; six for 101; and ten for
        /// 100. The list for 100 uses several names found in no other variant.
        /// </summary>
        public List<string> HeartSounds
        {
            get
            {
                switch (this._simulatorType)
                {
                        // Heart Sounds 
                    case 1:
                    case 2:
                    case 4:
                    case 5:
                    case 14:
                    case 20:
                    case 22:
                    case 32:
                    case 150:
                        // The twelve-item list for code 3 starts with these same eight names in
                        // the same order and appends four more, so positions 0 to 7 agree between
                        // the two.
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Friction rub", "Mitral valve prolapse", "Systolic murmur", "Diastolic murmur","Open snap 70ms"};
                    case 3:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Friction rub", "Mitral valve prolapse", "Systolic murmur", "Diastolic murmur","Open snap 70ms","Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis"};
                    case 6:
                    case 16:
                    case 21:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Systolic murmur", "Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect"};
                    
                    case 8:
                    case 30:
                    case 50:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Systolic murmur", "Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis"};
                    case 101:
                        return new List<string> { "Normal", "Aortic stenosis", "Systolic murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis"};
                    case 100:
                        return new List<string> { "Normal", "Aortic stenosis", "Early systolic murmur", "Holosystolic murmur", "Diastolic murmur", "Continuous murmur", "Gallop", "Ventricular Septal Defect", "Atrial Septal Defect", "Pulmonary Stenosis" };
                }

                // Codes such as 0 and 23 reach here and get null.
                return null;
            }
        }

        /// <summary>
        /// Four variants. Codes 6, 16, 21 and 100 spell "Pleural Rub" with a capital R and put it
        /// last. Comparisons that depend on case or on list position will therefore treat that
        /// entry differently from the first list.
        /// </summary>
        public List<string> LungSounds
        {
            get
            {
                switch (this._simulatorType)
                {
                     //Lung Sounds
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 14:
                    case 20:
                    case 22:
                    case 32:
                    case 150:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pleural rub", "Pneumonia", "Rhonchi", "Stridor", "Wheezes"};
                    case 6:
                    case 16:
                    case 21:
                    case 100:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pneumonia", "Rhonchi", "Stridor", "Wheezes", "Pleural Rub"};
                    // Code 101 gets five items and leaves out fine crackles, pleural rub and
                    // pneumonia.
                    case 101:
                        return new List<string> { "Normal", "Coarse crackles", "Rhonchi", "Stridor", "Wheezes"};
                    case 8:
                    case 30:
                    case 50:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pneumonia", "Rhonchi", "Stridor", "Wheezes"};
                }

                // Null for codes with no case, such as 0, 23 or 7.
                return null;
            }
        }

        /// <summary>
        /// Answers whether a feature appears for the current code. The eight core vitals are
        /// available for every code. Each other named feature is available only when the code is in
        /// that feature's list, and any feature not named falls through to true. Checks run in
        /// order and the first matching feature returns. Example: Pacing with code 3 finds no 3 in
        /// its list and returns false, while Rhythm with code 3 returns true at the first test.
        /// </summary>
        public bool IsMainFeatureAvailable(MainFeatures feature)
        {
            // Core vitals bypass the code check entirely, so they are true even for 0 or an
            // unknown code.
            if(feature == MainFeatures.Rhythm || 
                feature == MainFeatures.HR || 
                feature == MainFeatures.SpO2 || 
                feature == MainFeatures.RR || 
                feature == MainFeatures.BP || 
                feature == MainFeatures.Temp || 
                feature == MainFeatures.TransitionTime ||
                feature == MainFeatures.AllNormal)
            return true;

            if (feature == MainFeatures.Pacing)
            {
                // Code 23 is listed here and returns true; codes 3, 5, 8 and 22 are not and return
                // false.
                List<int> availableSims = new List<int>() { 1, 2, 4, 14, 6, 16, 21, 20, 23,32,100,150};
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.AirwayObstruction)
            {
                // Only five codes. GetAirwayObstructionConfig also returns enabled options for 101
                // and 150, which this gate leaves out, so the two answers are independent.
                List<int> availableSims = new List<int>() { 1, 20, 21, 22, 100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.BowelSound)
            {
                // The BowelSounds property also returns lists for 2 and 20, which are absent here;
                // the gate and the list are kept separately.
                List<int> availableSims = new List<int>() { 1, 3, 4, 14, 5,6,16,8,21,22,150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.ChestRise)
            {
                List<int> availableSims = new List<int>() { 1, 20, 21, 22, 30, 100, 101,150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.BreathingPattern)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.ExhaleCO2)
            {
                List<int> availableSims = new List<int>() { 30 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Cyanosis)
            {
                // The same three codes for which GetCyanosisOnSpO2Config returns true.
                List<int> availableSims = new List<int>() { 30, 50, 32 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.HeartSound)
            {
                // Codes 2 and 23 are absent here. HeartSounds still returns a list for code 2 and
                // null for 23.
                List<int> availableSims = new List<int>() { 1, 3, 4, 14, 5, 6, 16, 8, 30, 20, 21, 22, 50, 32, 100, 101, 150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.LungSound)
            {
                // Codes 32, 100 and 150 are not here. Code 32 is covered by LungSoundExtra, and
                // 100 and 150 by LungSoundPresets. Code 2 appears in none of the three lung
                // branches.
                List<int> availableSims = new List<int>() { 1, 3, 4, 14, 5, 6, 16, 8, 30, 20, 21, 22, 50, 101 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.LungSoundExtra)
            {
                List<int> availableSims = new List<int>() { 32 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.LungSoundPresets)
            {
                List<int> availableSims = new List<int>() {  100, 150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Korotkoff)
            {
                List<int> availableSims = new List<int>() { 1, 4, 14, 5, 30, 20, 21, 22, 32, 150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.MuscleTone)
            {
                // HasMuscleToneArmSeizures narrows this set to 100 and 101.
                List<int> availableSims = new List<int>() { 30,100,101 };
                return availableSims.Contains(SimulatorType);
            }
            
            if (feature == MainFeatures.PulmonaryResistance)
            {
                // HasPulmonaryResistance also accepts 100, so the method and this feature gate
                // give different answers for code 100.
                List<int> availableSims = new List<int>() { 30, 32  };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Pulse)
            {
                // Every code here gets at least one non-null list from GetPulseConfig. Code 7 also
                // gets peripheral values there but is not listed here.
                List<int> availableSims = new List<int>() { 1, 4, 14, 2, 5, 30, 20,23, 21, 22, 32,100,101,150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.VocalSound)
            {
                // The same nineteen codes for which VocalSounds returns a list.
                List<int> availableSims = new List<int>() { 1, 3, 4, 14, 2, 5, 6, 16, 8, 30, 20, 21, 22,23, 50, 32,100,101,150 };
                return availableSims.Contains(SimulatorType);
            }
           
            if (feature == MainFeatures.TongueEdema)
            {
                // The same codes for which GetTongueEdemaValues returns a non-empty list.
                List<int> availableSims = new List<int>() { 21, 22, 32,100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.StomachDistension)
            {
                // HasExtendedStomachDistension is true only for code 21 of these three.
                List<int> availableSims = new List<int>() { 21,100,101 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.OpeningBreathsCount)
            {
                List<int> availableSims = new List<int>() { 101 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.LungCompliance)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Seizure)
            {
                // HasSeizure builds on this gate and then excludes 100.
                List<int> availableSims = new List<int>() {21,100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Compressor)
            {
                List<int> availableSims = new List<int>() { 21 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.SilencePulses)
            {
                List<int> availableSims = new List<int>() { 30 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.TongueFallback)
            {
                // This differs from the TongueFallback flag in GetAirwayObstructionConfig, which
                // is true for 1, 20, 22 and 100.
                List<int> availableSims = new List<int>() { 32,100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.CyanosisThreshold)
            {
                List<int> availableSims = new List<int>() { 32 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Pneumothorax)
            {
                List<int> availableSims = new List<int>() { 32,100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.Eyes)
            {
                List<int> availableSims = new List<int>() { 100, 150 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.CapillaryRefill)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }            
           
            if (feature == MainFeatures.Fontanelle)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.EnlargedLiver)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }

            if (feature == MainFeatures.DifficultAirway)
            {
                List<int> availableSims = new List<int>() { 100 };
                return availableSims.Contains(SimulatorType);
            }

            // Any other MainFeatures value reaches this line and is treated as available for every
            // code.
            return true;
        }

        /// <summary>
        /// Five codes count as infant. GetConfigForRhythm calls this to choose infant rate defaults
        /// and limits.
        /// </summary>
        public bool IsInfant()
        {
            if (SimulatorType == 8 || SimulatorType == 30 || SimulatorType == 50 || SimulatorType == 100 || SimulatorType == 101)
                return true;
            return false;
        }

        /// <summary>
        /// The list has a single element, so this is true only for code 50.
        /// </summary>
        public bool AreLungSoundsLinked()
        {
            List<int> availableSims = new List<int>() { 50 };
            return availableSims.Contains(SimulatorType);
        }
        /// <summary>
        /// True only for 21; the explicit 100 and 101 cases return the same false as default.
        /// </summary>
        public bool HasExtendedStomachDistension
        {
            get
            {
                switch (SimulatorType)
                {
                    case 21: return true;
                    case 100: return false;
                    case 101: return false;
                    default: return false;
                }
            }
        }

        public bool HasMuscleToneArmSeizures()
        {
            List<int> availableSims = new List<int>() { 100,101 };
            return availableSims.Contains(SimulatorType);
        }

        /// <summary>
        /// Two-step test: the Seizure gate passes for 21 and 100, then 100 is excluded, so only
        /// code 21 returns true. Trace for 100: the gate is true, the list contains 100, and the
        /// negation gives false.
        /// </summary>
        public bool HasSeizure()
        {
            if(IsMainFeatureAvailable(MainFeatures.Seizure))
            {
                List<int> availableSims = new List<int>() { 100 };
                return !availableSims.Contains(SimulatorType);
            }
            
            return false;
        }

        /// <summary>
        /// This and the next three members each return true only for code 100.
        /// </summary>
        public bool HasLimpHead()
        {
            List<int> availableSims = new List<int>() { 100 };
            return availableSims.Contains(SimulatorType);
        }
        public bool HasHeadSeizure()
        {
            List<int> availableSims = new List<int>() { 100 };
            return availableSims.Contains(SimulatorType);
        }
        public bool HasEyeSeizure()
        {
            List<int> availableSims = new List<int>() { 100 };
            return availableSims.Contains(SimulatorType);
        }
        public bool HasPupils()
        {
            List<int> availableSims = new List<int>() { 100 };
            return availableSims.Contains(SimulatorType);
        }

        /// <summary>
        /// Both listed codes also pass the ChestRise gate.
        /// </summary>
        public bool HasChestRiseExtended()
        {
            List<int> availableSims = new List<int>() { 100, 101 };
            return availableSims.Contains(SimulatorType);
        }

        /// <summary>
        /// True for every code except 101, including 0 and unknown codes; the exact complement of
        /// HasChestRiseAltName.
        /// </summary>
        public bool HasChestRiseOff
        {
            get { return (SimulatorType != 101); }
        }

        public bool HasChestRiseAltName
        {
            get { return (SimulatorType == 101); }
        }
                    
        /// <summary>
        /// Negated test: true for every code except 100, including 0, even though the
        /// LungCompliance feature gate is true only for 100.
        /// </summary>
        public bool HasExtendedLungCompliance()
        {
            List<int> availableSims = new List<int>() { 100 };
            return !availableSims.Contains(SimulatorType);
        }

        /// <summary>
        /// Includes 100, unlike the PulmonaryResistance feature gate.
        /// </summary>
        public bool HasPulmonaryResistance()
        {
            List<int> availableSims = new List<int>() { 30,32,100 };
            return availableSims.Contains(SimulatorType);
        }

        public bool HasUmbilical()
        {
            List<int> availableSims = new List<int>() { 101 };
            return availableSims.Contains(SimulatorType);
        }

        public bool HasExtendedBowelSounds()
        {
            List<int> availableSims = new List<int>() { 150 };
            return availableSims.Contains(SimulatorType);
        }

        /// <summary>
        /// Maps a rhythm name to rate settings, matching the name exactly and case-sensitively.
        /// RateType says which fields are filled: VARIABLE uses DefaultRate, RateMin and RateMax;
        /// STEPS uses DefaultRate and Rates; RATIOS uses Ratios; FIXED uses FixedRate; AMPLITUDE
        /// uses the three amplitude fields. Fields a case does not set keep their default of 0 or
        /// null, so callers must branch on RateType first.
        /// </summary>
        public ECGConfig GetConfigForRhythm(string rhythm)
        {
            switch (rhythm)
            {
                // Infant codes get a higher default and ceiling. Code 100 yields a default of 115
                // within 20 to 320; code 1 yields 80 within 20 to 200. IsInfant is called once for
                // each age-dependent field.
                case "Sinus":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = IsInfant() ? 115 : 80, 
                        RateMin = 20, 
                        RateMax = IsInfant() ? 320 : 200,
                        Extrasystoles = new List<Extrasystole>() { 
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.PJC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC) }
                    };

                // The default of 180 is the same for both ages and lies inside both ranges: 90 to
                // 320 for infants and 140 to 260 otherwise. No extrasystole list is set, so
                // Extrasystoles is null.
                case "AtrialTach":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = 180, 
                        RateMin = IsInfant() ? 90 : 140, 
                        RateMax = IsInfant() ? 320 : 260,                        };
                // Same limits as AtrialTach, with a lower default of 160.
                case "SVT":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = 160, 
                        RateMin = IsInfant() ? 90 : 140, 
                        RateMax = IsInfant() ? 320 : 260,                        };
                // No age variant: 50 within 40 to 220 for every code.
                case "JuncRhythm":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = 50, 
                        RateMin = 40, 
                        RateMax = 220,                        };                
                case "AtrialFib":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = 160, 
                        RateMin = 50, 
                        RateMax = 240,                        };

                // Step mode. DefaultRate 100 is one of the three allowed rates, and RateMin and
                // RateMax stay 0.
                case "AtrialFlutter":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_STEPS, 
                        DefaultRate = 100, 
                        Rates = new List<double>() { 75, 100, 150 }
                    };

                // Same extrasystole choices as Sinus, but no age variant and a ceiling of 135.
                case "AV1":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = 20,
                        RateMax = 135,
                        Extrasystoles = new List<Extrasystole>() { 
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.PJC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC) }
                    };

                // Ratio mode sets no DefaultRate, so it stays 0. Each AVBlockRatio carries its own
                // rate and display text, for example 4:3 at 60. The extrasystole list omits PJC.
                case "AV2Type1":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_RATIOS,                        
                        Ratios = new List<AVBlockRatio>() { 
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO1_3TO2, Rate = 50, Text = "3:2" },
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO1_4TO3, Rate = 60, Text = "4:3" },
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO1_5TO4, Rate = 65, Text = "5:4" }, },
                        Extrasystoles = new List<Extrasystole>() { 
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),                            
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC) }

                    };

                // Ratios are ordered by rate (40, 55 and 60), with the same extrasystole choices
                // as AV2Type1.
                case "AV2Type2":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_RATIOS, 
                        Ratios = new List<AVBlockRatio>() { 
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO2_2TO1, Rate = 40, Text = "2:1" },
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO2_4TO3_3TO2, Rate = 55, Text = "3:2" },
                            new AVBlockRatio() { Ratio = AVBlockRatios.AVBLOCKRATIO2_4TO3, Rate = 60, Text = "4:3" }, },
                        Extrasystoles = new List<Extrasystole>() { 
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),                            
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC) }
                    };

                // The infant range of 20 to 100 and the adult range of 10 to 50 both contain the
                // shared default of 40.
                case "AV3":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,                        
                        DefaultRate = 40, 
                        RateMin = IsInfant() ? 20 : 10,
                        RateMax = IsInfant() ? 100 : 50, 
                    };


                // Only the minimum depends on age: 14 for infants and 10 otherwise.
                case "Idioventricular":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,                        
                        DefaultRate = 80, 
                        RateMin =IsInfant() ? 14 : 10,
                        RateMax = 100,                        
                    };


                case "VT":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,                        
                        DefaultRate = 180, 
                        RateMin = 120, 
                        RateMax = IsInfant() ? 320 : 240,                        
                    };


                // Same settings as VT.
                case "VT2":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,                        
                        DefaultRate = 180, 
                        RateMin = 120, 
                        RateMax = IsInfant() ? 320 : 240,                        
                    };


                // Fixed mode uses only FixedRate; DefaultRate and the limits stay 0.
                case "TDePointes":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_FIXED, 
                        FixedRate = 180 
                    };

                // Amplitude mode sets no rate fields; the caller reads DefaultAmplitude 40 within
                // 10 to 100.
                case "VF":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_AMPLITUDE, 
                        DefaultAmplitude = 40, 
                        AmplitudeMin = 10, 
                        AmplitudeMax = 100 
                    };

                case "Asystole":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_FIXED, 
                        FixedRate = 0 
                    };

                // No age variant.
                case "Pacemaker":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE,                        
                        DefaultRate = 80, 
                        RateMin = 50, 
                        RateMax = 150 
                    };

                // These seven names share the Sinus settings, including its age variants and
                // extrasystole list.
                case "WPW":
                case "Hyperkalemic":
                case "Ischemia":
                case "Long QT":
                case "InfAMI":
                case "LBBB":
                case "RBBB":
                    return new ECGConfig 
                    { 
                        RateType = HeartRateTypes.RATE_VARIABLE, 
                        DefaultRate = IsInfant() ? 115 : 80, 
                        RateMin = 20, 
                        RateMax = IsInfant() ? 320 : 200,
                        Extrasystoles = new List<Extrasystole>() { 
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.PJC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC) }
                    };
            }

            // An unrecognised name, including null, gets the same result as Asystole: a fixed rate
            // of 0.
            return new ECGConfig { RateType = HeartRateTypes.RATE_FIXED, FixedRate = 0 };
        }

        /// <summary>
        /// Returns the allowed central and peripheral pulse values for the current code. Most
        /// configured codes get 0 to 3 on both sides. Codes 21, 100 and 101 stop at 2, and code 30
        /// offers only 0 and 2 centrally. A null list means that side gets no values here.
        /// </summary>
        public PulseConfig GetPulseConfig()
        {
            switch (SimulatorType)
            {
                case 1: return new PulseConfig { CentralValues = new List<double>() {0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };
                // Code 2 sets only central values, as do 23 and 30; codes 5 and 7 set only
                // peripheral values.
                case 2: return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = null};
                // A default struct, so both lists are null. The same holds for every later new
                // PulseConfig() case and for codes with no case, such as 0 or 50.
                case 3: return new PulseConfig();
                case 4: return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };
                case 5: return new PulseConfig { CentralValues = null, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };
                case 6: return new PulseConfig();
                case 7: return new PulseConfig { CentralValues = null, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };
                case 8: return new PulseConfig();

                case 9: return new PulseConfig();
                case 10: return new PulseConfig();
                case 11: return new PulseConfig();
                case 12: return new PulseConfig();
                case 13: return new PulseConfig();                
                case 14: return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };

                case 15: return new PulseConfig();
                case 16: return new PulseConfig();
                case 17: return new PulseConfig();
                case 18: return new PulseConfig();
                case 19: return new PulseConfig();

                case 20 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };

                case 21 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2 }, PeripheralValues = new List<double>() { 0, 1, 2 } };
                case 22 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };

                case 23 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = null };

                case 24: return new PulseConfig();
                case 25: return new PulseConfig();
                case 26: return new PulseConfig();
                case 27: return new PulseConfig();
                case 28: return new PulseConfig();
                case 29: return new PulseConfig();

                // Only two central values, 0 and 2, and no peripheral list.
                case 30: return new PulseConfig { CentralValues = new List<double>() { 0, 2 }, PeripheralValues = null };

                case 31: return new PulseConfig();

                case 32 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };

                case 100: return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2 }, PeripheralValues = new List<double>() { 0, 1, 2 } };
                case 101 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2 }, PeripheralValues = new List<double>() { 0, 1, 2 } };
                case 150 : return new PulseConfig { CentralValues = new List<double>() { 0, 1, 2, 3 }, PeripheralValues = new List<double>() { 0, 1, 2, 3 } };
            }

            return new PulseConfig();
        }

        /// <summary>
        /// Codes 21, 22 and 100 get three levels; code 32 gets Normal and Max without Medium. Other
        /// codes get an empty list rather than null, unlike the sound list properties.
        /// </summary>
        public List<TongueEdemaValues> GetTongueEdemaValues()
        {
            switch (SimulatorType)
            {
                case 21:
                case 22:
                case 100:                    
                    return new List<TongueEdemaValues>() { TongueEdemaValues.Normal, TongueEdemaValues.Medium, TongueEdemaValues.Max};
                case 32:
                    return new List<TongueEdemaValues>() { TongueEdemaValues.Normal, TongueEdemaValues.Max};
            }

            return new List<TongueEdemaValues>();
        }


        /// <summary>
        /// True only for 30, 32 and 50. Every listed false case matches the fallback, so the result
        /// is simply membership in those three codes, the same set as the Cyanosis gate.
        /// </summary>
        public bool GetCyanosisOnSpO2Config()
        {
            switch (SimulatorType)
            {
                case 1: return false;
                case 2: return false;
                case 3: return false;
                case 4: return false;
                case 5: return false;
                case 6: return false;
                case 7: return false;
                case 8: return false;
                case 9: return false;
                case 14: return false;
                case 16: return false;
                case 20 : return false;
                case 21 : return false;

                case 22 : return false;
                case 23 : return false;
                case 30 : return true;
                case 32 : return true;
                case 50 : return true;
            }
            return false;
        }

        /// <summary>
        /// Only code 101.
        /// </summary>
        public bool HasLungInflation
        {
            get
            {
                return (SimulatorType==101);
            }

        }

        /// <summary>
        /// Three enabled profiles: 1, 20 and 22 allow tongue fallback; 21, 150 and 101 do not; 100
        /// enables every option, including partial blockage. The codes listed from 2 to 32 share
        /// the default section, so they and any unlisted code get every flag false; removing those
        /// labels would change nothing.
        /// </summary>
        public AirwayConfig GetAirwayObstructionConfig()
        {
            switch (SimulatorType)
            {
                case 1: 
                case 20: 
                case 22: 
                    return new AirwayConfig { Blockage = true, AirwayClosed = true, AirwayOpen = true, TongueFallback = true, PartialBlockage = false };
                case 21:
                case 150 : 
                case 101: 
                    return new AirwayConfig { Blockage = true, AirwayClosed = true, AirwayOpen = true, TongueFallback = false, PartialBlockage = false };
                case 100 : return new AirwayConfig { Blockage = true, AirwayClosed = true, AirwayOpen = true, TongueFallback = true, PartialBlockage = true };                    
                                   
                case 2:
                case 3: 
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 14:
                case 16:
                case 23:
                case 30 : 
                case 32 :                     
                default: return new AirwayConfig { Blockage = false, AirwayClosed = false, AirwayOpen = false, TongueFallback = false, PartialBlockage = false };

            }            
        }

        /// <summary>
        /// False only for code 101.
        /// </summary>
        public bool IsTempPeriAvailable {
            get
            {
                return (SimulatorType!=101);                    
            }

        }

        /// <summary>
        /// Code 101 narrows the temperature range to 30 to 42, read together with TempMax. Every
        /// other code, 0 included, gets 20 to 45.
        /// </summary>
        public int TempMin
        {
            get
            {
                switch (SimulatorType)
                {
                    case 101 : return 30;
                    default: return 20;

                }
            }
        }

        public int TempMax
        {
            get
            {
                switch (SimulatorType)
                {
                    case 101: return 42;
                    default: return 45;

                }
            }
        }

        /// <summary>
        /// Code 101 caps systolic pressure at 150 and, through BPDiaMax, diastolic at 100; every
        /// other code gets 300 and 200.
        /// </summary>
        public int BPSysMax
        {
            get
            {
                switch (SimulatorType)
                {                    
                    case 101: return 150;
                    default: return 300;

                }
            }
        }

        public int BPDiaMax
        {
            get
            {
                switch (SimulatorType)
                {
                    case 101: return 100;
                    default: return 200;

                }
            }
        }
    }

    /// <summary>
    /// Copying this struct copies its fields, but the list fields are references, so copies share
    /// the same lists. GetConfigForRhythm fills only the fields that match RateType.
    /// </summary>
    public struct ECGConfig
    {
        // Rate Type
        public HeartRateTypes RateType { get; set; }

        // Variable Rate Config
        public int DefaultRate { get; set; }

        // Variable Rate Config
        public int  RateMin { get; set; }

        // Variable Rate Config
        public int RateMax { get; set; }

        // Extrasystole Config
        public List<Extrasystole>  Extrasystoles { get; set; }
        // Step Rate Config
        public List<double> Rates { get; set; }

        // Fixed Rate Config
        public int FixedRate { get; set; }

        // VF Rate Config - Amplitude
        public int DefaultAmplitude { get; set; }

        // VF Rate Config - Amplitude
        public int AmplitudeMin { get; set; }

        // VF Rate Config - Amplitude
        public int AmplitudeMax { get; set; }

        // Ratio Rate Config - Ratios
        public List<AVBlockRatio> Ratios { get; set; }
    }

    /// <summary>
    /// A null list in either property means GetPulseConfig gave that side no values.
    /// </summary>
    public struct PulseConfig
    {
        public List<double> CentralValues { get; set; }
        public List<double> PeripheralValues { get; set; }
    }

    /// <summary>
    /// Each entry pairs an AVBlockRatios value with the rate used for it and a label such as "3:2".
    /// </summary>
    public struct AVBlockRatio
    {
        public AVBlockRatios Ratio { get; set; }
        public int Rate { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Built through FromType, which keeps the numeric enum value in Index and a display label in
    /// Name.
    /// </summary>
    public struct Extrasystole
    {
        public enum ExtrasystoleType
        {            
            /// <summary>
            /// Numbering starts at 1, so PJC is 2 and RT_PVC is 6. The rhythm lists put RT_PVC
            /// before COUP_PVC, so a list position does not match Index.
            /// </summary>
            NORMAL = 1 ,
            PJC,
            UNI_PVC,
            COUP_PVC,
            MULTI_PVC,
            RT_PVC
        }

        public string Name { get; set; }
        public int Index { get; set; }

        public static Extrasystole FromType(ExtrasystoleType extrasystoleType)
        {
            var e = new Extrasystole();
                
            // Index is set before the switch, so it keeps the raw value even when Name falls to
            // "Unknown".
            e.Index = (int)extrasystoleType;
            switch (extrasystoleType)
            {
                // A zero value, such as default(ExtrasystoleType), also maps to "None", with Index
                // 0.
                case 0:
                case ExtrasystoleType.NORMAL:
                    e.Name = "None";
                    break;
                case ExtrasystoleType.COUP_PVC:
                    e.Name = "Coupled PVC";
                    break;
                case ExtrasystoleType.MULTI_PVC:
                    e.Name = "Multifocal PVC";
                    break;
                case ExtrasystoleType.PJC:
                    e.Name = "PJC";
                    break;
                case ExtrasystoleType.RT_PVC:
                    e.Name = "PVC R/T";
                    break;
                case ExtrasystoleType.UNI_PVC:
                    e.Name = "Unifocal PVC";
                    break;
                // Any value outside 0 to 6, produced by casting an integer, gets "Unknown".
                default:
                    e.Name = "Unknown";
                    break;
            }

            return e;
        }
    }
    /// <summary>
    /// Every flag is false in the default case of GetAirwayObstructionConfig.
    /// </summary>
    public struct AirwayConfig
    {
        public bool Blockage { get; set; }
        public bool PartialBlockage { get; set; }
        public bool AirwayOpen { get; set; }
        public bool AirwayClosed { get; set; }
        public bool TongueFallback { get; set; }
    }

    /// <summary>
    /// Each setter stores the value and then raises a change notification, passing the property
    /// name as a string, without checking whether the value changed. Renaming a property means
    /// changing the matching string too.
    /// </summary>
    public class Sound : Notifier
    {
        private string _fileName = string.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// Starts as an empty stream, so Stream is not null unless a caller assigns null.
        /// </summary>
        private MemoryStream _stream = new MemoryStream();

        public string FileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public MemoryStream Stream
        {
            get { return _stream; }
            set
            {
                _stream = value;
                RaisePropertyChanged("Stream");
            }
        }
    }
}
