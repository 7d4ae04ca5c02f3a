/*
 * Looks up the resource whose key is the value's text in the ECGIcons.xaml dictionary and returns
 * it; a null value gives null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class RhythmToIconConverter : IValueConverter
    {
		#region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			if (value != null)
			{
                // A new ResourceDictionary is loaded from the component URI on every call.
                return new ResourceDictionary { Source = new Uri("/VS2ThemeEditor;component/Themes/ECGIcons.xaml", UriKind.Relative) }[value.ToString()];
            }
			else
				return null;
		}

         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
		#endregion
	}
}
