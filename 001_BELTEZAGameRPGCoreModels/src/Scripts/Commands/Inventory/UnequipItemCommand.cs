/*
 * Script command that removes equipment from a hero, either from one slot or from every slot, and
 * can store whether it worked in a switch. Execute resolves the hero and slot through model
 * references. With a slot, it finds the hero's first equipment link for that slot and asks the
 * inventory manager to unequip that piece. With no slot, it unequips each linked piece in turn.
 * Unlike the equip command, it writes the switch even when the hero does not resolve, storing
 * false.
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
using System.Collections.Generic;

[JsonTypeRegistry(typeof(UnequipItemCommand), typeof(Command))]
public class UnequipItemCommand : InventoryCommand, ISystemCommand
{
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

    public int ResultIndex
    {
        get => resultIndex;
        set => UpdateProperty(ref resultIndex, value);
    }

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
    public override string HelpTopic => "Commands/Unequip Hero";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Unequip Hero";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => UnequipItemOrder;

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string SubCategory => "Equipment";

    public override void Execute(object parameter)
    {
        var hero = Hero.Get<Hero>(parameter as ILocalDataSource);
        var equipmentSlot = EquipmentSlot.Get<Models.Items.EquipmentSlot>(parameter as ILocalDataSource);
        // Starts false, so a missing hero, a slot with no link or a link with no equipment all
        // store false.
        bool result = false;

        if (hero is not null)
        {
            if (equipmentSlot is not null)
            {
                Models.Items.EquipmentLink equipmentLink = null;

                for (int i = 0; i < hero.Equipment.Count; i++)
                {
                    var link = hero.Equipment[i];

                    // The first link whose slot equals the requested one is used; later matches
                    // are ignored.
                    if (link.EquipmentSlot == equipmentSlot)
                    {
                        equipmentLink = link;
                        break;
                    }
                }

                if (equipmentLink?.Equipment is not null)
                {
                    result = RPGAgent.InventoryManager.Unequip(hero, equipmentLink.Equipment, IgnoreConstraints);
                }
            }
            else
            {
                // Iterates a snapshot of the links, so the loop is unaffected if Unequip alters
                // hero.Equipment.
                List<Models.Items.EquipmentLink> equipment = new(hero.Equipment);
                // Starts true and is ANDed with each call, so any failure makes it false, and a
                // hero with no links stores true. Because &= does not short-circuit, every link is
                // still attempted after a failure. For example, with three links where the second
                // fails, all three calls run and the result is false.
                result = true;

                foreach (var link in equipment)
                {
                    result &= RPGAgent.InventoryManager.Unequip(hero, link.Equipment, IgnoreConstraints);
                }
            }
        }

        if (StoreResults)
        {
            SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, result);
        }
    }

    #region Fields
    private bool ignoreConstraints, resultIsLocal, storeResults;
    private EquipmentSlotModelReference equipmentSlot = new();
    private HeroModelReference hero = new();
    private int resultIndex;
    #endregion
}
