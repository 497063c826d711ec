/*
 * A window whose button click handler changes the button's caption and then shows the same text in
 * a message box.
 */
using System.Windows;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for F_InlineCode.xaml
    /// </summary>
    public partial class F_XAMLSyntax : Window
    {
        public F_XAMLSyntax()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caption is set first; MessageBox.Show then blocks this handler until the dialog is
        /// dismissed.
        /// </summary>
        void C_Button_Click(object sender, RoutedEventArgs e)
        {
            C_Button.Content = "Danke!";
            MessageBox.Show("Danke!");
        }
    }
}
