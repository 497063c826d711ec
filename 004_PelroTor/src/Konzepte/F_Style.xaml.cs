/*
 * A window that only loads its XAML, with no further code-behind logic.
 */
using System.Windows;

namespace PelroTor.Konzepte
{
    public partial class F_Style : Window
    {
        public F_Style()
        {
            InitializeComponent();
        }
    }
}
