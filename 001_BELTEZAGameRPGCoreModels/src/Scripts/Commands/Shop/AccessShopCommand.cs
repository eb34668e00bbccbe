/*
 * Opens a shop user interface from the definition found by ShopID and, if StoreID is set, writes
 * the opened shop's ID to a local or global variable. The command then blocks its script while
 * Update polls for the shop instance to leave the current scene's registered user interfaces. Once
 * the shop has closed, Update copies the shop manager's queued script commands into
 * CurrentCommands. ExecuteCommands walks that list one command at a time, and the block clears
 * when the list ends or a break command is reached. Execute resets the run state, and Interval and
 * Total are measured from the wall clock.
 */
using Newtonsoft.Json;

using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Shops;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts.Commands;
using JsonSystemIgnore = System.Text.Json.Serialization.JsonIgnoreAttribute;

namespace BELTEZA.Game.RPGCore.Models.Scripts.Commands.Shop;

[JsonTypeRegistry(typeof(AccessShopCommand), typeof(Command))]
public class AccessShopCommand : ShopCommand, ISystemCommand, IContainerCommand
{
    /// <summary>
    /// Holds a copy of the shop manager's script commands while they run; null means no follow-up
    /// run is active, which sends Update to the polling branch.
    /// </summary>
    [JsonIgnore]
    [JsonSystemIgnore]
    protected List<Command> CurrentCommands { get; set; } = null;

    /// <summary>
    /// MinValue marks "no tick yet", so the first UpdateTimeVariables call only records the time.
    /// </summary>
    private DateTime LastUpdated { get; set; } = DateTime.MinValue;

    public int Index
    {
        get => index;
        set => UpdateProperty(ref index, value);
    }

