using System.Windows;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for Window3.xaml
    /// </summary>
    public partial class Window3 : Window
    {
        public Window3()
        {
            // Loads Window3.xaml, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
