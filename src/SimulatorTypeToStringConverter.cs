/*
 * Maps an integer simulator type code to its display name for WPF bindings and maps the name back
 * to the code. Convert reads the bound value, or the converter parameter if the value does not
 * parse, and returns null for unparsable input or an unlisted code. The codes are not contiguous:
 * 1 to 9, 14, 16, 20 to 23, 30, 32, 50, 100, 101 and 150. ConvertBack holds the same 21 pairs in
 * reverse, so a new code must be added to both switches. Unlike SimulatorTypeConverter, code 22
 * has an entry here.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class SimulatorTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int inValue = -1;
            bool success = false;

            if (value != null)
            {
                // Parsing goes through ToString, so a boxed int and a numeric string behave the
                // same.
                success = Int32.TryParse(value.ToString(), out inValue);
            }

            if (!success && parameter != null)
            {
                success = Int32.TryParse(parameter.ToString(), out inValue);
            }

            if (!success)
            {
                return null;
            }

            // Gaps such as 10 to 13 or 24 to 29 fall to the default and give null.
            switch (inValue)
            {
				case 1:
                    return "ALS Simulator";
                case 2:
                    return "MegaCode Kelly Basic";
                case 3:
                    return "Sounds Trainer";
                case 4:
                    return "MegaCode Kelly Advanced";
                case 5:
                    return "Nursing Anne";
                case 6:
                    return "MegaCode Kid";
                case 7:
                    return "Blood Pressure Trainer";
                case 8:
                    return "Nursing Baby";
                case 9:
                    return "Arrhythmia Trainer";
                case 14:
                    return "Nursing Kelly";
                case 16:
                    return "Nursing Kid";
                case 20:
                    return "Resusci Anne Simulator";
                case 21:
                    return "SimJunior";
                case 22:
                    return "SimMom";
				case 23:
					return "Resusci Anne Advanced Skilltrainer";
                case 30:
                    return "SimNewB Classic";
                case 32:
                    return "SimMan ALS";
				case 50:
					return "Premature Anne";
				case 100:
					return "SimBaby";
				case 101:
					return "SimNewB";
				case 150:
					return "Nursing Anne Simulator";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The value is not null-checked; only an exact, case-sensitive match on a listed name
			// returns a code, anything else null.
			switch(value.ToString())
			{
				case "ALS Simulator":
					return 1;
				case "MegaCode Kelly Basic":
					return 2;
				case "Sounds Trainer":
					return 3;
				case "MegaCode Kelly Advanced":
					return 4;
				case "Nursing Anne":
					return 5;
				case "MegaCode Kid":
					return 6;
				case "Blood Pressure Trainer":
					return 7;
				case "Nursing Baby":
					return 8;
				case "Arrhythmia Trainer":
					return 9;
				case "Nursing Kelly":
					return 14;
				case "Nursing Kid":
					return 16;
				case "Resusci Anne Simulator":
					return 20;
				case "SimJunior":
					return 21;
				case "SimMom":
					return 22;
				case "Resusci Anne Advanced Skilltrainer":
					return 23;
				case "SimNewB Classic":
					return 30;
				case "SimMan ALS":
					return 32;
				case "Premature Anne":
					return 50;
				case "SimBaby":
					return 100;
				case "SimNewB":
					return 101;
				case "Nursing Anne Simulator":
					return 150;
				default:
					return null;
			}
        }
    }
}
