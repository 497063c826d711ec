/*
 * Starts the WPF application by hand. Main creates the application object, loads its markup and
 * builds the booking window, then attaches tracing handlers for the application lifecycle events
 * and runs the dispatcher loop with that window. Separately, XAML_Serialsierung writes all flights
 * to a file as XAML text and shows that text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO;

using System.Diagnostics;


using de.ZalmeZo;
using de.ZalmeZo.PassagierSystem;

namespace PelroTor
{
    class Program
    {
        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment, and creating the window on
        /// any other thread throws.
        /// </summary>
        [STAThread]
		public static void Main()
		{
            // 1. App-Objekt
            BrivaTo_App app = new BrivaTo_App();
            
            // 2. InitializeComponent...
            app.InitializeComponent();

            // 3. Haupt-Fenster
            Window win = new F_Flugbuchung();

            // 4. Handler definieren...
            app.Startup += new StartupEventHandler(App_Startup);                                    //Start
            app.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(App_LoadCompleted);   //bei Navigation (nur NavigationWindow
            app.Activated += new EventHandler(App_Activated);                                       //Fokus
            app.Deactivated += new EventHandler(App_Deactivated);                                   //...weg
            app.Exit += new ExitEventHandler(App_Exit);                                             //Beenden

            // 5. Wie soll die Applikation enden.....
            app.ShutdownMode = ShutdownMode.OnLastWindowClose;

            // 6. ... und starten
			app.Run(win);
		}

        /// <summary>
        /// Run raises this once when the application shuts down, which under OnLastWindowClose
        /// happens after the last window closes.
        /// </summary>
        private static void App_Exit(object sender, ExitEventArgs e)
        {
            Trace.WriteLine("App_Exit");
        }

        private static void App_Deactivated(object sender, EventArgs e)
        {
            Trace.WriteLine("App_Deactivated");
        }

        private static void App_Activated(object sender, EventArgs e)
        {
            Trace.WriteLine("App_Activated");
        }

        private static void App_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            Trace.WriteLine("App_LoadCompleted");
        }

        private static void App_Startup(object sender, StartupEventArgs e)
        {
            Trace.WriteLine("App_Startup");
        }

        /// <summary>
        /// XamlWriter.Save turns the flight collection's public state into one XAML string.
        /// WriteAllText replaces any existing file, and the message box shows the same text.
        /// </summary>
        public static void XAML_Serialsierung()
        {
            // Objekt holen
            FlugMenge flmenge = FlugBLManager.HoleAlle();

            // Serialisieren
            string str = XamlWriter.Save(flmenge);

            // abspeichern
            File.WriteAllText("g:\\FlugMenge_XAML.xml", str);
            MessageBox.Show(str);
        }
    }
}
