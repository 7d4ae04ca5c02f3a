/*
 * Caliburn.Micro screen, exported through MEF, that holds a display text and whether its
 * ChildWindow view shows a close button. The close-button flag is written to the view both when it
 * is set and when the view gets attached.
 */
using System.ComponentModel.Composition;
using Caliburn.Micro;

namespace VS2ThemeEditor
{
    [Export(typeof(IOWorkingViewModel))]
    public class IOWorkingViewModel : Screen
    {
		#region Fields
		string _displayText;
		bool _showCloseButton;
		#endregion

		#region Constructors
		public IOWorkingViewModel()
		{
			ViewAttached += IOWorkingViewModel_ViewAttached;
		}
		#endregion

		#region Properties
		public string DisplayText
		{
			get { return _displayText; }
			set
			{
				_displayText = value;
				NotifyOfPropertyChange(() => DisplayText);
			}
		}

		public bool ShowCloseButton
		{
			get { return _showCloseButton; }
			set
			{
				_showCloseButton = value;
				(this.GetView() as System.Windows.Controls.ChildWindow).HasCloseButton = value;
				NotifyOfPropertyChange(() => ShowCloseButton);
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Applies a flag value set before the view was attached.
		/// </summary>
		void IOWorkingViewModel_ViewAttached(object sender, ViewAttachedEventArgs e)
		{
			(this.GetView() as System.Windows.Controls.ChildWindow).HasCloseButton = ShowCloseButton;
		}
		#endregion

	}
}
