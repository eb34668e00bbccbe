using System.Collections.Generic;
using System.Collections.ObjectModel;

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
        /// Gets the item at the index, or the default value when the index is out of range.
        /// </summary>
        public T GetValueAtIndexOrDefault(int index)
        {
            return index >= 0 && index < Count ? this[index] : default;
        }

        #endregion Methods
    }
}
