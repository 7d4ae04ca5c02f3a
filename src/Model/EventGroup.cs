/*
 * Groups events under a name and an integer icon, with each setter raising a change notification
 * even for unchanged values.
 */
using System.Collections.ObjectModel;

namespace VS2ThemeEditor.Model {
    public class EventGroup : Notifier {
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        string _name = string.Empty;
        public int Icon { get { return _icon; } set { _icon = value; RaisePropertyChanged("Icon"); } }
        int _icon;
        public ObservableCollection<Event> Events { get; set; }

        /// <summary>
        /// Events starts as an empty collection, so items can be added immediately.
        /// </summary>
        public EventGroup() {
            Events = new ObservableCollection<Event>();
        }
    }
}
