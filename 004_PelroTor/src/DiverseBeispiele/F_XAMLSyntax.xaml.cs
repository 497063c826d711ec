using System.Windows;

namespace PelroTor.DiverseBeispiele
{
    /// <summary>
    /// Interaction logic for F_XAMLSyntax.xaml
    /// </summary>
    public partial class F_XAMLSyntax : Window
    {
        public F_XAMLSyntax()
        {
            // Named fields like C_Eingabe stay null until this call.
            InitializeComponent();
        }
    }
}
