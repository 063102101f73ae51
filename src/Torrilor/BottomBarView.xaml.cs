using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BottomBarView : ContentView
	{
		public BottomBarView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A tab is opened the way the start page opens its tiles: select it, then run it.
		/// </summary>
		void BottomBarItem_Clicked(object sender, EventArgs e)
		{
			Start menuItem = ((Button)sender).CommandParameter as Start;
			AppNavigation.SelectStartItem(menuItem);
			AppNavigation.ExecuteStartItem(this.Navigation, menuItem);
		}
	}
}
