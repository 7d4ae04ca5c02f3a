/*
 * Holds a named event that notifies listeners whenever its Name is set.
 */
namespace VS2ThemeEditor.Model {
    public class Event : Notifier {
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        string _name = string.Empty;
    }
}
