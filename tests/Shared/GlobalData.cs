using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.Tests.Shared;

/// <summary>
/// Global data handed to the engine as its caller does, until the party exists.
/// </summary>
internal class GlobalData : IGlobalDataSource
{
    public bool[] Switches { get; } = new bool[10];

    public Variable[] Variables { get; } = Enumerable.Range(0, 10).Select(_ => new Variable { Value = "0" }).ToArray();
}
