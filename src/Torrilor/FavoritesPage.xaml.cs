/*
 * Shows the favorites list and the bottom bar, rebinding both each time the page appears, and
 * opens the edit page from its Edit button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesPage : ContentPage
    {
        public FavoritesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The bottom bar is rebound on each appearance too, from StartDataAccess.
            bottomView.BindingContext = StartDataAccess.Get();
            // A saved edit refreshes FavoriteDataAccess, so the list is read again on return.
            favoritesView.BindingContext = FavoriteDataAccess.Get();
        }

        void Edit_Click(object sender, EventArgs e)
        {
            Navigation.PushAsync(new FavoritesEditPage());
        }
    }
}
