/*
 * Shows a start menu bound to StartDataAccess, a favorites view and a login status area. The
 * constructor calls Logout and subscribes to the session's "logout" message, and OnAppearing
 * rebinds the views and refreshes the status each time the page shows. Menu taps and button clicks
 * both select the Start item, then execute it through AppNavigation.
 */
using BraroVel;
using System;
using UiControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StartPage : ContentPage
	{
		public StartPage()
		{
			InitializeComponent();
			SessionSingleton.Instance.Logout();

            // The message from the session refreshes the status display even when another part of
            // the app calls Logout.
            MessagingCenter.Subscribe<SessionSingleton>(this, "logout", (sender)=>
            {
                this.ShowLoginStatus();
            });
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
			StartDataAccess model = StartDataAccess.Get();
			this.BindingContext = model;
			this.bottomView.BindingContext = model;
			this.favoritesView.BindingContext = FavoriteDataAccess.Get();
			
			// Called only after the favorites binding context is assigned.
			this.favoritesView.SetVisibility();
			this.ShowLoginStatus();
        }
		private void Logout_Click(object sender, EventArgs e)
		{
			SessionSingleton.Instance.Logout();
            this.ShowLoginStatus();
		}

		private void ShowLoginStatus()
		{
			LayoutOptions center = new LayoutOptions { Alignment = LayoutAlignment.Center };
			var loggedIn = SessionSingleton.Instance.LoggedIn;
			// Labels are there to make use of the screenreader. Buttons do not read labels in these containers when
			// using them, so labels are needed.
			this.inloggning.Text = loggedIn ? "Inloggad" : "Kräver inloggning";
			// The login-required label shows only when logged out, and the logout label and button
			// show only when logged in.
			this.inloggning.HorizontalOptions = center;
			this.inloggning.IsVisible = !loggedIn;
			this.utloggningL.HorizontalOptions = center;
			this.utloggningL.IsVisible = loggedIn;
			this.utloggningB.HorizontalOptions = center;
			this.utloggningB.IsVisible = loggedIn;

		}

		private void StartView_ItemTapped(object sender, EventArgs e)
		{
			Start menuItem = ((TappedEventArgs)e).Parameter as Start;
			AppNavigation.SelectStartItem(menuItem);
			AppNavigation.ExecuteStartItem(this.Navigation, menuItem);
		}

		void StartViewItemAcButton_Clicked(object sender, EventArgs e)
		{
			Start menuItem = ((Button)sender).CommandParameter as Start;
			AppNavigation.SelectStartItem(menuItem);
			AppNavigation.ExecuteStartItem(this.Navigation, menuItem);
		}
	}
}
