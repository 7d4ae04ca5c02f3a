using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class CapillaryRefill : StateEditView
    {
        /// <summary>
        /// Caliburn.Micro splits names on '_', so CurrentState_X_Seconds would target
        /// CurrentState.X.Seconds; the sliders bind CurrentState.X_Seconds explicitly.
        /// </summary>
        public CapillaryRefill()
        {
            InitializeComponent();
        }
    }
}
