using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Caliburn.Micro;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Composes the parts of this assembly with MEF, and shows the part exported as IShell as the
    /// root view.
    /// </summary>
    public class AppBootstrapper : Bootstrapper<IShell>
    {
        private CompositionContainer _container;

        protected override void Configure()
        {
            LogManager.GetLog = type => new DebugLogger();
            _container = new CompositionContainer(new AssemblyCatalog(typeof(AppBootstrapper).Assembly));
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = _container.GetExportedValues<object>(contract);
            if (exports.Any())
                return exports.First();
            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }
    }
}
