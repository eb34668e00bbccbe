/*
 * Stores a teleport target for an actor as three VariableOrValue coordinates, each with a flag
 * that says whether that axis is applied. By default all axes are used and set to 0. Generate
 * hands these settings to a TeleportMovementElementInstance bound to the given actor, controller
 * and local data.
 */
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Movement.MovementElements
{
    [JsonTypeRegistry(typeof(TeleportMovementElement), typeof(MovementElement))]
    public class TeleportMovementElement : MovementElement
    {
        /// <summary>
        /// Write-only and not serialized: assigning a Vector3D copies its components into X, Y and
        /// Z, which hold the stored values.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [Obsolete]
        [System.Text.Json.Serialization.JsonIgnore]
        public Vector3D Location
        {
            set
            {
                this.X = value.X;
                this.Y = value.Y;
                this.Z = value.Z;
            }
        }

        /// <summary>
        /// When false, the instance keeps the actor's current X instead of evaluating X; UseY and
        /// UseZ work the same way for their axes.
        /// </summary>
        public bool UseX
        {
            get => this.useX;
            set => this.UpdateProperty(ref this.useX, value);
        }
        private bool useX = true;

        public bool UseY
        {
            get => this.useY;
            set => this.UpdateProperty(ref this.useY, value);
        }
        private bool useY = true;

        public bool UseZ
        {
            get => this.useZ;
            set => this.UpdateProperty(ref this.useZ, value);
        }
        private bool useZ = true;

        /// <summary>
        /// Evaluated only when the instance updates, so a variable changed after Generate still
        /// affects the target.
        /// </summary>
        public VariableOrValue X
        {
            get => this.x;
            set => this.UpdateProperty(ref this.x, value);
        }
        private VariableOrValue x = 0f;

        public VariableOrValue Y
        {
            get => this.y;
            set => this.UpdateProperty(ref this.y, value);
        }
        private VariableOrValue y = 0f;

        public VariableOrValue Z
        {
            get => this.z;
            set => this.UpdateProperty(ref this.z, value);
        }
        private VariableOrValue z = 0f;

        public override MovementElementInstance Generate(IActor actor, IMapActorController actorController, ILocalDataSource localDataSource, bool ignoreInvalidMovement)
            => new TeleportMovementElementInstance(this, actor, actorController, localDataSource, ignoreInvalidMovement);
    }
}
