/*
 * Defines a movement step that tints the actor. The definition stores an editable color mask,
 * white by default, and builds an instance that copies it. Each Update on that instance writes the
 * copied color to the actor. The instance keeps the base IsFinished, which is always true, so a
 * running collection applies the tint in a single call and continues to the next step in the same
 * frame.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(ColorMaskMovementElement), typeof(MovementElement))]
    public class ColorMaskMovementElement : MovementElement
    {
        private Color colorMask = Color.White;

        public Color ColorMask { get => colorMask; set => UpdateProperty(ref colorMask, value); }

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) => new ColorMaskMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }

    [JsonTypeRegistry(typeof(ColorMaskMovementElementInstance), typeof(MovementElementInstance))]
    public class ColorMaskMovementElementInstance : MovementElementInstance
    {
        public Color ColorMask { get; }

        public ColorMaskMovementElementInstance(ColorMaskMovementElement colorMaskElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            // Read once at construction, so later edits to the definition do not affect this
            // instance.
            ColorMask = colorMaskElement.ColorMask;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Runs on every Update call; within a collection this happens once, because the step
            // reports finished straight away.
            Actor.ColorMask = ColorMask;
        }
    }
}
