using System.Windows;

namespace VS2ThemeEditor
{
    /// <summary>
    /// The application that the plug-in creates. Its bootstrapper hooks Startup and shows the
    /// shell then.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            new AppBootstrapper();
        }
    }
}
