/*
 * Tests for startup and the dialog windows. Each test begins with Editor.Start, which closes
 * leftover ChildWindows and raises startup for a 1000 by 601 pixel host. It then inspects the
 * shell, the root visual, or the newest open ChildWindow through Editor.Dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartupShowsTheShellFromMefAsTheActiveRootView()
        {
            ShellViewModel shell = Editor.Start();

            Assert.True(shell.IsActive);
            ShellView view = Assert.IsType<ShellView>(Application.Current.RootVisual);
            Assert.Same(view, shell.GetView());
            Assert.Same(shell, view.DataContext);
            // Startup installs its own logger; the check goes by type name only.
            Assert.Equal("DebugLogger", LogManager.GetLog(typeof(ShellViewModel)).GetType().Name);
        }

        [Fact]
        public void HelpTakesEightyPercentOfThePlugInInWholePixels()
        {
            ShellViewModel shell = Editor.Start();
            shell.OpenHelp();

            HelpViewModel help = Assert.IsType<HelpViewModel>(Editor.Dialog.DataContext);
            Assert.IsType<HelpView>(Editor.Dialog.Content);
            Assert.Equal("Help", Editor.Dialog.Title);
            // These are eighty percent of the 1000 by 601 host: 800 wide, and 480.8 cut down to
            // 480, so both sides are whole pixels.
            Assert.Equal(800, help.ScreenWidth);
            Assert.Equal(480, help.ScreenHeight);
            Assert.True(help.IsActive);
        }

        [Fact]
        public void BusyDialogIsWrappedInAWindowWhoseCloseButtonFollowsTheModel()
        {
            Editor.Start();
            IOWorkingViewModel busy = new IOWorkingViewModel();
            // ShowDialog is given only the model; the window and its IOWorkingView are found for
            // it, and GetView returns the window rather than the inner view.
            new WindowManager().ShowDialog(busy, null, null);

            ChildWindow window = Editor.Dialog;
            Assert.IsType<IOWorkingView>(window.Content);
            Assert.Same(window, busy.GetView());
            Assert.False(window.HasCloseButton);
            // Setting the model's flag updates the window at once, with no Idle, so the window
            // follows the model's property changes.
            busy.ShowCloseButton = true;
            Assert.True(window.HasCloseButton);
        }

        [Fact]
        public void UpdateCommitClosesItsDialog()
        {
            Editor.Start();
            UpdateViewModel update = new UpdateViewModel();
            new WindowManager().ShowDialog(update, null, null);
            ChildWindow window = Editor.Dialog;

            // Commit both closes the window and deactivates the model.
            update.Commit();

            Assert.DoesNotContain(window, ChildWindow.OpenWindows);
            Assert.False(update.IsActive);
        }
    }
}
