/*
 * Checks the SQLite favourites store through FavoriteDataAccess, with FreshPhone homes so the
 * database file lives in a temporary Documents folder. A restart is staged by passing an earlier
 * home back to FreshPhone, which drops the singletons and the open database but keeps the files.
 * The migration test writes the earlier table with its own SQLiteConnection before the app starts.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace Torrilor.Tests
{
	/// <summary>Favourites kept across starts in SQLite, and the earlier version's table moved.</summary>
	public class FavoritesStoreTests
	{
		static string[] Titles() => FavoriteDataAccess.Get().Favorites.ToList().Select(f => f.Title).ToArray();

		[Fact]
		public void AddedFavoriteComesFirstAndIsKeptAcrossStarts()
		{
			// new Phone() starts the app once so that the database exists in this home;
			// Start(home) then restarts on the same files.
			var home = FreshPhone.Prepare();
			new StandIn.Phone();
			FavoriteDataAccess.Get().AddFavorite(new Favorite { Title = "Vaccinationer", Link = "https://www.1177.se/vaccinationer" });
			FavoriteDataAccess.Get().AddFavorite(new Favorite { Title = "Hjärtsvikt", Link = "https://www.1177.se/hjartsvikt" });

			FreshPhone.Start(home);

			// Titles come back newest first, because Hjärtsvikt was added after Vaccinationer.
			Assert.Equal(new[] { "Hjärtsvikt", "Vaccinationer" }, Titles());
		}

		[Fact]
		public void ReplaceFavoritesStoresTheGivenOrderInPlaceOfTheOldList()
		{
			FreshPhone.Start();
			FavoriteDataAccess.Get().AddFavorite(new Favorite { Title = "Gammal", Link = "https://www.1177.se/gammal" });

			FavoriteDataAccess.Get().ReplaceFavorites(new ObservableCollection<Favorite> {
				new Favorite { Title = "Andra", Link = "https://www.1177.se/b", SortOrder = 2 },
				new Favorite { Title = "Första", Link = "https://www.1177.se/a", SortOrder = 1 },
			});

			// The stored order follows SortOrder, not the collection's order: Andra is listed
			// first with SortOrder 2, yet Första comes first.
			Assert.Equal(new[] { "Första", "Andra" }, Titles());
		}

		[Fact]
		public void SaveFavoriteRefusesABlankTitle()
		{
			FreshPhone.Start();

			// A title of only whitespace is refused with -1, and nothing is stored.
			Assert.Equal(-1, FavoriteDataAccess.Get().SaveFavorite(new Favorite { Title = " ", Link = "https://www.1177.se/a" }));
			Assert.False(FavoriteDataAccess.Get().Any);
		}

		[Fact]
		public void MigrationMovesTheEarlierVersionsCustomersIntoFavorite()
		{
			var home = FreshPhone.Prepare();
			var file = Path.Combine(home, "Documents", "CustomersDb.db3");
			using (var earlier = new SQLiteConnection(file))
			{
				earlier.Execute("CREATE TABLE Customers (Id INTEGER PRIMARY KEY AUTOINCREMENT, Title VARCHAR, Favorite VARCHAR)");
				// The earlier schema keeps the link in a column named Favorite; the app's start
				// has to move it to Link and drop the Customers table, which the last query checks
				// by counting sqlite_master rows.
				earlier.Execute("INSERT INTO Customers (Title, Favorite) VALUES (?, ?)", "Recept", "https://www.1177.se/recept");
			}

			new StandIn.Phone();

			var favorite = Assert.Single(FavoriteDataAccess.Get().Favorites.ToList());
			Assert.Equal(("Recept", "https://www.1177.se/recept"), (favorite.Title, favorite.Link));
			using (var after = new SQLiteConnection(file))
			{
				Assert.Equal(0, after.ExecuteScalar<int>("SELECT Count(1) FROM sqlite_master WHERE type='table' AND name='Customers'"));
			}
		}
	}
}
