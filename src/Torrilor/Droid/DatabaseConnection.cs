/*
 * Gives the dependency service an SQLite connection to CustomersDb.db3 in the app's personal
 * folder. Each call opens a new connection that the caller owns, and the true flag stores DateTime
 * values as ticks.
 */
using System;
using System.IO;

using SQLite;
using Torrilor.Database;
using Torrilor.Droid;



[assembly: Xamarin.Forms.Dependency(typeof(DatabaseConnection))]
namespace Torrilor.Droid
{
    public class DatabaseConnection : IDataBaseConnection
    {
        public SQLiteConnection DbConnection()
        {
            var dbName = "CustomersDb.db3";
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            return new SQLite.SQLiteConnection(Path.Combine(folderPath, dbName), true);
        }
    }
}
