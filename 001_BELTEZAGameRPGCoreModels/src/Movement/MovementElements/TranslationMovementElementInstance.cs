/*
 * Applies a translation to the actor's character model on each Update, using X, Y and Z values
 * that are evaluated once, when the instance is created. A variable changed after Generate
 * therefore has no effect on this instance.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TranslationMovementElementInstance), typeof(MovementElementInstance))]
    public class TranslationMovementElementInstance : MovementElementInstance
    {
        public bool IsRelative { get; }

        public float X { get; }

        public float Y { get; }

        public float Z { get; }

        public TranslationMovementElementInstance(TranslationMovementElement element, IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            : base(actor, actorController, localDataSource, ignoreInvalidMovement)
        {
            this.IsRelative = element.IsRelative;
            // Reads LocalData set by the base constructor; when there is no local data, only the
            // global variables are passed along with the null.
            this.X = element.X.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables);
            this.Y = element.Y.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables);
            this.Z = element.Z.EvaluateFloatingPoint(this.LocalData?.Variables, GameAgent.GlobalData.Variables);
        }

        public override void Update(TimeSpan interval, TimeSpan total)
        {
            // A relative translation adds to the current one on every Update, so an X of 1 applied
            // twice moves by 2. An absolute translation sets the value outright each time.
            if (this.IsRelative)
                this.Actor.CharacterModel.Translation = this.Actor.CharacterModel.Translation.Translate(this.X, this.Y, this.Z);
            else
                this.Actor.CharacterModel.Translation = new Vector3D(this.X, this.Y, this.Z);
        }
    }
}
