/*
 * Holds one saved favorite link as a sqlite-net row whose four properties each raise
 * PropertyChanged from their setters, so any view bound to a Favorite sees every change.
 */
using System.ComponentModel;
using SQLite;

namespace Torrilor
{
    /// <summary>
    /// A row of table Favorite (see Database/Migration.cs). The edit page swaps Title and Link in
    /// place and binds Title two-way, so every change is announced.
    /// </summary>
    [Table("Favorite")]
    public class Favorite : INotifyPropertyChanged
    {
        int _id;
        string _title, _link;
        int _SortOrder;

        /// <summary>
        /// With AutoIncrement, sqlite-net fills Id after an insert, and because it goes through
        /// this setter that assignment raises PropertyChanged as well.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// NotNull makes the column NOT NULL, so inserting or updating a Favorite whose Title is
        /// null fails.
        /// </summary>
        [NotNull]
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        [NotNull]
        public string Link
        {
            get { return _link; }
            set
            {
                _link = value;
                OnPropertyChanged(nameof(Link));
            }
        }

        /// <summary>
        /// SortOrder carries no attribute, so it is an ordinary int column; a new Favorite holds 0
        /// until it is set.
        /// </summary>
        public int SortOrder
        {
            get { return _SortOrder; }
            set
            {
                _SortOrder = value;
                OnPropertyChanged(nameof(SortOrder));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises on every set, even when the value is unchanged; with no subscriber nothing is
        /// raised.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
