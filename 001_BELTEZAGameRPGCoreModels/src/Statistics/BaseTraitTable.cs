using Newtonsoft.Json;
using BELTEZA.Game.Shared.Models;
using System.Collections.ObjectModel;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    /// <summary>
    /// This abstract class defines a trait table
    /// </summary>
    /// <typeparam name="T">Row type</typeparam>
    public abstract class BaseTraitTable<T> : Observable where T : BaseTraitRow
    {
        #region Properties

        /// <summary>
        /// Rows
        /// </summary>
        public ObservableCollection<T> Rows { get => rows; set => UpdateProperty(ref rows, value); }
        /// <summary>
        /// Rows starts as an empty collection, so a new table can be enumerated at once. Assigning
        /// a new collection raises a change for the property, while edits inside the collection are
        /// reported by the collection itself.
        /// </summary>
        private ObservableCollection<T> rows = new ();
        #endregion
    }
}
