using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Represents a data source that requires entity Unique IDs.
    /// </summary>
    public abstract class UniqueIDDataSource : DataSource
    {
        #region Private fields
        /// <summary>
        /// IsLocal and SourceIndex together name the variable that holds the entity's ID, not the
        /// ID itself.
        /// </summary>
        private bool isLocal;
        private int sourceIndex;
        #endregion

        #region Public properties
        /// <summary>
        /// A value indicating whether the source variable that represents the unique ID of the entity is local (<see cref="Scripts.FlowSection"/>) or global (<see cref="Scripts.EventSheet"/>).
        /// </summary>
        public bool IsLocal
        {
            get => isLocal;
            set => UpdateProperty(ref isLocal, value);
        }
        /// <summary>
        /// The index of the source variable that represents the unique ID of the entity to retrieve data from.
        /// </summary>
        public int SourceIndex
        {
            get => sourceIndex;
            set => UpdateProperty(ref sourceIndex, value);
        }
        #endregion

        #region Protected constructors
        /// <inheritdoc/>
        protected UniqueIDDataSource() : base() { }
        #endregion

        #region Protected methods
        /// <summary>
        /// Returns the variable at the specified index, where a negative or invalid index returns null.
        /// </summary>
        protected Variable? GetVariable(Variable[]? variables, int index) => 
            variables is null || index < 0 || index >= variables.Length ? null : variables[index];
        #endregion
    }
}
