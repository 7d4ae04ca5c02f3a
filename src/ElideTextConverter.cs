/*
 * Shortens text that is wider than a pixel limit, passed as the converter parameter, by taking
 * characters out of its middle and putting "..." there. Widths come from a new TextBlock in a
 * fixed font.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VS2ThemeEditor
{
	/// <summary>
    /// Elid a text block on the middle depending on the size of the element and the lenght of the string
    /// </summary>
    public class ElideTextConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Neither value nor parameter is null-checked, and the parameter must parse as an int.
            if (GetTextWidth(value.ToString()) > int.Parse(parameter.ToString()))
                return MiddleElide(value.ToString(), int.Parse(parameter.ToString()));
            else
                return value;
        }

         public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
        #region Helper Methodss

        private string MiddleElide(string text, int length)
        {
            int index = 0;
            string resultString = text;
            // Each pass removes the middle character of what is left until its width plus the
            // width of "..." fits the limit.
            while (GetTextWidth(resultString) + GetTextWidth("...") > length)
            {
                index = resultString.Length / 2;
                resultString = resultString.Remove(index, 1);
            }

            // index is where the last character was removed, so the ellipsis goes into that gap.
            resultString = resultString.Insert(index, "...");

            return resultString;
        }

        private int GetTextWidth(string text)
        {
            TextBlock tb = new TextBlock() { FontFamily = new FontFamily("Ubuntu-R.ttf#Ubuntu"), Text = text };

            // The width is ActualWidth cut to an int.
            return (int)tb.ActualWidth;
        }
        #endregion
    }
}
