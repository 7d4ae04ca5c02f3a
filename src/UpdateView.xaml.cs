/*
 * Code-behind for the update view; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor
{
    public partial class UpdateView : UserControl
    {
        public UpdateView()
        {
            InitializeComponent();
        }
    }
}
