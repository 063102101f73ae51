/*
 * Keeps one shared in-memory collection of favorites for binding, loaded from the database in
 * SortOrder order or wrapped around a supplied collection.
 */
using System.Collections.ObjectModel;

namespace Torrilor
{
	public class FavoriteViewModel
	{
		private ObservableCollection<Favorite> _favorites;
		private static FavoriteViewModel _Instance = null;

		public FavoriteViewModel()
		{
			_favorites = new ObservableCollection<Favorite>();
			foreach (var favorite in FavoriteDataAccess.Get().Favorites)
			{
				_favorites.Add(favorite);
			}
        }

		private FavoriteViewModel(ObservableCollection<Favorite> favorites)
		{
			_favorites = favorites;
		}

		public static FavoriteViewModel Get()
		{
			if (_Instance == null)
			{
				_Instance = new FavoriteViewModel();
			}

			return _Instance;
		}

		public static FavoriteViewModel New()
		{
			_Instance = null;
			return Get();
		}

		public static FavoriteViewModel New(ObservableCollection<Favorite> favorites)
		{
			// The given collection is kept as is, not copied, so later changes to it show through
			// Favorites.
			_Instance = null;
			_Instance = new FavoriteViewModel(favorites);
			return _Instance;
		}

		public ObservableCollection<Favorite> Favorites
		{
			get
			{
				return _favorites;
			}
		}

		public ObservableCollection<Favorite> Remove(Favorite favorite)
		{
			// Only the in-memory collection changes; the database row stays.
			_favorites.Remove(favorite);
			return _favorites;
		}
	}
}
