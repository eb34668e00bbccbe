/*
 * Editable data for offsetting an actor's character model, either as an absolute position or as an
 * addition to the current translation. Its X, Y and Z are VariableOrValue values, so each can come
 * from a fixed value or a variable. Generate passes these settings to a
 * TranslationMovementElementInstance. By default it is absolute with all offsets 0.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TranslationMovementElement), typeof(MovementElement))]
    public class TranslationMovementElement : MovementElement
    {
        /// <summary>
        /// Not backed by a field of its own; it reads and writes the inverse of IsRelative.
        /// </summary>
        public bool IsAbsolute
        {
            get => !this.IsRelative;
            set => this.IsRelative = !value;
        }

        public bool IsRelative
        {
            get => this.isRelative;
            // Passes both names, so that listeners to either IsRelative or IsAbsolute are told of
            // one change.
            set => this.UpdateProperty(ref this.isRelative, value, nameof(IsRelative), nameof(IsAbsolute));
        }
        private bool isRelative = false;

        public VariableOrValue X
        {
            get => this.x;
            set => this.UpdateProperty(ref this.x, value);
        }
        private VariableOrValue x = 0;

        public VariableOrValue Y
        {
            get => this.y;
            set => this.UpdateProperty(ref this.y, value);
        }
        private VariableOrValue y = 0;

        public VariableOrValue Z
        {
            get => this.z;
            set => this.UpdateProperty(ref this.z, value);
        }
        private VariableOrValue z = 0;

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new TranslationMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}
