/*
 * Holds one theme's name, simulator type, favorites, event groups, sounds and ordered waiting
 * states, and raises a property-change notice from each notifying setter. The first entry of
 * WaitingStates is kept as the start state: each time the collection is replaced or changed, a
 * handler clears StartState on every state and then sets it on the first one. The conversion
 * methods act only for certain SimulatorType values. Two of them pass each state to a State
 * method. The storing conversion rewrites AirwayObstruction on each state itself.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;
using System.Collections.Specialized;

namespace VS2ThemeEditor.Model
{
    public class Theme : Notifier
    {
        private int _simulatorType;

        public string Name
        {
            get { return _name; }

            set
            {
                _name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// The conversion methods below branch on this value: 20 enables the tongue fallback
        /// conversions, and 32 or 100 enable lung sound linking.
        /// </summary>
        public int SimulatorType
        {
            get
            {
                return _simulatorType;
            }
            set
            {
                _simulatorType = value;
                this.RaisePropertyChanged("SimulatorType");
            }
        }

        public Favorites FavoriteEvents
        {
            get { return _favoriteEvents; }

            set
            {
                _favoriteEvents = value;
                this.RaisePropertyChanged("FavoriteEvents");
            }
        }

        private EventGroup _activeEventGroup;
        public EventGroup ActiveEventGroup
        {
            get { return _activeEventGroup; }

            set
            {
                _activeEventGroup = value;
                this.RaisePropertyChanged("ActiveEventGroup");
            }
        }

        private State _activeWaitingState;
        public State ActiveWaitingState
        {
            get { return _activeWaitingState; }
            set
            {
                _activeWaitingState = value;
                this.RaisePropertyChanged("ActiveWaitingState");
            }
        }

        private ObservableCollection<State> _waitingStates;
        public ObservableCollection<State> WaitingStates
        {
            get { return _waitingStates; }

            set
            {
                // Unhooking the old collection keeps it from resetting StartState on its states
                // after it has been replaced.
                if (_waitingStates != null)
                    _waitingStates.CollectionChanged -= WaitingStates_CollectionChanged;
                _waitingStates = value;
                this.RaisePropertyChanged("WaitingStates");

                // The handler is also called directly, because items already in the new collection
                // raise no change event, and their start flag would otherwise stay stale.
                _waitingStates.CollectionChanged += WaitingStates_CollectionChanged;
                WaitingStates_CollectionChanged(this, null);
            }
        }

        public ObservableCollection<EventGroup> EventGroups { get; set; }
        public ObservableCollection<Sound> Sounds { get; set; }
        /// <summary>
        /// Both are given initial values so their getters return an empty name and a Favorites
        /// instance before any set.
        /// </summary>
        string _name = string.Empty;
        Favorites _favoriteEvents = new Favorites();

        public Theme()
        {
            // Set through the property, not the field, so the change handler is hooked from
            // construction on.
            WaitingStates = new ObservableCollection<State>();
            EventGroups = new ObservableCollection<EventGroup>();
            Sounds = new ObservableCollection<Sound>();
        }

        /// <summary>
        /// Ignores sender and e, so the setter can call it with null e; it rebuilds the flags from
        /// scratch. For example, inserting a state at index 0 gives it StartState true and leaves
        /// the former first state with null, not false.
        /// </summary>
        private void WaitingStates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            for (int i = 0; i < WaitingStates.Count; i++)
            {
                WaitingStates[i].StartState = null;
            }

            if (WaitingStates.Count > 0)
                WaitingStates[0].StartState = true;
        }

        //Change stored feature field values to the values used for showing in the editor.
        internal void convertTongueFallbackToShowing()
        {
            // For any other simulator type the states are left as they are.
            if (SimulatorType == 20)
            {
                foreach (State state in WaitingStates)
                {
                    state.convertTongueFallbackStateToShowing();
                }
            }
        }

        //Create lung extra sounds lists for each feature.
        internal void convertLungSoundLinking()
        {
            if (SimulatorType == 32 || SimulatorType == 100)
            {
                foreach (State state in WaitingStates)
                {
                    state.convertLungSoundLinking();
                }
            }
        }

        //Change feature field values used for showing in the editor back to the values used for storing.
        internal void convertTongueFallbackToStoring()
        {
            if (SimulatorType == 20)
            {
                foreach (State state in WaitingStates)
                {
                    //Tongue fallback in editor described with AirwayObstruction value 5 and 4.
                    //We need to change this to AirwayObstruction value 3 and 0.
                    if (state.TongueFallback != null && state.TongueFallback == true)
                    {
                        state.AirwayObstruction = 0; //None
                    }
                    else if (state.AirwayObstruction != null && state.AirwayObstruction == 5)
                    {
                        state.AirwayObstruction = 3; //TongueFallback
                    }
                    else if (state.AirwayObstruction != null && state.AirwayObstruction == 4)
                    {
                        state.AirwayObstruction = 0; //None
                    }
                }
            }
        }
    }
}
