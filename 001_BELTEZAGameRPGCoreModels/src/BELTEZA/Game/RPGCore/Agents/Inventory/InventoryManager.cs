using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Agents.Inventory;

/// <summary>
/// Keeps the party's inventory: stacks items and equipment into slots within the database's stack,
/// slot and weight limits, links equipment to the heroes' slots, and uses items on heroes.
/// </summary>
public class InventoryManager : IInventoryManager
{
    #region Fields

    /// <summary>
    /// The status effects each equipped piece brought in when it was equipped, so that unequipping
    /// takes away exactly those.
    /// </summary>
    private readonly Dictionary<Equipment, List<StatusEffectStatisticsProvider>> equipmentStatusEffects = [];

    #endregion

    #region Properties

    /// <summary>
    /// Gets whether the manager is sealed.
    /// </summary>
    public bool IsSealed => false;

    #endregion

    #region Methods

    /// <summary>
    /// Determines whether the hero has the slot, the piece fits the slot (by index or by the slot's
    /// category), the hero may use the piece's item type, and the pieces that would be displaced
    /// can be removed.
    /// </summary>
    public bool CanEquip(IHero hero, Equipment equipment, int slot)
    {
        var link = FindLinkBySlot(hero, slot);
        if (link is null || equipment is null)
        {
            return false;
        }

        var category = link.EquipmentSlot?.Category;
        var fitsSlot = equipment.EquipmentSlot == slot
            || (!string.IsNullOrEmpty(category) && RPGAgent.Database.EquipmentSlots.GetValueAtIndexOrDefault(equipment.EquipmentSlot)?.Category == category);
        if (!fitsSlot)
        {
            return false;
        }

        // A piece without an item type has no restriction.
        if (equipment.ItemType >= 0 && !hero.ItemTypes.ContainsItem(equipment.ItemType))
        {
            return false;
        }

        if (link.Equipment is not null && link.Equipment != equipment && !CanUnequip(hero, link.Equipment))
        {
            return false;
        }

        // A piece worn in another slot must be taken off there first.
        return equipment.EquipmentLinkID == Guid.Empty
            || equipment.EquipmentLinkID == link.UniqueID
            || !equipment.CannotBeRemoved;
    }

    /// <summary>
    /// Determines whether the piece may be taken off: only worn pieces marked as not removable may
    /// not.
    /// </summary>
    public bool CanUnequip(IHero hero, Equipment equipment)
    {
        return equipment is null || !equipment.IsEquipped || !equipment.CannotBeRemoved;
    }

    /// <summary>
    /// Adds (positive) or removes (negative) pieces of a database equipment entry.
    /// </summary>
    /// <returns>The quantity actually changed: the pieces added, or the negative of the pieces removed.</returns>
    public int ChangeEquipmentQuantity(
        int equipmentIndex,
        int equipmentQuantity,
        int? rank,
        bool isInstanced,
        bool ignoreConstraints)
    {
        if (RPGAgent.Database.Equipment.GetValueAtIndexOrDefault(equipmentIndex) is null)
        {
            return 0;
        }

        if (equipmentQuantity < 0)
        {
            return -RemoveUnits(slot => slot.IsEquipment && slot.ReferenceIndex == equipmentIndex, -equipmentQuantity);
        }

        return AddUnits(() =>
        {
            var equipment = CreateEquipmentInstance(equipmentIndex);
            if (rank.HasValue)
            {
                equipment.Rank = rank.Value;
            }

            equipment.IsInstanced |= isInstanced || RPGAgent.Database.System.Inventory.InstanceEverything;
            return equipment;
        }, equipmentQuantity, ignoreConstraints, null);
    }

    /// <summary>
    /// Adds units of the slot's own item to that slot (positive), or removes units from it
    /// (negative).
    /// </summary>
    /// <returns>The quantity actually changed: the units added, or the negative of the units removed.</returns>
    public int ChangeInventorySlotQuantity(
        int inventorySlotIndex,
        int quantity,
        bool ignoreConstraints)
    {
        var slots = RPGAgent.Party.Inventory.Slots;
        if (inventorySlotIndex < 0 || inventorySlotIndex >= slots.Count || slots[inventorySlotIndex].ItemBase is not ItemBase itemBase)
        {
            return 0;
        }

        if (quantity < 0)
        {
            return -RemoveAtIndex(inventorySlotIndex, -quantity);
        }

        var slot = slots[inventorySlotIndex];
        var isEquipment = slot.IsEquipment;
        var referenceIndex = slot.ReferenceIndex;
        return AddUnits(() =>
        {
            ItemBase unit = isEquipment ? CreateEquipmentInstance(referenceIndex) : CreateItemInstance(referenceIndex);
            if (unit is not null)
            {
                unit.IsInstanced = itemBase.IsInstanced;
            }

            return unit;
        }, quantity, ignoreConstraints, slot);
    }

