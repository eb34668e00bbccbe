/*
 * Defines a movement step that swaps the actor's character model. The definition holds an editable
 * CharacterModel and builds an instance that captures it. Each Update on that instance assigns the
 * captured model to the actor. The instance keeps the base IsFinished, which is always true, so a
 * MovementCollectionInstance applies it once and moves straight on to the next step.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Movement.MovementElements;
using BELTEZA.Game.Shared;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Numerics;
using System.Reflection.Emit;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(CharacterModelMovementElement), typeof(MovementElement))]
    public class CharacterModelMovementElement : MovementElement
    {
        private CharacterModel characterModel = new();

        public CharacterModel CharacterModel { get => characterModel; set => UpdateProperty(ref characterModel, value); }

        /// <summary>
        /// Returns the concrete instance type, so callers holding this definition get a
        /// CharacterModelMovementElementInstance without casting.
        /// </summary>
        public override CharacterModelMovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) => new(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }

    [JsonTypeRegistry(typeof(CharacterModelMovementElementInstance), typeof(MovementElementInstance))]
    public class CharacterModelMovementElementInstance : MovementElementInstance
    {
        public CharacterModel CharacterModel { get; }

        public CharacterModelMovementElementInstance(CharacterModelMovementElement characterModelElement, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement) : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            // Captured when the instance is built; assigning a different model to the definition
            // afterwards does not reach instances already generated.
            CharacterModel = characterModelElement.CharacterModel;
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // Sets the model on every call; nothing checks whether the actor already has it.
            Actor.CharacterModel = CharacterModel;
        }
    }
}
