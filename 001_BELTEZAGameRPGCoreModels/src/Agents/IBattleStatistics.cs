using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Models.Agents
{
    /// <summary>
    /// Represents a battle statistics recorder agent.
    /// </summary>
    public interface IBattleStatistics : ICoreInterface
    {
        /// <summary>
        /// Loads a battle statistic collection into this battle statistics instance.
        /// </summary>
        /// <param name="battleStatistics">The battle statistics container to load.</param>
        void Load(IBattleStatistics battleStatistics);
    }
}
