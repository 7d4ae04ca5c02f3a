namespace VS2ThemeEditor
{
    /// <summary>
    /// Help dialog model. The shell sets the screen size the dialog takes before showing it.
    /// </summary>
    public class HelpViewModel : Caliburn.Micro.Screen
    {
        #region
        private int _screenWidth;
        private int _screenHeight;
        #endregion

        #region
        public int ScreenWidth
        {
            get { return _screenWidth; }
            set { _screenWidth = value; NotifyOfPropertyChange(() => ScreenWidth); }
        }

        public int ScreenHeight
        {
            get { return _screenHeight; }
            set { _screenHeight = value; NotifyOfPropertyChange(() => ScreenHeight); }
        }
        #endregion
    }
}
