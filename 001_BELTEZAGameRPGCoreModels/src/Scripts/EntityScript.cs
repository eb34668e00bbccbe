/*
 * Holds the editable settings of a map entity (appearance, collider, facing, movement path and
 * interaction behaviour) as a serializable Script that also exposes them through
 * IPhysicsProperties. Almost every property stores into its private field through the base class's
 * UpdateProperty, so changes share one path; ColliderPoints and Entity are the exceptions. The
 * runtime Entity link is kept out of JSON, so only the settings round-trip and Entity must be set
 * again after loading.
 */
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Annotations;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using BELTEZA.Game.RPGCore.Models.Movement;
using BELTEZA.Game.RPGCore.Models.Maps;

namespace BELTEZA.Game.RPGCore.Models.Scripts;


[JsonTypeRegistry(typeof(EntityScript), typeof(Script))]
public class EntityScript : Script, IPhysicsProperties
{
    /// <summary>
    /// Initializers give the defaults that a new script has, and that a deserialized one keeps for
    /// any property its JSON omits: facing South, speed 1, and true for direction updating,
    /// animation recycling and suspending movement on interaction.
    /// </summary>
    private List<Annotation> annotations = new();
    private CharacterModel characterModel = new();
    /// <summary>
    /// Collider shape, diameter and height are nullable, so they can stay unset instead of carrying
    /// an enum or numeric default, and readers must handle null.
    /// </summary>
    private ColliderShape? colliderShape;
    private float? colliderDiameter;
    private float? colliderHeight;
    private readonly List<Vector3D> colliderPoints = new();
    private bool cycleAnimation;
    private int delay;
    private CardinalDirection direction = CardinalDirection.South;
    private bool facePlayerOnInteraction = false;
    private bool fixDirection;
    private bool ignoresCollision;
    private bool ignoresGravity;
    private bool ignoresObstacles;
    private bool isClipping;
    private bool isDirectionUpdated = true;
    private bool isPushable;
    private bool isRegisteringIgnoredCollisions;
    private LightDefinition light;
    private MovementCollection movementPath;
    private EntityMovementType movementType;
    private string name;
    private bool preventCollision;
    private bool preventFalling;
    private bool recycleAnimation = true;
    private Vector3D rotation = Vector3D.Zero;
    private float speed = 1;
    private int spriteShape;
    private bool suspendMovementOnInteraction = true;

    /// <summary>
    /// Assigning Annotations replaces the list instance itself, so a reference taken earlier still
    /// points at the old list.
    /// </summary>
    public List<Annotation> Annotations
    {
        get => annotations;
        set => UpdateProperty(ref annotations, value);
    }

    public CharacterModel CharacterModel
    {
        get => characterModel;
        set => UpdateProperty(ref characterModel, value);
    }

    public ColliderShape? ColliderShape
    {
        get => colliderShape;
        set => UpdateProperty(ref colliderShape, value);
    }

    public float? ColliderDiameter
    {
        get => colliderDiameter;
        set => UpdateProperty(ref colliderDiameter, value);
    }

    public float? ColliderHeight
    {
        get => colliderHeight;
        set => UpdateProperty(ref colliderHeight, value);
    }

    public List<Vector3D> ColliderPoints
    {
        get => colliderPoints;
        // The setter copies into the one readonly list instead of replacing it, and bypasses
        // UpdateProperty. For example, assigning three points to a script holding five leaves the
        // same list object with those three, and assigning null leaves it empty.
        set
        {
            colliderPoints.Clear();
            if (value != null)
            {
                 colliderPoints.AddRange(value);
            }
        }
    }

    public bool CycleAnimation
    {
        get => cycleAnimation;
        set => UpdateProperty(ref cycleAnimation, value);
    }

    public int Delay
    {
        get => delay;
        set => UpdateProperty(ref delay, value);
    }

    public CardinalDirection Direction
    {
        get => direction;
        set => UpdateProperty(ref direction, value);
    }

    /// <summary>
    /// Both the Newtonsoft and the System.Text.Json attributes are applied, so the entity link is
    /// skipped by whichever serializer handles the script. After deserialization it is null until
    /// assigned.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Entity Entity { get; set; }

    public bool FacePlayerOnInteraction
    {
        get => facePlayerOnInteraction;
        set => UpdateProperty(ref facePlayerOnInteraction, value);
    }

    public bool FixDirection
    {
        get => fixDirection;
        set => UpdateProperty(ref fixDirection, value);
    }

    public bool IgnoresCollision
    {
        get => ignoresCollision;
        set => UpdateProperty(ref ignoresCollision, value);
    }

    public bool IgnoresGravity
    {
        get => ignoresGravity;
        set => UpdateProperty(ref ignoresGravity, value);
    }

    public bool IgnoresObstacles
    {
        get => ignoresObstacles;
        set => UpdateProperty(ref ignoresObstacles, value);
    }

    public bool IsClipping
    {
        get => isClipping;
        set => UpdateProperty(ref isClipping, value);
    }

    public bool IsDirectionUpdated
    {
        get => isDirectionUpdated;
        set => UpdateProperty(ref isDirectionUpdated, value);
    }

    public bool IsPushable
    {
        get => isPushable;
        set => UpdateProperty(ref isPushable, value);
    }

    public bool IsRegisteringIgnoredCollisions
    {
        get => isRegisteringIgnoredCollisions;
        set => UpdateProperty(ref isRegisteringIgnoredCollisions, value);
    }

    public LightDefinition Light
    {
        get => light;
        set => UpdateProperty(ref light, value);
    }

    public MovementCollection MovementPath
    {
        get => movementPath;
        set => UpdateProperty(ref movementPath, value);
    }

    public EntityMovementType MovementType
    {
        get => movementType;
        set => UpdateProperty(ref movementType, value);
    }

    public string Name
    {
        get => name;
        set => UpdateProperty(ref name, value);
    }

    public bool PreventCollision
    {
        get => preventCollision;
        set => UpdateProperty(ref preventCollision, value);
    }

    public bool PreventFalling
    {
        get => preventFalling;
        set => UpdateProperty(ref preventFalling, value);
    }

    public bool RecycleAnimation
    {
        get => recycleAnimation;
        set => UpdateProperty(ref recycleAnimation, value);
    }

    public Vector3D Rotation
    {
        get => rotation;
        set => UpdateProperty(ref rotation, value);
    }

    public float Speed
    {
        get => speed;
        set => UpdateProperty(ref speed, value);
    }

    public int SpriteShape
    {
        get => spriteShape;
        set => UpdateProperty(ref spriteShape, value);
    }

    public bool SuspendMovementOnInteraction
    {
        get => suspendMovementOnInteraction;
        set => UpdateProperty(ref suspendMovementOnInteraction, value);
    }
}
