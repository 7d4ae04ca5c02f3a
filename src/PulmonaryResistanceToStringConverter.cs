/*
 * Maps an integer pulmonary-resistance code to a display label for WPF bindings and maps the label
 * back to the code. Convert reads the bound value and uses the converter parameter only when the
 * value does not parse, returning null for unparsable input or an unlisted code. ConvertBack is
 * the same table reversed, so both switches must be edited together.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class PulmonaryResistanceToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int inValue = -1;
            bool success = false;

            if (value != null)
            {
                // Parsing uses ToString, so a boxed int or numeric string both work, e.g. "10"
                // gives "Left partial, right blocked".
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

            // Labels exist only for 0 to 5, 8, 10 and 12; 6, 7, 9, 11 and anything else give null.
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
					return "Left open, right partial";
				case 5:
					return "Left blocked, right partial";
				case 8:
					return "Left partial, right open";
				case 10:
					return "Left partial, right blocked";
				case 12:
					return "Both partial";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The value is not null-checked; the text must match a label exactly, including case,
			// or null is returned.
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
				case "Left open, right partial":
					return 4;
				case "Left blocked, right partial":
					return 5;
				case "Left partial, right open":
					return 8;
				case "Left partial, right blocked":
					return 10;
				case "Both partial":
					return 12;
				default:
					return null;
			}
        }
    }
}
