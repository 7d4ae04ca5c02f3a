/*
 * Turns a feature name, passed as the converter parameter, into a Visibility that is Visible only
 * when FeatureManager reports the matching main feature available. A null bound value always gives
 * Collapsed; otherwise the value is not read. Three airway-obstruction variants and two chest-rise
 * label variants are first checked against FeatureManager flags. The ones that pass are renamed to
 * their common feature, and FeatureFromString then turns the text into a MainFeatures member for
 * the availability check.
 */
using System;
using System.Windows;
using System.Windows.Data;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    public class MainFeatureConverter : IValueConverter
    {
		#region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// When the value is set, the parameter must be set too, since its ToString is called
			// without a check.
			if (value != null) {
                // AirwayObstructionWithPartials / AirwayObstructionWithoutPartials / AirwayObstructionAsLungInflation
                if (parameter.ToString() == "AirwayObstructionWithPartials"
                    || parameter.ToString() == "AirwayObstructionWithoutPartials"
                    || parameter.ToString() == "AirwayObstructionAsLungInflation")
                {
                    // The lung-inflation variant depends only on HasLungInflation and never
                    // reaches the availability check.
                    if (parameter.ToString() == "AirwayObstructionAsLungInflation") {
                        return FeatureManager.Instance.HasLungInflation ? Visibility.Visible : Visibility.Collapsed;

                    } else if (parameter.ToString() == "AirwayObstructionWithoutPartials"){
                        // The variant without partials is hidden under lung inflation or when the
                        // config has PartialBlockage. For example, HasLungInflation false and
                        // PartialBlockage true hides this one but lets the variant with partials
                        // go on.
                        if (FeatureManager.Instance.HasLungInflation
                            || FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage)
                            return Visibility.Collapsed;

                    } else if (parameter.ToString() == "AirwayObstructionWithPartials"){
                        // The variant with partials needs the opposite: no lung inflation and
                        // PartialBlockage set.
                        if (FeatureManager.Instance.HasLungInflation
                            || !FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage)
                            return Visibility.Collapsed;
                    }
                    // A surviving variant is checked as the plain AirwayObstruction feature; the
                    // chest-rise tests below do not match this name.
                    parameter = "AirwayObstruction";
                }

                // ChestRise normal vs alt name
                if (parameter.ToString() == "ChestRiseNormalName" && FeatureManager.Instance.HasChestRiseAltName)
                {
                    // The normal chest-rise label is hidden when an alternative name exists.
                    return Visibility.Collapsed;
                }
                else if (parameter.ToString() == "ChestRiseAltName" && !FeatureManager.Instance.HasChestRiseAltName)
                {
                    // The alternative label is hidden when there is no alternative name, so only
                    // one of the two labels can pass.
                    return Visibility.Collapsed;
                }
                else if (parameter.ToString() == "ChestRiseNormalName"
                        || parameter.ToString() == "ChestRiseAltName")
                {
                    // The label that passes is checked as the plain ChestRise feature.
                    parameter = "ChestRise";
                }

                // Any other parameter text goes straight to FeatureFromString.
                return FeatureManager.Instance.IsMainFeatureAvailable(FeatureFromString(parameter.ToString()))
                    ? Visibility.Visible : Visibility.Collapsed;
            }
			else
				return Visibility.Collapsed;
		}

         /// <summary>
         /// One-way converter: ConvertBack returns null.
         /// </summary>
         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
		#endregion
        
        #region Helper Methods

        /// <summary>
        /// Matches exact, case-sensitive names to MainFeatures. Unknown text falls back to Rhythm,
        /// so a misspelt parameter shows or hides with Rhythm's availability.
        /// </summary>
        private MainFeatures FeatureFromString(string inString)
        {
            switch (inString)
            {
                case "Rhythm":
                    return MainFeatures.Rhythm;
                case "HR":
                    return MainFeatures.HR;
                case "BP":
                    return MainFeatures.BP;
                case "Temp":
                    return MainFeatures.Temp;
                case "RR":
                    return MainFeatures.RR;
                case "SpO2":
                    return MainFeatures.SpO2;
                case "Cyanosis":
                    return MainFeatures.Cyanosis;
                case "Pacing":
                    return MainFeatures.Pacing;
                case "AllNormal":
                    return MainFeatures.AllNormal;
                case "BowelSound":
                    return MainFeatures.BowelSound;
                case "Korotkoff":
                    return MainFeatures.Korotkoff;
                case "HeartSound":
                    return MainFeatures.HeartSound;
                case "LungSound":
                    return MainFeatures.LungSound;
                case "LungSoundExtra":
                    return MainFeatures.LungSoundExtra;
                case "LungSoundPresets":
                    return MainFeatures.LungSoundPresets;
                case "AirwayObstruction":
                    return MainFeatures.AirwayObstruction;
                case "PulmonaryResistance":
                    return MainFeatures.PulmonaryResistance;
                case "ChestRise":
                    return MainFeatures.ChestRise;
                case "BreathingPattern":
                    return MainFeatures.BreathingPattern;
                case "ExhaleCO2":
                    return MainFeatures.ExhaleCO2;
                case "Pulse":
                    return MainFeatures.Pulse;
                case "MuscleTone":
                    return MainFeatures.MuscleTone;
                case "VocalSound":
                    return MainFeatures.VocalSound;
                case "TransitionTime":
                    return MainFeatures.TransitionTime;
                case "TongueEdema":
                    return MainFeatures.TongueEdema;
                case "StomachDistension":
                    return MainFeatures.StomachDistension;
                case "LungCompliance":
                    return MainFeatures.LungCompliance;
                case "OpeningBreathsCount":
                    return MainFeatures.OpeningBreathsCount;
                case "Seizure":
                    return MainFeatures.Seizure;
                case "Compressor":
                    return MainFeatures.Compressor;
                case "SilencePulses":
                    return MainFeatures.SilencePulses;
                case "TongueFallback":
                    return MainFeatures.TongueFallback;
                case "CyanosisThreshold":
                    return MainFeatures.CyanosisThreshold;
                case "Pneumothorax":
                    return MainFeatures.Pneumothorax;
                case "CapillaryRefill":
                    return MainFeatures.CapillaryRefill;
                case "Eyes":
                    return MainFeatures.Eyes;
                case "Fontanelle":
                    return MainFeatures.Fontanelle;
                case "EnlargedLiver":
                    return MainFeatures.EnlargedLiver;
                case "DifficultAirway":
                    return MainFeatures.DifficultAirway;
                default:
                    return MainFeatures.Rhythm;
            }
        }
        #endregion
    }
}
