/*
 * Wraps either a hero or an enemy as a battle participant. An Initialize overload binds the actor
 * to its source and sets up its model, collider and statistics. It also subscribes to statistics
 * events, so status effect changes recompute the acting flags and trait effects show up as
 * animations and annotations. When a hero is bound the statistics container is the hero's own;
 * otherwise it is a field owned by this actor. For heroes, battle commands are built from skill
 * slots grouped by skill type, and item-use skills expand into one child command per matching
 * inventory slot.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Agents.Battle;
using BELTEZA.Game.RPGCore.Agents.Maps;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models.Battles;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Animations;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    public class BattleActor : Actor, IBattler
    {
        /// <summary>
        /// Raised by Target and read through IsTargeted.
        /// </summary>
        bool isTargeted;
        /// <summary>
        /// Backing store for Statistics, read only while no hero is bound; the enemy Initialize
        /// puts a fresh container here.
        /// </summary>
        StatisticsContainer statisticsContainer;
        /// <summary>
        /// Keeps the instance that Target added, so Untarget can later remove and dispose that same
        /// instance.
        /// </summary>
        AnimationInstance targetingAnimation;

        #region Properties

        /// <summary>
        /// Resolved from the composer singleton the first time the class is used. Enemies always
        /// get a collider through it; heroes get one only when their own UnitCollider is null.
        /// </summary>
        protected static IColliderBuilder ColliderBuilder { get; } = Shared.Agents.GameAgent.Composer.GetSingleton<IColliderBuilder>();

        /// <summary>
        /// Filled in the enemy Initialize with only those of the enemy's programs flagged as
        /// interrupts.
        /// </summary>
        public BattleProgramCollection InterruptPrograms { get; } = new BattleProgramCollection();
        public bool IsActive { get; set; } = true;
        public bool IsCapableOfActing { get; private set; } = true;
        public bool IsCapableOfCounterGrowth { get; private set; } = true;
        /// <summary>
        /// Cleared by CacheStatus whenever a current status effect has ClearBattleActions set.
        /// </summary>
        public List<IBattleAction> ScheduledBattleActions { get; } = new List<IBattleAction>();
        public Tags Tags { get; set; } = new Tags();

        public ActionSequenceInstance ActingSequence { get; set; }
        /// <summary>
        /// CounterAsInteger truncates toward zero, so 2.9 gives 2 and -0.5 gives 0.
        /// </summary>
        public float Counter { get; set; }
        public int CounterAsInteger => (int)Counter;
        public Enemy Enemy { get; private set; }
        public IHero Hero { get; private set; }
        /// <summary>
        /// When set, this takes precedence over ActingSequence in UpdateAnimations.
        /// </summary>
        public ActionSequenceInstance ActiveSequence { get; set; }
        public bool IsCounterActive { get; private set; }

        #endregion

        #region IActor

        /// <summary>
        /// The explicit interface property forwards to the base Metadata, so both views read and
        /// write the same value.
        /// </summary>
        string IActor.Metadata { get => base.Metadata; set => base.Metadata = value; }

        /// <summary>
        /// Handlers are detached for both heroes and enemies; a hero's container outlives the
        /// battle, so it must not keep a reference to this actor.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            IsActive = false;
            IsIgnored = true;

            if (Statistics != null)
            {
                if (IsEnemy || IsHero)
                {
                    Statistics.StatusEffectsChanged -= OnStatusEffectsChanged;
                }

                Statistics.TraitEffectPublished -= OnTraitEffectPublished;
            }
        }

        /// <summary>
        /// The decision depends only on the effect's own flag, not on this actor's state.
        /// </summary>
        public override bool CanDisplayStatusEffectAnimation(StatusEffect statusEffect) => statusEffect.UseAnimationOnBattler;

        #endregion

        #region BattleActor

        public bool IsEnemy => Enemy != null;
        public bool IsHero => Hero != null;
        /// <summary>
        /// Schedulable exactly when the last CacheStatus left IsCapableOfActing true.
        /// </summary>
        public bool IsSchedulable => IsCapableOfActing;
        public bool IsTargeted => isTargeted;
        /// <summary>
        /// The hero's name comes first, then the enemy's; the result is empty when neither is
        /// bound, as before Initialize.
        /// </summary>
        public string Name => Hero?.Name ?? Enemy?.Name ?? string.Empty;
        public CharacterModel PortraitModel { get; private set; }
        public int Slot { get; set; }
        public Vector3D StartingPosition { get; set; }
        /// <summary>
        /// The getter prefers the hero's container, so an assignment while a hero is bound changes
        /// the field but not what the getter returns.
        /// </summary>
        public StatisticsContainer Statistics { get => Hero?.Statistics ?? statisticsContainer; set => statisticsContainer = value; }

        /// <summary>
        /// Enemies get an empty list; heroes get commands built from their skill slots.
        /// </summary>
        public List<IBattleCommand> GetAvailableBattleCommands() => IsHero ? GetHeroBattleCommands() : GetEnemyBattleCommands();

        /// <summary>
        /// The container must be assigned before handlers and the provider are attached, because
        /// the getter returns the field only while Hero is null. The rank is clamped before
        /// Recalculate, so statistics are computed for a rank inside the table's range.
        /// </summary>
        public void Initialize(Enemy enemy, int rank)
        {
            Enemy = enemy;
            CharacterModel = Enemy?.BattlerModel;
            IgnoresCollision = true;
            IgnoresGravity = true;
            IsAnimating = true;
            IsClipping = true;
            PortraitModel = Enemy?.PortraitModel;
            Size = CharacterModel?.Scale ?? Vector3D.One;
            UnitCollider = ColliderBuilder.Generate(this);

            // A new container on every call. The handlers attached right after are the ones
            // Dispose detaches.
            Statistics = new StatisticsContainer();
            Statistics.StatusEffectsChanged += OnStatusEffectsChanged;
            Statistics.TraitEffectPublished += OnTraitEffectPublished;

            // A formula name is lowercased, and it is null when its table index does not resolve
            // to a database entry. Index is this enemy object's position in the database list.
            Statistics.CoreStatisticsProvider = new EnemyStatisticsProvider()
            {
                GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(enemy.StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(enemy.StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
                Index = RPGAgent.Database.Enemies.Items.IndexOf(enemy),
            };
            // Clamped by GetSafeEnemyRank. For example, a table ranging 2..5 turns a requested
            // rank of 7 into 5.
            Statistics.CoreStatisticsProvider.Rank = GetSafeEnemyRank(enemy, rank);

            // Runs after Rank is set, so the derived values reflect the clamped rank rather than
            // the raw argument.
            Statistics.Recalculate();

            // Only interrupt programs are copied; all other programs remain with the enemy's
            // programming.
            for (int i = 0; i < enemy.BattleProgramming.Programs.Count; i++)
            {
                BattleProgram battleProgram = enemy.BattleProgramming.Programs[i];

                if (battleProgram.IsInterrupt)
                {
                    InterruptPrograms.Programs.Add(battleProgram);
                }
            }

            // Sets the acting and counter flags from whatever status effects exist after
            // recalculation.
            CacheStatus();
        }

        /// <summary>
        /// Reuses the hero's statistics container and, when present, its collider, so the handlers
        /// attached here live on the hero's container. The animation loop dereferences hero
        /// directly, so hero must not be null.
        /// </summary>
        public void Initialize(IHero hero)
        {
            Hero = hero;
            CharacterModel = Hero?.BattlerModel;
            IsAnimating = true;
            IgnoresCollision = true;
            IgnoresGravity = true;
            IsClipping = true;
            PortraitModel = Hero?.PortraitModel;
            Size = CharacterModel?.Scale ?? Vector3D.One;
            UnitCollider = Hero?.UnitCollider ?? ColliderBuilder.Generate(this);

            Statistics.StatusEffectsChanged += OnStatusEffectsChanged;
            Statistics.TraitEffectPublished += OnTraitEffectPublished;
            // Takes the hero's Tags, or a fresh instance when no hero is bound.
            Tags = Hero?.Tags ?? new Tags();

            CacheStatus();

            // Re-applies status effect animations already attached to the hero. A tag of the form
            // prefix plus index is parsed, so the prefix followed by 3 looks up status effect 3.
            // Tags whose suffix is not an integer are skipped.
            for (int i = 0; i < hero.Animations.Count; i++)
            {
                AnimationInstance animationInstance = hero.Animations[i];

                if (!string.IsNullOrEmpty(animationInstance.Tag) && animationInstance.Tag.StartsWith(IActor.StatusEffectAnimationPrefix))
                {
                    if (int.TryParse(animationInstance.Tag.Substring(IActor.StatusEffectAnimationPrefix.Length), out int seIndex))
                    {
                        StatusEffect se = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(seIndex);
                        DisplayStatusEffectAnimation(se);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the actor as targeted even when animation is null. With an animation, any previous
        /// targeting instance is removed first, and the new instance is tied to the current scene
        /// camera through a delegate and to the battle scene's user-interface setting.
        /// </summary>
        public void Target(Animation animation)
        {
            isTargeted = true;

            if (animation != null)
            {
                Untarget();
                targetingAnimation = animation.GetInstance(() => Shared.Agents.GameAgent.SceneEngine.Current.Camera, this, RPGAgent.Database.System.SceneBattle.IsUserInterfaceBased);
                Animations.Add(targetingAnimation);
            }
        }

        public void Untarget()
        {
            // Does nothing when no targeting instance exists or it is no longer in Animations.
            if (targetingAnimation != null && Animations.Contains(targetingAnimation))
            {
                Animations.Remove(targetingAnimation);
                targetingAnimation.Dispose();
                targetingAnimation = null;
            }
        }

        /// <summary>
        /// When ActiveSequence is set it always advances and suppresses ActingSequence. The acting
        /// sequence advances only while this actor is the battle manager's acting battler or the
        /// battle is outside its Active phase.
        /// </summary>
        public override void UpdateAnimations(System.TimeSpan interval, System.TimeSpan total)
        {
            base.UpdateAnimations(interval, total);

            if (ActiveSequence != null)
            {
                ActiveSequence.Update(interval, total);
            }
            else if (ActingSequence != null && (RPGAgent.BattleManager.ActingBattler == this || RPGAgent.BattleManager.Phase != BattlePhase.Active))
            {
                ActingSequence.Update(interval, total);
            }
        }

        /// <summary>
        /// Picks the custom-pose status effect with the highest Priority. Only a strictly greater
        /// priority replaces the current pick, so ties keep the earliest in the list: priorities 2,
        /// 5, 5 select the first 5. With no such effect, CharacterModelAnimation is left unchanged.
        /// </summary>
        protected override void UpdateCharacterModelAnimation()
        {
            StatusEffect newStatusEffect = null;

            for (int i = 0; i < Statistics.StatusEffects.Count; i++)
            {
                if (!Statistics.StatusEffects[i].UseCustomBattlePose)
                {
                    continue;
                }
                else if (newStatusEffect == null)
                {
                    newStatusEffect = Statistics.StatusEffects[i];
                }
                else
                {
                    if (Statistics.StatusEffects[i].Priority > newStatusEffect.Priority)
                    {
                        newStatusEffect = Statistics.StatusEffects[i];
                    }
                }
            }

            if (newStatusEffect != null)
            {
                CharacterModelAnimation = RPGAgent.Database.BattlePoses.GetValueAtIndexOrDefault(newStatusEffect.BattlePose);
            }
        }

        /// <summary>
        /// Flags are reset to true then lowered by any effect. Each effect is checked for every
        /// flag, so one effect may disable actions, stop counter growth and clear scheduled actions.
        /// </summary>
        void CacheStatus()
        {
            IsCapableOfActing = true;
            IsCounterActive = true;

            for (int i = 0; i < Statistics.StatusEffects.Count; i++)
            {
                StatusEffect status = Statistics.StatusEffects[i];

                if (status.DisableBattleActions)
                {
                    IsCapableOfActing = false;
                }
                if (status.DisableBattleCounterGrowth)
                {
                    IsCounterActive = false;
                }
                if (status.ClearBattleActions)
                {
                    ScheduledBattleActions.Clear();
                }
            }
        }

        List<IBattleCommand> GetEnemyBattleCommands()
        {
            return new List<IBattleCommand>();
        }

        List<IBattleCommand> GetHeroBattleCommands() => GetOrganizedBattleCommands(Hero?.Skills);

        /// <summary>
        /// Collects the distinct skill type indexes from the slots and then from the skills,
        /// resolving each once to a database entry that may be null. A type flagged UseGrouping
        /// becomes one container command whose children are that type's commands; every other type
        /// contributes its commands directly.
        /// </summary>
        List<IBattleCommand> GetOrganizedBattleCommands(IEnumerable<SkillSlot> skillSlots = null, IEnumerable<Skill> skills = null)
        {
            List<IBattleCommand> battleCommands = new List<IBattleCommand>();
            Dictionary<int, SkillType> skillTypeLookup = new Dictionary<int, SkillType>();

            if (skillSlots != null && skillSlots.OptimizedAny())
            {
                foreach (SkillSlot skillSlot in skillSlots)
                {
                    // The first occurrence of a type index is resolved; later slots with the same
                    // index are skipped.
                    if (!skillTypeLookup.ContainsKey(skillSlot.SkillType))
                    {
                        skillTypeLookup.TryAdd(skillSlot.SkillType, RPGAgent.Database.SkillTypes.GetValueAtIndexOrDefault(skillSlot.SkillType));
                    }
                }
            }

            if (skills != null && skills.OptimizedAny())
            {
                foreach (Skill skill in skills)
                {
                    if (!skillTypeLookup.ContainsKey(skill.SkillType))
                    {
                        skillTypeLookup.TryAdd(skill.SkillType, RPGAgent.Database.SkillTypes.GetValueAtIndexOrDefault(skill.SkillType));
                    }
                }
            }

            foreach (KeyValuePair<int, SkillType> skillTypeLookupEntry in skillTypeLookup)
            {
                // A null skill type, meaning an index not found in the database, is treated as
                // ungrouped.
                if (skillTypeLookupEntry.Value?.UseGrouping ?? false)
                {
                    IBattleCommand parentCommand = Shared.Agents.GameAgent.Composer.CreateNew<IBattleCommand>();
                    parentCommand.Description = skillTypeLookupEntry.Value.Description;
                    // The icon falls back to -1 when the skill type has none.
                    parentCommand.Icon = skillTypeLookupEntry.Value.Icon ?? -1;
                    parentCommand.IsContainer = true;
                    parentCommand.IsEnabled = true;
                    parentCommand.Name = skillTypeLookupEntry.Value.Name;
                    parentCommand.User = this;

                    parentCommand.Children.AddRange(GetBattleCommandsFromSkillType(skillTypeLookupEntry.Key, skillTypeLookupEntry.Value));
                    battleCommands.Add(parentCommand);
                }
                else
                {
                    battleCommands.AddRange(GetBattleCommandsFromSkillType(skillTypeLookupEntry.Key, skillTypeLookupEntry.Value));
                }
            }

            return battleCommands;
        }

        /// <summary>
        /// Only heroes produce commands. A slot of this type is kept unless the type hides unusable
        /// slots and the slot is not usable; the kept slots are then sorted. This walks
        /// Hero.Skills, not the sequence passed to GetOrganizedBattleCommands.
        /// </summary>
        List<IBattleCommand> GetBattleCommandsFromSkillType(int skillTypeIndex, SkillType skillType)
        {
            if (IsHero)
            {
                List<SkillSlot> possibleSkillSlots = new List<SkillSlot>();

                for (int i = 0; i < Hero.Skills.Count; i++)
                {
                    SkillSlot skillSlot = Hero.Skills[i];

                    if (skillSlot.SkillType == skillTypeIndex)
                    {
                        if (skillType?.HideWhenUnusable == true && !skillSlot.IsUseable)
                        {
                            continue;
                        }

                        possibleSkillSlots.Add(skillSlot);
                    }
                }

                possibleSkillSlots.Sort(SortedSkillSlotComparison.Instance);
                List<IBattleCommand> battleCommands = new List<IBattleCommand>();

                for (int i = 0; i < possibleSkillSlots.Count; i++)
                {
                    battleCommands.Add(GetBattleCommandFromSkillSlot(possibleSkillSlots[i]));
                }

                return battleCommands;
            }

            return new List<IBattleCommand>();
        }

        /// <summary>
        /// An item-use skill becomes a container with one child per inventory slot that passes
        /// every filter group, so a skill with no filter groups matches every slot. Any other skill
        /// becomes a leaf command whose action refers to the skill slot by its unique ID string.
        /// </summary>
        IBattleCommand GetBattleCommandFromSkillSlot(SkillSlot skillSlot)
        {
            IBattleCommand battleCommand = Shared.Agents.GameAgent.Composer.CreateNew<IBattleCommand>();
            IBattleAction battleAction = Shared.Agents.GameAgent.Composer.CreateNew<IBattleAction>();

            battleCommand.Description = skillSlot.Description;
            battleCommand.Icon = skillSlot.Icon;
            battleCommand.IsEnabled = skillSlot.IsUseableInBattle;
            battleCommand.Name = skillSlot.Name;
            battleCommand.Tags = skillSlot.Tags;
            battleCommand.User = this;

            if (skillSlot.Skill.IsUseItem)
            {
                battleCommand.IsContainer = true;

                for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
                {
                    InventorySlot inventorySlot = RPGAgent.Party.Inventory.Slots[i];
                    bool isMatch = true;

                    for (int j = 0; j < skillSlot.Skill.ItemFilterGroups.Count; j++)
                    {
                        if (!skillSlot.Skill.ItemFilterGroups[j].AreConditionsMet(inventorySlot))
                        {
                            isMatch = false;
                            break;
                        }
                    }

                    if (isMatch)
                    {
                        battleCommand.Children.Add(GetBattleCommandFromInventorySlot(inventorySlot));
                    }
                }
            }
            else
            {
                battleAction.SkillSlotUse = new SkillSlotModelReference()
                {
                    IsUniqueID = true,
                    Identifier = skillSlot.UniqueID.ToString()
                };

                battleCommand.Action = battleAction;
                battleCommand.AutoTarget = skillSlot.AutoTarget;
                battleCommand.IsContainer = false;
                // Uses the skill's custom targeting animation when it asks for one. Otherwise, or
                // when that index resolves to null, the battle scene's default targeting animation
                // is used.
                battleCommand.TargetingAnimation = skillSlot.Skill.UseCustomTargetingAnimation ? RPGAgent.Database.Animations.GetValueAtIndexOrDefault(skillSlot.Skill.TargetingAnimation) : null;
                battleCommand.TargetingAnimation ??= RPGAgent.Database.Animations.GetValueAtIndexOrDefault(RPGAgent.Database.System.SceneBattle.TargetingAnimation);

                IEnumerable<IBattler> battlers;

                // User targets only this actor. Everyone, and any scope that is neither User nor
                // hero- nor enemy-directed, draw from all active battlers.
                if (skillSlot.Skill.UseScope != UseScope.Everyone)
                {
                    if (skillSlot.Skill.UseScope == UseScope.User)
                    {
                        battlers = new BattleActor[] { this };
                    }
                    else if (skillSlot.Skill.UseScope.IsHeroDirected())
                    {
                        battlers = RPGAgent.BattleManager.Heroes;
                    }
                    else if (skillSlot.Skill.UseScope.IsEnemyDirected())
                    {
                        battlers = RPGAgent.BattleManager.Enemies;
                    }
                    else
                    {
                        battlers = RPGAgent.BattleManager.ActiveBattlers;
                    }
                }
                else
                {
                    battlers = RPGAgent.BattleManager.ActiveBattlers;
                }

                // The copy keeps removals away from the battle manager's collections. After
                // RemoveAt, i steps back so the shifted element is checked: removing index 1 of A,
                // B, C moves C to index 1, which is examined next.
                List<IBattler> targets = new List<IBattler>(battlers);

                for (int i = 0; i < targets.Count; i++)
                {
                    if (RPGAgent.SkillManager.IsUseBlocked(skillSlot.Skill, targets[i].Statistics))
                    {
                        targets.RemoveAt(i);
                        i--;
                    }
                }

                battleCommand.Targets = targets;
                // All, random and the raw scope are copied so the targeting step can choose
                // single, all or random targets without re-reading the skill.
                battleCommand.TargetsAll = skillSlot.Skill.UseScope.IsAll();
                battleCommand.TargetsRandom = skillSlot.Skill.UseScope.IsRandom();
                battleCommand.UseScope = skillSlot.Skill.UseScope;
            }

            return battleCommand;
        }

        /// <summary>
        /// Auto-target, targeting animation and scope come from the item, unless it is a skill item
        /// whose skill resolves; then they come from that skill. IsEnabled and Quantity still come
        /// from the item and the slot. An item base that is not an Item is disabled and gets no
        /// targets.
        /// </summary>
        IBattleCommand GetBattleCommandFromInventorySlot(InventorySlot inventorySlot)
        {
            IBattleCommand battleCommand = Shared.Agents.GameAgent.Composer.CreateNew<IBattleCommand>();
            IBattleAction battleAction = Shared.Agents.GameAgent.Composer.CreateNew<IBattleAction>();
            battleAction.InventoryUse = new InventoryModelReference()
            {
                IsUniqueID = true,
                Identifier = inventorySlot.UniqueID.ToString()
            };

            battleCommand.Action = battleAction;
            battleCommand.Description = inventorySlot.Description;
            battleCommand.Icon = inventorySlot.Icon;
            battleCommand.IsContainer = false;
            battleCommand.Name = inventorySlot.Name;
            battleCommand.User = this;

            if (inventorySlot.ItemBase is Item item)
            {
                bool autoTarget = item.AutoTarget;
                int targetingAnimation = item.TargetingAnimation;
                bool useCustomTargetingAnimation = item.UseCustomTargetingAnimation;
                UseScope useScope = item.UseScope;

                if (item.IsSkill)
                {
                    Skill skill = RPGAgent.Database.Skills.GetValueAtIndexOrDefault(item.Skill);

                    if (skill != null)
                    {
                        autoTarget = skill.AutoTarget;
                        targetingAnimation = skill.TargetingAnimation;
                        useCustomTargetingAnimation = skill.UseCustomTargetingAnimation;
                        useScope = skill.UseScope;
                    }
                }

                battleCommand.AutoTarget = autoTarget;
                battleCommand.IsEnabled = item.IsUsedInBattle;
                // The number of items currently held in this inventory slot.
                battleCommand.Quantity = inventorySlot.Items.Count;
                battleCommand.TargetingAnimation = useCustomTargetingAnimation ? RPGAgent.Database.Animations.GetValueAtIndexOrDefault(targetingAnimation) : null;
                battleCommand.TargetingAnimation ??= RPGAgent.Database.Animations.GetValueAtIndexOrDefault(RPGAgent.Database.System.SceneBattle.TargetingAnimation);

                IEnumerable<IBattler> battlers;

                if (useScope != UseScope.Everyone)
                {
                    if (useScope == UseScope.User)
                    {
                        battlers = new BattleActor[] { this };
                    }
                    else if (useScope.IsHeroDirected())
                    {
                        battlers = RPGAgent.BattleManager.Heroes;
                    }
                    else if (useScope.IsEnemyDirected())
                    {
                        battlers = RPGAgent.BattleManager.Enemies;
                    }
                    else
                    {
                        battlers = RPGAgent.BattleManager.ActiveBattlers;
                    }
                }
                else
                {
                    battlers = RPGAgent.BattleManager.ActiveBattlers;
                }

                List<IBattler> targets = new List<IBattler>(battlers);

                for (int i = 0; i < targets.Count; i++)
                {
                    // Blocking is judged by the inventory manager on the item base, even when
                    // scope and targeting came from a linked skill.
                    if (RPGAgent.InventoryManager.IsUseBlocked(inventorySlot.ItemBase, targets[i].Statistics))
                    {
                        targets.RemoveAt(i);
                        i--;
                    }
                }

                battleCommand.Targets = targets;
                battleCommand.TargetsAll = useScope.IsAll();
                battleCommand.TargetsRandom = useScope.IsRandom();
                battleCommand.UseScope = useScope;
            }
            else
            {
                battleCommand.IsEnabled = false;
            }

            return battleCommand;
        }

        /// <summary>
        /// Clamps rank into the range StartingRank to MaximumRank. With a range of 2..5, a rank of
        /// 0 gives 2, 7 gives 5 and 3 stays 3.
        /// </summary>
        int GetSafeEnemyRank(Enemy enemy, int rank)
        {
            if (enemy.StatisticsTable.StartingRank > rank)
            {
                return enemy.StatisticsTable.StartingRank;
            }
            else if (enemy.StatisticsTable.MaximumRank < rank)
            {
                return enemy.StatisticsTable.MaximumRank;
            }
            else
            {
                return rank;
            }
        }

        /// <summary>
        /// Runs on every status change of the container. It refreshes the displayed status effects
        /// and then recomputes the acting, counter and scheduled-action state.
        /// </summary>
        void OnStatusEffectsChanged(object sender, System.EventArgs args)
        {
            UpdateStatusEffects();
            CacheStatus();
        }

        /// <summary>
        /// Shows the effect's animation whenever one is attached. A result annotation is added only
        /// for published effects while a battle is running; its text is the result's ToString,
        /// passed through the map scene's action result template.
        /// </summary>
        private void OnTraitEffectPublished(object sender, TraitEffectPublishedArgs args)
        {
            if (args.StatusEffect != null)
            {
                DisplayStatusEffectAnimation(args.StatusEffect);
            }

            if (args.IsPublished && RPGAgent.BattleManager.IsRunning)
            {
                Annotations.Add(RPGAgent.Database.System.SceneMap.ActionResult.GenerateAnnotation(args.Result.ToString()));
            }
        }

        #endregion
    }
}
