/*
 * Hero is a playable party member built from a database Character. Initialize copies the
 * character's models, name and tags. It then builds a fresh StatisticsContainer from a character
 * provider and, for a new hero, one class provider per starting class, and subscribes to that
 * container's eight change events. Those handlers keep the equipment slots, usable items, skills,
 * physics, light and models in step with the statistics, and Dispose detaches the same handlers.
 * ToState turns the live hero into a HeroState snapshot. Most members read through Statistics, so
 * Initialize has to run before they are used.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Enemies;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Scenes;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace BELTEZA.Game.RPGCore.Models.Actors;

public class Hero : Actor, IHero
{
    /// <summary>
    /// Duplicated from the character in Initialize and refreshed by UpdateCharacterModels with
    /// class and equipment models layered on.
    /// </summary>
    public CharacterModel BattlerModel { get; set; } =
        null;

    /// <summary>
    /// The reference character for this hero.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Character CharacterReference { get; private set; } =
        null;

    /// <summary>
    /// The reference index for the character.
    /// </summary>
    public int CharacterReferenceIndex
    {
        get => characterReferenceIndex;

        set
        {
            // The reference is looked up again only when UpdateProperty reports a change, so
            // assigning the current index again does no database lookup.
            if (UpdateProperty(ref characterReferenceIndex, value))
            {
                CharacterReference = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(CharacterReferenceIndex);
            }
        }
    }
    /// <summary>
    /// Starts at -1, so the first assignment of any real index, 0 included, counts as a change.
    /// </summary>
    private int characterReferenceIndex = -1;

    /// <summary>
    /// Gets the character classes equipped to the hero.
    /// </summary>
    public IReadOnlyList<Class> Classes
    {
        // Reads through Statistics, so it is unusable until Initialize has assigned a container.
        get => Statistics.Classes;
    }

    /// <summary>
    /// Gets or sets the character model.
    /// </summary>
    public CharacterModel PortraitModel { get; set; } =
        null;

    /// <summary>
    /// Gets or sets the character's equipment.
    /// </summary>
    public IReadOnlyList<EquipmentLink> Equipment
    {
        get => equipment;

        set
        {
            // The setter never replaces the backing list. It unequips every current link, then
            // equips each incoming link into its own slot, all through the inventory manager with
            // the flag true.
            equipment.ForEach(i => RPGAgent.InventoryManager.Unequip(this, i.Equipment, true));

            // A null value therefore only unequips.
            if (value == null) return;

            value.ForEach(i => RPGAgent.InventoryManager.Equip(this, i.Equipment, i.Slot, true));
        }
    }
    private List<EquipmentLink> equipment = new List<EquipmentLink>();

    /// <summary>
    /// Gets the item types the character can equip.
    /// </summary>
    public IReadOnlyList<int> ItemTypes
    {
        get => Statistics.ItemTypes;
    }

    /// <summary>
    /// Gets or sets the hero's name.
    /// </summary>
    public string Name { get; set; } = null;

    /// <summary>
    /// Gets or sets the hero's skill set.
    /// </summary>
    public IReadOnlyList<SkillSlot> Skills
    {
        get => skills;

        set
        {
            // Copies the entries into the private list, so a null value leaves the hero with no
            // skills.
            skills.Clear();

            if (value != null)
            {
                skills.AddRange(value);
            }
        }
    }
    private List<SkillSlot> skills = new List<SkillSlot>();

    /// <summary>
    /// Gets the skill types the character can use.
    /// </summary>
    public IReadOnlyList<int> SkillTypes
    {
        get => Statistics.SkillTypes;
    }

    /// <summary>
    /// Gets or sets the statistics.
    /// </summary>
    public new StatisticsContainer Statistics { get; set; } = null;

    /// <summary>
    /// Gets the statistics, as the hero's local data source exposes them.
    /// </summary>
    public StatisticsContainer StatisticsContainer => Statistics;

    /// <summary>
    /// Gets or sets the hero's local switches; a hero holds none of its own.
    /// </summary>
    public bool[] Switches { get; set; } = [];

    /// <summary>
    /// Gets or sets the hero's local variables; a hero holds none of its own.
    /// </summary>
    public Variable[] Variables { get; set; } = [];

    /// <summary>
    /// Gets the scale of the model used for Battler rendering purposes.
    /// </summary>
    public new Vector3D Scale { get; set; } = Vector3D.One;

    /// <summary>
    /// Gets or sets metadata for the hero.
    /// </summary>
    new public Tags Tags { get; set; } = new Tags();

    // The scale multiplier for encounters.
    private float EncounterScale = 1;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public Hero()
    {
        // Each hero gets its own identifier, which OnEquipmentSlotsChanged stamps on the empty
        // equipment links it creates.
        UniqueID = Guid.NewGuid();
    }

    /// <inheritdoc/>
    public override void Dispose()
    {
        base.Dispose();

        // Guarded because Statistics stays null on a hero that was never initialized.
        if (Statistics != null)
        {
            Statistics.ClassesChanged -= OnClassesChanged;
            Statistics.EquipmentSlotsChanged -= OnEquipmentSlotsChanged;
            Statistics.ItemTypesChanged -= OnItemTypesChanged;
            Statistics.PhysicsPropertiesChanged -= OnPhysicsPropertiesChanged;
            Statistics.SkillsChanged -= OnSkillsChanged;
            Statistics.SkillTypesChanged -= OnSkillTypesChanged;
            Statistics.StatusEffectsChanged -= OnStatusEffectsChanged;
            Statistics.TraitEffectPublished -= OnTraitEffectPublished;
        }
    }

    /// <summary>
    /// Initializes the hero from a character with its starting values.
    /// </summary>
    /// <param name="character">The character that acts as a template.</param>
    /// <param name="isFromState">Designates if the initialization was done from a save state.</param>
    public void Initialize(Character character, bool isFromState = false)
    {
        CharacterReference = character;
        BattlerModel = character.BattlerModel.Duplicate();
        CharacterModel = character.CharacterModel.Duplicate();
        // IndexOf returns -1 when the character is not in the database. Because the setter reloads
        // CharacterReference whenever the index changes, the value set just above survives only if
        // the index is unchanged or points to the same character.
        CharacterReferenceIndex = RPGAgent.Database.Characters.Items.IndexOf(character);
        PortraitModel = character.PortraitModel.Duplicate();
        Name = character.Name;
        Scale = CharacterModel.Scale;
        Size = CharacterModel.Scale;
        // Going through the setter unequips anything from before, and it does so while the old
        // Statistics container is still in place.
        Equipment = new List<EquipmentLink>();
        // Cloned so later edits to the hero's tags leave the database character untouched; missing
        // tags become an empty set.
        Tags = character.Tags?.Clone() ?? new Tags();
        Statistics = new StatisticsContainer();
        // The handlers are attached before any provider is added, so changes raised while the
        // providers are set up reach them.
        Statistics.ClassesChanged += OnClassesChanged;
        Statistics.EquipmentSlotsChanged += OnEquipmentSlotsChanged;
        Statistics.ItemTypesChanged += OnItemTypesChanged;
        Statistics.PhysicsPropertiesChanged += OnPhysicsPropertiesChanged;
        Statistics.SkillsChanged += OnSkillsChanged;
        Statistics.SkillTypesChanged += OnSkillTypesChanged;
        Statistics.StatusEffectsChanged += OnStatusEffectsChanged;
        Statistics.TraitEffectPublished += OnTraitEffectPublished;
        // Formula names are lowercased, and a statistics entry that is missing yields a null name
        // through the ?. chain.
        Statistics.CoreStatisticsProvider = new CharacterStatisticsProvider()
        {
            GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(character.StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
            RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(character.StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
            Index = RPGAgent.Database.Characters.Items.IndexOf(character)
        };
        Statistics.CoreStatisticsProvider.Rank = character.StatisticsTable.StartingRank;

        // When restoring from a save, starting classes are skipped, so only a brand-new hero
        // receives the character's class list.
        if (!isFromState)
        {
            // If Classes is null, the comparison with a null int? is false and the loop does not
            // run.
            for (int i = 0; i < character.Classes?.Count; i++)
            {
                // Each entry pairs a class index (Item1) with its starting rank (Item2).
                var classIndex = character.Classes[i].Item1;
                var classRank = character.Classes[i].Item2;

                var @class = RPGAgent.Database.Classes.GetValueAtIndexOrDefault(classIndex);

                // Indices with no class in the database are skipped, and so is a class that
                // Statistics.Classes already lists.
                if (@class != null && Statistics.Classes.ContainsItem(@class) == false)
                {
                    var provider = new ClassStatisticsProvider()
                    {
                        GrowthFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(@class.StatisticsTable.GrowthIndex)?.FormulaName?.ToLower(),
                        RankFormulaName = RPGAgent.Database.Statistics.GetValueAtIndexOrDefault(@class.StatisticsTable.RankIndex)?.FormulaName?.ToLower(),
                        Index = classIndex,
                    };
                    provider.Rank = classRank;
                    Statistics.Add(provider);
                }
            }
        }
    }

    /// <summary>
    /// Fires after physics update.
    /// </summary>
    public override void OnPhysicsResolved(Vector3D position, Vector3D velocity)
    {
        base.OnPhysicsResolved(position, velocity);

        // Only the leader, the first active party member, drives the party's map position.
        if (RPGAgent.Party.ActiveMembers.Count > 0 && RPGAgent.Party.ActiveMembers[0] == this)
        {
            // The position is lowered by half the bounding box height; for example, a box 2 high
            // puts the party position 1 unit below VirtualPosition.
            RPGAgent.Party.MapPosition = VirtualPosition.Translate(0, -BoundingBox.Height / 2, 0);
        }
    }

    /// <summary>
    /// Converts self to a saved state.
    /// </summary>
    public HeroState ToState()
    {
        // Following falls back to Guid.Empty when there is no target. The as cast gives null
        // Values if PermanentModifiers is some other provider type.
        var state = new HeroState
        {
            BattlerModel = BattlerModel,
            Following = Following?.UniqueID ?? Guid.Empty,
            Growth = Statistics.Growth,
            Name = Name,
            PortraitModel = PortraitModel,
            Rank = Statistics.Rank,
            ReferenceIndex = CharacterReferenceIndex,
            Tags = Tags,
            Values = Statistics.PermanentModifiers as PermanentStatisticsProvider,
        };
        state.StoreValues.Clear();
        // Each "max_" key marks a resource whose current value is saved under the bare name; for
        // example, "max_hp" stores Current["hp"] under "hp".
        foreach (var key in Statistics.Current.Keys)
        {
            if (key.StartsWith("max_"))
            {
                var modifiedKey = key.Remove(0, "max_".Length);
                state.StoreValues.Add(modifiedKey, Statistics.Current[modifiedKey]);
            }
        }
        state.SetData(this);
        state.Classes.Clear();
        // Writes one HeroClassState per class modifier, in the order the modifiers are held.
        for (int i = 0; i < Statistics.ClassModifiers.Count; i++)
        {
            var classModifiers = Statistics.ClassModifiers[i];
            state.Classes.Add(new HeroClassState
            {
                Growth = classModifiers.Growth,
                Rank = classModifiers.Rank,
                ReferenceIndex = classModifiers.Index,
            });
        }
        state.Skills.Clear();
        for (int i = 0; i < Skills.Count; i++)
        {
            state.Skills.Add(Skills[i].ToState());
        }
        state.Equipment.Clear();
        for (int i = 0; i < Equipment.Count; i++)
        {
            state.Equipment.Add(Equipment[i].ToState());
        }
        state.StatusEffects.Clear();
        // Status effects whose source is equipment are left out, because the equipment itself is
        // saved just above.
        for (int i = 0; i < Statistics.TraitEffectProviders.Count; i++)
        {
            if (Statistics.TraitEffectProviders[i] is StatusEffectStatisticsProvider sep && sep.IsSourceEquipment == false)
            {
                state.StatusEffects.Add(sep);
            }
        }
        return state;
    }

    /// <summary>
    /// Updates the individual models with the underlying character.
    /// </summary>
    public void UpdateCharacterModels()
    {
        // Layers are applied in this order: character, then each class, then each equipment item.
        // Empty equipment links pass null through the ?. operator.
        BattlerModel?.UpdateFromCharacterModel(CharacterReference.BattlerModel);
        CharacterModel?.UpdateFromCharacterModel(CharacterReference.CharacterModel);
        PortraitModel?.UpdateFromCharacterModel(CharacterReference.PortraitModel);
        Statistics.Classes.ForEach(i => BattlerModel?.UpdateFromCharacterModel(i.BattlerModel));
        Statistics.Classes.ForEach(i => CharacterModel?.UpdateFromCharacterModel(i.CharacterModel));
        Statistics.Classes.ForEach(i => PortraitModel?.UpdateFromCharacterModel(i.PortraitModel));
        Equipment.ForEach(i => BattlerModel?.UpdateFromCharacterModel(i.Equipment?.BattlerModel));
        Equipment.ForEach(i => CharacterModel?.UpdateFromCharacterModel(i.Equipment?.CharacterModel));
        Equipment.ForEach(i => PortraitModel?.UpdateFromCharacterModel(i.Equipment?.PortraitModel));
    }

    /// <summary>
    /// Accumulates the number of steps traveled and checks for encounters.
    /// </summary>
    /// <param name="movement">The speed of movement.</param>
    public void UpdateSteps(float movement)
    {
        // Total steps always grow. Encounter steps grow only on a map scene that has encounters
        // enabled and a loaded map.
        RPGAgent.Party.Steps += movement;
        if (GameAgent.SceneEngine.Current is ISceneMap map && map.IsEncounterEnabled && map.Map != null)
        {
            // The casts truncate toward zero, so a position of (3.7, y, -1.2) is tested as the
            // point (3, -1).
            var point2D = new Point2D((int)Position.X, (int)Position.Z);
            foreach (var encounterRegion in map.Map.Encounters)
            {
                if (encounterRegion.Region.IsInside(point2D))
                {
                    // Every region that contains the point adds its own share. For example, two
                    // overlapping regions with movement 1 and scale 1.5 add 3.
                    RPGAgent.Party.EncounterSteps += movement * EncounterScale;
                }
            }
        }
    }

    // Called on class changes.
    private void OnClassesChanged(object sender, EventArgs e)
    {
        UpdateCharacterModels();
        // The sprite or model is rebuilt after the models are updated, so it uses the new class
        // layers.
        RebuildSpriteOrModel();
    }

    // Adds or removes equipment as needed.
    private void OnEquipmentSlotsChanged(object sender, EventArgs args)
    {
        // Starting from slots [0,1,2] with links in slots 1 and 3, unsynched ends as [0,2] and
        // invalidSlots as [3]. The link in slot 3 is unequipped and dropped, and empty links are
        // added for slots 0 and 2.
        var equipmentSlots = new List<int>(Statistics.EquipmentSlots);
        var unsynched = new List<int>(equipmentSlots);
        var invalidSlots = new List<int>();
        foreach (var e in equipment)
        {
            // List.Remove takes out only the first match, so a slot listed twice keeps one copy in
            // unsynched.
            unsynched.Remove(e.Slot);
            if (!equipmentSlots.Contains(e.Slot))
            {
                invalidSlots.Add(e.Slot);
            }
        }
        foreach (var slot in invalidSlots)
        {
            for (int i = 0; i < equipment.Count; i++)
            {
                var item = equipment[i];
                if (item.Slot == slot)
                {
                    RPGAgent.InventoryManager.Unequip(this, item.Equipment, true);
                    // Stepping i back keeps the loop on the element that moved into the removed
                    // position.
                    equipment.Remove(item); i--;
                }
            }
        }
        foreach (var slot in unsynched)
        {
            // This second check stops a duplicated slot number, such as [1,1] with a link already
            // in 1, from getting a second link.
            bool valid = true;
            foreach (var e in equipment)
            {
                if (e.Slot == slot)
                {
                    valid = false;
                    break;
                }
            }
            // Negative slots and slots beyond the database's equipment slot list get no link.
            if (valid && slot >= 0 && slot < RPGAgent.Database.EquipmentSlots.Items.Count)
            {
                equipment.Add(new EquipmentLink
                {
                    Slot = slot,
                    UniqueParentID = UniqueID,
                });
            }
        }
        // The list is sorted and then announced, so listeners see the final ordered list.
        equipment.Sort(EquipmentLinkComparison.Instance);
        RaisePropertyChanged(nameof(Equipment));
    }

    // Removes equipment if they cannot be used.
    private void OnItemTypesChanged(object sender, EventArgs args)
    {
        foreach (var link in equipment)
        {
            // Empty links have nothing to check.
            if (link.Equipment == null) continue;

            // Only the item is unequipped; the link itself stays in the list.
            if (ItemTypes.ContainsItem(link.Equipment.ItemType) == false)
            {
                RPGAgent.InventoryManager.Unequip(this, link.Equipment, true);
            }
        }
        RaisePropertyChanged(nameof(ItemTypes));
    }

    // Applies updated physics properties.
    private void OnPhysicsPropertiesChanged(object sender, EventArgs args)
    {
        // Each axis of Scale is multiplied by its physics value, with 1 as the default. For
        // example, a Scale of (1,2,1) with "Scale.Y" at 0.5 gives a Size of (1,1,1).
        Size = Scale.Scale(
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Scale.X", 1),
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Scale.Y", 1),
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Scale.Z", 1)
        );
        var defaultSpeed = Vector3D.One;
        // Speed starts from the unit vector rather than from the current speed, so repeated events
        // do not compound.
        Speed = defaultSpeed.Scale(
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Speed.X", 1),
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Speed.Y", 1),
            Statistics.CurrentPhysicsProperties.GetValueOrDefault("Speed.Z", 1)
        );
        EncounterScale = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Encounter.Scale", 1f);
        // A missing key reads as the default value, so the flag stays false.
        IgnoresCollision = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Physics.IgnoreCollision") > 0;
        IgnoresGravity = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Physics.IgnoreGravity") > 0;
        // The light is built only when "Light.Enabled" is positive, otherwise it is removed.
        // MaximumIntensity and MaximumRadius default to 1 and the other values to 0.
        if (Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Enabled", 0) > 0)
        {
            Light = new LightDefinition()
            {
                Color = new Shared.Models.Natives.Color(
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Red"),
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Green"),
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Blue")
                ),
                Flicker = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Flickers") > 0,
                MinimumIntensity = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.MinimumIntensity", 0),
                MaximumIntensity = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.MaximumIntensity", 1),
                MinimumRadius = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.MinimumRadius"),
                MaximumRadius = Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.MaximumRadius", 1),
                Position = new Vector3D(
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Offset.X"),
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Offset.Y"),
                    Statistics.CurrentPhysicsProperties.GetValueOrDefault("Light.Offset.Z")
                )
            };
        }
        else
        {
            Light = null;
        }
        // The list is cleared and rebuilt on each event rather than appended to.
        CollisionTypesIgnored.Clear();
        for (int i = 0; i < Statistics.TileTags.Count; i++)
        {
            CollisionTypesIgnored.Add(Statistics.TileTags[i]);
        }
    }

    // Learns new skills.
    private void OnSkillsChanged(object sender, SkillChangedEventArgs args)
    {
        // The event carries a database index, rank and growth, and the skill manager teaches the
        // skill found at that index.
        RPGAgent.SkillManager.Teach(this, RPGAgent.Database.Skills.GetValueAtIndexOrDefault(args.ReferenceSkillIndex), args.SkillRank, args.SkillGrowth);

    }

    // Refreshes skill slots and updates them.
    private void OnSkillTypesChanged(object sender, EventArgs args)
    {
        // Each slot refreshes itself against the new skill types before listeners are told that
        // Skills changed.
        foreach (var s in Skills)
        {
            s.Refresh();
        }
        RaisePropertyChanged(nameof(Skills));
    }

    // Reapplies results of status effects as necessary.
    private void OnStatusEffectsChanged(object sender, EventArgs args)
    {
        UpdateStatusEffects();
    }

    // Displays animations.
    private void OnTraitEffectPublished(object sender, TraitEffectPublishedArgs args)
    {
        if (args.StatusEffect != null)
        {
            // The status effect's animation plays whenever the event carries one, whether or not
            // the result is published.
            DisplayStatusEffectAnimation(args.StatusEffect);
        }
        // The text annotation appears only for published results and only on a map scene.
        if (args.IsPublished == true && GameAgent.SceneEngine.Current is ISceneMap)
        {
            Annotations.Add(RPGAgent.Database.System.SceneMap.ActionResult.GenerateAnnotation(args.Result.ToString()));
        }
    }

    #region IActor

    /// <summary>
    /// The explicit implementation sends IActor.Metadata to the Actor member, so reads and writes
    /// through the interface use the base value.
    /// </summary>
    string IActor.Metadata
    {
        get => base.Metadata;
        set => base.Metadata = value;
    }

    #endregion
}
