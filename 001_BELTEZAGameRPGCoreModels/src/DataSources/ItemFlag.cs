using System.ComponentModel;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// Item + Equipment
    /// </summary>
    public enum ItemFlag
    {
        /// <summary>
        /// Is Instanced?
        /// </summary>
        [Description("Is Instanced")]
        IsInstanced,
        /// <summary>
        /// Is Script Item?
        /// </summary>
        [Description("Is Global Script?")]
        IsGlobalScript,
        /// <summary>
        /// Is Skill Item?
        /// </summary>
        [Description("Is Skill?")]
        IsSkill,
        /// <summary>
        /// Is Useable?
        /// </summary>
        [Description("Is Useable")]
        IsUseable,
        /// <summary>
        /// Is Useable in Menu?
        /// </summary>
        [Description("Is Useable in Menu")]
        IsUseableInMenu,
        /// <summary>
        /// Is Useable in Battle?
        /// </summary>
        [Description("Is Useable in Battle")]
        IsUseableInBattle,
        /// <summary>
        /// User
        /// </summary>
        [Description("Targets User")]
        UseScopeUser,
        /// <summary>
        /// Single
        /// </summary>
        [Description("Targets Single Hero")]
        UseScopeHero,
        /// <summary>
        /// Random
        /// </summary>
        [Description("Targets Random Hero")]
        UseScopeRandomHero,
        /// <summary>
        /// All
        /// </summary>
        [Description("Targets Party")]
        UseScopeParty,
        /// <summary>
        /// Single
        /// </summary>
        [Description("Targets Single Enemy")]
        UseScopeEnemy,
        /// <summary>
        /// Random
        /// </summary>
        [Description("Targets Random Enemy")]
        UseScopeRandomEnemy,
        /// <summary>
        /// All
        /// </summary>
        [Description("Targets All Enemies")]
        UseScopeAllEnemies,
        /// <summary>
        /// All
        /// </summary>
        [Description("Targets Everyone")]
        UseScopeEveryone,
        /// <summary>
        /// Any
        /// </summary>
        [Description("Targets Anyone")]
        UseScopeAnyone,
        /// <summary>
        /// Random
        /// </summary>
        [Description("Targets Random")]
        UseScopeRandom,
        /// <summary>
        /// Random
        /// </summary>
        [Description("Random, Targeting Party")]
        RandomIncludesHeroes,
        /// <summary>
        /// All
        /// </summary>
        [Description("All, Targeting Party")]
        AllIncludesHeroes,
        /// <summary>
        /// Is Random Component?
        /// </summary>
        [Description("Is Random Component")]
        RandomComponent,
        /// <summary>
        /// Is All Component?
        /// </summary>
        [Description("Is All Component")]
        AllComponent,
        /// <summary>
        /// Is Hero Component?
        /// </summary>
        [Description("Hero Component")]
        HeroComponent,
        /// <summary>
        /// Is Enemy Component?
        /// </summary>
        [Description("Enemy Component")]
        EnemyComponent,
        /// <summary>
        /// Auto Target?
        /// </summary>
        [Description("Auto Target")]
        AutoTarget,
    }
}
