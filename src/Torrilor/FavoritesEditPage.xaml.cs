using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FavoritesEditPage : ContentPage
	{
		public FavoritesEditPage()
		{
			InitializeComponent();
	        BindingContext = FavoriteViewModel.New();
		}

	    void MoveUp_Click(object sender, EventArgs e)
	    {
	        var favorite = ((Button)sender).CommandParameter as Favorite;
	        Favorite previousFavorite = null;

            // Loop through list of favorites to find favorite to move up
	        foreach (var item in FavoriteViewModel.Get().Favorites)
	        {
	            // Only Title and Link are swapped; Id and SortOrder stay with their rows, so the
	            // visible order changes while the list itself is never reordered. The first item
	            // has no previous item and is left as is.
	            if (item.Id == favorite.Id && previousFavorite != null)
	            {
                    // Swap the values of the previous favorite with current favorite
                    var previousTitle = previousFavorite.Title;
	            	var previousLink = previousFavorite.Link;

                    previousFavorite.Title = favorite.Title;
	            	previousFavorite.Link = favorite.Link;

                    favorite.Title = previousTitle;
	            	favorite.Link = previousLink;

                    break;
	            }

	            previousFavorite = item;
	        }
	    }

	    void MoveDown_Click(object sender, EventArgs e)
	    {
	        var favorite = ((Button)sender).CommandParameter as Favorite;
	        Favorite previousFavorite = null;

            // Loop through list of favorites to find favorite to move down
            // Note: Loop in descending sort order so the previous item is the one below
	        foreach (var item in FavoriteViewModel.Get().Favorites.OrderByDescending(x => x.SortOrder))
	        {
	            if (item.Id == favorite.Id && previousFavorite != null)
	            {
                    // Swap the values of the previous favorite with current favorite
                    var previousTitle = previousFavorite.Title;
	            	var previousLink = previousFavorite.Link;

                    previousFavorite.Title = favorite.Title;
	            	previousFavorite.Link = favorite.Link;

                    favorite.Title = previousTitle;
	            	favorite.Link = previousLink;

                    break;
	            }

	            previousFavorite = item;
	        }
	    }

	    void Delete_Click(object sender, EventArgs e)
	    {
            var favorite = ((Button)sender).CommandParameter as Favorite;
	        var newFavoriteSource = FavoriteViewModel.Get().Remove(favorite);

            // The page is rebound to a view model built from the list returned by Remove, so the
            // ListView shows the shortened list.
            BindingContext = FavoriteViewModel.New(newFavoriteSource);
        }

        void Cancel_Click(object sender, EventArgs e)
        {
            // Show cancel dialog
            cancelDialog.IsVisible = true;
        }

        void Cancel_Yes_Click(object sender, EventArgs e)
        {
            cancelDialog.IsVisible = false;
            Navigation.PopAsync();
        }

        void Cancel_No_Click(object sender, EventArgs e)
        {
            cancelDialog.IsVisible = false;
        }

        void Save_Click(object sender, EventArgs e)
	    {
	        // Edits live only in the view model until this call, so cancelling discards them.
	        // Refresh runs before leaving the page.
	        FavoriteDataAccess.Get().ReplaceFavorites(FavoriteViewModel.Get().Favorites);
	        FavoriteDataAccess.Get().Refresh();

	        Navigation.PopAsync();
	    }
	}
}
