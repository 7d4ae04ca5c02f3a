/*
 * Maps an integer pulse-strength code from 0 to 3 to a display label for WPF bindings and maps the
 * label back. Convert uses the bound value, or the converter parameter if the value does not
 * parse, and returns null for unparsable input or a code outside 0 to 3. ConvertBack reverses the
 * same table.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class PulseToStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int inValue = -1;
            bool success = false;

            if (value != null)
            {
                // Any object whose text is an integer parses, e.g. value null and parameter "2"
                // gives "Normal".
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

            switch (inValue)
            {
                case 0:
                    return "Absent";
                case 1:
                    return "Weak";
                case 2:
                    return "Normal";
                case 3:
                    return "Strong";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is not null-checked; unmatched text, including a difference in case, gives
            // null.
            switch (value.ToString())
            {
                case "Absent":
                    return 0;
                case "Weak":
                    return 1;
                case "Normal":
                    return 2;
                case "Strong":
                    return 3;
                default:
                    return null;
            }
        }
    }
}
