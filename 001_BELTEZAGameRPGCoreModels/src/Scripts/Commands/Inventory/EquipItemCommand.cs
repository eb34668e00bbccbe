/*
 * Script command that equips a hero with a piece of equipment in a given slot and can record the
 * outcome in a switch. Execute resolves the hero, slot and equipment through their model
 * references against the local data source. GetAvailableEquipment then replaces a piece that has a
 * link ID with a matching piece from the party inventory. The slot is turned into its index in the
 * database list before the inventory manager is asked to equip. The returned flag goes to a local
 * or global switch at ResultIndex when StoreResults is set.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;

using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using BELTEZA.Game.RPGCore.Agents;
using Newtonsoft.Json;
using System;

[JsonTypeRegistry(typeof(EquipItemCommand), typeof(Command))]
public class EquipItemCommand : InventoryCommand, ISystemCommand
{
    public EquipmentModelReference Equipment
    {
        get => equipment;
        set => UpdateProperty(ref equipment, value);
    }

    public EquipmentSlotModelReference EquipmentSlot
    {
        get => equipmentSlot;
        set => UpdateProperty(ref equipmentSlot, value);
    }

    public HeroModelReference Hero
    {
        get => hero;
        set => UpdateProperty(ref hero, value);
    }

    public bool IgnoreConstraints
    {
        get => ignoreConstraints;
        set => UpdateProperty(ref ignoreConstraints, value);
    }

    public bool IsConstrainedToUnequipped
    {
        get => isConstrainedToUnequipped;
        set => UpdateProperty(ref isConstrainedToUnequipped, value);
    }

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

    /// <summary>
    /// Inverse view of resultIsLocal and not serialized. Setting it stores the negated value and
    /// raises change notice for both property names, so the pair stays in step.
    /// </summary>
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool ResultIsGlobal
    {
        get => !resultIsLocal;
        set => UpdateProperty(ref resultIsLocal, !value, nameof(ResultIsGlobal), nameof(ResultIsLocal));
    }

    public bool ResultIsLocal
    {
        get => resultIsLocal;
        set => UpdateProperty(ref resultIsLocal, value, nameof(ResultIsLocal), nameof(ResultIsGlobal));
    }

    public bool StoreResults
    {
        get => storeResults;
        set => UpdateProperty(ref storeResults, value);
    }

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string HelpTopic => "Commands/Equip Hero";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Equip Hero";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => EquipItemOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Equipment";

    public override void Execute(object parameter)
    {
        var hero = Hero.Get<IHero>(parameter as ILocalDataSource);
        var equipmentSlot = EquipmentSlot.Get<Models.Items.EquipmentSlot>(parameter as ILocalDataSource);
        // With IsConstrainedToUnequipped set, equipped entries are passed over before an unlinked
        // copy is looked for.
        var equipment = GetAvailableEquipment(Equipment.Get<Models.Items.Equipment>(parameter as ILocalDataSource, EquipmentModelReferenceFlag.IncludeInventorySlot, IsConstrainedToUnequipped ? EquipmentModelReferenceFlag.FirstUnequipped : EquipmentModelReferenceFlag.None));

        // If any of the three fails to resolve, nothing is equipped and no switch is written, so a
        // stored result keeps whatever value it had.
        if (hero is not null && equipmentSlot is not null && equipment is not null)
        {
            // Equip takes the slot's position in the database list, not the slot object. A slot
            // missing from that list gives -1 and skips the call.
            int index = RPGAgent.Database.EquipmentSlots.Items.IndexOf(equipmentSlot);

            if (index >= 0)
            {
                var result = RPGAgent.InventoryManager.Equip(hero, equipment, index, IgnoreConstraints);

                if (StoreResults)
                {
                    // With ResultIsLocal set but a parameter that is not an ILocalDataSource,
                    // SetSwitch receives null switches.
                    SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, result);
                }
            }
        }
    }

    /// <summary>
    /// Returns the equipment itself when its link ID is Guid.Empty. Otherwise, unless the reference
    /// is a unique ID, it returns the first inventory item with the same ReferenceEquipmentIndex
    /// and a Guid.Empty link ID. In every other case it returns null.
    /// </summary>
    private Models.Items.Equipment GetAvailableEquipment(Models.Items.Equipment equipment)
    {
        if (equipment is not null)
        {
            if (equipment.EquipmentLinkID == Guid.Empty)
            {
                return equipment;
            }

            // A unique-ID reference is never substituted, so a piece with a link ID then yields
            // null and Execute does nothing.
            if (!Equipment.IsUniqueID)
            {
                for (int i = 0; i < RPGAgent.Party.Inventory.Slots.Count; i++)
                {
                    var slot = RPGAgent.Party.Inventory.Slots[i];

                    if (slot.ItemBase is Models.Items.Equipment)
                    {
                        for (int j = 0; j < slot.Items.Count; j++)
                        {
                            var item = slot.Items[j];

                            // Example: for a piece with ReferenceEquipmentIndex 4 and a link ID,
                            // the scan walks slots in order, then their items, and returns the
                            // first item with index 4 and a Guid.Empty link ID.
                            if (item.ReferenceEquipmentIndex == equipment.ReferenceEquipmentIndex && (item as Models.Items.Equipment).EquipmentLinkID == Guid.Empty)
                            {
                                return item as Models.Items.Equipment;
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    #region Fields
    private bool ignoreConstraints, isConstrainedToUnequipped, resultIsLocal, storeResults;
    private EquipmentModelReference equipment = new();
    private EquipmentSlotModelReference equipmentSlot = new();
    private HeroModelReference hero = new();
    private int resultIndex;
    #endregion
}
