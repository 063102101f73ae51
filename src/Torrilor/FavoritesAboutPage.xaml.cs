/*
 * Page that, each time it appears, rebinds its bottom view to the object returned by
 * StartDataAccess.Get().
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesAboutPage : ContentPage
    {
        public FavoritesAboutPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Done on every appearance rather than once in the constructor, so data changed
            // elsewhere shows on return.
            bottomView.BindingContext = StartDataAccess.Get();
        }
    }
}
