/*
 * Checks how a hero's current statistics add up from its character row, its class row and an
 * equipped item's row. It also checks how setting growth selects the rank row, using the database
 * built by RpgData.
 */
using Xunit;

namespace BELTEZA.Game.Tests.RPG;

public class HeroStatisticsTests
{
    [Fact]
    public void HeroAddsCharacterRankClassRankAndEquipmentStatistics()
    {
        var database = RpgData.Load();
        var hero = RpgData.CreateHero(database);
        var rank = hero.Statistics.Current["lv"];

        hero.Statistics.Add(database.Equipment.Items[0].StatisticsProvider);

        var current = hero.Statistics.Current;
        Assert.Equal(rank, current["lv"]);
        Assert.Equal(1, hero.Statistics.Rank);
        Assert.Equal(new[] { database.Classes.Items[0] }, hero.Classes);
        // Here str is the character's 10 plus the Knight's 4 plus the Sword's 7, and def is the
        // default 3 plus the Knight's 2. The Sword's 25 raises max_hp while hp stays at 100.
        Assert.Equal(10 + 4 + 7, current["str"]);
        Assert.Equal(3 + 2, current["def"]);
        Assert.Equal(100 + 25, current["max_hp"]);
        Assert.Equal(100, current["hp"]);
    }

    [Fact]
    public void GrowthMovesTheRankAndTheRankRowIsUsed()
    {
        var hero = RpgData.CreateHero(RpgData.Load());

        // Growth 250 passes the character's rank 3 threshold of 200, so that row supplies str 20
        // and max_hp 220. Growth 10 is below the rank 2 threshold of 50 and drops the hero back to
        // rank 1.
        hero.Statistics.Growth = 250;
        Assert.Equal(3, hero.Statistics.Rank);
        Assert.Equal(20 + 4, hero.Statistics.Current["str"]);
        Assert.Equal(220, hero.Statistics.Current["max_hp"]);

        hero.Statistics.Growth = 10;
        Assert.Equal(1, hero.Statistics.Rank);
        Assert.Equal(10 + 4, hero.Statistics.Current["str"]);
    }
}
