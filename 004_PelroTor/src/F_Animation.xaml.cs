using System.Windows;

namespace PelroTor
{
    /// <summary>
    /// Interaction logic for F_Animation.xaml
    /// </summary>
    public partial class F_Animation : Window
    {
        public F_Animation()
        {
            // C_Buchen and image are usable as fields only after this call.
            InitializeComponent();
        }
    }
}
