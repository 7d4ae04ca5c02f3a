/*
 * Maps an integer muscle-tone code to a display label for WPF bindings and maps the label back.
 * Convert takes the bound value, or the converter parameter when the value does not parse, and
 * returns null for unparsable input or a code outside 1 to 6. ConvertBack mirrors the same table,
 * so both switches must change together.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class MuscleToneToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int inValue = -1;
            bool success = false;

            if (value != null)
            {
                // Any object whose text is an integer parses, e.g. "4" gives "Seizure".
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

            // 0 has no label and gives null, like any other unlisted code.
            switch (inValue)
            {
                case 1:
                    return "Tone";
                case 2:
                    return "Limp";
                case 3:
                    return "Motion";
                case 4:
                    return "Seizure";
				case 5:
					return "Seizure, left arm";
				case 6:
					return "Seizure, right arm";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The value is not null-checked; text must match a label exactly, or the result is
			// null.
			switch(value.ToString())
				{
					case "Tone":
						return 1;
					case "Limp":
						return 2;
					case "Motion":
						return 3;
					case "Seizure":
						return 4;
					case "Seizure, left arm":
						return 5;
					case "Seizure, right arm":
						return 6;
					default:
						return null;
				}
        }
    }
}
