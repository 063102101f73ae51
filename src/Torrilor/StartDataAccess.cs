/*
 * Holds the start-screen entries in a SQLite table, rebuilt with the default set each time an
 * instance is constructed, and exposes them as SortOrder-ordered slices for different parts of the
 * screen through a lazily created shared instance.
 */
using SQLite;
using System.Collections.Generic;

namespace Torrilor
{
	public class StartDataAccess : DbContext
	{
		private static object collisionLock = new object();
		private static StartDataAccess _Instance = null;

		public StartDataAccess()
		{
			// Dropping and recreating the table leaves it empty, so the count check below always
			// passes and the defaults are reinserted on every construction.
			Database.DropTable<Start>();
			Database.CreateTable<Start>();

			if (Starts.Count() == 0)
			{
				PopulateDefault();
			}
		}

		public static StartDataAccess Get()
		{
			if (_Instance == null)
			{
				_Instance = new StartDataAccess();
			}

			return _Instance;
		}

		public TableQuery<Start> Starts => Database.Table<Start>().OrderBy(x => x.SortOrder);
		/// <summary>
		/// The slices depend on the default ordering: SortOrder 10 and 20 form TopStarts, 30 to 50
		/// ServiceStarts, and 60 to 90 the bottom bar.
		/// </summary>
		public TableQuery<Start> TopStarts => Starts.Take(2);
		public TableQuery<Start> ServiceStarts => Starts.Skip(2).Take(3);
        public TableQuery<Start> BottomBarStarts => Starts.Skip(5);

        public void Update(Start start)
		{
			// Uses this class's own lock, separate from the favorites lock.
			lock (collisionLock)
			{
				Database.Update(start);
			}
		}

		private void PopulateDefault()
		{
			// Passing true inserts all rows in one transaction; the SortOrder gaps of 10 fix the
			// positions the slices above rely on, and Link holds a web address, a page name or a
			// phone URI depending on LinkType.
			Database.InsertAll(new List<Start>(){
				new Start { Icon = "icl_display", Title = "Besök halsoportal.example", Link = "https://www.halsoportal.example",
					LinkType = StartLinkType.WebLink, SortOrder = 10},
				new Start { Icon = "", Title = "Läs om covid-19", Link = "https://www.halsoportal.example/om-covid-19",
					LinkType = StartLinkType.WebLink, SortOrder = 20},
				new Start { Icon = "icl_journal", Title = "Läs din journal",
					Link = "https://e-tjanster.halsoportal.example/mvk/login/login.xhtml",
					Link2 = "https://journalen.halsoportal.example", LinkType = StartLinkType.RedirectLink, SortOrder = 30},
				new Start { Icon = "icl_recept", Title = "Se dina recept",
					Link = "https://e-tjanster.halsoportal.example/mvk/login/login.xhtml",
					Link2 = "https://lakemedelskollen.ehalsomyndigheten.se/lmkoll-web/saml.sso/login/eid?target=/lmkoll-web/secured/my-prescriptions.xhtml&&facilityName=L%C3%A4kemedelstj%C3%A4nster",
					LinkType = StartLinkType.RedirectLink, SortOrder = 40},
				new Start { Icon = "icl_other_services", Title = "Alla övriga tjänster", Link = "https://e-tjanster.halsoportal.example/mvk/login/login.xhtml",
					LinkType = StartLinkType.WebLink, SortOrder = 50},

				new Start { Icon = "icm_home", Title = "Hem", Link = "Home", Width = 34,
					LinkType = StartLinkType.PageLink, SortOrder = 60, IsSelected = true},
				new Start { Icon = "icm_favorite", Title = "Favoriter", Link = "Favorites", Width = 50,
					LinkType = StartLinkType.PageLink, SortOrder = 70, IsSelected = false},
                new Start { Icon = "icm_phone", Title = "Ring Hälsoportalen", Link = "tel:5550100", Width = 0, 
					LinkType = StartLinkType.DeviceLink, SortOrder = 80, IsSelected = false},
				new Start { Icon = "icm_info", Title = "Om", Link = "About", Width = 30,
					LinkType = StartLinkType.PageLink, SortOrder = 90, IsSelected = false},
			}, true);
		}
	}
}
