// Stand-in for Silverlight's System.Windows.Application and Deployment, and for the plug-in host
// (System.Windows.Interop): only the members that the editor calls, plus RaiseStartup, which plays
// the plug-in's part for the host and tests.
using System;
using System.Threading;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public event StartupEventHandler Startup;

        public UIElement RootVisual { get; set; }

        public SilverlightHost Host { get; private set; }

        public Application()
        {
            // The plug-in creates the application on its UI thread, whose context is the dispatcher.
            Current = this;
            Host = new SilverlightHost(new Uri(GetType().Assembly.Location));
            SynchronizationContext.SetSynchronizationContext(Deployment.Current.Dispatcher);
        }

        // Host and tests only: the plug-in raises Startup once the application is created.
        public void RaiseStartup()
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs());
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        internal SilverlightHost(Uri source)
        {
            Source = source;
            Content = new Content();
        }

        /// <summary>Where the application's package was loaded from.</summary>
        public Uri Source { get; private set; }

        public Content Content { get; private set; }
    }

    public class Content
    {
        // The plug-in's size on the page; the host and tests set it as a browser would.
        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }
    }
}
