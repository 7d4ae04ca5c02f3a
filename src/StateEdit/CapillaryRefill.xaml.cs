using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class CapillaryRefill : StateEditView
    {
        /// <summary>
        /// Caliburn.Micro binds sliders by name, so CurrentState_X_Seconds targets
        /// CurrentState.X.Seconds.
        /// </summary>
        public CapillaryRefill()
        {
            InitializeComponent();
        }
    }
}
