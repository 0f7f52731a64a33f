/*
 * Sets up the WPF application: on startup it fixes the thread culture to en-US, routes unhandled
 * dispatcher exceptions to Logger.Log, and saves the first command-line argument in the
 * application's Properties under "FilePath" before base.OnStartup runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// On startup method
        /// </summary>
        /// <param name="startupEventArgs"></param>
        protected override void OnStartup(StartupEventArgs startupEventArgs)
        {
            // Number and date formatting then follow en-US whatever the machine locale is; setting
            // it before base.OnStartup means the first window already uses it.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            if (startupEventArgs.Args.Count() > 0)
            {
                // Only the first argument is kept and any others are ignored; other code can read
                // it through Application.Current.Properties.
                this.Properties["FilePath"] = startupEventArgs.Args[0];
            }
            base.OnStartup(startupEventArgs);
        }
        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.Log(e.Exception);
            // Setting Handled stops WPF from ending the application after the exception is logged.
            e.Handled = true;
        }

        private static string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                       @"\ExampleVendor\Metro Studio\Log\Log.txt";

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
        }
    }
}
