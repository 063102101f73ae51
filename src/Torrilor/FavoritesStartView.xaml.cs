/*
 * Opens favorite links in a new WebPage, and shows the header only when the favorite data's Any
 * member is true. The tap and button handlers run the same steps: select a "web" start item, then
 * test whether the link contains any logged-in domain. If it does and the session is not logged
 * in, the login page is pushed with the link as its second argument; otherwise the link itself is
 * pushed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using Torrilor.Customization;

namespace Torrilor
{
	public partial class FavoritesStartView : ContentView
	{
        public FavoritesStartView ()
		{
			InitializeComponent();
		}

        public void SetVisibility() => Header.IsVisible = FavoriteDataAccess.Get().Any;

        void FavoritesView_ItemTapped(object sender, EventArgs e)
        {
            var args = e as TappedEventArgs;
            // The tap's Parameter must be a Favorite, or fav is null and reading Link throws.
            var fav = args.Parameter as Favorite;
            var url = fav.Link;

            AppNavigation.SelectStartItem(new Start { Title = "web", IsSelected = false, Width = 0 });
            List<string> secureServices = UrlConfiguration.loggedInDomains;
            // This is a plain substring test, so a domain appearing anywhere in the link, even in
            // its query, counts as a match.
            bool containsSecureList = secureServices.Any(s => url.Contains(s));

            if (!SessionSingleton.Instance.LoggedIn && containsSecureList)
            {
                Navigation.PushAsync(new WebPage("https://eservices.example/login/login.xhtml", url));
            }
            else
            {
                Navigation.PushAsync(new WebPage(url, ""));
            }
        }

        void FavoritesAcButton_Clicked(object sender, EventArgs e)
        {
            var button = (sender as Button);
            // The button's CommandParameter must hold a Favorite, as in the tap handler.
            var fav =  button.CommandParameter as Favorite;
            var url = fav.Link;

            AppNavigation.SelectStartItem(new Start { Title = "web", IsSelected = false, Width = 0 });
            List<string> secureServices = UrlConfiguration.loggedInDomains;
            bool containsSecureList = secureServices.Any(s => url.Contains(s));

            if (!SessionSingleton.Instance.LoggedIn && containsSecureList)
            {
                Navigation.PushAsync(new WebPage("https://eservices.example/login/login.xhtml", url));
            }
            else
            {
                Navigation.PushAsync(new WebPage(url, ""));
            }
        }
	}
}
