using System.Windows;

namespace PelroTor
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class BrivaTo_App : Application
	{
            
    }
}
