/*
 * Reads state from one physics object in the current scene into a script variable or a boolean
 * switch. SetVariable and SetSwitch both start the same way. They take the variable at SourceIndex
 * from either the local or the global variable array, as chosen by IsLocal. They parse that
 * variable's text as a Guid and look up the object through GetByUniqueID in the current scene. The
 * selected PhysicsObjectProperty or PhysicsObjectFlag then decides which single value is copied
 * out. If any step of the lookup fails, the target keeps its previous value and no error is
 * raised.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.Shared.Models.DataSources
{
    /// <summary>
    /// Represents a physics object data source that can be used as a source for either a <see cref="FlagManipulator"/> or a <see cref="VariableManipulator"/>.
    /// </summary>
    [JsonTypeRegistry(typeof(PhysicsObjectDataSource), typeof(DataSource))]
    public class PhysicsObjectDataSource : UniqueIDDataSource
    {
        #region Private fields
        /// <summary>
        /// Selects the boolean that SetSwitch copies. It is independent of the variable selection,
        /// so one instance can hold both.
        /// </summary>
        private PhysicsObjectFlag physicsObjectFlag;
        /// <summary>
        /// Selects the single component that SetVariable copies.
        /// </summary>
        private PhysicsObjectProperty physicsObjectProperty;
        #endregion

        #region Public properties
        /// <summary>
        /// The <see cref="FlagManipulator"/> associated with this <see cref="PhysicsObjectDataSource"/>.
        /// </summary>
        public PhysicsObjectFlag PhysicsObjectFlag
        {
            get => physicsObjectFlag;
            set => UpdateProperty(ref physicsObjectFlag, value);
        }
        /// <summary>
        /// The <see cref="VariableManipulator"/> associated with this <see cref="PhysicsObjectDataSource"/>.
        /// </summary>
        public PhysicsObjectProperty PhysicsObjectProperty
        {
            get => physicsObjectProperty;
            // Also passes IsIndexRequired's name to UpdateProperty, the same pattern
            // UserInterfaceDataSource follows where that value depends on the property; here
            // IsIndexRequired is always false.
            set => UpdateProperty(ref physicsObjectProperty, value, nameof(IsIndexRequired));
        }
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsIndexRequired => false;
        /// <inheritdoc/>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Physics Object";
        #endregion

        #region Public constructors
        /// <inheritdoc/>
        public PhysicsObjectDataSource() : base() { }
        #endregion

        #region Public methods
        /// <inheritdoc/>
        public override object? GetByUniqueID(Guid uniqueID) => GameAgent.SceneEngine.Current.GetPhysicsObject(uniqueID);
        /// <inheritdoc/>
        /// <param name="isVariable">A value indicating whether the property/flag returned represents a variable or flag value.</param>
        /// <returns>The name of the property/flag represented by this <see cref="PhysicsObjectDataSource"/> instance.</returns>
        public override string? GetProperty(bool isVariable = true) => isVariable ? PhysicsObjectProperty.GetDescription() : PhysicsObjectFlag.GetDescription();
        /// <inheritdoc/>
        public override void SetVariable(Variable variable, ILocalDataSource? localDataSource = null)
        {
            // If IsLocal is set but no local data source is given, the array is null and
            // GetVariable returns null. An index outside the array, including a negative one, also
            // returns null.
            Variable? uniqueIDVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);

            // The variable must hold text that Guid.TryParse accepts. Empty or malformed text
            // fails here, and the variable is left untouched.
            if (uniqueIDVariable is not null && Guid.TryParse(uniqueIDVariable.Value, out Guid uniqueID))
            {
                // The pattern match fails when no object in the current scene has that ID and also
                // when the object found is not an IPhysicsObject; in either case nothing is set.
                if (GetByUniqueID(uniqueID) is IPhysicsObject physicsObject)
                {
                    // Each case copies one component, so reading a whole vector takes three
                    // separate reads, one per axis. An enum value with no case leaves the variable
                    // unchanged.
                    switch (PhysicsObjectProperty)
                    {
                        case PhysicsObjectProperty.PositionX:
                            variable.Set(physicsObject.Position.X);
                            break;
                        case PhysicsObjectProperty.PositionY:
                            variable.Set(physicsObject.Position.Y);
                            break;
                        case PhysicsObjectProperty.PositionZ:
                            variable.Set(physicsObject.Position.Z);
                            break;
                        case PhysicsObjectProperty.VirtualPositionX:
                            variable.Set(physicsObject.VirtualPosition.X);
                            break;
                        case PhysicsObjectProperty.VirtualPositionY:
                            variable.Set(physicsObject.VirtualPosition.Y);
                            break;
                        case PhysicsObjectProperty.VirtualPositionZ:
                            variable.Set(physicsObject.VirtualPosition.Z);
                            break;
                        case PhysicsObjectProperty.VelocityX:
                            variable.Set(physicsObject.Velocity.X);
                            break;
                        case PhysicsObjectProperty.VelocityY:
                            variable.Set(physicsObject.Velocity.Y);
                            break;
                        case PhysicsObjectProperty.VelocityZ:
                            variable.Set(physicsObject.Velocity.Z);
                            break;
                        case PhysicsObjectProperty.AppliedVelocityX:
                            variable.Set(physicsObject.AppliedVelocity.X);
                            break;
                        case PhysicsObjectProperty.AppliedVelocityY:
                            variable.Set(physicsObject.AppliedVelocity.Y);
                            break;
                        case PhysicsObjectProperty.AppliedVelocityZ:
                            variable.Set(physicsObject.AppliedVelocity.Z);
                            break;
                        case PhysicsObjectProperty.SpeedX:
                            variable.Set(physicsObject.Speed.X);
                            break;
                        case PhysicsObjectProperty.SpeedY:
                            variable.Set(physicsObject.Speed.Y);
                            break;
                        case PhysicsObjectProperty.SpeedZ:
                            variable.Set(physicsObject.Speed.Z);
                            break;
                        case PhysicsObjectProperty.SizeX:
                            variable.Set(physicsObject.Size.X);
                            break;
                        case PhysicsObjectProperty.SizeY:
                            variable.Set(physicsObject.Size.Y);
                            break;
                        case PhysicsObjectProperty.SizeZ:
                            variable.Set(physicsObject.Size.Z);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMaximumX:
                            variable.Set(physicsObject.BoundingBox.MaximumX);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMaximumY:
                            variable.Set(physicsObject.BoundingBox.MaximumY);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMaximumZ:
                            variable.Set(physicsObject.BoundingBox.MaximumZ);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMinimumX:
                            variable.Set(physicsObject.BoundingBox.MinimumX);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMinimumY:
                            variable.Set(physicsObject.BoundingBox.MinimumY);
                            break;
                        case PhysicsObjectProperty.BoundingBoxMinimumZ:
                            variable.Set(physicsObject.BoundingBox.MinimumZ);
                            break;
                        case PhysicsObjectProperty.IntendedMovementX:
                            variable.Set(physicsObject.IntendedMovement.X);
                            break;
                        case PhysicsObjectProperty.IntendedMovementY:
                            variable.Set(physicsObject.IntendedMovement.Y);
                            break;
                        case PhysicsObjectProperty.IntendedMovementZ:
                            variable.Set(physicsObject.IntendedMovement.Z);
                            break;
                        case PhysicsObjectProperty.GravityX:
                            variable.Set(physicsObject.Gravity.X);
                            break;
                        case PhysicsObjectProperty.GravityY:
                            variable.Set(physicsObject.Gravity.Y);
                            break;
                        case PhysicsObjectProperty.GravityZ:
                            variable.Set(physicsObject.Gravity.Z);
                            break;
                        case PhysicsObjectProperty.Direction:
                            // Direction is stored as its underlying integer, so scripts must
                            // compare against the enum's numeric values, not its names. The cast
                            // does not check that the value is a defined member.
                            variable.Set((int)physicsObject.Direction);
                            break;
                        case PhysicsObjectProperty.PriorVirtualPositionX:
                            variable.Set(physicsObject.PriorVirtualPosition.X);
                            break;
                        case PhysicsObjectProperty.PriorVirtualPositionY:
                            variable.Set(physicsObject.PriorVirtualPosition.Y);
                            break;
                        case PhysicsObjectProperty.PriorVirtualPositionZ:
                            variable.Set(physicsObject.PriorVirtualPosition.Z);
                            break;
                    }
                }
            }
        }
        /// <inheritdoc/>
        public override void SetSwitch(ref bool @switch, ILocalDataSource? localDataSource = null)
        {
            // Same lookup as SetVariable: the ID variable is chosen by IsLocal and SourceIndex and
            // must parse as a Guid.
            Variable? uniqueIDVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);

            if (uniqueIDVariable is not null && Guid.TryParse(uniqueIDVariable.Value, out Guid uniqueID))
            {
                // When no matching IPhysicsObject is found, @switch keeps whatever value the
                // caller passed in, so the caller's starting value acts as the default.
                if (GetByUniqueID(uniqueID) is IPhysicsObject physicsObject)
                {
                    // Only the eight listed flags have cases; any other value also leaves the
                    // switch unchanged.
                    switch (PhysicsObjectFlag)
                    {
                        case PhysicsObjectFlag.IsIgnoringCollision:
                            // The collision and gravity flags read members named differently on
                            // the physics object: IgnoresCollision and IgnoresGravity.
                            @switch = physicsObject.IgnoresCollision;
                            break;
                        case PhysicsObjectFlag.IsIgnoringGravity:
                            @switch = physicsObject.IgnoresGravity;
                            break;
                        case PhysicsObjectFlag.IsClipping:
                            @switch = physicsObject.IsClipping;
                            break;
                        case PhysicsObjectFlag.IsFalling:
                            @switch = physicsObject.IsFalling;
                            break;
                        case PhysicsObjectFlag.IsStatic:
                            @switch = physicsObject.IsStatic;
                            break;
                        case PhysicsObjectFlag.IsAirborne:
                            @switch = physicsObject.IsAirborne;
                            break;
                        case PhysicsObjectFlag.IsCollidingWithWall:
                            @switch = physicsObject.IsCollidingWithWall;
                            break;
                        case PhysicsObjectFlag.IsGrounded:
                            @switch = physicsObject.IsGrounded;
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
