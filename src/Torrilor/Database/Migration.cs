/*
 * Maps a schema version number to the SQL script for that version. Version 1 copies each Customers
 * row's Title and Favorite columns into a new Favorite table and then drops Customers.
 */
using System;
using System.Collections.Generic;
namespace Torrilor.Database
{
    public class Migration
    {
        /// <summary>
        /// Foreign keys are turned off around the table swap so that dropping Customers is not
        /// blocked. Copied rows get a null SortOrder.
        /// </summary>
        public static readonly Dictionary<int, String> Versions = new Dictionary<int, string>()
        {
          {
            1,
            @"
                SELECT Count(1) FROM sqlite_master WHERE type='table' AND name='Customers';

                PRAGMA foreign_keys=off;

                CREATE TABLE Favorite
                ( Id INTEGER PRIMARY KEY AUTOINCREMENT,
                  Title VARCHAR NOT NULL,
                  Link VARCHAR NOT NULL,
                  SortOrder INTEGER
                );

                INSERT INTO Favorite (Title, Link)
                  SELECT Title, Favorite
                  FROM Customers;

                DROP TABLE Customers;

                PRAGMA foreign_keys=on;
              "
          }
        };
    }
}