    /// <summary>
    /// Adds (positive) or removes (negative) units of a database item entry.
    /// </summary>
    /// <returns>The quantity actually changed: the units added, or the negative of the units removed.</returns>
    public int ChangeItemQuantity(
        int itemIndex,
        int itemQuantity,
        bool isInstanced,
        bool ignoreConstraints)
    {
        if (RPGAgent.Database.Items.GetValueAtIndexOrDefault(itemIndex) is null)
        {
            return 0;
        }

        if (itemQuantity < 0)
        {
            return -RemoveUnits(slot => slot.IsItem && slot.ReferenceIndex == itemIndex, -itemQuantity);
        }

        return AddUnits(() =>
        {
            var item = CreateItemInstance(itemIndex);
            item.IsInstanced |= isInstanced || RPGAgent.Database.System.Inventory.InstanceEverything;
            return item;
        }, itemQuantity, ignoreConstraints, null);
    }

    /// <summary>
    /// Removes every slot holding the given item type, unequipping its pieces first.
    /// </summary>
    public void Clear(int itemType)
    {
        var slots = RPGAgent.Party.Inventory.Slots;
        for (var i = slots.Count - 1; i >= 0; i--)
        {
            if (slots[i].ItemType == itemType)
            {
                var slot = slots[i];
                foreach (var item in slot.Items.ToList())
                {
                    slot.Remove(item);
                }

                slots.Remove(slot);
            }
        }
    }

    /// <summary>
    /// Creates a new piece of a database equipment entry at the entry's starting rank.
    /// </summary>
    public Equipment CreateEquipmentInstance(int equipmentIndex)
    {
        var source = RPGAgent.Database.Equipment.GetValueAtIndexOrDefault(equipmentIndex);
        if (source is null)
        {
            return null;
        }

        var equipment = source.Duplicate();
        equipment.UniqueID = Guid.NewGuid();
        equipment.EquipmentLinkID = Guid.Empty;
        equipment.ReferenceEquipmentIndex = equipmentIndex;
        // A copied container would lack its core provider; the piece builds its own on first read.
        equipment.Statistics = null;
        equipment.Rank = source.StatisticsTable?.StartingRank ?? 0;
        return equipment;
    }

    /// <summary>
    /// Creates a new unit of a database item entry; its uses are drawn from the entry's random
    /// range when both ends are set.
    /// </summary>
    public Item CreateItemInstance(int itemIndex)
    {
        var source = RPGAgent.Database.Items.GetValueAtIndexOrDefault(itemIndex);
        if (source is null)
        {
            return null;
        }

        var item = source.Duplicate();
        item.UniqueID = Guid.NewGuid();
        item.ReferenceItemIndex = itemIndex;
        if (source.RandomMinimumUses.HasValue && source.RandomMaximumUses.HasValue)
        {
            item.Uses = MathAgent.RandomInteger(source.RandomMinimumUses.Value, source.RandomMaximumUses.Value);
        }

        return item;
    }

    /// <summary>
    /// Uses up one use of the slot's first unit; a unit with no uses left leaves the slot, and an
    /// empty slot leaves the inventory. A unit without a use count is never used up.
    /// </summary>
    /// <returns><c>true</c> if the unit was used up and removed; otherwise, <c>false</c>.</returns>
    public bool DecrementSlot(InventorySlot slot)
    {
        if (slot?.ItemBase is not ItemBase itemBase)
        {
            return false;
        }

        if (itemBase is Item item)
        {
            if (!item.Uses.HasValue)
            {
                return false;
            }

            item.Uses--;
            if (item.Uses > 0)
            {
                return false;
            }
        }

        slot.Remove(itemBase);
        if (slot.Items.Count == 0)
        {
            RPGAgent.Party.Inventory.Slots.Remove(slot);
        }

        return true;
    }

