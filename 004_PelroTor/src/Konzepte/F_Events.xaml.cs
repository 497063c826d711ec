/*
 * Three handlers each append one line per routed event they receive to the C_Ausgabe text, giving
 * the event name, the source element's name and the sender's name.
 */
using System;
using System.Windows;

namespace PelroTor.Konzepte
{
    /// <summary>
    /// Interaction logic for F_Events.xaml
    /// </summary>
    public partial class F_Events : Window
    {
        public F_Events()
        {
            InitializeComponent();
        }

        /// <summary>
        /// e.Source names the element the event was raised on, while sender names the element whose
        /// handler is running, so the two differ once the event has routed past its origin.
        /// </summary>
        private void Maus(Object sender, RoutedEventArgs e)
        {
            C_Ausgabe.Text += "Rechteck-Ereignis " + e.RoutedEvent.Name
                + " Originalquelle: " + (e.Source as FrameworkElement).Name
                + " Sender: " + (sender as FrameworkElement).Name + "\n";
        }
        /// <summary>
        /// Same line format as Maus, so the log shows each level handling one event in turn.
        /// </summary>
        private void Maus_Gitter(Object sender, RoutedEventArgs e)
        {
            C_Ausgabe.Text += "Gitter-Ereignis " + e.RoutedEvent.Name
                + " Originalquelle: " + (e.Source as FrameworkElement).Name
                + " Sender: " + (sender as FrameworkElement).Name + "\n";
        }
        private void Maus_Fenster(Object sender, RoutedEventArgs e)
        {
            C_Ausgabe.Text += "Fenster-Ereignis " + e.RoutedEvent.Name
                + " Originalquelle: " + (e.Source as FrameworkElement).Name
                + " Sender: " + (sender as FrameworkElement).Name + "\n";
        }
    }
}
