/*
 * Lets the user close the window with the Ctrl+B key gesture or through the C_Ende click handler.
 * The constructor adds the gesture to a routed command and binds that command to this window, and
 * the binding's handlers always allow it and close the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace PelroTor
{
	/// <summary>
	/// Interaction logic for F_Flugbuchung_Commands.xaml
	/// </summary>
	public partial class F_Flugbuchung_Commands : Window
	{
        /// <summary>
        /// Static, so the command and its gestures are shared by every instance of this window.
        /// </summary>
        public static RoutedCommand BeendenBefehl = new RoutedCommand();

		public F_Flugbuchung_Commands()
		{
			this.InitializeComponent();
            KeyGesture keyges = new KeyGesture(Key.B, ModifierKeys.Control);
            BeendenBefehl.InputGestures.Add(keyges);
            CommandBinding cmbind = new CommandBinding(BeendenBefehl);
            this.CommandBindings.Add(cmbind);
            cmbind.Executed += new ExecutedRoutedEventHandler(cb_Executed);
            cmbind.CanExecute += new CanExecuteRoutedEventHandler(cb_CanExecute);
		}

        void cb_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void cb_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
        private void C_Ende_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
	}
}
