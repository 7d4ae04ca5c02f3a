/*
 * Turns a value's null-ness into Visibility (Collapsed when null) or bool (true when null), chosen
 * by the target type; any other target type gets null. An object whose runtime type name is
 * "State" counts as null unless at least one property named in the comma-separated parameter
 * exists and holds a non-null value. Example: parameter "A,B" with A null and B set gives Visible.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Convert a null or non null value to the parameter passed.
    /// </summary>
    public class NullableToVisibilityConverter : IValueConverter
    {
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Default answer.
            bool bNull = (value == null);

            IList listOfPropsToCheck = (parameter != null) ? parameter.ToString().Split(',') : new string[0];

            // If it s a state object
            if (value != null && value.GetType().Name == "State")
            {
                // A State object with no parameter returns null for every target type.
                if (parameter == null) return null;

                bNull = true;
                // Names are not trimmed, so "A, B" looks up " B", which matches no property.
                foreach (string propertyName in listOfPropsToCheck)
                {
                    PropertyInfo pi = value.GetType().GetProperty(propertyName);
                    if (pi != null && pi.GetValue(value, null) != null)
                    {
                        bNull = false;
                        break;
                    }
                }
            }
			if (targetType == typeof(Visibility))
			{
				return bNull ? Visibility.Collapsed : Visibility.Visible;
			}
            if (targetType == typeof(bool))
				return bNull;
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack hands the value back unchanged.
            return value;
        }
        #endregion
    }
}
