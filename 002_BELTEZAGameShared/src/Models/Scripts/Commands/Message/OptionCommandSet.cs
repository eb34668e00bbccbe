/*
 * Groups a named list of commands with a list of conditions and a flag for cancelation.
 * MessageCommand keeps a collection of these as its Options. Each property is set through
 * UpdateProperty, which the Observable base provides.
 */
using BELTEZA.Game.Shared.Models.Scripts.Conditions;

namespace BELTEZA.Game.Shared.Models.Scripts.Commands.Message;

public class OptionCommandSet : Observable
{
    private BulkObservableCollection<Command> commands = new BulkObservableCollection<Command>();
    private BulkObservableCollection<Condition> conditions = new BulkObservableCollection<Condition>();
    /// <summary>
    /// By default the set is not marked for cancelation; both lists start out empty rather than
    /// null.
    /// </summary>
    private bool isCancelationSet = false;
    private string name;

    public BulkObservableCollection<Command> Commands
    {
        get => commands;
        set => UpdateProperty(ref commands, value);
    }

    public BulkObservableCollection<Condition> Conditions
    {
        get => conditions;
        set => UpdateProperty(ref conditions, value);
    }

    public bool IsCancelationSet
    {
        get => isCancelationSet;
        set => UpdateProperty(ref isCancelationSet, value);
    }

    public string Name
    {
        get => name;
        set => UpdateProperty(ref name, value);
    }
}
