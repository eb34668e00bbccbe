using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.RPGCore.Agents.Battle;

/// <summary>
/// Contains information to describe a summary of battle after completion.
/// </summary>
public class BattleSummary : BaseModel<IBattleSummary>, IBattleSummary
{
    #region Essential members

        /// <summary>
        /// Gets the equipment obtained.
        /// </summary>
        public IList<Equipment> Equipment { get; } = [];

        /// <summary>
        /// Gets the hero summaries.
        /// </summary>
        public IList<IHeroBattleSummary> HeroSummaries { get; } = [];

        /// <summary>
        /// Gets the items obtained.
        /// </summary>
        public IList<Item> Items { get; } = [];

        /// <summary>
        /// Gets or sets the money obtained.
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// Gets the statistics.
        /// </summary>
        public Dictionary<string, int> Statistics { get; } = [];

        /// <inheritdoc />
        public bool IsSealed => false;

    #endregion

    #region Utility methods

        /// <inheritdoc />
        public void Calculate()
        {
            // Each hero summary takes its after-battle snapshot here, so this should run once the
            // battle's statistic changes are done; the totals on this class are not touched.
            foreach (IHeroBattleSummary heroSummary in HeroSummaries)
            {
                heroSummary.Calculate();
            }
        }

        /// <inheritdoc />
        public void Initialize()
        {
            // Clearing first means calling Initialize twice does not duplicate heroes; any earlier
            // summaries and their before-battle snapshots are discarded.
            HeroSummaries.Clear();
            // Only heroes already added to the battle manager get a summary, so heroes must be
            // placed in the battle before this runs.
            foreach (IBattler battler in RPGAgent.BattleManager.Battlers)
            {
                if (battler.IsHero)
                {
                    IHero hero = battler.Hero;
                    // A new summary is composed per hero rather than reused, and it records the
                    // hero's statistics at this moment as the before values.
                    IHeroBattleSummary heroSummary = GameAgent.Composer.CreateNew<IHeroBattleSummary>();
                    heroSummary.Initialize(hero);
                    HeroSummaries.Add(heroSummary);
                }
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            // Reset empties everything, including hero summaries; Initialize must be called again
            // before Calculate has anything to work on.
            Money = 0;
            Equipment.Clear();
            Items.Clear();
            HeroSummaries.Clear();
            Statistics.Clear();
        }
    #endregion
}
