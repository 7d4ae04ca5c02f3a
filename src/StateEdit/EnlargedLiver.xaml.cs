/*
 * A StateEditView whose constructor loads its XAML and whose routed-event handler supplies a
 * default EnlargedLiver value when none is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class EnlargedLiver : StateEditView
    {
        public EnlargedLiver()
        {
            InitializeComponent();
        }
        
        private void StateEditView_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must be a StateEditViewModel with a non-null CurrentState; a null
            // EnlargedLiver becomes 1, and an existing value is kept.
            if ((DataContext as StateEditViewModel).CurrentState.EnlargedLiver == null)
                (DataContext as StateEditViewModel).CurrentState.EnlargedLiver = 1;
        }
    }
}
