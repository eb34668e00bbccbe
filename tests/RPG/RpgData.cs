/*
 * Builds a small RPG database and installs it with GameAgent.LoadDatabase. CreateHero then makes a
 * hero from its first character, and the tests always call Load first. The Table helper fixes the
 * column layout that every statistics table here shares.
 */
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.RPGCore.Models.Database;
using BELTEZA.Game.RPGCore.Models.Items;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Agents;

namespace BELTEZA.Game.Tests.RPG;

/// <summary>
/// A small database loaded as the game's database. Its statistics are the sample game's, because the
/// engine caches them by formula name the first time they are read, for the whole process.
/// </summary>
internal static class RpgData
{
    internal static RPGDatabase Load()
    {
        var database = new RPGDatabase();
        // lv is the rank statistic, kept between 1 and 99, and exp is the growth statistic. hp and
        // mp are in the Store category. No character row has a def column, so def's default of 3
        // is the base the tests add to.
        database.Statistics.Items.Add(new Statistic { FormulaName = "lv", Category = StatisticCategoryType.Rank, Minimum = 1, Maximum = 99 });
        database.Statistics.Items.Add(new Statistic { FormulaName = "exp", Category = StatisticCategoryType.Growth });
        database.Statistics.Items.Add(new Statistic { FormulaName = "hp", Category = StatisticCategoryType.Store, Maximum = 9999 });
        database.Statistics.Items.Add(new Statistic { FormulaName = "mp", Category = StatisticCategoryType.Store, Maximum = 999 });
        database.Statistics.Items.Add(new Statistic { FormulaName = "str", DefaultValue = 5, Maximum = 999 });
        database.Statistics.Items.Add(new Statistic { FormulaName = "def", DefaultValue = 3, Maximum = 999 });
        // The character reaches rank 2 at 50 exp and rank 3 at 200. Its Classes entry pairs class
        // 0 with 2.
        database.Characters.Items.Add(new Character
        {
            Name = "Aria",
            Classes = [Tuple.Create(0, 2)],
            StatisticsTable = Table(1, 3, ["lv", "exp", "hp", "str"], [1, 0, 100, 10], [2, 50, 150, 14], [3, 200, 220, 20]),
        });
        database.Classes.Items.Add(new Class { Name = "Knight", StatisticsTable = Table(1, 2, ["lv", "exp", "str", "def"], [1, 0, 2, 1], [2, 30, 4, 2]) });
        // The Sword's table has a single row, for rank 1 only.
        database.Equipment.Items.Add(new Equipment { Name = "Sword", ReferenceEquipmentIndex = 0, StatisticsTable = Table(1, 1, ["lv", "exp", "str", "hp"], [1, 10, 7, 25]) });
        GameAgent.LoadDatabase(database);
        return database;
    }

    /// <summary>
    /// Creates a hero from the first character, as the party commands do.
    /// </summary>
    internal static Hero CreateHero(RPGDatabase database)
    {
        var hero = new Hero();
        hero.Initialize(database.Characters.Items[0]);
        return hero;
    }

    /// <summary>
    /// RankIndex 0 and GrowthIndex 1 mean every column list passed here must start with lv and exp.
    /// Each row's values follow the column order.
    /// </summary>
    private static StatisticsTable Table(int startingRank, int maximumRank, List<string> columns, params int[][] rows)
    {
        var table = new StatisticsTable { RankIndex = 0, GrowthIndex = 1, StartingRank = startingRank, MaximumRank = maximumRank, Columns = columns };
        foreach (var row in rows)
        {
            table.Rows.Add(new StatisticsRow { Values = new(row) });
        }
        return table;
    }
}