    public bool IsLocal
    {
        get => isLocal;
        // Both names are raised because IsGlobal is derived from the same field.
        set => UpdateProperty(ref isLocal, value, nameof(IsLocal), nameof(IsGlobal));
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public bool IsGlobal
    {
        get => !isLocal;
        set => IsLocal = !value;
    }

    public Guid ShopID
    {
        get => shopID;
        set => UpdateProperty(ref shopID, value);
    }

    public bool StoreID
    {
        get => storeID;
        set => UpdateProperty(ref storeID, value);
    }

    public Models.Shops.Shop Shop
    {
        get => shop;
        set => UpdateProperty(ref shop, value, ShopGroup);
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public IEnumerable<Command> Children
    {
        // Flattens the commands of every shop item, plus one level of Children from any container
        // command among them; items with null or empty Commands add nothing.
        get
        {
            var result = new List<Command>();

            foreach (var shopItem in Shop.Items)
            {
                if (shopItem.Commands?.Count > 0)
                {
                    result.AddRange(shopItem.Commands);

                    foreach (var command in shopItem.Commands)
                    {
                        if (command is IContainerCommand container &&
                            container.Children?.OptimizedFirstOrDefault() is not null)
                        {
                            result.AddRange(container.Children);
                        }
                    }
                }
            }

            return result;
        }
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public override bool Blocking => blocking;

    [JsonIgnore]
    [JsonSystemIgnore]
    public Command CurrentCommand
    {
        get => currentCommand;
        protected set
        {
            // PriorCommand only moves when the command really changes, so reassigning the same
            // command keeps the earlier prior.
            if (currentCommand != value)
            {
                priorCommand = currentCommand;

                currentCommand = value;
            }
        }
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public override string HelpTopic => "Commands/Open Shop";

    [JsonIgnore]
    [JsonSystemIgnore]
    public override string Name => "Open Shop";

    [JsonIgnore]
    [JsonSystemIgnore]
    public Command NextCommand
    {
        get
        {
            // A running container's own position takes precedence; this command's field is used
            // only when that yields null.
            var container = CurrentCommand as IContainerCommand;

            return container?.NextCommand ?? nextCommand;
        }
        set => nextCommand = value;
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public Command PriorCommand
    {
        get
        {
            var container = CurrentCommand as IContainerCommand;

            return container?.PriorCommand ?? priorCommand;
        }
        set => priorCommand = value;
    }

    [JsonIgnore]
    [JsonSystemIgnore]
    public override int SortOrder => AccessShopCommandOrder;

    #region Fields

    /// <summary>
    /// Interval and Total are measured by UpdateTimeVariables and passed to a blocking child in
    /// place of the values Update receives; Total sums every measured Interval.
    /// </summary>
    private TimeSpan Interval;

    private TimeSpan Total;

    private object Parameter;

    private bool blocking = true;

    private Models.Shops.Shop shop = new();

    private int index;

    private bool isLocal;

    private Command currentCommand;

    private Command priorCommand;

    private Command nextCommand;

    private Guid shopID;

    private bool storeID;

    #endregion Fields

    public override void Execute(object parameter)
    {
        // Blocking is cleared by Update once the follow-up commands stop, or here when no shop opens.
        blocking = true;
        CurrentCommands = null;

        Parameter = parameter;

        // Becomes null when the parameter is not an ILocalDataSource.
        Shop.LocalData = parameter as ILocalDataSource;

        var definition = GameAgent.Database.UserInterfaces.GetValueByIDOrDefault(ShopID);

        if (definition is null)
        {
            // With no definition, no shop opens, so the block is dropped at once and the script
            // continues.
            blocking = false;
            return;
        }

        var ID = RPGAgent.ShopManager.OpenShop(definition, Shop);

        // Store result in Variable
        if (StoreID)
        {
            // Local mode stores into the parameter's own variables, global mode into
            // GameAgent.GlobalData.
            var container = IsLocal ?
                (parameter as ILocalDataSource)?.Variables :
                GameAgent.GlobalData.Variables;

            GetVariable(container, Index)?.
                Set(ID);
        }
    }

    public void Reset()
    {
        // A nested container is reset first, so its own position does not survive into the next
        // run.
        if (CurrentCommand is IContainerCommand container)
        {
            container.Reset();
        }

        CurrentCommand = null;
        NextCommand = null;
        PriorCommand = null;
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        if (CurrentCommands is not null)
        {
            UpdateTimeVariables();

            ExecuteCommands();

            if (CurrentCommand is null)
            {
                blocking = false;
            }
        }
        else if (RPGAgent.ShopManager.ShopInstance is null ||
            !GameAgent.SceneEngine.Current.UserInterfaceController.
                RegisteredUserInterfaces.ContainsItem(
                    RPGAgent.ShopManager.ShopInstance))
        {
            if (RPGAgent.ShopManager.ScriptCommands?.Count > 0)
            {
                // A copy is iterated, so the manager's list can be cleaned up below without
                // affecting this run.
                CurrentCommands = new List<Command>(RPGAgent.ShopManager.ScriptCommands);

                CurrentCommand = CurrentCommands.OptimizedFirstOrDefault();
                // Set after CurrentCommand, because the CurrentCommand setter also writes
                // priorCommand.
                PriorCommand = this;
                NextCommand = CurrentCommands.Count > 1 ?
                    CurrentCommands[1] : null;

                // A break as the first command ends the run before anything executes.
                if (CurrentCommand?.IsBreakCommand == true)
                {
                    CurrentCommand = null;
                    NextCommand = null;
                    PriorCommand = null;
                }

                CurrentCommand?.Execute(Parameter);

                ExecuteCommands();
            }

            RPGAgent.ShopManager.CleanUp();

            // Reached with CurrentCommand null when there were no queued commands or all of them
            // finished without blocking, so the script resumes on the same tick the shop closes.
            if (CurrentCommand is null)
            {
                blocking = false;
            }
        }
    }

    /// <summary>
    /// Example: for [A, B, C] with A not blocking, A's index 0 gives 1, so B becomes current and is
    /// executed. If B blocks, it gets one Update per tick until it stops blocking, and then C runs.
    /// </summary>
    private void ExecuteCommands()
    {
        while (CurrentCommand is not null)
        {
            if (CurrentCommand.Blocking)
            {
                CurrentCommand.Update(Interval, Total);

                return;
            }

            // IndexOf finds the first occurrence, so a command instance listed twice resumes after
            // its first position.
            var index = CurrentCommands.IndexOf(CurrentCommand) + 1;

            if (index < CurrentCommands.Count)
            {
                CurrentCommand = CurrentCommands[index];
                NextCommand = (index + 1) < CurrentCommands.Count ?
                    CurrentCommands[index + 1] : null;

                // A break keeps CurrentCommands until the next Execute clears it, so the remaining
                // Updates of this run stay in the first branch with nothing to run.
                if (CurrentCommand.IsBreakCommand)
                {
                    CurrentCommand = null;
                    NextCommand = null;
                    PriorCommand = null;

                    return;
                }

                CurrentCommand?.Execute(Parameter);
            }
            else
            {
                // Reaching the end clears CurrentCommands too, so Update sees a null
                // CurrentCommand and releases the block.
                CurrentCommand = null;
                NextCommand = null;
                PriorCommand = null;
                CurrentCommands = null;
            }
        }
    }

    private void UpdateTimeVariables()
    {
        // Example: ticks 16 ms apart give Interval = 16 ms on the second tick and Total = 32 ms
        // after the third.
        if (LastUpdated != DateTime.MinValue)
        {
            Interval = DateTime.Now - LastUpdated;
            Total += Interval;
        }

        LastUpdated = DateTime.Now;
    }
}
