namespace BELTEZA.Game.RPGCore.Models.Actors
{
    using BELTEZA.Game.Shared;
    using BELTEZA.Game.Shared.Agents;
    using BELTEZA.Game.Shared.Extensions;
    using BELTEZA.Game.Shared.Models;
    using BELTEZA.Game.Shared.Models.Agents;
    using BELTEZA.Game.Shared.Models.Animations;
    using BELTEZA.Game.Shared.Models.Annotations;
    using BELTEZA.Game.Shared.Models.Natives;
    using BELTEZA.Game.Shared.Models.Resources;
    using BELTEZA.Game.RPGCore.Agents;
    using BELTEZA.Game.RPGCore.Agents.Maps;
    using BELTEZA.Game.RPGCore.Models.Database;
    using BELTEZA.Game.RPGCore.Models.Database.System.Scenes;
    using BELTEZA.Game.RPGCore.Models.Maps;
    using BELTEZA.Game.RPGCore.Models.Movement;
    using BELTEZA.Game.RPGCore.Models.Natives;
    using BELTEZA.Game.RPGCore.Models.Statistics;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Numerics;

    /// <summary>
    /// Represents an actor.
    /// </summary>
    public abstract class Actor : PhysicsObject, IActor, IPhysicsObjectWithResults
    {
        private CharacterModel characterModel;

        private CharacterModelAnimation characterModelAnimation;

        private SceneMapDatabase sceneMapDatabase;

        /// <summary>
        /// Initializes a new instance of the <see cref="Actor"/> class.
        /// </summary>
        public Actor()
        {
            // Sets the slope climb co-efficient.
            this.SlopeClimbCoefficient = MathAgent.ConvertDegreesToRadians(MathF.Min(90, MathF.Max(0, this.SceneMapDatabase.SlopeClimbingCoefficient)), true);
        }

        /// <summary>
        /// Gets or sets the CharacterModel.
        /// </summary>
        public CharacterModel CharacterModel
        {
            get
            {
                return this.characterModel;
            }

            set
            {
                // The handlers are moved from the old model to the new one, so a replaced model no
                // longer triggers rebuilds on this actor.
                if (this.characterModel != null)
                {
                    this.characterModel.SpriteLayersChanged -= this.OnSpriteLayersChanged;
                    this.characterModel.SpritePatternChanged -= this.OnSpritePatternChanged;
                }

                this.characterModel = value;

                if (this.characterModel != null)
                {
                    this.characterModel.SpriteLayersChanged += this.OnSpriteLayersChanged;
                    this.characterModel.SpritePatternChanged += this.OnSpritePatternChanged;
                }

                // This rebuilds even when the new model is null, clearing the sprite or model.
                this.RebuildSpriteOrModel();
            }
        }

        /// <summary>
        /// Gets or sets the CharacterModelAnimation.
        /// </summary>
        public CharacterModelAnimation CharacterModelAnimation
        {
            get
            {
                return this.characterModelAnimation;
            }

            set
            {
                this.characterModelAnimation = value;
                this.RebuildSpriteOrModel();
            }
        }

        /// <summary>
        /// Gets the Animations.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public List<AnimationInstance> Animations { get; } = new List<AnimationInstance>();

        /// <summary>
        /// Gets the Annotations.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public List<AnnotationInstance> Annotations { get; } = new List<AnnotationInstance>();

        /// <summary>
        /// Gets or sets the ColorMask.
        /// </summary>
        public Color ColorMask { get; set; } = Color.White;

        /// <summary>
        /// Gets or sets the ColorFlash.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Color ColorFlash { get; set; } = Color.TransparentWhite;

        /// <summary>
        /// Gets or sets the Following.
        /// </summary>
        public IActor Following { get; set; }

        /// <summary>
        /// Gets or sets the HueShift.
        /// </summary>
        public float HueShift { get; set; } = 0;

        /// <summary>
        /// Gets or sets the IsAnimating.
        /// </summary>
        public bool IsAnimating { get; set; } = false;

        /// <summary>
        /// Gets the IsDisposed.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Gets or sets the IsFollowingTeleport.
        /// </summary>
        public bool IsFollowingTeleport { get; set; } = false;

