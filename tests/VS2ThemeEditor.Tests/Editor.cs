using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

// The editor's state is the application's: one plug-in, one dispatcher, one console.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VS2ThemeEditor.Tests
{
    /// <summary>
    /// Starts the editor as the plug-in does and plays its user: dialog answers go to the console,
    /// and background work finishes when the dispatcher runs until idle.
    /// </summary>
    static class Editor
    {
        public static ShellViewModel Start()
        {
            foreach (ChildWindow window in ChildWindow.OpenWindows.ToList())
                window.Close();
            App app = new App();
            app.Host.Content.ActualWidth = 1000;
            app.Host.Content.ActualHeight = 601;
            app.RaiseStartup();
            return (ShellViewModel)((FrameworkElement)app.RootVisual).DataContext;
        }

        /// <summary>A shell with a new theme for the given simulator model.</summary>
        public static ShellViewModel StartWithTheme(int simulatorType)
        {
            ShellViewModel shell = Start();
            shell.NewTheme();
            shell.CurrentTheme.SimulatorType = simulatorType;
            shell.SimulatorTypeChanged();
            return shell;
        }

        public static void Answer(params string[] lines)
        {
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
        }

        public static void Idle()
        {
            Deployment.Current.Dispatcher.RunUntilIdle();
        }

        public static ChildWindow Dialog
        {
            get { return ChildWindow.OpenWindows.LastOrDefault(); }
        }

        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }
    }
}
