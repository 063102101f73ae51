/*
 * Page showing app information: each time it appears, it binds the bottom view to whatever
 * StartDataAccess.Get returns, and its click handlers open a support web page or dial a phone
 * number.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppAboutPage : ContentPage {
        public AppAboutPage () {
            InitializeComponent ();
        }

        protected override void OnAppearing () {
            base.OnAppearing ();

            // Rebinding here rather than in the constructor refreshes the data on every return to
            // the page.
            bottomView.BindingContext = StartDataAccess.Get ();
        }

        void Support_Click ( object sender, EventArgs e ) {
            // Requires the page to be hosted in a NavigationPage.
            Navigation.PushAsync (new WebPage ("https://www.careguide.example/e-services/support/", ""));
        }

        void International_Call_Click ( object sender, EventArgs e ) {
            Launcher.OpenAsync (new Uri (string.Format ("tel:{0}", "+15555550100")));
        }
    }
}
