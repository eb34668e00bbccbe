/*
 * Extends the hero contract so a hero also serves as a local data source exposing its statistics
 * container.
 */
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Scripts;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    public partial interface IHero : ILocalDataSource
    {
        StatisticsContainer StatisticsContainer { get; }
    }
}
