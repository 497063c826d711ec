using System.Windows;

namespace PelroTor.Konzepte
{
    /// <summary>
    /// Interaction logic for F_Content.xaml
    /// </summary>
    public partial class F_Content : Window
    {
        public F_Content()
        {
            // Until InitializeComponent runs, the button1 field from the XAML is null.
            InitializeComponent();
        }
    }
}
