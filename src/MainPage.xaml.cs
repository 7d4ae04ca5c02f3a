/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            // Without this call the declared child elements are never created.
            InitializeComponent();
        }
    }
}
