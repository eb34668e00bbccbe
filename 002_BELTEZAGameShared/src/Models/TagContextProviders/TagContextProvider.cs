using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.Shared.Models.TagContextProviders
{
    /// <summary>
    /// Finds the object with a given unique ID among those of one kind and reads or writes its
    /// tags. Subclasses are registered for JSON with
    /// <c>[JsonTypeRegistry(typeof(X), typeof(TagContextProvider))]</c>.
    /// </summary>
    public abstract class TagContextProvider : Observable
    {
        #region Properties

        /// <summary>
        /// Gets the name of the provider.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public abstract string Name { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the object with the unique ID and its tags, or nulls when there is none.
        /// </summary>
        /// <param name="uniqueID">The unique ID of the object.</param>
        /// <param name="parameter">The object the script runs for.</param>
        public abstract (ITagsContainer tagsHolder, Tags tags) GetTags(Guid uniqueID, object parameter);

        /// <summary>
        /// Gives the tags to the object.
        /// </summary>
        /// <param name="tagsContainer">The object returned by <see cref="GetTags"/>.</param>
        /// <param name="tags">The tags to keep.</param>
        public virtual void UpdateTagContext(ITagsContainer tagsContainer, Tags tags)
        {
            tagsContainer.Tags = tags;
        }

        #endregion
    }

    /// <summary>
    /// A tag context provider that searches a sequence of items by their unique ID.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public abstract class TagContextProvider<T> : TagContextProvider where T : ITagsContainer, IUniqueID
    {
        #region Properties

        /// <summary>
        /// Gets the items to search; null or empty when there are none.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual IEnumerable<T> Items => Enumerable.Empty<T>();

        #endregion

        #region Methods

        /// <summary>
        /// Gets the first item with the unique ID and its tags, or nulls when there is none.
        /// </summary>
        public override (ITagsContainer tagsHolder, Tags tags) GetTags(Guid uniqueID, object parameter)
        {
            var items = Items;

            if (items != null)
            {
                foreach (var item in items)
                {
                    if (item != null && item.UniqueID == uniqueID)
                    {
                        return (item, item.Tags);
                    }
                }
            }

            return default;
        }

        #endregion
    }
}
