namespace BELTEZA.Game.RPGCore.Models.Items;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

using Newtonsoft.Json;

/// <summary>
/// Represents a link between equipment and its slot within a hero's inventory.
/// </summary>
public class EquipmentLink : Observable, IUniqueID
{
    /// <summary>
    /// Filled lazily by Hero. It stays null until a party member with UniqueParentID is found.
    /// </summary>
    private IHero? hero;
    private int referenceEquipmentIndex = -1;
    private int slot = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="EquipmentLink"/> class.
    /// </summary>
    public EquipmentLink()
    {
        // Each link gets a fresh identity. Equipment points back to it through EquipmentLinkID. A
        // deserializer can overwrite it through the public setter.
        this.UniqueID = Guid.NewGuid();
    }

    /// <summary>
    /// Gets the hero associated with this equipment link.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public IHero? Hero
    {
        get
        {
            // Looked up only while nothing is cached. After a hero is cached, changing
            // UniqueParentID does not look the hero up again. An empty parent ID, or a hero
            // missing from the party, leaves this null.
            if (this.hero is null && this.UniqueParentID != Guid.Empty)
            {
                for (var i = 0; i < RPGAgent.Party.Members.Count; i++)
                {
                    if (RPGAgent.Party.Members[i].UniqueID == this.UniqueParentID)
                    {
                        this.hero = RPGAgent.Party.Members[i];
                        break;
                    }
                }
            }

            return this.hero;
        }
    }

    /// <summary>
    /// Gets or sets the reference index to the equipment in the database.
    /// </summary>
    public int ReferenceEquipmentIndex
    {
        get => this.referenceEquipmentIndex;
        set
        {
            // Setting the same index does nothing. A real change re-finds the linked equipment in
            // the inventory.
            if (this.UpdateProperty(ref this.referenceEquipmentIndex, value))
            {
                this.CacheEquipment();
            }
        }
    }

    /// <summary>
    /// Gets or sets the slot index where this equipment is placed.
    /// </summary>
    public int Slot
    {
        get => this.slot;
        set
        {
            if (this.UpdateProperty(ref this.slot, value))
            {
                // The slot definition is cached here and refreshed only when Slot changes, so
                // later database edits need Slot to be reassigned.
                this.EquipmentSlot = RPGAgent.Database.EquipmentSlots.GetValueAtIndexOrDefault(this.Slot);
            }
        }
    }

    /// <summary>
    /// Gets the statistics container of the linked equipment, if any.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public StatisticsContainer? Statistics => this.Equipment?.Statistics;

    /// <summary>
    /// Gets the current statistics provider for the equipment.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public IStatisticsProvider? StatisticsProvider => this.Equipment?.StatisticsProvider;

