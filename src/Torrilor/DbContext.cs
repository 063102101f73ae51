/*
 * Opens one SQLite connection shared by every subclass and, when constructed, upgrades the schema
 * by running each migration keyed above the stored user_version, each in its own transaction.
 */
using SQLite;
using System;
using Xamarin.Forms;

namespace Torrilor
{
	public class DbContext
	{
		// SQLite connection
		private static SQLiteConnection _database;
		protected SQLiteConnection Database
		{
			get
			{
				// The field is static, so every subclass instance reuses the first connection
				// fetched.
				if (_database == null)
					_database = DependencyService.Get<IDataBaseConnection>().DbConnection();
				return _database;
			}
		}

		public DbContext()
		{
			// Get current version
			var dbVersion = Database.ExecuteScalar<int>("PRAGMA user_version;");

			// Anything to migrate?
			foreach (var migration in Torrilor.Database.Migration.Versions)
			{
				if (migration.Key > dbVersion)
				{
					try
					{
						// Run the migration
						Database.BeginTransaction();

						// The first non-blank statement is a guard: if it returns 0 the rest are
						// skipped, but the migration still commits and records its version.
						var checkPassed = false;
						var rows = migration.Value.Split(';');
						foreach (var rawRow in rows)
						{
							var row = rawRow.Trim('\r', '\n');
							if (string.IsNullOrWhiteSpace(row))
								continue;

							if (checkPassed)
							{
								Database.Execute(row);
							}
							else
							{
								// First row is a check
								if (Database.ExecuteScalar<int>(row) == 0)
									break;

								checkPassed = true;
							}
						}

						Database.Commit();

						// Migration completed
						Database.Execute($"PRAGMA user_version = {migration.Key};");
						Console.WriteLine($"Migrated to DB version = {migration.Key}");

					}
					catch (Exception e)
					{
						// Failures roll back, are logged, and the loop moves on.
						if (Database.IsInTransaction)
						{
							Database.Rollback();
						}

						Console.WriteLine($"Migrate error: {e.Message}");
					}
				}
			}
		}
	}
}
