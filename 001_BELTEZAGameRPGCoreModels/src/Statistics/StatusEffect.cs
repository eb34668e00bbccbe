/*
 * Describes a status effect as a flat set of settings: display and animation values, battle
 * behaviour flags, a priority and a name. It also holds an entry condition table, separate trait
 * effect tables for entering, ongoing and exiting, and sets of mutually exclusive integer keys.
 * Every property simply reads its field and writes through UpdateProperty from Observable. The
 * class holds no logic of its own, so how these settings take effect is decided by the code that
 * reads them. Tables and sets start out empty, so a new effect has no null collections unless a
 * setter assigns one.
 */
using System.Collections.Generic;
using BELTEZA.Game.Shared.Models;

namespace BELTEZA.Game.RPGCore.Models.Statistics;

public class StatusEffect : Observable
{
    private int battlePose;

    private int battlerAnimation;

    private int characterAnimation;

    private int characterPose;

    private bool clearBattleActions;

    private bool disableBattleActions;

    private bool disableBattleCounterGrowth;

    private bool endsAfterAnyOngoingTraitEffectFinishes;

    /// <summary>
    /// Starts as an empty table, so reading it on a new effect needs no null check; the setter can
    /// still replace it with another table or with null.
    /// </summary>
    private StatisticConditionTable enterConditionTable = new();

    /// <summary>
    /// The enter, ongoing and exit tables are separate instances, so editing one leaves the other
    /// two untouched.
    /// </summary>
    private TraitEffectTable enterEffectTable = new();

    private TraitEffectTable exitEffectTable = new();

    private bool grantRewards;

    private string name;

    /// <summary>
    /// Each mutually exclusive set is a HashSet of integers, so adding the same value twice keeps
    /// one entry and membership checks take constant time on average.
    /// </summary>
    private HashSet<int> mutuallyExclusiveEffects = new();

    private HashSet<int> mutuallyExclusiveItems = new();

    private HashSet<int> mutuallyExclusiveItemTypes = new();

    private HashSet<int> mutuallyExclusiveSkills = new();

    private HashSet<int> mutuallyExclusiveSkillTypes = new();

    private TraitEffectTable ongoingEffectTable = new();

    private int portraitPose;

    private int priority;

    private bool removeAfterBattle;

    private bool removeHeroFromBattle;

    private bool removeEnemyFromBattle;

    private bool useAnimationOnBattler;

    private bool useAnimationOnCharacter;

    private bool useCustomBattlePose;

    private bool useCustomCharacterPose;

    private bool useCustomPortraitPose;

    /// <summary>
    /// Every setter below goes through UpdateProperty, so a new property should follow the same
    /// pattern to behave like the others.
    /// </summary>
    public int BattlePose
    {
        get => battlePose;
        set => UpdateProperty(ref battlePose, value);
    }

    public int BattlerAnimation
    {
        get => battlerAnimation;
        set => UpdateProperty(ref battlerAnimation, value);
    }

    public int CharacterAnimation
    {
        get => characterAnimation;
        set => UpdateProperty(ref characterAnimation, value);
    }

    public int CharacterPose
    {
        get => characterPose;
        set => UpdateProperty(ref characterPose, value);
    }

    public bool ClearBattleActions
    {
        get => clearBattleActions;
        set => UpdateProperty(ref clearBattleActions, value);
    }

    public bool DisableBattleActions
    {
        get => disableBattleActions;
        set => UpdateProperty(ref disableBattleActions, value);
    }

    public bool DisableBattleCounterGrowth
    {
        get => disableBattleCounterGrowth;
        set => UpdateProperty(ref disableBattleCounterGrowth, value);
    }

    public bool EndsAfterAnyOngoingTraitEffectFinishes
    {
        get => endsAfterAnyOngoingTraitEffectFinishes;
        set => UpdateProperty(ref endsAfterAnyOngoingTraitEffectFinishes, value);
    }

    public StatisticConditionTable EnterConditionTable
    {
        get => enterConditionTable;
        set => UpdateProperty(ref enterConditionTable, value);
    }

    public TraitEffectTable EnterEffectTable
    {
        get => enterEffectTable;
        set => UpdateProperty(ref enterEffectTable, value);
    }

    public TraitEffectTable ExitEffectTable
    {
        get => exitEffectTable;
        set => UpdateProperty(ref exitEffectTable, value);
    }

    public bool GrantRewards
    {
        get => grantRewards;
        set => UpdateProperty(ref grantRewards, value);
    }

    /// <summary>
    /// Assigning a new set replaces the reference; code still holding the previous set keeps
    /// changing an object this effect no longer refers to.
    /// </summary>
    public HashSet<int> MutuallyExclusiveEffects
    {
        get => mutuallyExclusiveEffects;
        set => UpdateProperty(ref mutuallyExclusiveEffects, value);
    }

    public HashSet<int> MutuallyExclusiveItems
    {
        get => mutuallyExclusiveItems;
        set => UpdateProperty(ref mutuallyExclusiveItems, value);
    }

    public HashSet<int> MutuallyExclusiveItemTypes
    {
        get => mutuallyExclusiveItemTypes;
        set => UpdateProperty(ref mutuallyExclusiveItemTypes, value);
    }

    public HashSet<int> MutuallyExclusiveSkills
    {
        get => mutuallyExclusiveSkills;
        set => UpdateProperty(ref mutuallyExclusiveSkills, value);
    }

    public HashSet<int> MutuallyExclusiveSkillTypes
    {
        get => mutuallyExclusiveSkillTypes;
        set => UpdateProperty(ref mutuallyExclusiveSkillTypes, value);
    }

    /// <summary>
    /// Unlike the tables and sets, Name starts as null, so code that reads it must handle a missing
    /// name.
    /// </summary>
    public string Name
    {
        get => name;
        set => UpdateProperty(ref name, value);
    }

    public TraitEffectTable OngoingEffectTable
    {
        get => ongoingEffectTable;
        set => UpdateProperty(ref ongoingEffectTable, value);
    }

    public int PortraitPose
    {
        get => portraitPose;
        set => UpdateProperty(ref portraitPose, value);
    }

    public int Priority
    {
        get => priority;
        set => UpdateProperty(ref priority, value);
    }

    public bool RemoveAfterBattle
    {
        get => removeAfterBattle;
        set => UpdateProperty(ref removeAfterBattle, value);
    }

    public bool RemoveEnemyFromBattle
    {
        get => removeEnemyFromBattle;
        set => UpdateProperty(ref removeEnemyFromBattle, value);
    }

    public bool RemoveHeroFromBattle
    {
        get => removeHeroFromBattle;
        set => UpdateProperty(ref removeHeroFromBattle, value);
    }

    public bool UseAnimationOnBattler
    {
        get => useAnimationOnBattler;
        set => UpdateProperty(ref useAnimationOnBattler, value);
    }

    public bool UseAnimationOnCharacter
    {
        get => useAnimationOnCharacter;
        set => UpdateProperty(ref useAnimationOnCharacter, value);
    }

    public bool UseCustomBattlePose
    {
        get => useCustomBattlePose;
        set => UpdateProperty(ref useCustomBattlePose, value);
    }

    public bool UseCustomCharacterPose
    {
        get => useCustomCharacterPose;
        set => UpdateProperty(ref useCustomCharacterPose, value);
    }

    public bool UseCustomPortraitPose
    {
        get => useCustomPortraitPose;
        set => UpdateProperty(ref useCustomPortraitPose, value);
    }
}
