using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Transitions.Scene;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.RPGCore.Models.Database.System.Scenes
{
    /// <summary>
    /// Defines the configuration for the Map scene.
    /// </summary>
    /// <seealso cref="BELTEZA.Game.Shared.Models.Observable" />
    public class SceneMapDatabase : BELTEZA.Game.Shared.Models.Observable
    {
        #region Fields

        /// <summary>
        /// Each new configuration gets its own result instance, so a fresh database never shares
        /// action results with another.
        /// </summary>
        private ActionSequenceResult actionResult = new ActionSequenceResult();

        /// <summary>
        /// The maximum follow distance starts at 20 and the minimum at 1, so by default a member
        /// idles within 1 unit and starts following beyond 20.
        /// </summary>
        private float caterpillarMaximumDistance = 20.0f;
        private bool areCaterpillarMembersIntangible = true;
        private int? caterpillarMembersShown;
        /// <summary>
        /// The field starts as null when nothing is set; a null count is a separate state from zero
        /// members shown.
        /// </summary>
        private float caterpillarMinimumDistance = 1.0f;
        private bool constrainDiagonalMovement = false;
        /// <summary>
        /// The collider defaults are nullable, so null is a distinct value from zero and may be set
        /// explicitly in place of these starting values.
        /// </summary>
        private float? defaultColliderDiameter = 0.75f;
        private float? defaultColliderHeight = 1.0f;
        /// <summary>
        /// The list starts empty rather than null, so the default holds no polygon points until
        /// some are added.
        /// </summary>
        private List<Vector3D> defaultColliderPoints = new List<Vector3D>();
        private ColliderShape? defaultColliderShape = ColliderShape.Capsule;
        /// <summary>
        /// The scripts start as fresh empty Script instances, so the properties are not null on a
        /// new configuration.
        /// </summary>
        private Script enterMapScript = new Script();
        /// <summary>
        /// Entering fades in, while exiting and exiting for battle both fade out by default, each
        /// with its own transition instance.
        /// </summary>
        private BaseSceneTransition enterTransition = new FadeInSceneTransition();
        private Script exitMapScript = new Script();
        private BaseSceneTransition exitForBattleTransition = new FadeOutSceneTransition();
        private BaseSceneTransition exitTransition = new FadeOutSceneTransition();
        /// <summary>
        /// The default gravity points down the Y axis at 9.8 per second squared; the X and Z
        /// components are zero.
        /// </summary>
        private Vector3D gravity = new Vector3D(0f, -9.8f, 0f);
        private float interactionDistance = 1.0f;
        private bool isBattleDefeatEnabled = true;
        private bool isCollisionModeStrict = true;
        private bool isPixelBasedMovement = true;
        /// <summary>
        /// Guid.Empty is the starting value until a loading screen is assigned.
        /// </summary>
        private Guid loadingScreenID;
        private float maximumFallDistance = 0.3f;
        private Script ongoingScript = new Script();
        /// <summary>
        /// The starting value comes from IPhysicsAgent.DefaultInterval, so the map scene and the
        /// physics agent agree until a database overrides it.
        /// </summary>
        private TimeSpan physicsInterval = IPhysicsAgent.DefaultInterval;
        private bool preferHorizontalDirectionResolution = true;
        private bool preventDiagonalMovement = false;
        private bool preventFalling = true;
        private float slopeClimbingCoefficient = 60.0f;
        private float staticCollisionHeight = 2.0f;
        private float tileMovementMargin = 0.05f;
        /// <summary>
        /// The field takes the enum's default member unless a value is assigned.
        /// </summary>
        private TileOverlapStrategy tileOverlapStrategy;
        private bool useCaterpillarSystem = false;

        #endregion

        /// <summary>
        /// Gets or sets the general results of the action sequences of all maps.
        /// </summary>
        /// <value>The action sequences results.</value>
        public ActionSequenceResult ActionResult
        {
            get { return actionResult; }
            set { UpdateProperty(ref actionResult, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether caterpillar members in followers
        /// are intangible and cannot collide with anything.
        /// </summary>
        /// <value>
        ///   <c>true</c> if caterpillar members are intangible; otherwise, <c>false</c>.
        /// </value>
        public bool AreCaterpillarMembersIntangible
        {
            get { return areCaterpillarMembersIntangible; }
            set { UpdateProperty(ref areCaterpillarMembersIntangible, value); }
        }

        /// <summary>
        /// Gets or sets the maximum distance from an actor moving in the
        /// caterpillar that a caterpillar member may be before following.
        /// </summary>
        /// <value>The caterpillar maximum distance.</value>
        public float CaterpillarMaximumDistance
        {
            get { return caterpillarMaximumDistance; }
            set { UpdateProperty(ref caterpillarMaximumDistance, value); }
        }

        /// <summary>
        /// Gets or sets the number of caterpillar members shown at the back
        /// of the caterpillar.
        /// </summary>
        /// <value>The number of caterpillar members shown.</value>
        public int? CaterpillarMembersShown
        {
            get { return caterpillarMembersShown; }
            set { UpdateProperty(ref caterpillarMembersShown, value); }
        }

        /// <summary>
        /// Gets or sets the minimum distance from an actor moving in the
        /// caterpillar that a caterpillar member must be before finishing its
        /// movement animation and idle.
        /// </summary>
        /// <value>The caterpillar minimum distance.</value>
        public float CaterpillarMinimumDistance
        {
            get { return caterpillarMinimumDistance; }
            set { UpdateProperty(ref caterpillarMinimumDistance, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to constrain diagonal collision
        /// detection. When true, diagonal collisions will
        /// first evaluate against any tile collider tied to a character's
        /// current position on either axis. If a collision occurs, the per-axis
        /// size of their tile mask will be increased.
        /// </summary>
        /// <value>
        ///   <c>true</c> if diagonal movement should be constrained; otherwise, <c>false</c>.
        /// </value>
        public bool ConstrainDiagonalMovement
        {
            get { return constrainDiagonalMovement; }
            set { UpdateProperty(ref constrainDiagonalMovement, value); }
        }

        /// <summary>
        /// Gets or sets the value to use for tiles that do not have color shapes,
        /// and as the default diameter if no value is specified.
        /// </summary>
        /// <value>The default diameter of tile colliders.</value>
        public float? DefaultColliderDiameter
        {
            get { return defaultColliderDiameter; }
            set { UpdateProperty(ref defaultColliderDiameter, value); }
        }

        /// <summary>
        /// Gets or sets the value to use for tiles that do not have color shapes,
        /// and as the default physics-based collider height if no value is specified.
        /// </summary>
        /// <value>The default height of tile colliders in game units.</value>
        public float? DefaultColliderHeight
        {
            get { return defaultColliderHeight; }
            set { UpdateProperty(ref defaultColliderHeight, value); }
        }

        /// <summary>
        /// Gets or sets the vectors to use as points for polygon colliders that
        /// do not have points specified, such as overriden static object
        /// colliders, and as the default point vectors if none are specified.
        /// </summary>
        /// <value>The default points to use in polygon colliders.</value>
        public List<Vector3D> DefaultColliderPoints
        {
            get { return defaultColliderPoints; }
            set { UpdateProperty(ref defaultColliderPoints, value); }
        }

        /// <summary>
        /// Gets or sets the shape to use for tiles that do not have color shapes,
        /// and as the default shape if no shape is specified.
        /// </summary>
        /// <value>The default tile collider shape.</value>
        public ColliderShape? DefaultColliderShape
        {
            get { return defaultColliderShape; }
            set { UpdateProperty(ref defaultColliderShape, value); }
        }
        
        /// <summary>
        /// Gets or sets the map scripts to execute when an actor enters a map.
        /// </summary>
        /// <value>The enter map script.</value>
        public Script EnterMapScript
        {
            get { return enterMapScript; }
            set { UpdateProperty(ref enterMapScript, value); }
        }

        /// <summary>
        /// Gets or sets the transition to use when entering a map.
        /// </summary>
        /// <value>The enter transition.</value>
        public BaseSceneTransition EnterTransition
        {
            get { return enterTransition; }
            set { UpdateProperty(ref enterTransition, value); }
        }

        /// <summary>
        /// Gets or sets the map scripts to execute when an actor exits a map.
        /// </summary>
        /// <value>The exit map script.</value>
        public Script ExitMapScript
        {
            get { return exitMapScript; }
            set { UpdateProperty(ref exitMapScript, value); }
        }

        /// <summary>
        /// Gets or sets the transition effect to use when a battle interrupts a map.
        /// </summary>
        /// <value>The exit for battle transition.</value>
        public BaseSceneTransition ExitForBattleTransition
        {
            get { return exitForBattleTransition; }
            set { UpdateProperty(ref exitForBattleTransition, value); }
        }

        /// <summary>
        /// Gets or sets the transition to use when exiting a map.
        /// </summary>
        /// <value>The exit transition.</value>
        public BaseSceneTransition ExitTransition
        {
            get { return exitTransition; }
            set { UpdateProperty(ref exitTransition, value); }
        }

        /// <summary>
        /// Gets or sets the gravity in meters per second.
        /// </summary>
        /// <value>The gravity.</value>
        public Vector3D Gravity
        {
            get { return gravity; }
            set { UpdateProperty(ref gravity, value); }
        }

        /// <summary>
        /// Gets or sets the default distance from center that an actor needs to
        /// be to interact with another actor or get triggered from a data link.
        /// </summary>
        /// <value>The distance for actor interaction.</value>
        public float InteractionDistance
        {
            get { return interactionDistance; }
            set { UpdateProperty(ref interactionDistance, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether game over
        /// is enabled after battles
        /// if the party is defeated in all maps.
        /// </summary>
        /// <value>
        ///   <c>true</c> if battle defeat is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsBattleDefeatEnabled
        {
            get { return isBattleDefeatEnabled; }
            set { UpdateProperty(ref isBattleDefeatEnabled, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether
        /// entering a tile is prevented if
        /// any part of it is out of map bounds or
        /// any of its chunk tiles are unwalkable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if entering a tile requires all chunk
        ///   tile flags to be walkable and all chunks of the tile
        ///   to be entirely within map bounds; otherwise, <c>false</c>.
        /// </value>
        public bool IsCollisionModeStrict
        {
            get { return isCollisionModeStrict; }
            set { UpdateProperty(ref isCollisionModeStrict, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether maps use pixel-based movement
        /// or tile based movement. When set to true, tiles are made up of 8x8 tile chunks
        /// that determine collisions, and characters are moved by pixels across these chunks.
        /// When set to false, characters are moved by tile across chunk tiles
        /// that are all collision tiles and characters have multiple chunk
        /// collision tiles for their character size.
        /// </summary>
        /// <value>
        ///   <c>true</c> if maps uses pixel based movement; otherwise, <c>false</c>.
        /// </value>
        public bool IsPixelBasedMovement
        {
            get { return isPixelBasedMovement; }
            set
            {
                // IsTileBasedMovement is derived from this field, so a notification for it is
                // raised only when UpdateProperty reports a real change; setting the same value
                // raises nothing for either property.
                if (UpdateProperty(ref isPixelBasedMovement, value))
                {
                    RaisePropertyChanged(nameof(IsTileBasedMovement));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether maps use tile based movement
        /// or pixel-based movement. This is the inverse of <see cref="IsPixelBasedMovement"/>.
        /// </summary>
        /// <value>
        ///   <c>true</c> if maps uses tile based movement; otherwise, <c>false</c>.
        /// </value>
        [Newtonsoft.Json.JsonIgnore]
        [JsonIgnore]
        public bool IsTileBasedMovement => !IsPixelBasedMovement;

        /// <summary>
        /// Gets or sets the loading screen to use between parts of a transition.
        /// </summary>
        /// <value>The loading screen.</value>
        public Guid LoadingScreenID
        {
            get { return loadingScreenID; }
            set { UpdateProperty(ref loadingScreenID, value); }
        }

        /// <summary>
        /// Gets or sets the maximum fall distance before not being considered a fall.
        /// </summary>
        /// <value>The distance to be considered a fall.</value>
        public float MaximumFallDistance
        {
            get { return maximumFallDistance; }
            set { UpdateProperty(ref maximumFallDistance, value); }
        }

        /// <summary>
        /// Gets or sets the map script to execute while an actor exists.
        /// </summary>
        /// <value>The ongoing map script.</value>
        public Script OngoingMapScript
        {
            get { return ongoingScript; }
            set { UpdateProperty(ref ongoingScript, value); }
        }

        /// <summary>
        /// Gets or sets how often to run the physics agent for position updates.
        /// </summary>
        /// <value>The time to wait between physics updates.</value>
        public TimeSpan PhysicsInterval
        {
            get { return physicsInterval; }
            set { UpdateProperty(ref physicsInterval, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether direction resolution should
        /// initially prefer horizontal or vertical axis across tiles.
        /// </summary>
        /// <value>
        ///   <c>true</c> to prefer horizontal direction resolution initially; otherwise, <c>false</c>.
        /// </value>
        public bool PreferHorizontalDirectionResolution
        {
            get { return preferHorizontalDirectionResolution; }
            // Both names are notified because PreferVerticalDirectionResolution has no field of
            // its own and always reads the inverse of this one.
            set { UpdateProperty(ref preferHorizontalDirectionResolution, value, nameof(PreferHorizontalDirectionResolution), nameof(PreferVerticalDirectionResolution)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether direction resolution should
        /// initially prefer vertical or horizontal axis across tiles.
        /// </summary>
        /// <value>
        ///   <c>true</c> to prefer vertical direction resolution initially; otherwise, <c>false</c>.
        /// </value>
        public bool PreferVerticalDirectionResolution
        {
            // The value is never stored separately; it is always the negation of
            // PreferHorizontalDirectionResolution.
            get { return !PreferHorizontalDirectionResolution; }
            // Writing here routes through the horizontal setter, so one stored flag serves both
            // properties and they can never disagree.
            set { PreferHorizontalDirectionResolution = !value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether characters can move diagonally
        /// when moving between tiles.
        /// </summary>
        /// <value>
        ///   <c>true</c> if diagonal movement is prevented; otherwise, <c>false</c>.
        /// </value>
        public bool PreventDiagonalMovement
        {
            get { return preventDiagonalMovement; }
            set { UpdateProperty(ref preventDiagonalMovement, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether characters are prevented from
        /// falling over ledges.
        /// </summary>
        /// <value>
        ///   <c>true</c> if falling is prevented; otherwise, <c>false</c>.
        /// </value>
        public bool PreventFalling
        {
            get { return preventFalling; }
            set { UpdateProperty(ref preventFalling, value); }
        }

        /// <summary>
        /// Gets or sets the amount that the slope of used when determining a climb.
        /// </summary>
        /// <value>The denominator for the amount of a climb.</value>
        public float SlopeClimbingCoefficient
        {
            get { return slopeClimbingCoefficient; }
            set { UpdateProperty(ref slopeClimbingCoefficient, value); }
        }

        /// <summary>
        /// Gets or sets the height used in collisions with a static object (altitude value).
        /// </summary>
        /// <value>The static collision height.</value>
        public float StaticCollisionHeight
        {
            get { return staticCollisionHeight; }
            set { UpdateProperty(ref staticCollisionHeight, value); }
        }

        /// <summary>
        /// Gets or sets the number of pixels out of bounds to check before
        /// trying to read from another tile for an actor's start
        /// or edge position during tile-based movement when not beyond
        /// the threshold of leaving a tile.
        /// </summary>
        /// <value>The tile movement margin.</value>
        public float TileMovementMargin
        {
            get { return tileMovementMargin; }
            set { UpdateProperty(ref tileMovementMargin, value); }
        }

        /// <summary>
        /// Gets or sets the strategy used for how much of a candidate tile needs
        /// to be present to remember it as overlapped.
        /// </summary>
        /// <value>The tile overlap strategy.</value>
        public TileOverlapStrategy TileOverlapStrategy
        {
            get { return tileOverlapStrategy; }
            set { UpdateProperty(ref tileOverlapStrategy, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether followers move
        /// using the caterpillar system.
        /// </summary>
        /// <value>
        ///   <c>true</c> if movement uses the caterpillar system; otherwise, <c>false</c>.
        /// </value>
        public bool UseCaterpillarSystem
        {
            get { return useCaterpillarSystem; }
            set { UpdateProperty(ref useCaterpillarSystem, value); }
        }
    }
}
