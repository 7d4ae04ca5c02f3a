/*
 * Holds a named list of events. Setting Name always raises a notification, while Events starts
 * empty.
 */
using System.Collections.ObjectModel;

namespace VS2ThemeEditor.Model {
    public class Favorites : Notifier {
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        string _name = string.Empty;
        public ObservableCollection<Event> Events { get; set; }

        public Favorites() {
            Events = new ObservableCollection<Event>();
        }
    }
}
