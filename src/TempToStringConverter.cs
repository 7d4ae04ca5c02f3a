/*
 * Formats a temperature held as an int in tenths of a degree Celsius, with options taken from the
 * comma-separated converter parameter. "Full" adds the Fahrenheit value, and "Small" together with
 * "TPeri" puts parentheses around the text. For a null value it gives "(Auto)" or "(Automatic)"
 * when TPeri is requested and FeatureManager reports it available, otherwise null.
 */
using System;
using System.Collections;
using System.Windows.Data;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
	public class TempToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Tokens are matched exactly and not trimmed, so "Full, Small" yields " Small", which
            // does not match "Small".
            IList parameters = parameter!=null ? parameter.ToString().Split(',') : new string[0];

			// No value
			if (value == null)
			{
				if (parameters.Contains("TPeri") && FeatureManager.Instance.IsTempPeriAvailable)
				{
					if(parameters.Contains("Small"))
						return "(Auto)";
					else
						return "(Automatic)";
				}
				return null;
			}
			try
            {
                // Example: 375 gives 37.5 °C and 375 × 0.18 + 32 = 99.5 °F; with "Full" the text
                // is "37.5 °C  (99.5°F)".
                double temperatureC = (int)value / 10.0;
                double temperatureF = ((int)value * 0.18) + 32;

				// The "#0.#" format keeps at most one decimal and drops a trailing zero, so 370
				// shows as "37".
				string result = (parameters.Contains("Full") ? temperatureC.ToString("#0.#") + " °C  (" + temperatureF.ToString("#0.#") + "°F)" : temperatureC.ToString("#0.#")+ " °C");

				// Small is how the value is displayed
				if (parameters.Contains("Small") && parameters.Contains("TPeri"))
					result = "(" + result + ")";

				return result;
			}	
			catch(Exception)		
            {
                // A value that is not a boxed int fails the cast and ends here as null.
                return null;
            }
        }

         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
