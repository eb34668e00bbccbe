using BELTEZA.Game.Shared.Models.Scripts;
using System;
using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Represents filtering and display properties of a battle command.
    /// </summary>
    public enum BattleCommandFlag
    {
        /// <summary>
        /// Represents whether the battle command has a sub-command collection.
        /// </summary>
        [Description("Is Container")]
        IsContainer,

        /// <summary>
        /// Represents whether the battle command can be executed in UI.
        /// </summary>
        [Description("Is Enabled")]
        IsEnabled,

        /// <summary>
        /// Represents whether the battle command targets self.
        /// </summary>
        [Description("Targets User")]
        UseScopeUser,

        /// <summary>
        /// Represents whether the battle command targets a hero.
        /// </summary>
        [Description("Targets Single Hero")]
        UseScopeHero,

        /// <summary>
        /// Represents whether the battle command targets a random hero.
        /// </summary>
        [Description("Targets Random Hero")]
        UseScopeRandomHero,

        /// <summary>
        /// Represents whether the battle command targets a party.
        /// </summary>
        [Description("Targets Party")]
        UseScopeParty,

        /// <summary>
        /// Represents whether the battle command targets an enemy.
        /// </summary>
        [Description("Targets Single Enemy")]
        UseScopeEnemy,

        /// <summary>
        /// Represents whether the battle command targets a random enemy.
        /// </summary>
        [Description("Targets Random Enemy")]
        UseScopeRandomEnemy,

        /// <summary>
        /// Represents whether the battle command targets all enemies.
        /// </summary>
        [Description("Targets All Enemies")]
        UseScopeAllEnemies,

        /// <summary>
        /// Represents whether the battle command targets both enemies and heroes.
        /// </summary>
        [Description("Targets Everyone")]
        UseScopeEveryone,

        /// <summary>
        /// Represents whether the battle command targets one person of both enemies and heroes.
        /// </summary>
        [Description("Targets Anyone")]
        UseScopeAnyone,

        /// <summary>
        /// Represents whether the battle command targets a randomized selection of targets.
        /// </summary>
        [Description("Targets Random")]
        UseScopeRandom,

        /// <summary>
        /// Random module extension that includes party members as valid targets.
        /// </summary>
        [Description("Random, Targeting Party")]
        RandomIncludesHeroes,

        /// <summary>
        /// All module extension that includes party members as valid targets.
        /// </summary>
        [Description("All, Targeting Party")]
        AllIncludesHeroes,

        /// <summary>
        /// Filter flag that indicates this command to be targeting a randomizable.
        /// </summary>
        [Description("Is Random Component")]
        RandomComponent,

        /// <summary>
        /// Filter flag that indicates this command to be targeting everyone in a certain domain.
        /// </summary>
        [Description("Is All Component")]
        AllComponent,

        /// <summary>
        /// Filter flag that indicates this command to be targeting a certain hero.
        /// </summary>
        [Description("Hero Component")]
        HeroComponent,

        /// <summary>
        /// Filter flag that indicates this command to be targeting a certain enemy.
        /// </summary>
        [Description("Enemy Component")]
        EnemyComponent,

        /// <summary>
        /// Will automatically target the most viable target.
        /// </summary>
        [Description("Auto Target")]
        AutoTarget,
    }

    /// <summary>
    /// Represents a property of a battle command.
    /// </summary>
    public enum BattleCommandProperty
    {
        /// <summary>
        /// The name of the battle command.
        /// </summary>
        [Description("Name")]
        Name,

        /// <summary>
        /// The description of the battle command.
        /// </summary>
        [Description("Description")]
        Description,

        /// <summary>
        /// The use scope of the battle command.
        /// </summary>
        [Description("Use Scope")]
        UseScope,
    }
}
