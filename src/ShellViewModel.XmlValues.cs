/*
 * Provides helpers that convert XML and nullable values into the forms the view model binds to. It
 * copies lists into observable collections, and it maps pairs of slope values to and from a short
 * wave code. It also reads element text that holds either a boolean or an integer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using System.Xml.Serialization;
using Caliburn.Micro;
using Microsoft.CSharp.RuntimeBinder;
using System.Windows;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        private ObservableCollection<T> CollectionFromList<T>(List<T> a_List)
        {
            ObservableCollection<T> coll = new ObservableCollection<T>();
            // Copies the items in list order, so the new collection holds the same item references
            // as the list.
            a_List.ForEach(x => coll.Add(x));
            return coll;
        }
        string etCO2WaveToString(int? inSlope, int? exSlope)
        {
            if (!inSlope.HasValue || !exSlope.HasValue)
                return null;
            // Each slope falls into one of three bands: exactly 100 gives 3, 50 to 99 gives 2, and
            // anything lower gives 1. For example, inSlope 100 and exSlope 60 give "IN3EX2".
            return string.Format("IN{0}EX{1}", inSlope == 100 ? 3 : (inSlope >= 50 ? 2 : 1), exSlope == 100 ? 3 : (exSlope >= 50 ? 2 : 1));
        }

        int etCO2FromString(string waveString, bool isInspiration)
        {
            if (waveString == null)
                return 0;
            // In a string of the form "IN{d}EX{d}", the inspiration digit sits at index 2 and the
            // expiration digit at index 5.
            int startIndex = isInspiration ? 2 : 5;

            switch (waveString.Substring(startIndex, 1))
            {
                // Each digit maps back to one value per band, so the round trip loses detail. A
                // slope of 60 is written as 2 and read back as 50, and a slope of 20 is written as
                // 1 and read back as 4.
                case "3": return 100;
                case "2": return 50;
                case "1": return 4;
                default: return 0;
            }
        }

        int? GetIntFromBoolIntString(XElement o)
        {
            var s = o?.Value;
            bool tempBool;
            // Boolean text is tried first, so "true" becomes 1 and "false" becomes 0. A missing
            // element or text that is neither form gives null.
            if (bool.TryParse(s, out tempBool))
                return tempBool ? 1 : 0;
            int tempInt;
            if (int.TryParse(s, out tempInt))
                return tempInt;
            return null;
        }

        bool? GetBoolFromBoolIntString(XElement o)
        {
            var s = o?.Value;
            bool tempBool;
            if (bool.TryParse(s, out tempBool))
                return tempBool;
            int tempInt;
            // Only the integer 1 counts as true. Every other integer, such as 2, gives false
            // rather than null.
            if (int.TryParse(s, out tempInt))
                return tempInt == 1;
            return null;
        }

    }

}
