using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataManagement;
using BELTEZA.Game.Shared.Models.Natives;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataManagement.States
{
    /// <summary>
    /// A save state for a base actor object.
    /// </summary>
    public abstract class ActorState : PhysicsObjectState
    {
        /// <summary>
        /// Gets or sets the character model of the actor.
        /// </summary>
        public CharacterModel CharacterModel { get; set; }

        /// <summary>
        /// Gets or sets the index of the character model animation.
        /// </summary>
        public int CharacterModelAnimation { get; set; }

        /// <summary>
        /// Gets or sets the color mask to make the actor appear.
        /// </summary>
        public Color ColorMask { get; set; }

        /// <summary>
        /// Gets or sets the hue shift to apply to the actor.
        /// </summary>
        public float HueShift { get; set; }

        /// <summary>
        /// Gets or sets whether the actor is currently visible.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the light definition for the actor.
        /// </summary>
        public LightDefinition Light { get; set; }

        /// <summary>
        /// Gets or sets the rotation to apply to the actor's rendering.
        /// </summary>
        public Vector3D Rotation { get; set; }

        /// <summary>
        /// Sets the data in the state from an actor.
        /// </summary>
        /// <param name="actor">The actor to set the properties from.</param>
        public void SetData(IActor actor)
        {
            base.SetData(actor);

            // Copies the model so later changes to the live actor do not alter the saved state.
            CharacterModel = actor.CharacterModel.Duplicate();
            // Stored as a position in the character expression list; an expression not found there
            // gives -1.
            CharacterModelAnimation = RPGAgent.Database.CharacterExpressions.Items.IndexOf(actor.CharacterModelAnimation);

            ColorMask = actor.ColorMask;
            HueShift = actor.HueShift;
            IsVisible = actor.IsVisible;
            Light = actor.Light.Duplicate();
            Rotation = actor.Rotation;
        }

        /// <summary>
        /// Loads the data from the state to an actor.
        /// </summary>
        /// <param name="actor">The actor to set the properties to.</param>
        protected void LoadData(IActor actor)
        {
            base.LoadData(actor);

            // Duplicated again so the actor never shares its model instance with the save state.
            actor.CharacterModel = CharacterModel.Duplicate();
            // Resolves the stored index back to an expression; an out-of-range index such as -1
            // gives the default value.
            actor.CharacterModelAnimation = RPGAgent.Database.CharacterExpressions.GetValueAtIndexOrDefault(CharacterModelAnimation);

            actor.ColorMask = ColorMask;
            actor.HueShift = HueShift;
            actor.IsVisible = IsVisible;
            // The light is copied for the same reason as the model, keeping the actor and the
            // state independent.
            actor.Light = Light.Duplicate();
            actor.Rotation = Rotation;
        }
    }
}
