/*
 * Abstraction that hands out an SQLite connection through DbConnection.
 */
using SQLite;

namespace Torrilor
{
    public interface IDataBaseConnection
    {
        SQLiteConnection DbConnection();
    }
}