    /// <summary>
    /// Links the piece to the hero's link for the slot: the link's refresh adds the piece's
    /// statistics and its on-equip status effects to the hero. A piece worn elsewhere, and the
    /// piece the slot held, are taken off first.
    /// </summary>
    public bool Equip(IHero hero, Equipment equipment, int slot, bool ignoreConstraints = false)
    {
        var link = FindLinkBySlot(hero, slot);
        if (link is null || equipment is null)
        {
            return false;
        }

        if (!ignoreConstraints && !CanEquip(hero, equipment, slot))
        {
            return false;
        }

        if (equipment.EquipmentLinkID == link.UniqueID)
        {
            return true;
        }

        if (equipment.IsEquipped)
        {
            var holder = FindHolder(hero, equipment);
            if (holder is not null)
            {
                Unequip(holder, equipment, true);
            }
            else
            {
                equipment.EquipmentLinkID = Guid.Empty;
            }
        }

        if (link.Equipment is not null)
        {
            Unequip(hero, link.Equipment, true);
        }

        var before = hero.Statistics.TraitEffectProviders.ToList();

        equipment.EquipmentLinkID = link.UniqueID;
        link.ReferenceEquipmentIndex = equipment.ReferenceEquipmentIndex;
        link.Refresh();

        // The link finds its piece in the party's inventory only.
        if (link.Equipment != equipment)
        {
            equipment.EquipmentLinkID = Guid.Empty;
            link.ReferenceEquipmentIndex = -1;
            return false;
        }

        // A hero not in the party yet (while a save loads) is not found by the link, so the
        // statistics and status effects are given to it here.
        if (link.Hero is null)
        {
            hero.Statistics.Add(equipment.StatisticsProvider);
            RPGAgent.StatusEffectManager.ApplyOnEquip(hero.Statistics, equipment);
        }

        equipmentStatusEffects[equipment] = hero.Statistics.TraitEffectProviders
            .OfType<StatusEffectStatisticsProvider>()
            .Where(provider => !before.Contains(provider))
            .ToList();

        return true;
    }

