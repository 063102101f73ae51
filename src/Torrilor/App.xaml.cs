using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Application
	{
		public App()
		{
			InitializeComponent();

			// AppNavigation pushes and pops on this NavigationPage, with StartPage at its root.
			MainPage = new NavigationPage(new StartPage());
		}
	}
}
