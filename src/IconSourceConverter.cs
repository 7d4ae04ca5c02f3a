/*
 * Converts between integer icon indices and image paths under Graphics/ for WPF data binding.
 * Convert looks an index up in one fixed path array, and ConvertBack searches the same array for a
 * path to recover its index. The order of the array therefore defines the stored number of every
 * icon, and the two directions agree only while that order stays the same. Sources exposes the
 * array itself, for example as a list of choices to pick from.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class IconSourceConverter : IValueConverter
    {
        /// <summary>
        /// The position of each path in this array is its numeric value in both directions, so
        /// inserting or reordering entries changes which icon every stored index shows. Appending
        /// at the end keeps existing indices valid.
        /// </summary>
        string[] iconSource = new string[]{
"",
"Graphics/Icon_Event_A.png",
"Graphics/Icon_Event_B.png",
"Graphics/Icon_Event_C.png",
"Graphics/Icon_Event_D.png",
"Graphics/Icon_Event_E.png",
"Graphics/Icon_Event_ArrivalAtScene.png",
"Graphics/Icon_Event_Breathing.png",
"Graphics/Icon_Event_Correct.png",
"Graphics/Icon_Event_CRM.png",
"Graphics/Icon_Event_Defib.png",
"Graphics/Icon_Event_Medication.png",
"Graphics/Icon_Event_Miscellaneous.png",
"Graphics/Icon_Event_Missed_Learning_Objective.png",
"Graphics/Icon_Event_Nurse.png",
"Graphics/Icon_Event_Obtain_Vital_Signs.png",
"Graphics/Icon_Event_Optional.png",
"Graphics/Icon_Event_Physician.png",
"Graphics/Icon_Event_Suitcase.png",
"Graphics/Icon_Event_Surgeon.png",
"Graphics/Icon_event_AB.png",
"Graphics/Icon_event_ABCDE.png",
"Graphics/Icon_event_AdvancedAirway.png",
"Graphics/Icon_event_bag.png",
"Graphics/Icon_event_BlackCurveHigher.png",
"Graphics/Icon_event_BlackCurveLower.png",
"Graphics/Icon_event_blood.png",
"Graphics/Icon_event_CaringHands.png",
"Graphics/Icon_event_CD.png",
"Graphics/Icon_event_clipboard.png",
"Graphics/Icon_event_Communication.png",
"Graphics/Icon_event_Compressions.png",
"Graphics/Icon_event_CPRInfant.png",
"Graphics/Icon_event_diagnostics.png",
"Graphics/Icon_event_Finish.png",
"Graphics/Icon_event_flatline.png",
"Graphics/Icon_event_fluid.png",
"Graphics/Icon_event_GreenCurveHigher.png",
"Graphics/Icon_event_GreenCurveLower.png",
"Graphics/Icon_event_Immobilization.png",
"Graphics/Icon_event_IVaccess.png",
"Graphics/Icon_event_OpenAirwayInfant.png",
"Graphics/Icon_event_Pain.png",
"Graphics/Icon_event_PAT.png",
"Graphics/Icon_event_PEA.png",
"Graphics/Icon_event_RedCurveHigher.png",
"Graphics/Icon_event_RedCurveLower.png",
"Graphics/Icon_event_ROSC.png",
"Graphics/Icon_event_sinus.png",
"Graphics/Icon_event_stethoscope.png",
"Graphics/Icon_event_Trauma.png",
"Graphics/Icon_event_VentillationsInfant.png",
"Graphics/Icon_event_vf.png",
"Graphics/Icon_event_Bleeding.png",
"Graphics/Icon_event_CallForHelp.png",
"Graphics/Icon_event_CheckEquipment.png",
"Graphics/Icon_event_Checklist.png",
"Graphics/Icon_event_Checkmark.png",
"Graphics/Icon_event_Cricothyrotomy.png",
"Graphics/Icon_event_Heart.png",
"Graphics/Icon_event_Monitoring.png",
"Graphics/Icon_event_PatientEducation.png",
"Graphics/Icon_event_SafetyPrecautions.png",
"Graphics/Icon_event_SemiConscious.png",
"Graphics/Icon_event_TransferPatient.png",
"Graphics/Icon_event_Triage.png",
"Graphics/Icon_event_Wrong.png"};
        /// <summary>
        /// Returns the converter's own array rather than a copy, so any change a caller makes to it
        /// also changes what Convert and ConvertBack produce.
        /// </summary>
        public string[] Sources
        {
            get
            {
                return iconSource;
            }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value == null)
                return null;

            // The binding source must supply a boxed int here, because unboxing a value of any
            // other type fails.
            int val = (int)value;

            // Only the upper bound is checked: an index of 67 or more, one past the last entry,
            // yields null instead of a path.
            if (val < iconSource.Length)
            {
                return iconSource[val];
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            // The search is linear and compares strings with ordinal equality, so a path matches
            // only when its letter case is exactly the same. For example,
            // "Graphics/Icon_Event_Medication.png" yields 11.
            for (int i = 0; i < iconSource.Length; ++i)
            {
                if (iconSource[i] == (string)value)
                {
                    return i;
                }
            }
            // A path that is not in the array converts back to index 0, which is the first entry,
            // and is not reported as an error.
            return 0;

        }


        #endregion
    }

}
