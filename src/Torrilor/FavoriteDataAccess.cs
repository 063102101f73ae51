/*
 * Stores favorites in a SQLite table read in SortOrder order through a lazily created shared
 * instance; writes share one static lock, and bulk changes run in a transaction committed only
 * when the row counts add up.
 */
using System.Linq;
using System.Collections.ObjectModel;
using SQLite;

namespace Torrilor
{
	public class FavoriteDataAccess : DbContext
	{
		private static object collisionLock = new object();
		private static FavoriteDataAccess _Instance = null;

		public FavoriteDataAccess()
		{
			Database.CreateTable<Favorite>();
        }

		/// <summary>
		/// Construction runs the base migrations and CreateTable, so Refresh makes the next call
		/// repeat both.
		/// </summary>
		public static FavoriteDataAccess Get()
		{
			if (_Instance == null)
			{
				_Instance = new FavoriteDataAccess();
			}

			return _Instance;
		}

		public TableQuery<Favorite> Favorites => Database.Table<Favorite>().OrderBy(x => x.SortOrder);

		public TableQuery<Favorite> FavoritesMax3 => Favorites.Take(3);

		public bool Any => Favorites.Count() > 0;

		public int SaveFavorite(Favorite favorite)
		{
			// Rejects missing title or link with -1, writing nothing.
			if (favorite == null || string.IsNullOrWhiteSpace(favorite.Title) || string.IsNullOrWhiteSpace(favorite.Link))
			{
				return -1;
			}

			lock (collisionLock)
			{
				// A nonzero Id is treated as an existing row to update; 0 means insert.
				if (favorite.Id != 0)
				{
					Database.Update(favorite);
				}
				else
				{
					Database.Insert(favorite);
				}
			}

			return favorite.Id;
		}

		public int DeleteFavorite(Favorite favorite)
		{
			var id = favorite.Id;
			if (id != 0)
			{
				lock (collisionLock)
				{
					Database.Delete<Favorite>(id);
				}
			}

			return id;
		}

		public void ReplaceFavorites(ObservableCollection<Favorite> favorites)
		{
			lock (collisionLock)
			{
				Database.BeginTransaction();

				// Delete all
				Favorites.Delete(x => x.Id == x.Id);

				// Insert in specified order
				var rows = 0;
				foreach (var favorite in favorites.OrderBy(x => x.SortOrder))
				{
					rows += Database.Insert(favorite);
				}
					
				// Save if all OK, otherwise rollback
				if (rows == favorites.Count)
				{
					Database.Commit();
				}
				else
				{
					Database.Rollback();
				}
			}
		}

		public void AddFavorite(Favorite newFavorite)
		{
			lock (collisionLock)
			{
				Database.BeginTransaction();

				// Increase all sortnumbers with one
				var favorites = Database.Table<Favorite>();
				var rows = 0;
				// Existing rows shift by one, e.g. 1,2,3 become 2,3,4, leaving 1 for the new
				// favorite.
				foreach (var favorite in favorites.OrderByDescending(x => x.SortOrder))
				{
					favorite.SortOrder++;
					rows += Database.Update(favorite);
				}

				// Add new favorite with sortindex of 1
				newFavorite.SortOrder = 1;
				var newRows = Database.Insert(newFavorite);

				// Save if all OK, otherwise rollback
				if (rows + newRows == favorites.Count())
				{
					Database.Commit();
				}
				else
				{
					Database.Rollback();
				}
			}
		}

		public void Refresh()
		{
			_Instance = null;
		}
	}

}
