/*
 * Base class that raises PropertyChanged for its subclasses, whose setters pass their own property
 * name as a string literal.
 */
using System.ComponentModel;

namespace VS2ThemeEditor.Model {
    public class Notifier : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName) {
            // Skips raising the event when no handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
