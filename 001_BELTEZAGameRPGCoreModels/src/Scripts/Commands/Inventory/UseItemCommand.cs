/*
 * Script command that uses an inventory slot's item on one hero and can store the success flag in
 * a switch. Execute resolves the hero and inventory slot through model references from the local
 * data source. It passes the hero as a one-element array to the inventory manager's party use. The
 * result goes to a local or global switch at ResultIndex when StoreResults is set. If either
 * reference resolves to null, the stored result is false.
 */
namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Inventory;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.ModelReference;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using Newtonsoft.Json;

[JsonTypeRegistry(typeof(UseItemCommand), typeof(Command))]
public class UseItemCommand : InventoryCommand, ISystemCommand
{
    public HeroModelReference Hero
    {
        get => hero;
        set => UpdateProperty(ref hero, value);
    }

    public InventoryModelReference InventorySlot
    {
        get => inventorySlot;
        set => UpdateProperty(ref inventorySlot, value);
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
        // Routes through the ResultIsLocal setter, which already raises change notice for both
        // property names.
        get => !ResultIsLocal;
        set => ResultIsLocal = !value;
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
    public override string HelpTopic => "Commands/Use Inventory Item";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override string Name => "Use Inventory Item";

    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public override int SortOrder => UseItemOrder;

    public override void Execute(object parameter)
    {
        var hero = Hero.Get<IHero>(parameter as ILocalDataSource);
        var inventorySlot = InventorySlot.Get<Models.Items.InventorySlot>(parameter as ILocalDataSource);

        bool result = false;

        if (hero is not null && inventorySlot is not null)
        {
            // The single hero is wrapped in an array, because UseOnParty takes a group of targets.
            result = RPGAgent.InventoryManager.UseOnParty(inventorySlot, new[] { hero });
        }

        // Written whether or not the item was used, so a failed lookup also overwrites the switch
        // with false.
        if (StoreResults)
        {
            SetSwitch(ResultIsLocal ? (parameter as ILocalDataSource)?.Switches : GameAgent.GlobalData.Switches, ResultIndex, result);
        }
    }

    #region Fields
    private bool resultIsLocal, storeResults;
    private HeroModelReference hero = new();
    private InventoryModelReference inventorySlot = new();
    private int resultIndex;
    #endregion
}
