/*
 * Code-behind for the shell view; the constructor only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VS2ThemeEditor
{
	public partial class ShellView : UserControl
	{
        public ShellView()
		{
			this.InitializeComponent();
		}
	}
}
