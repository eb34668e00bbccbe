using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Inventory;

/// <summary>
/// Describes an inventory manager.
/// </summary>
public interface IInventoryManager : ICoreInterface
{
    /// <summary>
    /// Determines whether the hero can equip an equipment item to a slot.
    /// </summary>
    /// <param name="hero">The hero to check for reference to enabled constraints.</param>
    /// <param name="equipment">The equipment to check for equipment type and traits.</param>
    /// <param name="slot">The index of the equipment slot.</param>
    /// <returns><c>true</c> if can equip is able to equip the equipment item to a slot; otherwise, <c>false</c>.</returns>
    bool CanEquip(IHero hero, Equipment equipment, int slot);

    /// <summary>
    /// Determines whether the hero can unequip an equipment item from a slot.
    /// </summary>
    /// <param name="hero">The hero to check for reference to enabled constraints.</param>
    /// <param name="equipment">The equipment to check for equipment type and traits.</param>
    /// <returns><c>true</c> if can unequip is able to unequip the equipment item from a slot; otherwise, <c>false</c>.</returns>
    bool CanUnequip(IHero hero, Equipment equipment);

    /// <summary>
    /// Changes the quantity of a piece of equipment.
    /// </summary>
    /// <param name="equipmentIndex">Index of the equipment.</param>
    /// <param name="equipmentQuantity">The equipment quantity.</param>
    /// <param name="rank">The rank.</param>
    /// <param name="isInstanced">A value indicating whether the item is instanced.</param>
    /// <param name="ignoreConstraints">A value indicating whether to ignore pockets constraints.</param>
    /// <returns>The quantity actually changed: the units added, or the negative of the units removed (fewer than asked when a limit is met).</returns>
    int ChangeEquipmentQuantity(
        int equipmentIndex,
        int equipmentQuantity,
        int? rank,
        bool isInstanced,
        bool ignoreConstraints);

    /// <summary>
    /// Changes the quantity of an inventory slot.
    /// </summary>
    /// <param name="inventorySlotIndex">Index of the inventory slot.</param>
    /// <param name="quantity">The quantity.</param>
    /// <param name="ignoreConstraints">A value indicating whether to ignore pockets constraints.</param>
    /// <returns>The quantity actually changed: the units added, or the negative of the units removed (fewer than asked when a limit is met).</returns>
    int ChangeInventorySlotQuantity(
        int inventorySlotIndex,
        int quantity,
        bool ignoreConstraints);

    /// <summary>
    /// Changes the quantity of an item.
    /// </summary>
    /// <param name="itemIndex">Index of the item.</param>
    /// <param name="itemQuantity">The item quantity.</param>
    /// <param name="isInstanced">A value indicating whether the item is instanced.</param>
    /// <param name="ignoreConstraints">A value indicating whether to ignore pockets constraints.</param>
    /// <returns>The quantity actually changed: the units added, or the negative of the units removed (fewer than asked when a limit is met).</returns>
    int ChangeItemQuantity(
        int itemIndex,
        int itemQuantity,
        bool isInstanced,
        bool ignoreConstraints);

    /// <summary>
    /// Reduces the quantity of an inventory item by one.
    /// </summary>
    /// <param name="slot">The slot.</param>
    /// <returns><c>true</c> if fully decremented, <c>false</c> otherwise.</returns>
    bool DecrementSlot(InventorySlot slot);

    /// <summary>
    /// Clears inventory by type.
    /// </summary>
    /// <param name="itemType">The item type.</param>
    void Clear(int itemType);

    /// <summary>
    /// Creates a new equipment instance.
    /// </summary>
    /// <param name="equipmentIndex">Index of the equipment.</param>
    /// <returns>The created equipment instance.</returns>
    Equipment CreateEquipmentInstance(int equipmentIndex);

    /// <summary>
    /// Creates a new item instance.
    /// </summary>
    /// <param name="itemIndex">Index of the item.</param>
    /// <returns>The created item instance.</returns>
    Item CreateItemInstance(int itemIndex);

    /// <summary>
    /// Equips an item to a hero's slot.
    /// </summary>
    /// <param name="hero">The hero to equip.</param>
    /// <param name="equipment">The equipment item to equip.</param>
    /// <param name="slot">The index of the equipment slot to equip to.</param>
    /// <param name="ignoreConstraints">A value indicating whether to ignore equipment increment quantity. false will reduce inventory, then equip, then inventory reduce on equip failure. Note: this also ignores cannot equip/unequip traits.</param>
    bool Equip(IHero hero, Equipment equipment, int slot, bool ignoreConstraints = false);

    /// <summary>
    /// Determines whether an item can be used.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="statisticsContainer">The statistics container.</param>
    /// <returns>true if use blocked; otherwise, false.</returns>
    bool IsUseBlocked(ItemBase item, StatisticsContainer statisticsContainer);

    /// <summary>
    /// Loads the specified inventory state.
    /// </summary>
    /// <param name="state">The inventory state.</param>
    void Load(InventoryState state);

    /// <summary>
    /// Loads into the specified hero's equipment.
    /// </summary>
    /// <param name="hero">The hero.</param>
    /// <param name="state">The state.</param>
    void Load(IHero hero, HeroEquipmentState state);

    /// <summary>
    /// Removes a data collection instance from a list at the specified index.
    /// </summary>
    /// <param name="index">The index of the item to remove.</param>
    /// <param name="quantity">The amount to remove.</param>
    int RemoveAtIndex(int index, int quantity);

    /// <summary>
    /// Sorts the inventory for a certain descriptor.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    void Sort(object descriptor);

    /// <summary>
    /// Unequips an item from a hero's slot.
    /// </summary>
    /// <param name="hero">The hero to unequip from.</param>
    /// <param name="equipment">The equipment item to unequip.</param>
    /// <param name="ignoreConstraints">A value indicating whether to ignore equipment increment quantity. false will reduce inventory, then equip, then inventory reduce on equip failure. Note: this also ignores cannot equip/unequip traits.</param>
    bool Unequip(IHero hero, Equipment equipment, bool ignoreConstraints = false);

    /// <summary>
    /// Performs the use action on party.
    /// </summary>
    /// <param name="slot">The inventory slot.</param>
    /// <param name="heroes">The heroes.</param>
    bool UseOnParty(InventorySlot slot, IEnumerable<IHero> heroes);
}