        /// <summary>
        /// Gets or sets the IsVisible.
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Gets or sets the Light.
        /// </summary>
        public LightDefinition Light { get; set; }

        /// <summary>
        /// Gets or sets the Map.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Map Map { get; set; }

        /// <summary>
        /// Gets the MovementTracker.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public MovementTracker MovementTracker { get; } = new MovementTracker();

        /// <summary>
        /// Gets or sets the MovementCollection.
        /// </summary>
        public MovementCollectionInstance MovementCollection { get; set; }

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public ModelResource Model
        {
            get
            {
                return this.ModelSpritePatternContainer.Model;
            }
        }

        /// <summary>
        /// Gets the PhysicsResult.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public PhysicsObjectResult PhysicsResults { get; } = new PhysicsObjectResult();

        /// <summary>
        /// Gets or sets the PreventCollision.
        /// </summary>
        public bool PreventCollision { get; set; }

        /// <summary>
        /// Gets or sets the PreventFalling.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override bool PreventFalling
        {
            get
            {
                return this.SceneMapDatabase?.PreventFalling ?? false;
            }
        }

        /// <summary>
        /// Gets or sets the Rotation.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Vector3D Rotation { get; set; }

        /// <summary>
        /// Gets or sets the Shake.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public Vector3D Shake { get; set; } = Vector3D.Zero;

        /// <summary>
        /// Gets or sets the Sprite.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public TextureResource SpriteImage
        {
            get
            {
                return this.ModelSpritePatternContainer.Texture;
            }
        }

        /// <summary>
        /// Gets or sets the SpritePattern.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public SpritePattern SpritePattern
        {
            get
            {
                return this.ModelSpritePatternContainer.Pattern;
            }
        }

        /// <summary>
        /// Gets or sets the SpriteShape.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public SpriteShape SpriteShape { get; set; }

        /// <summary>
        /// Gets the IsSealed.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsSealed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the Metadata.
        /// </summary>
        string IActor.Metadata
        {
            get
            {
                return base.Metadata;
            }

            set
            {
                base.Metadata = value;
            }
        }

        /// <summary>
        /// Gets scene map database.
        /// </summary>
        private SceneMapDatabase SceneMapDatabase
        {
            get
            {
                // The database is fetched lazily on first use and then cached for the lifetime of
                // the actor.
                if (this.sceneMapDatabase == null)
                {
                    this.sceneMapDatabase = (GameAgent.Database as RPGDatabase).System.SceneMap;
                }

                return this.sceneMapDatabase;
            }
        }

        /// <summary>
        /// Gets the ModelSpriteContainer.
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        private ModelTexturePatternContainer<SpritePattern> ModelSpritePatternContainer { get; } = new ModelTexturePatternContainer<SpritePattern>();

        /// <inheritdoc/>
        public virtual void Dispose()
        {
            // Each animation is disposed before the list is cleared. Setting CharacterModel to
            // null also unhooks the model events through the setter.
            for (int i = 0; i < this.Animations.Count; i++)
            {
                this.Animations[i].Dispose();
            }

            this.Animations.Clear();
            this.UnitCollider = Collider.Empty;

            this.CharacterModel = null;
            this.ModelSpritePatternContainer.Dispose();
            this.IsDisposed = true;
        }

