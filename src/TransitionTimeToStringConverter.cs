/*
 * Shows an int count of seconds as minutes and seconds; a null value, or one that is not a boxed
 * int, gives null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class TransitionTimeToStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			if(value == null)
			{
				return null;
			}
            try
            {
                TimeSpan time = TimeSpan.FromSeconds((int)value);
                // Example: 95 s shows "01:35". The mm part holds only the minutes within the hour,
                // so 3725 s shows "02:05".
                return time.ToString(@"mm\:ss");
            }
            catch (Exception)     
            {
                return null;
            }
        }

         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           return null;
        }
    }
}
