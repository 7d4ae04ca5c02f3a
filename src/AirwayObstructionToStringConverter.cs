/*
 * Maps an integer airway-obstruction code to a display label for WPF bindings and maps the label
 * back to the same code. Convert reads the bound value and falls back to the converter parameter
 * when the value does not parse. It returns null when neither parses or the code is not in its
 * table. ConvertBack is the same table in reverse, so a code or label added to one switch has to
 * be added to the other.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class AirwayObstructionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int inValue = -1;
            bool success = false;

            if (value != null)
            {
                // Parsing goes through ToString, so a boxed int, a numeric string or any object
                // whose text is an integer all work.
                success = Int32.TryParse(value.ToString(), out inValue);
            }

            if (!success && parameter != null)
            {
                // The parameter acts as a default code, e.g. value null and parameter "3" gives
                // "Both sides blockage".
                success = Int32.TryParse(parameter.ToString(), out inValue);
            }

            if (!success)
            {
                return null;
            }

            // Only 0 to 6, 8, 10 and 12 have labels; 7, 9, 11 and anything else give null.
            switch (inValue)
            {
			case 0:
				return "No blockage";
			case 1:
				return "Left side blockage";
			case 2:
				return "Right side blockage";
			case 3:
				return "Both sides blockage";
			case 4:
				return "Left side open, right side partial";
			case 5:
				return "Left side blocked, right side partial";
			case 6:
				return "Tongue Fallback";
			case 8:
				return "Left side partial, right side open";
			case 10:
				return "Left side partial, right side blockage";
			case 12:
				return "Both partial";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The value is not null-checked, so it must be set; text that matches no label
			// exactly, including by case, gives null.
			switch(value.ToString())
			{
			case "No blockage":
				return 0;
			case "Left side blockage":
				return 1;
			case "Right side blockage":
				return 2;
			case "Both sides blockage":
				return 3;
			case "Left side open, right side partial":
				return 4;
			case "Left side blocked, right side partial":
				return 5;
			case "Tongue Fallback":
				return 6;
			case "Left side partial, right side open":
				return 8;
			case "Left side partial, right side blockage":
				return 10;
			case "Both partial":
				return 12;
				default:
					return null;
			}
        }
    }
}