        /// <summary>
        /// Determines if the character can pass through a tile tag or not.
        /// </summary>
        /// <param name="tag">The tile tag index in the database.</param>
        /// <returns>Returns true if able, false otherwise.</returns>
        public virtual bool CanPassTileTag(int tag)
        {
            // A negative tag is designed to always pass, so that the game doesn't have to worry about handling a bad one.
            if (tag >= 0 && this is IStatisticsContainer statsContainer)
            {
                TileTag collisionTag = RPGAgent.Database.TileTags.GetValueAtIndexOrDefault(tag);

                // If we have a tile tag.
                if (collisionTag != null)
                {
                    // If it's a special collision type and the character doesn't know how to use it, then they cannot pass.
                    if (collisionTag.IsSpecialCollisionType && !statsContainer.Statistics.TileTags.ContainsItem(tag))
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Determines if the character meets the status effect's requirements to display an animation over their head.
        /// </summary>
        /// <param name="statusEffect">The status effect to check with.</param>
        /// <returns>Returns true if able, false otherwise.</returns>
        public virtual bool CanDisplayStatusEffectAnimation(StatusEffect statusEffect)
        {
            return statusEffect.UseAnimationOnCharacter;
        }

        /// <summary>
        /// Displays the status effect's animation. Will not add if already displaying.
        /// </summary>
        /// <param name="statusEffect">The status effect to display.</param>
        public void DisplayStatusEffectAnimation(StatusEffect statusEffect)
        {
            if (this.CanDisplayStatusEffectAnimation(statusEffect))
            {
                // The status effect's database index becomes its tag, for example "SE_3".
                // UpdateStatusEffects later parses this index back to find orphaned animations, so
                // both places must keep the same format.
                int index = RPGAgent.Database.StatusEffects.Items.IndexOf(statusEffect);
                string tag = $"{IActor.StatusEffectAnimationPrefix}{index}";

                // Only one animation of a status effect should be played at a time.
                for (int i = 0; i < this.Animations.Count; i++)
                {
                    AnimationInstance animation = this.Animations[i];
                    if (animation.Tag == tag)
                    {
                        return;
                    }
                }

                Animation baseAnimation = RPGAgent.Database.Animations.GetValueAtIndexOrDefault(statusEffect.CharacterAnimation);
                if (baseAnimation == null)
                {
                    return;
                }

                // The camera is passed as a delegate so it is read each time it is used, not
                // captured now. Battlers use user-interface placement only when battles are set to
                // be interface-based.
                AnimationInstance instance = baseAnimation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, this, RPGAgent.Database.System.SceneBattle.IsUserInterfaceBased && this is IBattler);
                instance.Tag = tag;
                this.Animations.Add(instance);
            }
        }

        /// <summary>
        /// Determines if the character is colliding at the specified position or not.
        /// </summary>
        /// <param name="position">The position to check with.</param>
        /// <returns>Returns true if collision, false otherwise.</returns>
        public bool IsCollisionAtPosition(Vector3D position)
        {
            // "Walked on" means that both X and Z have to be accounted for. Have to check both X and Z.
            Span<Vector3D> positions = this.GetBoundingBoxSpan(position.X, position.Y, position.Z);
            return this.IsCollisionInPathway(positions);
        }

        /// <inheritdoc/>

        public override void OnPhysicsResolved(Vector3D position, Vector3D velocity)
        {
            // This this happens for some packets that don't "actually" require a map or tile layer to operate.
            if (this.Map == null)
            {
                return;
            }

            float deltaX = position.X - this.Position.X;
            float deltaY = position.Y - this.Position.Y;
            float deltaZ = position.Z - this.Position.Z;

            // Gets the minimum and maximum X and Z of a map: X is width - 1, Z is height - 1.
            int minX = 0;
            // The walkable range is 0 to Width - 1 because positions are tile origins; on a
            // 20-wide map X is clamped to 0..19. The "+ minX" keeps the range anchored to the
            // minimum if it ever moves off zero.
            float maxX = this.Map.Width - 1 + minX;
            int minZ = 0;
            float maxZ = this.Map.Height - 1 + minZ;

            // Cleans up small numbers.
            if (MathAgent.IsBasicallyZero(deltaX))
            {
                deltaX = 0;
            }

            if (MathAgent.IsBasicallyZero(deltaY))
            {
                deltaY = 0;
            }

            if (MathAgent.IsBasicallyZero(deltaZ))
            {
                deltaZ = 0;
            }

            // Doesn't allow entities to walk off-screen without changing the map.
            if (!this.Map.WrapHorizontal)
            {
                // Without wrapping, the delta is shortened so the move lands exactly on the edge.
                // At X = 18.5 with deltaX = 1.0 on a 20-wide map, 19.5 exceeds 19, so deltaX
                // becomes 0.5.
                if (this.Position.X + deltaX < minX)
                {
                    deltaX = minX - this.Position.X;
                }
                else if (this.Position.X + deltaX > maxX)
                {
                    deltaX = maxX - this.Position.X;
                }
            }

            // This is the same clamp along Z against Height - 1. Y is never clamped here, so
            // vertical movement is left to physics.
            if (!this.Map.WrapVertical)
            {
                if (this.Position.Z + deltaZ < minZ)
                {
                    deltaZ = minZ - this.Position.Z;
                }
                else if (this.Position.Z + deltaZ > maxZ)
                {
                    deltaZ = maxZ - this.Position.Z;
                }
            }

            // Tile-tag animations are started here, before any blocking check, so idle or movement
            // effects still appear on a tile that then stops the actor. While the method returns
            // true on every path, horizontal movement is never zeroed by this branch.
            if (!this.RespondToTileTags(ref deltaX, ref deltaY, ref deltaZ))
            {
                deltaX = deltaZ = 0;
            }

            // If we've hit a blocking tile tag.
            if (this.PhysicsResults.CollisionType > 0 && !this.IsClipping && !this.IgnoresObstacles)
            {
                deltaZ = deltaY = deltaX = 0;

                // Random means they walked into a blocking
                if ((this as IEntityActor)?.EntityScriptHandler?.EntityScript?.MovementType == EntityMovementType.Random)
                {
                    // Restart the movement tracker and potentially pick a new path
                    this.MovementTracker.Reset();
                }
            }

            // Intended movement will usually get reset when you pick a direction in-game, this is to prevent actors from walking off ledges.
            if ((deltaX != 0 || deltaY != 0 || deltaZ != 0) && !this.IsClipping && !this.IgnoresGravity && this.PreventFalling)
            {
                // This only runs when something would still move, so a standing actor never casts
                // the ray. An empty result means nothing lies within SlopeTracingDistance below
                // the new position, and the whole move is cancelled rather than letting the actor
                // step off a ledge.
                StaticCollisionRaycastResults underFoot = this.GetUndersideGeometry(position);

                if (underFoot.Collisions.Count == 0)
                {
                    deltaZ = deltaY = deltaX = 0;
                }
            }

            // An axis already sitting exactly on the destination coordinate is frozen, so the
            // actor moves only along the remaining axis. The comparison is exact, so a value off
            // by a rounding error keeps moving until the overshoot check below catches it.
            if (this.MovementTracker.IsMoving)
            {
                if (this.VirtualPosition.X == this.MovementTracker.Destination.Value.X)
                {
                    deltaX = 0;
                }

                if (this.VirtualPosition.Z == this.MovementTracker.Destination.Value.Z)
                {
                    deltaZ = 0;
                }
            }

            // Updates the step count, but only for the hero.
            if (this is IHero actor && RPGAgent.Party.ActiveMembers.Count > 0 && RPGAgent.Party.ActiveMembers[0] == actor)
            {
                // The step distance is the Manhattan length of the final, already clamped delta. A
                // move of (0.25, 0, -0.5) counts as 0.75, and blocked moves count 0.
                actor.UpdateSteps(MathF.Abs(deltaX) + MathF.Abs(deltaZ));
            }

            if (this is IStatisticsContainer statsContainer)
            {
                statsContainer.Statistics.Update(TraitEffectOccurrence.Step, MathF.Abs(deltaX) + MathF.Abs(deltaZ));
            }

            if (this.MovementTracker.IsMoving)
            {
                // This is where the actor would end up this frame. It is compared with the
                // destination so a fast move never jumps past it.
                Vector3D destination = this.Position.Translate(deltaX, deltaY, deltaZ);

                // Trying to move left (--) and you'll pass your destination
                // Trying to move right (++) and you'll pass your destination
                if ((velocity.X < 0 && destination.X < this.MovementTracker.Destination.Value.X && this.IntendedMovement.X < 0)
                    || (velocity.X > 0 && destination.X > this.MovementTracker.Destination.Value.X && this.IntendedMovement.X > 0))
                {
                    this.VirtualPosition = new Vector3D(this.MovementTracker.Destination.Value.X, this.VirtualPosition.Y, this.VirtualPosition.Z);
                    deltaX = 0;
                }

                if ((velocity.Z < 0 && destination.Z < this.MovementTracker.Destination.Value.Z && this.IntendedMovement.Z < 0)
                    || (velocity.Z > 0 && destination.Z > this.MovementTracker.Destination.Value.Z && this.IntendedMovement.Z > 0))
                {
                    this.VirtualPosition = new Vector3D(this.VirtualPosition.X, this.VirtualPosition.Y, this.MovementTracker.Destination.Value.Z);
                    deltaZ = 0;
                }

                // Makes sure the actor doesn't walk off screen, if they are, re-wrap their origin.
                if (this.MovementTracker.Destination.Value.X < 0 || this.MovementTracker.Destination.Value.X >= this.Map.Width)
                {
                    if (destination.X < 0 || destination.X >= this.Map.Width)
                    {
                        this.MovementTracker.SetTarget(this.MovementTracker.Destination.Value.ClampTo((float)this.Map.Width, 0, 0));
                    }
                }

                if (this.MovementTracker.Destination.Value.Z < 0 || this.MovementTracker.Destination.Value.Z >= this.Map.Height)
                {
                    if (destination.Z < 0 || destination.Z >= this.Map.Height)
                    {
                        this.MovementTracker.SetTarget(this.MovementTracker.Destination.Value.ClampTo(0, 0, (float)this.Map.Height));
                    }
                }
            }

            // The move is applied to VirtualPosition, which may sit outside the map.
            // OnVirtualPositionChanged derives the wrapped Position from it.
            this.VirtualPosition = this.VirtualPosition.Translate(deltaX, deltaY, deltaZ);

            // Only check for arrival if they are supposed to be moving.
            // Still moving from the very first "if" statement. Regardless if in combat or not.
            if (this.MovementTracker.IsMoving)
            {
                IEntityActor entity = this as IEntityActor;

                // Chcek to see if the actor has arrived at the target. To see if the target reached is valid.
                Vector3D targetApprox = this.MovementTracker.Destination.Value.ClampTo((float)this.Map.Width, 0, (float)this.Map.Height);
                if (MathAgent.AreAboutEqual(this.Position.X, targetApprox.X) && MathAgent.AreAboutEqual(this.Position.Z, targetApprox.Z))
                {
                    // Snap to the destination to prevent getting stuck up a cliff.
                    this.VirtualPosition = new Vector3D(this.MovementTracker.Destination.Value.X, this.VirtualPosition.Y, this.MovementTracker.Destination.Value.Z);

                    // Arrived at destination.
                    if (!this.MovementTracker.IsFollowingPath)
                    {
                        this.MovementTracker.Reset();
                    }
                    else
                    {
                        this.MovementTracker.UpdatePathTarget(success: true);
                    }

                    this.IntendedMovement = Vector3D.Zero;
                }

                // Can stop movement tracker if we've hit something.
                if (deltaX == 0 && deltaY == 0 && deltaZ == 0)
                {
                    // Stops random movement, but keeps any other type of movement functioning. Path movement must continue regardless of prevention.
                    if (entity != null)
                    {
                        // This assumes an entity actor always has a script handler and script; the
                        // earlier random-movement check guards those with null-conditionals, but
                        // this one does not.
                        if (entity.EntityScriptHandler.EntityScript.MovementType == EntityMovementType.Random)
                        {
                            this.MovementTracker.Reset();
                            this.IntendedMovement = Vector3D.Zero;
                        }
                        else if (entity.EntityScriptHandler.EntityScript.MovementType == EntityMovementType.Path)
                        {
                            // Stops existing path movements if they are invalid.
                            if (entity.MovementCollection == null
                            || (entity.MovementCollection.CurrentIndex >= 0
                            && entity.MovementCollection.CurrentIndex < entity.MovementCollection.Elements.Count
                            && entity.MovementCollection.Elements[entity.MovementCollection.CurrentIndex].IgnoreInvalidMovement))
                            {
                                // Restart the movement tracker.
                                this.MovementTracker?.Reset();
                                this.IntendedMovement = Vector3D.Zero;
                            }
                        }
                    }
                }

                // Only animate if we're actually moving or if we've changed direction.
                this.IsAnimating = (this.MovementTracker.IsMoving || this.SpritePattern.IsAutomatic) || entity?.IsEntityAnimating == true;

                // Reset when halted by unanimated archetype's prevention check.
                if (!this.IsAnimating)
                {
                    // Frame 0 is the standing frame, so a halted actor does not freeze in
                    // mid-stride.
                    this.SpritePattern.FrameIndex = 0;
                }
            }

            // Updates the physics object's velocity.
            this.Velocity = velocity;
        }

        /// <summary>
        /// Teleports the actor to a position (in real-space), optionally disabling collider regeneration.
        /// </summary>
        /// <param name="position">The position (in real-space) to teleport to.</param>
        /// <param name="rebuildCollider">Determines if the collider should be regenerated or not.</param>
        public void Teleport(Vector3D position, bool rebuildCollider = true)
        {
            // Intended movement and velocity are cleared so no leftover momentum carries into the
            // new location.
            this.IntendedMovement = Vector3D.Zero;

            // Before move.
            if (rebuildCollider)
            {
                // The collider is cleared before moving and rebuilt afterwards, so it is generated
                // around the new position rather than the old one.
                this.UnitCollider = Collider.Empty;
            }

            this.VirtualPosition = position;
            this.Gravity = this.Velocity = Vector3D.Zero;

            // After move.
            if (rebuildCollider)
            {
                this.UnitCollider = GameAgent.Composer.GetSingleton<IColliderBuilder>().Generate(this);
            }

            // A follower takes its leader's facing and ignores collision while catching up, so it
            // is not stuck against the leader's tile.
            if (this.Following != null)
            {
                this.Direction = this.Following.Direction;
                this.IsFollowingTeleport = true;
                this.IgnoresCollision = true;
            }

            // Resetting the tracker drops any destination that was relative to the old location.
            this.MovementTracker?.Reset();
        }

        /// <inheritdoc/>
        public virtual void UpdateAnimations(TimeSpan interval, TimeSpan total)
        {
            // Only update if moving, standing still, or an automatic animation thread.
            if (this.IsAnimating || (this.SpritePattern?.IsAutomatic ?? false))
            {
                this.SpritePattern.Update(interval);
            }

            // Finished entries are removed in place. The index steps back so the element shifted
            // into slot i is not skipped.
            for (int i = 0; i < this.Animations.Count; i++)
            {
                AnimationInstance animation = this.Animations[i];
                animation.Update(interval, total);

                if (animation.IsFinished)
                {
                    animation.Dispose();
                    this.Animations.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < this.Annotations.Count; i++)
            {
                AnnotationInstance annotation = this.Annotations[i];
                annotation.Update(interval, total);

                if (annotation.IsFinished)
                {
                    annotation.Dispose();
                    this.Annotations.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Updates the status effects.
        /// </summary>
        public void UpdateStatusEffects()
        {
            if (this is IStatisticsContainer statsContainer)
            {
                StatisticsContainer stats = statsContainer.Statistics;

                foreach (StatusEffect statusEffect in stats.StatusEffects)
                {
                    this.DisplayStatusEffectAnimation(statusEffect);
                }

                // Check to see if there are any orphaned status effect animations.
                List<AnimationInstance> animationsToRemove = new List<AnimationInstance>();
                foreach (AnimationInstance animation in this.Animations)
                {
                    // Add an indication for status effects.
                    if (!string.IsNullOrEmpty(animation.Tag) && animation.Tag.StartsWith(IActor.StatusEffectAnimationPrefix))
                    {
                        animationsToRemove.Add(animation);
                    }
                }

                for (int i = 0; i < animationsToRemove.Count; i++)
                {
                    // Status of the animation's index in game database.
                    if (int.TryParse(animationsToRemove[i].Tag.Substring(IActor.StatusEffectAnimationPrefix.Length), out int statusNum))
                    {
                        // Get the animation's asset.
                        StatusEffect statusEffect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(statusNum);

                        // If the status effect is not displayed, remove it.
                        if (!stats.StatusEffects.ContainsItem(statusEffect))
                        {
                            this.Animations.Remove(animationsToRemove[i]);
                            animationsToRemove[i].Dispose();
                            animationsToRemove.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // Update character model animation.
                if (stats.StatusEffects.Count > 0)
                {
                    this.UpdateCharacterModelAnimation();
                }
                else
                {
                    this.CharacterModelAnimation = null;
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnVirtualPositionChanged()
        {
            // A clamp bound of 0 is passed for axes that do not wrap, so only wrapping axes fold
            // back into range. Y is never wrapped.
            this.Position = this.VirtualPosition.ClampTo(this.Map?.WrapHorizontal == true ? this.Map.Width : 0, 0, this.Map?.WrapVertical == true ? this.Map.Height : 0);
        }

        /// <summary>
        /// Rebuilds the model or sprite pattern.
        /// </summary>
        protected virtual void RebuildSpriteOrModel()
        {
            this.ModelSpritePatternContainer.Update(this.CharacterModel, this.CharacterModelAnimation);
            // The hue shift is copied from the container, overwriting any value set directly
            // before this rebuild.
            this.HueShift = this.ModelSpritePatternContainer.HueShift;
        }

        /// <summary>
        /// Updates the CharacterModelAnimation. This is a pose and portrait that is determined by the Actor's status conditions.
        /// </summary>
        protected virtual void UpdateCharacterModelAnimation()
        {
            if (this is IStatisticsContainer statsContainer)
            {
                StatusEffect cachedCustomCharacterPoseStatusEffect = null;
                foreach (StatusEffect statusEffect in statsContainer.Statistics.StatusEffects)
                {
                    if (statusEffect.UseCustomCharacterPose)
                    {
                        // The highest Priority wins. On a tie, the effect listed first is kept
                        // because the comparison is strict.
                        if (cachedCustomCharacterPoseStatusEffect == null || statusEffect.Priority > cachedCustomCharacterPoseStatusEffect.Priority)
                        {
                            cachedCustomCharacterPoseStatusEffect = statusEffect;
                        }
                    }
                }

                // With no pose effect, -1 is looked up, which yields the default and clears the
                // pose.
                this.CharacterModelAnimation = RPGAgent.Database.CharacterExpressions.GetValueAtIndexOrDefault(cachedCustomCharacterPoseStatusEffect?.CharacterPose ?? -1);

                // The portrait effect is chosen by the same rule, but the result is never applied
                // here.
                StatusEffect cachedCustomPortraitPoseStatusEffect = null;
                foreach (StatusEffect statusEffect in statsContainer.Statistics.StatusEffects)
                {
                    if (statusEffect.UseCustomPortraitPose)
                    {
                        if (cachedCustomPortraitPoseStatusEffect == null || statusEffect.Priority > cachedCustomPortraitPoseStatusEffect.Priority)
                        {
                            cachedCustomPortraitPoseStatusEffect = statusEffect;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets a the bounding box span.
        /// </summary>
        /// <param name="x">The delta X.</param>
        /// <param name="y">The delta Y.</param>
        /// <param name="z">The delta Z.</param>
        /// <returns>Returns the bounding box span.</returns>
        private Span<Vector3D> GetBoundingBoxSpan(float x, float y, float z)
        {
            // Gets the width and depth.
            return new Span<Vector3D>(new Vector3D[]
            {
                new Vector3D(this.BoundingBox.MinimumX + x, this.BoundingBox.MinimumY + y, this.BoundingBox.MinimumZ + z),
                new Vector3D(this.BoundingBox.MaximumX + x, this.BoundingBox.MinimumY + y, this.BoundingBox.MinimumZ + z),
                new Vector3D(this.BoundingBox.MinimumX + (this.BoundingBox.Width / 2) + x, this.BoundingBox.MinimumY + y, this.BoundingBox.MinimumZ + (this.BoundingBox.Depth / 2) + z),
                new Vector3D(this.BoundingBox.MinimumX + x, this.BoundingBox.MinimumY + y, this.BoundingBox.MaximumZ + z),
                new Vector3D(this.BoundingBox.MaximumX + x, this.BoundingBox.MinimumY + y, this.BoundingBox.MaximumZ + z)
            });
        }

        /// <summary>
        /// Gets geometry underfoot.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>Return the underside geometry.</returns>
        private StaticCollisionRaycastResults GetUndersideGeometry(Vector3D position)
        {
            return GameAgent.Physics.GetStaticCollisionResults(position, new Vector3D(0, -this.SlopeTracingDistance, 0), this);
        }

        private bool IsCollisionInPathway(Span<Vector3D> positions)
        {
            bool isCollision = false;
            for (int i = 0; i < positions.Length && !isCollision; i++)
            {
                StaticCollisionRaycastResults results = GameAgent.Physics.GetStaticCollisionResults(positions[i], GameAgent.Physics.Down, this);
                int j = 0;

                while (j < results.Metadata.Count && !isCollision)
                {
                    // If we have a collision, make sure it's a valid one. Movement tracker will figure out the rest.
                    if (results.Metadata[j].CollisionType == null)
                    {
                        j++;
                        continue;
                    }

                    // If the tile is empty (-1) or with any unignored tile tags, then we're colliding.
                    if (results.Metadata[j].CollisionType == -1 || !this.CanPassTileTag((int)results.Metadata[j].CollisionType))
                    {
                        isCollision = true;
                    }

                    j++;
                }
            }

            return isCollision;
        }

        private bool RespondToTileTags(ref float x, ref float y, ref float z)
        {
            if (this.IsClipping)
            {
                return true;
            }

            // A near-zero delta on all three axes counts as standing still, which picks the idle
            // animation rather than the movement animation.
            bool isBasicallyZero = MathAgent.IsBasicallyZero(x) && MathAgent.IsBasicallyZero(y) && MathAgent.IsBasicallyZero(z);
            foreach (int tag in this.PhysicsResults.Tags)
            {
                TileTag tagInstance = RPGAgent.Database.TileTags.GetValueAtIndexOrDefault(tag);
                if (tagInstance != null)
                {
                    // Separate tags "TT_I{n}" and "TT_M{n}" let the idle and movement animation of
                    // one tile tag each be present at most once. The existing ones are looked up
                    // so they are not added again every frame.
                    string idleTag = $"{IActor.TileTagAnimationPrefix}I{tag}";
                    string movementTag = $"{IActor.TileTagAnimationPrefix}M{tag}";

                    AnimationInstance idle = null;
                    AnimationInstance movement = null;

                    foreach (AnimationInstance animation in this.Animations)
                    {
                        if (string.IsNullOrEmpty(animation.Tag))
                            continue;

                        if (animation.Tag == idleTag)
                        {
                            idle = animation;
                        }
                        else if (animation.Tag == movementTag)
                        {
                            movement = animation;
                        }
                    }

                    if (isBasicallyZero && tagInstance.UseIdleAnimation && idle == null)
                    {
                        Animation idleAnimation = RPGAgent.Database.Animations.GetValueAtIndexOrDefault(tagInstance.IdleAnimation);
                        if (idleAnimation != null)
                        {
                            AnimationInstance instance = idleAnimation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, this, false);
                            instance.Tag = idleTag;
                            this.Animations.Add(instance);
                        }
                    }
                    else if (!isBasicallyZero && tagInstance.UseMovementAnimation && movement == null)
                    {
                        Animation movementAnimation = RPGAgent.Database.Animations.GetValueAtIndexOrDefault(tagInstance.MovementAnimation);
                        if (movementAnimation != null)
                        {
                            AnimationInstance instance = movementAnimation.GetInstance(() => GameAgent.SceneEngine.Current.Camera, this, false);
                            instance.Tag = movementTag;
                            this.Animations.Add(instance);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The event that occurs when sprite character model layers are updated.
        /// </summary>
        /// <param name="sender">The object that threw the event.</param>
        /// <param name="e">The arguments for this event.</param>
        private void OnSpriteLayersChanged(object sender, EventArgs e)
        {
            this.RebuildSpriteOrModel();
        }

        /// <summary>
        /// The event that occurs when sprite character model patterns are updated.
        /// </summary>
        /// <param name="sender">The object that threw the event.</param>
        /// <param name="e">The arguments for this event.</param>
        private void OnSpritePatternChanged(object sender, EventArgs e)
        {
            this.RebuildSpriteOrModel();
        }
    }
}
