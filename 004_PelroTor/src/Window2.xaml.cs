using System.Windows;
using System.Windows.Controls;

namespace PelroTor
{
	/// <summary>
	/// Interaction logic for Window2.xaml
	/// </summary>
	public partial class Window2 : Window
	{
		/// <summary>
		/// InitializeComponent is not called, so the XAML content and title are never loaded.
		/// </summary>
		public Window2()
		{
		}
	}
}
