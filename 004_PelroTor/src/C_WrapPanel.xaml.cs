using System.Windows;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for C_WrapPanel.xaml
    /// </summary>
    public partial class C_Panel : Window
    {
        /// <summary>
        /// The x:Class in C_WrapPanel.xaml must stay PelroTor.C_Panel to match.
        /// </summary>
        public C_Panel()
        {
            InitializeComponent();
        }
    }
}
