using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Physics;

/// <summary>
/// Alters the physics properties of a physics object on the active map.
/// </summary>
[JsonTypeRegistry(typeof(AlterPhysicsPropertiesCommand), typeof(Command))]
public class AlterPhysicsPropertiesCommand : PhysicsCommand, ISystemCommand
{
    #region Fields

    /// <summary>
    /// Each "Enabled" flag gates one property in Execute. When a flag is false, that property of
    /// the physics object is left untouched, whatever the matching value field holds.
    /// </summary>
    private bool isIgnoreCollisionsEnabled;

    private bool isIgnoreGravityEnabled;

    private bool isIgnoreObstaclesEnabled;

    private bool isClippingEnabled;

    private bool isStaticEnabled;

    private bool isSizeXEnabled;

    private bool isSizeYEnabled;

    private bool isSizeZEnabled;

    private bool isSpeedXEnabled;

    private bool isSpeedYEnabled;

    private bool isSpeedZEnabled;

    /// <summary>
    /// Switch-or-value fields default to false, so enabling a flag without choosing a switch or
    /// value writes false.
    /// </summary>
    private SwitchOrValue ignoreCollisions = false;

    private SwitchOrValue ignoreGravity = false;

    private SwitchOrValue ignoreObstacles = false;

    private SwitchOrValue isClipping = false;

    private SwitchOrValue isStatic = false;

    /// <summary>
    /// Defaults to true, so a new command adds its size and speed values instead of replacing them.
    /// Together with the zero defaults below, an enabled axis changes nothing until a value is
    /// given.
    /// </summary>
    private bool isDeltaOperation = true;

    /// <summary>
    /// Defaults to 0. In absolute mode an enabled axis left at 0 sets that axis to 0.
    /// </summary>
    private VariableOrValue sizeX = 0;

    private VariableOrValue sizeY = 0;

    private VariableOrValue sizeZ = 0;

    private VariableOrValue speedX = 0;

    private VariableOrValue speedY = 0;

    private VariableOrValue speedZ = 0;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether collisions should be ignored.
    /// </summary>
    public SwitchOrValue IgnoreCollisions
    {
        get => ignoreCollisions;
        set => UpdateProperty(ref ignoreCollisions, value);
    }

    /// <summary>
    /// Gets or sets whether gravity should be ignored.
    /// </summary>
    public SwitchOrValue IgnoreGravity
    {
        get => ignoreGravity;
        set => UpdateProperty(ref ignoreGravity, value);
    }

    /// <summary>
    /// Gets or sets whether obstacles should be ignored.
    /// </summary>
    public SwitchOrValue IgnoreObstacles
    {
        get => ignoreObstacles;
        set => UpdateProperty(ref ignoreObstacles, value);
    }

    /// <summary>
    /// Gets or sets whether the physics object should be clipping through others.
    /// </summary>
    public SwitchOrValue IsClipping
    {
        get => isClipping;
        set => UpdateProperty(ref isClipping, value);
    }

