using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Describes the battle summary of a hero.
/// </summary>
public interface IHeroBattleSummary : ICoreInterface, IUniqueID
{
    /// <summary>
    /// Gets the hero.
    /// </summary>
    IHero Hero { get; }

    /// <summary>
    /// Gets a hero's after battle statistics.
    /// </summary>
    Dictionary<string, int> StatisticsAfter { get; }

    /// <summary>
    /// Gets the hero's before battle statistics.
    /// </summary>
    Dictionary<string, int> StatisticsBefore { get; }

    /// <summary>
    /// Gets the hero's difference between the before and after statistics.
    /// </summary>
    Dictionary<string, int> StatisticsDifference { get; }

    /// <summary>
    /// Calculates statistics.
    /// </summary>
    void Calculate();

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="hero">The hero to initialize with.</param>
    void Initialize(IHero hero);
}
