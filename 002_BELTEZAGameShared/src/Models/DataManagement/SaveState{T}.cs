/*
 * Pairs a save state's payload of type T with its metadata.
 */
namespace BELTEZA.Game.Shared.Models.DataManagement
{
    public class SaveState<T>
    {
        public T Data { get; set; }
        public SaveStateMetadata Metadata { get; set; }
    }
}
