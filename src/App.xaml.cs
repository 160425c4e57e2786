/*
 * On startup, the app looks for another running process with the same executable name. If it finds
 * one, it shows a message and shuts down. Otherwise it marks itself as the single instance,
 * applies the system culture to WPF elements and the UI thread, loads the configured paths and
 * shows the main window. The unhandled-exception handler reads that same flag: it logs only for
 * the single instance and shows the message in every case.
 */
using DupInOut.Classes;
using DupInOut.Data.Credentials;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Globalization;
using System;

namespace DupInOut {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application {
        /// <summary>
        /// Stays false unless the startup check passes, so errors in a rejected second instance are
        /// never written to the log.
        /// </summary>
        private static bool singleInstance;
        ErrorLogging errorLogging = new ErrorLogging();

        private App() {
        }

        private void ApplicationStartupEvent(object sender, StartupEventArgs e) {
            if (IsRunningSingleInstance() == false) {
                singleInstance = false;
                MessageBox.Show("Another instance of DupInOut Duplicate Finder is already running. Please close the previous instance first.", "DupInOut Duplicate Finder");
                Current.Shutdown();
                return;
            } else {
                singleInstance = true;
            }
            GetOSDateTimeCulture();
            Definitions.LoadPaths();
            MainWindow activeMainWindow = new MainWindow(sender, e);
            activeMainWindow.Show();
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
            if (singleInstance == true) {
                errorLogging.WriteToLogFile(e.Exception, GetType().FullName.ToString(), MethodBase.GetCurrentMethod().Name.ToString());
            }
            MessageBox.Show(e.Exception.Message, "DupInOut Duplicate Finder Error");
            // With Handled left false, the exception keeps going past the dispatcher after the
            // message box, so WPF still treats it as unhandled.
            e.Handled = false;
        }

        public bool IsRunningSingleInstance() {
            try {
                Assembly assembly = Assembly.GetEntryAssembly();
                string fileName = Path.GetFileNameWithoutExtension(assembly.Location);
                Process[] processObjects = Process.GetProcessesByName(fileName);
                // The list includes this process itself, so more than one match means another copy
                // is running. Any failure in the lookup counts as not single.
                if (processObjects.Count() > 1)
                    return false;
                return true;
            } catch {
                return false;
            }
        }

        private void GetOSDateTimeCulture() {
            string currentCultureLanguage = CultureInfo.CurrentCulture.IetfLanguageTag;
            CultureInfo currentCulture = CultureInfo.CurrentCulture;
            // Without this override, WPF elements format dates and numbers as en-US instead of the
            // system culture. It runs before MainWindow is created.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(currentCultureLanguage)));
            Thread.CurrentThread.CurrentCulture = currentCulture;
            Thread.CurrentThread.CurrentUICulture = currentCulture;
        }
    }
}
