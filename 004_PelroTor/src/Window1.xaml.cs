using System.Windows;
using System.Windows.Controls;

namespace PelroTor
{
	/// <summary>
	/// Interaction logic for Window1.xaml
	/// </summary>
	public partial class Window1 : Window
	{
		/// <summary>
		/// Name is set before InitializeComponent, so the x:Name given in XAML is applied
		/// afterwards and overrides it.
		/// </summary>
		public Window1()
		{
            // .NET-Property
            this.Name = "test";

			this.InitializeComponent();
			
			// Insert code required on object creation below this point.
		}
	}
}
