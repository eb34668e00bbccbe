using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A doodad placed on a map: a static physics body at its reference's position, drawn through
    /// the doodad's visual, or its model when the visual has no name.
    /// </summary>
    public class DoodadInstance : PhysicsObject, IDoodadInstance
    {
        #region Fields

        private CharacterModel characterModel;

        private readonly ModelTexturePatternContainer<SpritePattern> container = new ModelTexturePatternContainer<SpritePattern>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the character model drawn; setting it rebuilds the model or sprite.
        /// </summary>
        public CharacterModel CharacterModel
        {
            get => characterModel;
            set
            {
                characterModel = value;
                container.Update(characterModel);
            }
        }

        /// <summary>
        /// Gets or sets the doodad of the database.
        /// </summary>
        public Doodad Doodad { get; set; }

        /// <summary>
        /// Gets or sets the placement on the map.
        /// </summary>
        public DoodadReference DoodadReference { get; set; }

        /// <summary>
        /// Gets whether this object is sealed: never.
        /// </summary>
        public bool IsSealed => false;

        /// <summary>
        /// Gets whether the reference found a doodad in the database.
        /// </summary>
        public bool IsValid => Doodad != null;

        /// <summary>
        /// Gets or sets the map the doodad is placed on.
        /// </summary>
        public Map Map { get; set; }

        /// <summary>
        /// Gets the model, when the character model is one.
        /// </summary>
        public ModelResource Model => container.Model;

        /// <summary>
        /// Gets or sets the rotation, in radians.
        /// </summary>
        public Vector3D Rotation { get; set; }

        /// <summary>
        /// Gets or sets the scale; it is the physics size as well.
        /// </summary>
        public Vector3D Scale
        {
            get => Size;
            set => Size = value;
        }

        /// <summary>
        /// Gets the sprite image, when the character model is a sprite.
        /// </summary>
        public TextureResource SpriteImage => container.Texture;

        /// <summary>
        /// Gets the sprite pattern.
        /// </summary>
        public SpritePattern SpritePattern => container.Pattern;

        /// <summary>
        /// Gets or sets the offset the doodad is drawn at.
        /// </summary>
        public Vector3D Translation { get; set; } = Vector3D.Zero;

        #endregion

        #region Methods

        /// <summary>
        /// Releases the model or sprite and leaves the physics agent.
        /// </summary>
        public void Dispose()
        {
            UnitCollider = Collider.Empty;
            container.Dispose();
        }

        /// <summary>
        /// Takes the position and velocity the physics agent resolved.
        /// </summary>
        public override void OnPhysicsResolved(Vector3D position, Vector3D velocity)
        {
            VirtualPosition = position;
            Velocity = velocity;
        }

        /// <summary>
        /// Places the doodad of <paramref name="doodadReference"/> on <paramref name="map"/>: its
        /// drawn model, the model's scale and translation, and a static collider from the collider
        /// builder. A reference to no doodad leaves the instance invalid and out of physics.
        /// </summary>
        /// <param name="doodadReference">The doodad reference.</param>
        /// <param name="map">The map.</param>
        public void Setup(DoodadReference doodadReference, Map map)
        {
            DoodadReference = doodadReference;
            Map = map;
            Doodad = RPGAgent.Database?.Doodads.GetValueAtIndexOrDefault(doodadReference.Doodad);
            if (Doodad == null)
            {
                return;
            }

            CharacterModel = string.IsNullOrEmpty(Doodad.Visual?.Name) ? Doodad.Model : Doodad.Visual;
            Scale = CharacterModel?.Scale ?? Vector3D.One;
            Translation = CharacterModel?.Translation ?? Vector3D.Zero;
            IsDynamic = false;
            VirtualPosition = doodadReference.Position;
            UnitCollider = GameAgent.Composer.GetSingleton<IColliderBuilder>().Generate(this);
        }

        /// <inheritdoc/>
        protected override void OnVirtualPositionChanged()
        {
            Position = VirtualPosition;
        }

        #endregion
    }
}