    /// <summary>
    /// Gets or sets whether the <see cref="SizeX"/>, <see cref="SizeY"/>, <see cref="SizeZ"/>, <see cref="SpeedX"/>, <see cref="SpeedY"/>, and <see cref="SpeedZ"/> should operate as a delta operation. i.e add rather than setting the value absolutely.
    /// </summary>
    public bool IsDeltaOperation
    {
        get => isDeltaOperation;
        set => UpdateProperty(ref isDeltaOperation, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "Ignore Collisions" property should be registered with the physics object.
    /// </summary>
    public bool IsIgnoreCollisionsEnabled
    {
        get => isIgnoreCollisionsEnabled;
        set => UpdateProperty(ref isIgnoreCollisionsEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "Ignore Gravity" property should be registered with the physics object.
    /// </summary>
    public bool IsIgnoreGravityEnabled
    {
        get => isIgnoreGravityEnabled;
        set => UpdateProperty(ref isIgnoreGravityEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "Ignore Obstacles" property should be registered with the physics object.
    /// </summary>
    public bool IsIgnoreObstaclesEnabled
    {
        get => isIgnoreObstaclesEnabled;
        set => UpdateProperty(ref isIgnoreObstaclesEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "IsClipping" property should be registered with the physics object.
    /// </summary>
    public bool IsClippingEnabled
    {
        get => isClippingEnabled;
        set => UpdateProperty(ref isClippingEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SizeX" property should be registered with the physics object.
    /// </summary>
    public bool IsSizeXEnabled
    {
        get => isSizeXEnabled;
        set => UpdateProperty(ref isSizeXEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SizeY" property should be registered with the physics object.
    /// </summary>
    public bool IsSizeYEnabled
    {
        get => isSizeYEnabled;
        set => UpdateProperty(ref isSizeYEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SizeZ" property should be registered with the physics object.
    /// </summary>
    public bool IsSizeZEnabled
    {
        get => isSizeZEnabled;
        set => UpdateProperty(ref isSizeZEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SpeedX" property should be registered with the physics object.
    /// </summary>
    public bool IsSpeedXEnabled
    {
        get => isSpeedXEnabled;
        set => UpdateProperty(ref isSpeedXEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SpeedY" property should be registered with the physics object.
    /// </summary>
    public bool IsSpeedYEnabled
    {
        get => isSpeedYEnabled;
        set => UpdateProperty(ref isSpeedYEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "SpeedZ" property should be registered with the physics object.
    /// </summary>
    public bool IsSpeedZEnabled
    {
        get => isSpeedZEnabled;
        set => UpdateProperty(ref isSpeedZEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether changes in the "IsStatic" property should be registered with the physics object.
    /// </summary>
    public bool IsStaticEnabled
    {
        get => isStaticEnabled;
        set => UpdateProperty(ref isStaticEnabled, value);
    }

    /// <summary>
    /// Gets or sets whether the physics object should be static.
    /// </summary>
    /// <remarks>
    /// Static means that the physics object will not triggered <see cref="Script"/> events on by the player or other <see cref="Command"/>s.
    /// </remarks>
    public SwitchOrValue IsStatic
    {
        get => isStatic;
        set => UpdateProperty(ref isStatic, value);
    }

    /// <summary>
    /// Gets or sets the size of the physics object alongside the x-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SizeX
    {
        get => sizeX;
        set => UpdateProperty(ref sizeX, value);
    }

    /// <summary>
    /// Gets or sets the size of the physics object alongside the y-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SizeY
    {
        get => sizeY;
        set => UpdateProperty(ref sizeY, value);
    }

    /// <summary>
    /// Gets or sets the size of the physics object alongside the z-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SizeZ
    {
        get => sizeZ;
        set => UpdateProperty(ref sizeZ, value);
    }

    /// <summary>
    /// Gets or sets the speed of the physics object alongside the x-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SpeedX
    {
        get => speedX;
        set => UpdateProperty(ref speedX, value);
    }

    /// <summary>
    /// Gets or sets the speed of the physics object alongside the y-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SpeedY
    {
        get => speedY;
        set => UpdateProperty(ref speedY, value);
    }

    /// <summary>
    /// Gets or sets the speed of the physics object alongside the z-axis.
    /// </summary>
    /// <remarks>
    /// This is either an absolute value or a delta value depending on the <see cref="IsDeltaOperation"/> setting.
    /// </remarks>
    public VariableOrValue SpeedZ
    {
        get => speedZ;
        set => UpdateProperty(ref speedZ, value);
    }

    /// <inheritdoc/>
    [JsonIgnore,System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Alter Physics Properties";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Alter Physics Properties";

    /// <inheritdoc/>
    [JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => AlterPhysicsPropertiesCommandOrder;

    #endregion

    #region Methods

    /// <inheritdoc/>
    public override void Execute(object parameter)
    {
        // When the target does not resolve to a physics object, the command does nothing.
        var physicsObject = Target.GetPhysicsObject(parameter);

        if (physicsObject is not null)
        {
            // A parameter that is not an ILocalDataSource yields null local switches and
            // variables. Evaluation then gets null for the local source alongside the global data.
            var switches = (parameter as ILocalDataSource)?.Switches;
            var variables = (parameter as ILocalDataSource)?.Variables;

            // Clipping, obstacles and static are always written directly to the object. Only
            // collisions, gravity, size and speed go through statistics when the object is a
            // statistics container.
            if (IsClippingEnabled)
            {
                physicsObject.IsClipping = IsClipping.Evaluate(switches, GameAgent.GlobalData.Switches);
            }
            if (IsIgnoreCollisionsEnabled)
            {
                // A statistics container records the flag as a physics property, 1 for true and 0
                // for false, instead of having it set directly.
                if (physicsObject is IStatisticsContainer statisticsContainer)
                {
                    statisticsContainer.Statistics.AddPhysicsProperty("Physics.IgnoreCollision", IgnoreCollisions.Evaluate(switches, GameAgent.GlobalData.Switches) ? 1f : 0f);
                }
                else
                {
                    physicsObject.IgnoresCollision = IgnoreCollisions.Evaluate(switches, GameAgent.GlobalData.Switches);
                }
            }

            if (IsIgnoreGravityEnabled)
            {
                if (physicsObject is IStatisticsContainer statisticsContainer)
                {
                    statisticsContainer.Statistics.AddPhysicsProperty("Physics.IgnoreGravity", IgnoreGravity.Evaluate(switches, GameAgent.GlobalData.Switches) ? 1f : 0f);
                }
                else
                {
                    physicsObject.IgnoresGravity = IgnoreGravity.Evaluate(switches, GameAgent.GlobalData.Switches);
                }
            }

            if (IsIgnoreObstaclesEnabled)
            {
                physicsObject.IgnoresObstacles = IgnoreObstacles.Evaluate(switches, GameAgent.GlobalData.Switches);
            }

            if (IsStaticEnabled)
            {
                physicsObject.IsStatic = IsStatic.Evaluate(switches, GameAgent.GlobalData.Switches);
            }

            // Values are evaluated at execution time, so variable-backed sizes and speeds use the
            // variables' current contents.
            if (IsSizeXEnabled || IsSizeYEnabled || IsSizeZEnabled)
            {
                // Starting from the current size lets axes that are not enabled pass through
                // unchanged.
                var size = physicsObject.Size;
                var newSizeX = size.X;
                var newSizeY = size.Y;
                var newSizeZ = size.Z;
                
                if (IsSizeXEnabled)
                {
                    var targetSizeX = SizeX.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    // Delta adds to the current size, and absolute replaces it. For example, with
                    // current X 2 and value 3, delta gives 5 and absolute gives 3.
                    newSizeX = (IsDeltaOperation ? newSizeX : 0f) + targetSizeX;
                }

                if (IsSizeYEnabled)
                {
                    var targetSizeY = SizeY.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    newSizeY = (IsDeltaOperation ? newSizeY : 0f) + targetSizeY;
                }

                if (IsSizeZEnabled)
                {
                    var targetSizeZ = SizeZ.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    newSizeZ = (IsDeltaOperation ? newSizeZ : 0f) + targetSizeZ;
                }

                // A statistics container receives the ratio of new to current size, not the new
                // size. For example, current X 2 and new X 5 records Scale.X 2.5. An axis that is
                // not enabled records its current value divided by itself, and an axis whose current
                // size is 0 has no ratio and is skipped.
                if (physicsObject is IStatisticsContainer statisticsContainer)
                {
                    if (physicsObject.Size.X != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Scale.X", newSizeX / physicsObject.Size.X);
                    }
                    if (physicsObject.Size.Y != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Scale.Y", newSizeY / physicsObject.Size.Y);
                    }
                    if (physicsObject.Size.Z != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Scale.Z", newSizeZ / physicsObject.Size.Z);
                    }
                }
                else
                {
                    // Other objects get the whole new vector assigned in one step.
                    physicsObject.Size = new Vector3D(newSizeX, newSizeY, newSizeZ);
                }
            }

            if (IsSpeedXEnabled || IsSpeedYEnabled || IsSpeedZEnabled)
            {
                // Same pass-through approach as size: axes that are not enabled keep their current
                // speed.
                var speed = physicsObject.Speed;
                var newSpeedX = speed.X;
                var newSpeedY = speed.Y;
                var newSpeedZ = speed.Z;

                if (IsSpeedXEnabled)
                {
                    var targetSpeedX = SpeedX.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    // For example, with current speed 4 and value 2, delta gives 6 and absolute
                    // gives 2.
                    newSpeedX = (IsDeltaOperation ? newSpeedX : 0f) + targetSpeedX;
                }

                if (IsSpeedYEnabled)
                {
                    var targetSpeedY = SpeedY.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    newSpeedY = (IsDeltaOperation ? newSpeedY : 0f) + targetSpeedY;
                }

                if (IsSpeedZEnabled)
                {
                    var targetSpeedZ = SpeedZ.EvaluateFloatingPoint(variables, GameAgent.GlobalData.Variables);
                    newSpeedZ = (IsDeltaOperation ? newSpeedZ : 0f) + targetSpeedZ;
                }

                // As with size, a statistics container records the ratio of new to current speed
                // per axis. For example, current 4 and new 6 records 1.5.
                if (physicsObject is IStatisticsContainer statisticsContainer)
                {
                    if (physicsObject.Speed.X != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Speed.X", newSpeedX / physicsObject.Speed.X);
                    }
                    if (physicsObject.Speed.Y != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Speed.Y", newSpeedY / physicsObject.Speed.Y);
                    }
                    if (physicsObject.Speed.Z != 0)
                    {
                        statisticsContainer.Statistics.AddPhysicsProperty("Speed.Z", newSpeedZ / physicsObject.Speed.Z);
                    }
                }
                else
                {
                    physicsObject.Speed = new Vector3D(newSpeedX, newSpeedY, newSpeedZ);
                }
            }
        }
    }

    #endregion
}
