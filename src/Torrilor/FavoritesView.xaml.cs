/*
 * Opens a favorite's link in a pushed WebPage, whether the favorite is tapped in the list or its
 * button is clicked. Both handlers first switch the start selection to the web item. If no one is
 * logged in and the link contains a configured logged-in domain, they push the login page and pass
 * the link as its second argument. Otherwise they push the link itself with an empty second
 * argument.
 */
using BraroVel;
using Torrilor.Customization;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesView
    {
        public FavoritesView()
        {
            InitializeComponent();
        }

        void FavoritesView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var url = (e.Item as Favorite).Link;
            AppNavigation.SelectStartItem(new Start { Title = "web" });
            var domains = UrlConfiguration.loggedInDomains;
            // Contains is a substring test, so a domain found anywhere in the URL, even in its
            // path or query, sends the user to login.
            if (!SessionSingleton.Instance.LoggedIn && domains.Any(s => url.Contains(s)))
            {
                Navigation.PushAsync(new WebPage("https://e-services.healthportal.example/mvk/login/login.xhtml", url));
                return;
            }
            Navigation.PushAsync(new WebPage(url, ""));
        }

        void FavoritesButton_Clicked(object sender, EventArgs e)
        {
            var page = ((Button)sender).CommandParameter as Favorite;
            var url = page.Link;
            AppNavigation.SelectStartItem(new Start { Title = "web" });
            var domains = UrlConfiguration.loggedInDomains;
            if (!SessionSingleton.Instance.LoggedIn && domains.Any(s => url.Contains(s)))
            {
                Navigation.PushAsync(new WebPage("https://e-services.healthportal.example/mvk/login/login.xhtml", url));
                return;
            }
            Navigation.PushAsync(new WebPage(url, ""));
        }
    }
}
