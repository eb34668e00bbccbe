/*
 * Checks trait tables on a character and status effect providers on a hero's statistics, using
 * numbers from the RpgData tables. Value rows add and scale rows multiply the sum, and each row
 * counts only from its own rank upward. A status effect adds its enter table while active, applies
 * its exit table when removed, and drops the effects it excludes.
 */
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using Xunit;

namespace BELTEZA.Game.Tests.RPG;

public class TraitTableTests
{
    [Fact]
    public void TraitRowsChangeTheirStatisticFromTheirRankOn()
    {
        var database = RpgData.Load();
        database.Characters.Items[0].TraitTable = new TraitTable
        {
            RankIndex = 0,
            Rows =
            {
                new TraitRow { Rank = 2, TraitType = TraitType.Statistic, FormulaName = "def", ValueModifier = 4 },
                new TraitRow { Rank = 1, TraitType = TraitType.Statistic, FormulaName = "str", IsScaleModifier = true, ScaleModifier = 2 },
            },
        };
        var hero = RpgData.CreateHero(database);

        // At rank 1 only the str row applies, giving (10 + 4) * 2 = 28. def stays at 3 + 2 without
        // the rank 2 row.
        Assert.Equal((10 + 4) * 2, hero.Statistics.Current["str"]);
        Assert.Equal(3 + 2, hero.Statistics.Current["def"]);

        // Rank 2 switches to the character's rank 2 row with str 14 and brings in the def row.
        // This gives (14 + 4) * 2 = 36 and 3 + 2 + 4 = 9.
        hero.Statistics.Rank = 2;

        Assert.Equal((14 + 4) * 2, hero.Statistics.Current["str"]);
        Assert.Equal(3 + 2 + 4, hero.Statistics.Current["def"]);
    }

    [Fact]
    public void StatusEffectTablesApplyWhileActiveAndOnRemoval()
    {
        var database = RpgData.Load();
        database.StatusEffects.Items.Add(new StatusEffect
        {
            Name = "Rage",
            EnterEffectTable = new TraitEffectTable { Rows = { new TraitEffectRow { TraitType = TraitType.Statistic, FormulaName = "str", ValueModifier = 5 } } },
            ExitEffectTable = new TraitEffectTable { Rows = { new TraitEffectRow { TraitType = TraitType.Statistic, FormulaName = "def", ValueModifier = -1 } } },
        });
        var hero = RpgData.CreateHero(database);
        // Index 0 names Rage, the only status effect in this database.
        var rage = new StatusEffectStatisticsProvider { Index = 0 };

        Assert.True(hero.Statistics.Add(rage));
        Assert.Equal(10 + 4 + 5, hero.Statistics.Current["str"]);
        Assert.Equal(new[] { database.StatusEffects.Items[0] }, hero.Statistics.StatusEffects);

        // Removing Rage drops its +5 to str and applies its exit table once, leaving def at 3 + 2
        // - 1 = 4.
        hero.Statistics.Remove(rage);

        Assert.Equal(10 + 4, hero.Statistics.Current["str"]);
        Assert.Equal(3 + 2 - 1, hero.Statistics.Current["def"]);
        Assert.Empty(hero.Statistics.StatusEffects);
    }

    [Fact]
    public void StatusEffectRemovesTheEffectsItExcludes()
    {
        var database = RpgData.Load();
        database.StatusEffects.Items.Add(new StatusEffect { Name = "Sleep" });
        // Awake lists effect 0 as mutually exclusive, so adding it after Sleep removes Sleep.
        database.StatusEffects.Items.Add(new StatusEffect { Name = "Awake", MutuallyExclusiveEffects = [0] });
        var hero = RpgData.CreateHero(database);

        Assert.True(hero.Statistics.Add(new StatusEffectStatisticsProvider { Index = 0 }));
        Assert.True(hero.Statistics.Add(new StatusEffectStatisticsProvider { Index = 1 }));

        Assert.Equal(new[] { database.StatusEffects.Items[1] }, hero.Statistics.StatusEffects);
        // The hero's state carries only the effect that remains.
        Assert.Single(hero.ToState().StatusEffects);
    }
}
