/*
 * A Caliburn.Micro screen that exposes a bindable DisplayText and a Commit action, which asks the
 * screen to close itself.
 */
namespace VS2ThemeEditor
{
    public class UpdateViewModel : Caliburn.Micro.Screen 
    {
        #region
        private string _displayText;
        #endregion

        #region
        public string DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; NotifyOfPropertyChange(() => DisplayText); }
        }
        #endregion

        #region

        public void Commit()
        {
            this.TryCloseAsync();
        }

        #endregion
     
    }
}
