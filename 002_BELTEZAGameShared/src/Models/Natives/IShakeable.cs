/*
 * Exposes a single read-write Vector3D named Shake for implementing types.
 */
namespace BELTEZA.Game.Shared.Models.Natives
{
    public interface IShakeable
    {
        Vector3D Shake { get; set; }
    }
}
