using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BELTEZA.Game.Shared.Models
{
    /// <summary>
    /// Observable collection with safe index access.
    /// </summary>
    public class BulkObservableCollection<T> : ObservableCollection<T>
    {
        #region Constructors

        public BulkObservableCollection()
        {
        }

        public BulkObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds the items with a single reset notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Gets the item at the index, or the default value when the index is out of range.
        /// </summary>
        public T GetValueAtIndexOrDefault(int index)
        {
            return index >= 0 && index < Count ? this[index] : default;
        }

        #endregion Methods
    }
}
