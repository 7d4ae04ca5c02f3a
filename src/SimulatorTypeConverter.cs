/*
 * Translates between simulator type codes and a compact index from 0 to 19. Convert and
 * ConvertBack hold inverse tables, e.g. code 14 becomes index 5 and index 5 goes back to 14. Code
 * 22 maps to null and has no index, so it can never come back from ConvertBack. Both methods unbox
 * the value straight to int, so it must be a boxed int.
 */
using System;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class SimulatorTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A value of any other boxed type makes the cast throw InvalidCastException.
                switch ((int)value)
                {
                // Codes are not in index order: 1→0, 4→1, 2→2, 6→3, 5→4, 14→5, 16→6, 8→7, 21→8,
                // 30→9, 7→10, 9→11, 3→12, 20→13, 23→14, 50→15, 32→16, 100→17, 101→18, 150→19.
                case 1:
                        return 0;
                case 2:
                        return 2;
                case 3:
                        return 12;
                case 4:
                        return 1;
                case 5:
                        return 4;
                case 6:
                        return 3;
                case 7:
                        return 10;
                case 8:
                        return 7;
                case 9:
                        return 11;
                case 14:
                        return 5;
                case 16:
                        return 6;
                case 20:
                        return 13;
                case 21:
                        return 8;
                // 22 is listed, yet it gives the same null as an unknown code.
                case 22:
                        return null;
                case 23:
                        return 14;
                case 30:
                        return 9;
                case 50:
                        return 15;
                case 32:
                        return 16;
                case 100:
                        return 17;
                case 101:
                        return 18;
                case 150:
                        return 19;
                    default:
                        return null;
                }
			}
			else
				return null;
		}

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Each index from 0 to 19 returns the code that Convert maps to it; any other
                // index gives null.
                switch ((int)value)
                {
                    case 0:
                        return 1;
                    case 1:
                        return 4;
                    case 2:
                        return 2;
                    case 3:
                        return 6;
                    case 4:
                        return 5;
                    case 5:
                        return 14;
                    case 6:
                        return 16;
                    case 7:
                        return 8;
                    case 8:
                        return 21;
                    case 9:
                        return 30;
                    case 10:
                        return 7;
                    case 11:
                        return 9;
                    case 12:
                        return 3;
                    case 13:
                        return 20;
                    case 14:
                        return 23;
                    case 15:
                        return 50;
                    case 16:
                        return 32;
                    case 17:
                        return 100;
                    case 18:
                        return 101;
                    case 19:
                        return 150;
                    default:
                        return null;
                }
            }
            else
                return null;
        }
    }
}
