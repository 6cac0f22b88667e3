// Stand-in for the WPF types System.Windows.Application, ResourceDictionary and ShutdownMode,
// which Mono does not have. Only the members that SEESpKitSRJobExecutor calls are here; no WPF
// dispatcher loop runs, WinForms drives the program. WindowsBase (Dispatcher types) is Mono's own.
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    public enum ShutdownMode
    {
        OnLastWindowClose,
        OnMainWindowClose,
        OnExplicitShutdown
    }

    public class ResourceDictionary
    {
        public Collection<ResourceDictionary> MergedDictionaries { get; } = new Collection<ResourceDictionary>();
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public ShutdownMode ShutdownMode { get; set; }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public event DispatcherUnhandledExceptionEventHandler DispatcherUnhandledException;

        /// <summary>
        /// No WPF dispatcher runs in the program, so there is nothing to stop.
        /// </summary>
        public void Shutdown()
        {
        }

        /// <summary>
        /// Loads "/Assembly;component/path": the named assembly must embed the resource under path.
        /// </summary>
        public static object LoadComponent(Uri resourceLocator)
        {
            string location = resourceLocator.OriginalString.TrimStart('/', '\\');
            int separator = location.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (separator < 0)
            {
                throw new IOException("Cannot locate resource '" + location + "'.");
            }
            Assembly assembly = Assembly.Load(location.Substring(0, separator));
            using (Stream stream = assembly.GetManifestResourceStream(location.Substring(separator + ";component/".Length)))
            {
                if (stream == null)
                {
                    throw new IOException("Cannot locate resource '" + location + "'.");
                }
            }
            return new ResourceDictionary();
        }
    }
}
