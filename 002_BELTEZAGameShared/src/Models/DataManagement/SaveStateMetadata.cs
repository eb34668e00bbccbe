/*
 * Describes one save state with a title, description, timestamps, an image as bytes and a
 * serialized ID. UniqueID is JsonIgnore and freshly generated for each instance, so it identifies
 * metadata only within the running process.
 */
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.Shared.Models.DataManagement
{
    public class SaveStateMetadata : IUniqueID
    {
        public DateTime Created { get; set; }
        public string Description { get; set; }
        public string ID { get; set; }
        public byte[] Image { get; set; }
        public bool IsClearText { get; set; } = true;
        public string Title { get; set; }
        public DateTime Updated { get; set; }
        [JsonIgnore] public Guid UniqueID { get; set; } = Guid.NewGuid();
    }
}
