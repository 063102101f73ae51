using Torrilor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppAboutPage : ContentPage
	{
		/// <summary>
		/// Builds the page from its compiled XAML.
		/// </summary>
		public AppAboutPage()
		{
			InitializeComponent();
		}
	}
}
