/*
 * A window whose button click handler replaces the button's caption with a thank-you text.
 */
using System.Windows;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for F_CodeSeparation.xaml
    /// </summary>
    public partial class F_CodeSeparation : Window
    {
        public F_CodeSeparation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler is wired up from the XAML by name, so renaming it needs both files changed.
        /// </summary>
        void C_Button_Click(object sender, RoutedEventArgs e)
        {
            C_Button.Content = "Danke!";
        }
    }
}
