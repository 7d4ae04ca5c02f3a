using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VS2ThemeEditor.PatientSystem;
using VS2ThemeEditor.PatientSystem.States;
using System.Net.NetworkInformation;

namespace VS2ThemeEditor.StateEdit
{
    public partial class SilencePulses : StateEditView
    {
        public SilencePulses()
        {
        }
    }
}
