/*
 * Code-behind for the working view; the constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class IOWorkingView : UserControl
    {
        public IOWorkingView()
        {
            InitializeComponent();
        }
    }
}