    /// <summary>
    /// Determines whether an active status effect excludes the item or its item type.
    /// </summary>
    public bool IsUseBlocked(ItemBase item, StatisticsContainer statisticsContainer)
    {
        if (item is null || statisticsContainer is null)
        {
            return false;
        }

        foreach (var statusEffect in statisticsContainer.StatusEffects)
        {
            if ((item.ReferenceItemIndex >= 0 && statusEffect?.MutuallyExclusiveItems?.Contains(item.ReferenceItemIndex) == true)
                || statusEffect?.MutuallyExclusiveItemTypes?.Contains(item.ItemType) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the party's inventory from a saved state. Pieces come back unequipped; the heroes'
    /// states equip them again.
    /// </summary>
    public void Load(InventoryState state)
    {
        var inventory = RPGAgent.Party.Inventory;
        inventory.Slots.Clear();
        equipmentStatusEffects.Clear();
        if (state is null)
        {
            return;
        }

        inventory.MaximumWeight = state.MaximumWeight;
        foreach (var slotState in state.Slots)
        {
            var slot = new InventorySlot() { UniqueID = slotState.UniqueID };
            if (slotState.Item is InventoryItemSlotState itemState)
            {
                for (var i = 0; i < itemState.UniqueIDs.Count; i++)
                {
                    var item = CreateItemInstance(itemState.ReferenceIndex);
                    if (item is null)
                    {
                        break;
                    }

                    item.UniqueID = itemState.UniqueIDs[i];
                    item.Uses = ValueAt(itemState.Uses, i, item.Uses);
                    item.Tags = ValueAt(itemState.Tags, i) ?? item.Tags;
                    slot.Add(item);
                }
            }
            else if (slotState.Equipment is InventoryEquipmentSlotState equipmentState)
            {
                for (var i = 0; i < equipmentState.UniqueIDs.Count; i++)
                {
                    var equipment = CreateEquipmentInstance(equipmentState.ReferenceIndex);
                    if (equipment is null)
                    {
                        break;
                    }

                    equipment.UniqueID = equipmentState.UniqueIDs[i];
                    equipment.Rank = ValueAt(equipmentState.Ranks, i, equipment.Rank);
                    equipment.Growth = ValueAt(equipmentState.Growths, i, equipment.Growth);
                    equipment.Tags = ValueAt(equipmentState.Tags, i) ?? equipment.Tags;
                    if (equipment.Statistics is StatisticsContainer statistics)
                    {
                        if (ValueAt(equipmentState.Values, i) is PermanentStatisticsProvider values)
                        {
                            statistics.PermanentModifiers = values;
                        }

                        foreach (var pair in equipmentState.StoreValues ?? [])
                        {
                            if (statistics.Current.ContainsKey(pair.Key))
                            {
                                statistics.SetValue(pair.Key, pair.Value);
                            }
                        }
                    }

                    slot.Add(equipment);
                }
            }

            if (slot.Items.Count > 0)
            {
                inventory.Slots.Add(slot);
            }
        }
    }

    /// <summary>
    /// Equips the saved piece, found in the inventory by its unique ID, into the saved slot.
    /// </summary>
    public void Load(IHero hero, HeroEquipmentState state)
    {
        if (hero is null || state is null || state.EquipmentUniqueID == Guid.Empty)
        {
            return;
        }

        if (RPGAgent.Party.Inventory.Find(state.EquipmentUniqueID) is Equipment equipment)
        {
            Equip(hero, equipment, state.Slot, true);
        }
    }

    /// <summary>
    /// Removes units from the slot at the index, unequipped ones first; an emptied slot leaves the
    /// inventory.
    /// </summary>
    /// <returns>The number of units removed.</returns>
    public int RemoveAtIndex(int index, int quantity)
    {
        var slots = RPGAgent.Party.Inventory.Slots;
        if (index < 0 || index >= slots.Count || quantity <= 0)
        {
            return 0;
        }

        var slot = slots[index];
        var removed = RemoveFromSlot(slot, quantity, false);
        removed += RemoveFromSlot(slot, quantity - removed, true);
        return removed;
    }

    /// <summary>
    /// Sorts the inventory's slots with the given slot comparer; any other descriptor leaves the
    /// order as it is.
    /// </summary>
    public void Sort(object descriptor)
    {
        var slots = RPGAgent.Party.Inventory.Slots;
        if (descriptor is IComparer<InventorySlot> comparer)
        {
            slots.Sort(comparer);
        }
        else if (descriptor is Comparison<InventorySlot> comparison)
        {
            slots.Sort(comparison);
        }
    }

    /// <summary>
    /// Takes the piece off the hero: the piece's statistics and the status effects it brought are
    /// removed and the link is emptied. Nothing worn counts as success.
    /// </summary>
    public bool Unequip(IHero hero, Equipment equipment, bool ignoreConstraints = false)
    {
        if (equipment is null || !equipment.IsEquipped)
        {
            return true;
        }

        var link = hero?.Equipment.FirstOrDefault(item => item.UniqueID == equipment.EquipmentLinkID);
        if (link is null)
        {
            return false;
        }

        if (!ignoreConstraints && !CanUnequip(hero, equipment))
        {
            return false;
        }

        equipment.EquipmentLinkID = Guid.Empty;
        if (equipment.StatisticsProvider is IStatisticsProvider provider)
        {
            hero.Statistics.Remove(provider);
        }

        if (equipmentStatusEffects.Remove(equipment, out var statusEffects))
        {
            foreach (var statusEffect in statusEffects)
            {
                if (hero.Statistics.TraitEffectProviders.Contains(statusEffect))
                {
                    hero.Statistics.Remove(statusEffect);
                }
            }
        }

        link.ReferenceEquipmentIndex = -1;
        link.Refresh();
        return true;
    }

    /// <summary>
    /// Applies the slot's item's effect table to the heroes whose status effects do not block the
    /// item; when any hero is affected, one use of the item is consumed.
    /// </summary>
    /// <returns><c>true</c> if the item affected a hero; otherwise, <c>false</c>.</returns>
    public bool UseOnParty(InventorySlot slot, IEnumerable<IHero> heroes)
    {
        if (slot?.ItemBase is not Item item || heroes is null)
        {
            return false;
        }

        var targets = heroes.Where(hero => hero is not null && !IsUseBlocked(item, hero.Statistics)).ToList();
        if (targets.Count == 0)
        {
            return false;
        }

        var result = TraitEffectTable.Apply(
            RPGAgent.Database.System.Inventory.PreventPointlessUse,
            item.UseScope,
            item.SuccessFormula,
            item.TraitEffectTable ?? new TraitEffectTable(),
            null,
            null,
            null,
            targets);

        if (result)
        {
            DecrementSlot(slot);
        }

        return result;
    }

    /// <summary>
    /// Adds units one by one, each into the first stack of the same entry with room (or the given
    /// slot), else into a new slot, until a limit is met.
    /// </summary>
    private int AddUnits(Func<ItemBase> create, int quantity, bool ignoreConstraints, InventorySlot target)
    {
        var inventory = RPGAgent.Party.Inventory;
        var inventoryDatabase = RPGAgent.Database.System.Inventory;
        var maximumWeight = inventory.MaximumWeight ?? inventoryDatabase.MaximumWeight;
        var maximumSlots = inventoryDatabase.MaximumInventorySlots ?? int.MaxValue;
        var weight = inventory.Weight;
        var added = 0;

        while (added < quantity)
        {
            var unit = create();
            if (unit is null)
            {
                break;
            }

            var unitWeight = unit.Weight.GetValueOrDefault();
            if (!ignoreConstraints && maximumWeight.HasValue && weight + unitWeight > maximumWeight.Value)
            {
                break;
            }

            var slot = target;
            if (slot is not null)
            {
                if (!ignoreConstraints && slot.Items.Count >= slot.MaximumStacked)
                {
                    break;
                }
            }
            else
            {
                slot = FindStack(unit, ignoreConstraints);
                if (slot is null)
                {
                    if (!ignoreConstraints && inventory.Slots.Count >= maximumSlots)
                    {
                        break;
                    }

                    slot = new InventorySlot();
                    inventory.Slots.Add(slot);
                }
            }

            slot.Add(unit);
            weight += unitWeight;
            added++;
        }

        return added;
    }

    /// <summary>
    /// Reads a saved list's entry, or the fallback past the list's end.
    /// </summary>
    private static T ValueAt<T>(IList<T> values, int index, T fallback = default)
    {
        return values is not null && index < values.Count ? values[index] : fallback;
    }

    /// <summary>
    /// Finds the hero wearing the piece: the given hero or a party member.
    /// </summary>
    private static IHero FindHolder(IHero hero, Equipment equipment)
    {
        foreach (var candidate in RPGAgent.Party.Members.Prepend(hero))
        {
            if (candidate?.Equipment.Any(link => link.UniqueID == equipment.EquipmentLinkID) == true)
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds the hero's equipment link for a slot.
    /// </summary>
    private static EquipmentLink FindLinkBySlot(IHero hero, int slot)
    {
        return hero?.Equipment?.FirstOrDefault(link => link.Slot == slot);
    }

    /// <summary>
    /// Finds a stack of the same database entry that takes another unit. Instanced units always
    /// take a slot of their own.
    /// </summary>
    private static InventorySlot FindStack(ItemBase unit, bool ignoreConstraints)
    {
        if (unit.IsInstanced)
        {
            return null;
        }

        var isEquipment = unit is Equipment;
        var referenceIndex = isEquipment ? unit.ReferenceEquipmentIndex : unit.ReferenceItemIndex;
        foreach (var slot in RPGAgent.Party.Inventory.Slots)
        {
            if (slot.ItemBase is ItemBase first
                && !first.IsInstanced
                && slot.IsEquipment == isEquipment
                && slot.ReferenceIndex == referenceIndex
                && (ignoreConstraints || slot.Items.Count < slot.MaximumStacked))
            {
                return slot;
            }
        }

        return null;
    }

    /// <summary>
    /// Removes up to the quantity from the end of the slot, skipping worn pieces unless asked;
    /// an emptied slot leaves the inventory.
    /// </summary>
    private static int RemoveFromSlot(InventorySlot slot, int quantity, bool includeEquipped)
    {
        var removed = 0;
        for (var i = slot.Items.Count - 1; i >= 0 && removed < quantity; i--)
        {
            var item = slot.Items[i];
            if (!includeEquipped && item is Equipment { IsEquipped: true })
            {
                continue;
            }

            slot.Remove(item);
            removed++;
        }

        if (slot.Items.Count == 0)
        {
            RPGAgent.Party.Inventory.Slots.Remove(slot);
        }

        return removed;
    }

    /// <summary>
    /// Removes units from the matching slots, last slot first, unequipped units before worn ones.
    /// </summary>
    private static int RemoveUnits(Func<InventorySlot, bool> match, int quantity)
    {
        var removed = 0;
        foreach (var includeEquipped in new[] { false, true })
        {
            var slots = RPGAgent.Party.Inventory.Slots.Where(match).Reverse().ToList();
            foreach (var slot in slots)
            {
                if (removed >= quantity)
                {
                    return removed;
                }

                removed += RemoveFromSlot(slot, quantity - removed, includeEquipped);
            }
        }

        return removed;
    }

    #endregion
}
