/*
 * Manages list editing for the theme editor's shell view model. It removes an item from the
 * ListBox that hosts the clicked element after the user confirms, and it adds states, event
 * groups, events and favorites to the current theme. The add commands' Can guards all return the
 * single CanAddState flag, so its setter raises change notifications for every dependent guard.
 * IncreaseCountOnName gives new state names a numeric suffix so they do not repeat.
 */
namespace VS2ThemeEditor
{
    using Caliburn.Micro;
    using System.ComponentModel.Composition;
    using System;
    using VS2ThemeEditor.Model;
    using System.Windows;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows.Controls;
    using System.Windows.Media;

    using System.Windows.Threading;

    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// Walks up the visual tree from source to the nearest ancestor whose type name ends in
        /// "ListBox", selects the item there, and queues the confirmation and removal on the
        /// dispatcher. A source that is not a FrameworkElement does nothing; with no ListBox
        /// ancestor the dialog still appears but nothing is removed.
        /// </summary>
        public void DeleteItemFromList(object item, object source)
        {
            FrameworkElement fe = source as FrameworkElement;
            if (fe == null)
                return;

            var parent = VisualTreeHelper.GetParent(fe);
            while (parent != null)
            {
                // The match is on the type name's suffix, so any type whose full name ends in
                // "ListBox" qualifies; if none is found the loop ends with parent null.
                if (parent.GetType().FullName.EndsWith("ListBox"))
                {
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }

            if (parent != null)
            {
                // We must select the item so that SelectedItem contains the right item - User could be deleting an item not selected
                (parent as ListBox).SelectedItem = item;
            }


            // Deleting on UI thread, as we do not know when we stop using the SelectedItem and to give the parent time to update.

            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                // The item must expose a Name member at run time, since it is read through dynamic
                // binding.
                MessageBoxResult r = MessageBox.Show("Are you sure you want to delete \"" + ((dynamic)item).Name + "\"?", "Delete element", MessageBoxButton.OKCancel);
                if (MessageBoxResult.OK == r)
                {
                    // We need to ensure selected item is still available, because we might have made an extra copy along the way

                    if (parent != null)
                    {
                        ListBox lb = parent as ListBox;
                        // The index is captured before removal so the selection can move to a
                        // neighbour; removing index 4 of 5 items leaves 4 items, and Min(4, 3)
                        // selects the new last item.
                        int selectedIndex = lb.SelectedIndex;
                        dynamic collection = lb.ItemsSource;
                        collection.Remove((dynamic)item);

                        // When the list is now empty, no index is set.
                        if (lb.Items.Count > 0)
                        {
                            lb.SelectedIndex = Math.Min(selectedIndex, lb.Items.Count - 1);
                        }
                    }

                    // Deleting a state can change the simulator guards, so they are re-evaluated
                    // here.
                    NotifyOfPropertyChange(() => CanSelectSimulator);
                    NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
                }
            });
        }

        public bool CanSelectSimulator
        {
            get
            {
                return CurrentTheme != null;
            }
        }


        /// <summary>
        /// The other Can properties read this flag, so one assignment refreshes every add button
        /// and the simulator state.
        /// </summary>
        public bool CanAddState
        {
            get
            {
                return _canAddState;
            }
            set
            {
                _canAddState = value;
                NotifyOfPropertyChange(() => CanAddState);
                NotifyOfPropertyChange(() => CanAddEventGroup);
                NotifyOfPropertyChange(() => CanAddEvent);
                NotifyOfPropertyChange(() => CanAddFavorite);
                NotifyOfPropertyChange(() => CanSelectSimulator);
                NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
            }
        }

        /// <summary>
        /// Strips an existing " (n)" suffix, assuming a space before the parenthesis, then finds
        /// the highest number used by names starting with the base. For example, "State name" and
        /// "State name (2)" give 2, so the result is "State name (3)". With no match the name comes
        /// back unchanged.
        /// </summary>
        public string IncreaseCountOnName(dynamic collection, string name)
        {
            string namewithoutnumber = name.Contains("(") ? name.Substring(0, name.IndexOf("(") - 1) : name;
            int highestcounter = -1;
            foreach (dynamic o in collection)
            {
                if (o.Name.StartsWith(namewithoutnumber))
                {
                    int first = o.Name.IndexOf("(");
                    int last = o.Name.IndexOf(")");
                    // With no parentheses both indices are -1, so the name takes the else branch
                    // as a bare match.
                    if (last > 0 && last > first)
                    {
                        string valueFromParans = o.Name.Substring(first + 1, last - first - 1);
                        int counter;
                        // Text in parentheses that is not a number is ignored and does not count
                        // as a use of the bare name.
                        if (int.TryParse(valueFromParans, out counter))
                        {
                            highestcounter = Math.Max(highestcounter, counter);
                        }
                    }
                    else
                    {
                        // A match with no number in parentheses marks the bare name as taken, so
                        // the next name gets at least " (1)".
                        highestcounter = Math.Max(highestcounter, 0);
                    }
                }
            }
            if (highestcounter >= 0)
            {
                namewithoutnumber = namewithoutnumber + " (" + (highestcounter + 1) + ")";
            }
            return namewithoutnumber;

        }


        /// <summary>
        /// The first state added to an empty list is marked AllNormal, and each new state becomes
        /// the active waiting state.
        /// </summary>
        public void AddState()
        {
            var name = IncreaseCountOnName(CurrentTheme.WaitingStates, "State name");

            State state = new State { Name = name };
            if (CurrentTheme.WaitingStates.Count == 0)
            {
                state.AllNormal = true;
            }
            CurrentTheme.WaitingStates.Add(state);
            CurrentTheme.ActiveWaitingState = state;
            NotifyOfPropertyChange(() => CanSelectSimulator);
            NotifyOfPropertyChange(() => ShouldShowSimulatorCue);

        }
        public bool CanAddEventGroup
        {
            get
            {
                return CanAddState;
            }
        }

        public void AddEventGroup()
        {
            EventGroup group = new EventGroup { Name = "Category name" };
            CurrentTheme.EventGroups.Add(group);
            CurrentTheme.ActiveEventGroup = group;
        }

        public bool CanAddEvent
        {
            get
            {
                return CanAddState;
            }
        }

        /// <summary>
        /// When no group is active, one is created first, which works because AddEventGroup makes
        /// its new group the active one.
        /// </summary>
        public void AddEvent()
        {
            if (CurrentTheme.ActiveEventGroup == null)
            {
                AddEventGroup();
            }
            Event newEvent = new Event { Name = "Event name" };
            CurrentTheme.ActiveEventGroup.Events.Add(newEvent);
        }

        public bool CanAddFavorite
        {
            get
            {
                return CanAddState;
            }
        }

        /// <summary>
        /// Returns quietly when no theme is loaded; otherwise the event goes into the theme's
        /// FavoriteEvents list.
        /// </summary>
        public void AddFavorite()
        {
            if (CurrentTheme == null)
                return;
            Event favorite = new Event { Name = "Event name" };
            CurrentTheme.FavoriteEvents.Events.Add(favorite);
        }
    }
}