    /// <summary>
    /// Gets or sets the unique identifier for this equipment link.
    /// </summary>
    public Guid UniqueID { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the parent hero.
    /// </summary>
    public Guid UniqueParentID { get; set; }

    /// <summary>
    /// One list is reused on every read. Each read of AvailableEquipment clears and refills it, so
    /// a sequence returned earlier changes under its holder.
    /// </summary>
    private List<Equipment> cachedAvailableEquipment = [];

    /// <summary>
    /// Gets the all of the available equipment for the hero to use in the slot reference.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public IEnumerable<Equipment> AvailableEquipment
    {
        get
        {
            this.cachedAvailableEquipment.Clear();

            for (var inventorySlotIndex = 0; inventorySlotIndex < RPGAgent.Party.Inventory.Slots.Count; inventorySlotIndex++)
            {
                var inventorySlot = RPGAgent.Party.Inventory.Slots[inventorySlotIndex];
                if (inventorySlot.ItemBase is Equipment equipment)
                {
                    var fitsSlotCategory = RPGAgent.Database.EquipmentSlots.GetValueAtIndexOrDefault(equipment.EquipmentSlot);
                    // A piece fits either by its exact slot index or by sharing this slot's
                    // category. A null or empty category on this link's slot turns category
                    // matching off.
                    if (equipment.EquipmentSlot == this.Slot || (!string.IsNullOrEmpty(this.EquipmentSlot?.Category) && fitsSlotCategory?.Category == this.EquipmentSlot?.Category))
                    {
                        // An ItemType below zero means the piece has no type restriction.
                        // Otherwise the hero must allow that type, so Hero has to resolve here.
                        if (equipment.ItemType >= 0 && this.Hero?.ItemTypes.ContainsItem(equipment.ItemType) != true)
                        {
                            continue;
                        }

                        // Takes at most one unequipped piece per inventory slot, so each stack
                        // shows up once however many spares it holds.
                        for (var index = 0; index < inventorySlot.Items.Count; index++)
                        {
                            if (inventorySlot.Items[index] is Equipment stackedEquipment && stackedEquipment.EquipmentLinkID == Guid.Empty)
                            {
                                this.cachedAvailableEquipment.Add(stackedEquipment);
                                break;
                            }
                        }
                    }
                }
            }

            return this.cachedAvailableEquipment;
        }
    }

    /// <summary>
    /// Gets the battler model if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? BattlerModel => this.Equipment?.BattlerModel;

    /// <summary>
    /// Gets the character model if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? CharacterModel => this.Equipment?.CharacterModel;

    /// <summary>
    /// Gets the linked equipment if one exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Equipment? Equipment { get; private set; }

    /// <summary>
    /// Gets the icon of the equipment if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int EquipmentIcon => this.Equipment?.Icon ?? -1;

    /// <summary>
    /// Gets the name of the equipment if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? EquipmentName => this.Equipment?.Name;

    /// <summary>
    /// Gets the equipment slot referenced for display purposes.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public EquipmentSlot? EquipmentSlot { get; private set; }

    /// <summary>
    /// Gets the index of this equipment link inside of the hero.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Index => this.Hero?.Equipment.OptimizedIndexOf(this) ?? -1;

    /// <summary>
    /// Gets the icon model if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? IconModel => this.Equipment?.IconModel;

    /// <summary>
    /// Gets the portrait model if the linked equipment exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public CharacterModel? PortraitModel => this.Equipment?.PortraitModel;

    /// <summary>
    /// Gets the icon of the slot if the referenced slot contains a value.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int SlotIcon => this.EquipmentSlot?.Icon ?? -1;

    /// <summary>
    /// Gets the name of the slot if the referenced slot contains a value.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? SlotName => this.EquipmentSlot?.Name;

    /// <summary>
    /// Gets the tags of the linked equipment if it exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public Tags? Tags => this.Equipment?.Tags;

    /// <summary>
    /// Gets the weight of the linked equipment if it exists.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public int Weight => this.Equipment?.Weight ?? 0;

    /// <summary>
    /// Generates an equipment link state.
    /// </summary>
    public HeroEquipmentState ToState()
    {
        // Stores the equipment's UniqueID, not its database index. It is Guid.Empty when nothing
        // is linked.
        return new HeroEquipmentState()
        {
            EquipmentUniqueID = this.Equipment?.UniqueID ?? Guid.Empty,
            Slot = this.Slot,
            UniqueID = this.UniqueID
        };
    }

    /// <summary>
    /// Called when the equipped reference needs to be recaptured.
    /// </summary>
    public void Refresh()
    {
        // Re-found first so statistics and on-equip effects attach to the piece that currently
        // points back to this link.
        this.CacheEquipment();
        if (this.Hero is not null && this.Equipment is not null)
        {
            this.Hero.Statistics.Add(this.StatisticsProvider);

            RPGAgent.StatusEffectManager.ApplyOnEquip(this.Hero?.Statistics, this.Equipment);
        }
    }

    /// <summary>
    /// Re/Caches the equipment this link is referencing.
    /// </summary>
    private void CacheEquipment()
    {
        // A piece belongs to this link only if its stack has the same reference index and the
        // piece's EquipmentLinkID equals this UniqueID. The first match wins.
        for (var inventorySlotIndex = 0; inventorySlotIndex < RPGAgent.Party.Inventory.Slots.Count; inventorySlotIndex++)
        {
            var slot = RPGAgent.Party.Inventory.Slots[inventorySlotIndex];
            // Only the stack's first item is checked for type and index, so every item in a stack
            // is taken to share them.
            if (slot.ItemBase is Equipment equipment
                && equipment.ReferenceEquipmentIndex == this.ReferenceEquipmentIndex)
            {
                for (var index = 0; index < slot.Items.Count; index++)
                {
                    if (slot.Items[index] is Equipment stackedEquipment
                        && stackedEquipment.EquipmentLinkID == this.UniqueID)
                    {
                        this.Equipment = stackedEquipment;
                        return; // We found the equipment we need!
                    }
                }
            }
        }

        // Reached when no inventory item points back to this link, for example after the piece was
        // removed.
        this.Equipment = null;
    }

    /// <summary>
    /// Static method to return properties affectable from a template.
    /// </summary>
    public static Dictionary<Type, List<string>> GetTemplatedProperties()
    {
        var result = new Dictionary<Type, List<string>>();
        result.Add(typeof(string), ["Tags"]);
        result.Add(typeof(int), ["Tags"]);
        return result;
    }
}

/// <summary>
/// Represents an equipment link comparison for sorting.
/// </summary>
public class EquipmentLinkComparison :
        IComparer<EquipmentLink>
{
    /// <summary>
    /// Gets the singleton instance of <see cref="EquipmentLinkComparison"/>.
    /// </summary>
    public static EquipmentLinkComparison Instance { get; } = new();

    /// <summary>
    /// Compares two equipment links by their slot.
    /// </summary>
    public int Compare(EquipmentLink x, EquipmentLink y)
        => x.Slot.CompareTo(y.Slot);
}
