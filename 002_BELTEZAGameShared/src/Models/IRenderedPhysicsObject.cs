/*
 * Combines physics, position and unique-ID contracts with the model, rotation and sprite data a
 * renderer reads; only CharacterModel and Rotation can be set.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models
{
    public interface IRenderedPhysicsObject : IPhysicsObject, IPhysicsProperties, IPosition, IUniqueID
    {
        #region Properties
        CharacterModel CharacterModel { get; set; }
        ModelResource Model { get; }
        public Vector3D Rotation { get; set; }
        TextureResource SpriteImage { get; }
        SpritePattern SpritePattern { get; }
        #endregion Properties
    }
}
