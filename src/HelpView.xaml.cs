/*
 * Code-behind for the help view; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class HelpView : UserControl
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
