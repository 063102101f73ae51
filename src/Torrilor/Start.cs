/*
 * Maps one row of the SQLite table "Start" through sqlite-net attributes and also serves as a
 * data-binding source. Every property is backed by a private field, and its setter stores the
 * value and then raises PropertyChanged with that property's name, so bound views refresh. Since
 * no property carries an Ignore attribute, each one, including IsSelected and Width, is stored as
 * a column.
 */
using System.ComponentModel;
using SQLite;

namespace Torrilor
{
    /// <summary>
    /// Fixes the table name, so renaming the class does not change which table is read or written.
    /// </summary>
    [Table("Start")]
    public class Start : INotifyPropertyChanged
    {
        int _id;
        string _icon, _title, _Link, _Link2;
        StartLinkType _LinkType;
        int _SortOrder;
        bool _IsSelected;
        int _Width;

        /// <summary>
        /// Auto-incremented by SQLite, so new rows leave this at zero and the database assigns the
        /// key on insert.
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
        /// Inserting or updating a row with a null Icon breaks this column constraint and the
        /// operation fails.
        /// </summary>
        [NotNull]
        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Same constraint as Icon: Title must be set before the row is saved.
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

        public string Link
        {
            get { return _Link; }
            set
            {
                _Link = value;
                OnPropertyChanged(nameof(Link));
            }
        }

        public string Link2
        {
            get { return _Link2; }
            set
            {
                _Link2 = value;
                OnPropertyChanged(nameof(Link2));
            }
        }

        public StartLinkType LinkType
        {
            get { return _LinkType; }
            set
            {
                _LinkType = value;
                OnPropertyChanged(nameof(LinkType));
            }
        }

        public int SortOrder
        {
            get { return _SortOrder; }
            set
            {
                _SortOrder = value;
                OnPropertyChanged(nameof(SortOrder));
            }
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public int Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event even when the new value equals the old one. With no subscribers the
        /// null check makes it a no-op.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
