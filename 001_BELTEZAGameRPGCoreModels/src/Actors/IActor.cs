using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    /// <summary>
    /// Represents an input actor agent.
    /// </summary>
    public interface IActor : IRenderedPhysicsObject
    {
        /// <summary>
        /// The prefix meant to tell the animator which animation represents a status effect.
        /// </summary>
        public const string StatusEffectAnimationPrefix = "SE_";

        /// <summary>
        /// The prefix meant to tell the animator which animation represents a tile.
        /// </summary>
        public const string TileTagAnimationPrefix = "TT_";

        /// <summary>
        /// The animation collection of this actor.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] List<AnimationInstance> Animations { get; }

        /// <summary>
        /// The annotation collection of this actor.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] List<AnnotationInstance> Annotations { get; }

        /// <summary>
        /// The current character model animation of this actor.
        /// </summary>
        CharacterModelAnimation CharacterModelAnimation { get; set; }

        /// <summary>
        /// The color mask of this actor.
        /// </summary>
        Color ColorMask { get; set; }

        /// <summary>
        /// The actor being followed by this actor.
        /// </summary>
        IActor Following { get; set; }

        /// <summary>
        /// The hue shift of this actor.
        /// </summary>
        float HueShift { get; set; }

        /// <summary>
        /// Represents whether or not this actor is currently animating.
        /// </summary>
        bool IsAnimating { get; set; }

        /// <summary>
        /// Represents whether or not this actor is disposed.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] bool IsDisposed { get; }

        /// <summary>
        /// Represents whether or not this actor is teleported while following.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] bool IsFollowingTeleport { get; set; }

        /// <summary>
        /// Represents whether or not this actor is visible to the world.
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// The light definition of this actor.
        /// </summary>
        LightDefinition Light { get; set; }

        /// <summary>
        /// The map this actor is bound to.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] Map Map { get; set; }

        /// <summary>
        /// The serialized metadata containing serialized data to use as instructions for handling this actor.
        /// 
        /// This data is used to, for example, generate vehicles using a map data source.
        /// </summary>
        string Metadata { get; set; }

        /// <summary>
        /// The movement collection assigned to the actor.
        /// </summary>
        MovementCollectionInstance MovementCollection { get; set; }

        /// <summary>
        /// The movement tracker of this actor.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] MovementTracker MovementTracker { get; }

        /// <summary>
        /// Represents whether or not this actor prevents collision.
        /// </summary>
        bool PreventCollision { get; set; }

        /// <summary>
        /// The shape of the rendered actor's sprite map.
        /// </summary>
        [JsonIgnore][System.Text.Json.Serialization.JsonIgnore] SpriteShape SpriteShape { get; set; }

        /// <summary>
        /// Determines whether or not a status effect animation can be displayed.
        /// </summary>
        /// <param name="statusEffect">The status effect to display.</param>
        /// <returns><c>true</c> if the animation can be displayed, <c>false</c> otherwise.</returns>
        bool CanDisplayStatusEffectAnimation(StatusEffect statusEffect);

        /// <summary>
        /// Determines whether or not a tile tag can be passed.
        /// </summary>
        /// <param name="tag">The tag to check.</param>
        /// <returns><c>true</c> if the tag can be passed, <c>false</c> otherwise.</returns>
        bool CanPassTileTag(int tag);

        /// <summary>
        /// Displays a given status effect's animation.
        /// </summary>
        /// <param name="statusEffect">The status effect to display.</param>
        void DisplayStatusEffectAnimation(StatusEffect statusEffect);

        /// <summary>
        /// Checks if a given 3D coordinate for this entity is marked for collision.
        /// </summary>
        /// <returns><c>true</c> if there is collision for this coordinate, <c>false</c> otherwise.</returns>
        bool IsCollisionAtPosition(Vector3D position);

        /// <summary>
        /// Teleports this entity on its current map without fading out.
        /// </summary>
        /// <param name="position">The position to teleport to.</param>
        /// <param name="rebuildCollider">Whether or not to rebuild the collider.</param>
        void Teleport(Vector3D position, bool rebuildCollider = true);

        /// <summary>
        /// Updates the animations of this actor.
        /// </summary>
        /// <param name="interval">The elapsed interval since the last update.</param>
        /// <param name="total">The total time elapsed.</param>
        void UpdateAnimations(TimeSpan interval, TimeSpan total);

        /// <summary>
        /// Updates the status effects of this actor.
        /// </summary>
        void UpdateStatusEffects();
    }
}
