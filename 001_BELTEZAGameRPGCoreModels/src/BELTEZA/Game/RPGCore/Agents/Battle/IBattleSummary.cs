using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes a battle's summary.
/// </summary>
public interface IBattleSummary : ICoreInterface
{
    /// <summary>
    /// Gets the equipment obtained.
    /// </summary>
    IList<Equipment> Equipment { get; }

    /// <summary>
    /// Gets a list of the hero summaries.
    /// </summary>
    IList<IHeroBattleSummary> HeroSummaries { get; }

    /// <summary>
    /// Gets the items obtained.
    /// </summary>
    IList<Item> Items { get; }

    /// <summary>
    /// Gets or sets the money obtained.
    /// </summary>
    int Money { get; set; }

    /// <summary>
    /// Gets the statistics.
    /// </summary>
    Dictionary<string, int> Statistics { get; }

    /// <summary>
    /// Calculates the summary.
    /// </summary>
    void Calculate();

    /// <summary>
    /// Initializes the summary.
    /// </summary>
    void Initialize();

    /// <summary>
    /// Resets the summary.
    /// </summary>
    void Reset();
}
