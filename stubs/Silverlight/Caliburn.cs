// Stand-in for Caliburn.Micro's Silverlight platform part, which no registry serves (only
// Caliburn.Micro.Core is): the bootstrapper that starts the application, the window manager that
// shows dialogs, the view location by name, and the platform provider that closes a dialog's
// window when its screen closes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public class Bootstrapper<TRootModel>
    {
        public Bootstrapper()
        {
            Application.Current.Startup += OnStartup;
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service);
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            PlatformProvider.Current = new XamlPlatformProvider();
            Configure();
            object rootModel = GetInstance(typeof(TRootModel), null);
            FrameworkElement view = ViewLocator.LocateForModel(rootModel, null);
            view.DataContext = rootModel;
            (rootModel as IViewAware)?.AttachView(view, null);
            (rootModel as IActivate)?.ActivateAsync(CancellationToken.None);
            Application.Current.RootVisual = view;
        }
    }

    public class WindowManager
    {
        /// <summary>
        /// Shows the model's view as a modal ChildWindow: a view that is not a window is wrapped in
        /// one. Closing the window deactivates the model.
        /// </summary>
        public virtual void ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            FrameworkElement view = ViewLocator.LocateForModel(rootModel, context);
            ChildWindow window = view as ChildWindow;
            if (window == null)
            {
                window = new ChildWindow { Content = view, IsGenerated = true };
                if (rootModel is IHaveDisplayName named)
                    window.Title = named.DisplayName;
            }
            if (settings != null)
                foreach (KeyValuePair<string, object> setting in settings)
                    window.GetType().GetProperty(setting.Key)?.SetValue(window, setting.Value);
            window.DataContext = rootModel;
            (rootModel as IViewAware)?.AttachView(window, context);
            (rootModel as IActivate)?.ActivateAsync(CancellationToken.None);
            if (rootModel is IDeactivate deactivator)
                window.Closed += delegate { deactivator.DeactivateAsync(true, CancellationToken.None); };
            window.Show();
        }
    }

    internal static class ViewLocator
    {
        /// <summary>
        /// The view's name is the model's full name without "Model"; with a context, the trailing
        /// "View" is dropped and "." and the context are appended. A view that no type holds is a
        /// TextBlock that says so.
        /// </summary>
        public static FrameworkElement LocateForModel(object model, object context)
        {
            Type modelType = model.GetType();
            string viewName = modelType.FullName.Replace("Model", string.Empty);
            if (context != null)
            {
                if (viewName.EndsWith("View"))
                    viewName = viewName.Substring(0, viewName.Length - "View".Length);
                viewName = viewName + "." + context;
            }
            Type viewType = modelType.Assembly.GetType(viewName);
            if (viewType == null)
                return new TextBlock { Text = "Cannot find view for " + modelType + "." };
            return (FrameworkElement)Activator.CreateInstance(viewType);
        }
    }

    /// <summary>The platform provider of the running application: one UI thread, the dispatcher's.</summary>
    public class XamlPlatformProvider : IPlatformProvider
    {
        public bool InDesignMode { get { return false; } }

        public bool PropertyChangeNotificationsOnUIThread { get { return true; } }

        public void BeginOnUIThread(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        public Task OnUIThreadAsync(Func<Task> action)
        {
            return action();
        }

        public void OnUIThread(Action action)
        {
            action();
        }

        public object GetFirstNonGeneratedView(object view)
        {
            ChildWindow window = view as ChildWindow;
            return window != null && window.IsGenerated ? window.Content : view;
        }

        // Nothing is laid out here: a view counts as loaded and laid out once it is attached.
        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            handler(view);
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            handler(view);
        }

        /// <summary>A screen shown in a window closes by closing that window.</summary>
        public Func<CancellationToken, Task> GetViewCloseAction(object viewAware, ICollection<object> views, bool? dialogResult)
        {
            return cancellationToken =>
            {
                foreach (ChildWindow window in views.OfType<ChildWindow>().ToList())
                    window.Close();
                return Task.CompletedTask;
            };
        }
    }
}
