/*
 * Holds the editable definition of one skill as observable properties, each backed by a private
 * field and written through UpdateProperty. The only setter with extra logic is IsGlobalScript,
 * which clears GlobalScript when the flag is turned off. SkillSlot reads these values through its
 * Skill reference. It uses the user effect table, statistics table, skill type, cost flag and
 * battle and menu flags to decide whether a hero can use the skill and how much growth remains to
 * the next rank.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.RPGCore.Models.DataManagement.States;

namespace BELTEZA.Game.RPGCore.Models.Skills
{
    /// <summary>
    /// The statistics table, tags and both effect tables start as fresh instances, so a new skill
    /// has them non-null until a setter assigns null.
    /// </summary>
    public class Skill : Observable, IStatisticsTableProvider, IUniqueID
    {
        public int ActionSequence
        {
            get => actionSequence;
            set => UpdateProperty(ref actionSequence, value);
        }

        public int Animation
        {
            get => animation;
            set => UpdateProperty(ref animation, value);
        }

        public bool AutoTarget
        {
            get => autoTarget;
            set => UpdateProperty(ref autoTarget, value);
        }

        public string BattleMessage
        {
            get => battleMessage;
            set => UpdateProperty(ref battleMessage, value);
        }

        public string CoolDownFormula
        {
            get => coolDownFormula;
            set => UpdateProperty(ref coolDownFormula, value);
        }

        public string Description
        {
            get => description;
            set => UpdateProperty(ref description, value);
        }

        public string FailureMessage
        {
            get => failureMessage;
            set => UpdateProperty(ref failureMessage, value);
        }

        public int GlobalScript
        {
            get => globalScript;
            set => UpdateProperty(ref globalScript, value);
        }

        /// <summary>
        /// Nullable; SkillSlot.Icon turns a null icon, or a missing skill, into -1.
        /// </summary>
        public int? Icon
        {
            get => icon;
            set => UpdateProperty(ref icon, value);
        }

        public bool IncludeEquipmentTraits
        {
            get => includeEquipmentTraits;
            set => UpdateProperty(ref includeEquipmentTraits, value);
        }

        public bool IsEscape
        {
            get => isEscape;
            set => UpdateProperty(ref isEscape, value);
        }

        /// <summary>
        /// Turning the flag off resets GlobalScript to 0, but only when UpdateProperty reports a
        /// change, so setting false when it is already false leaves any stored script number
        /// untouched; turning it on keeps the current number.
        /// </summary>
        public bool IsGlobalScript
        {
            get => isGlobalScript;
            set
            {
                if (UpdateProperty(ref isGlobalScript, value))
                {
                    if (!IsGlobalScript)
                        GlobalScript = 0;
                }
            }
        }

        /// <summary>
        /// Starts true; SkillSlot.IsUseableInBattle also needs a resolved hero and IsUseable to be
        /// true.
        /// </summary>
        public bool IsUsedInBattle
        {
            get => isUsedInBattle;
            set => UpdateProperty(ref isUsedInBattle, value);
        }

        /// <summary>
        /// Starts true and is combined by SkillSlot.IsUseableInMenu in the same way as the battle
        /// flag.
        /// </summary>
        public bool IsUsedInMenu
        {
            get => isUsedInMenu;
            set => UpdateProperty(ref isUsedInMenu, value);
        }

        public bool IsUseItem
        {
            get => isUseItem;
            set => UpdateProperty(ref isUseItem, value);
        }

        public ObservableCollection<FilterGroup> ItemFilterGroups
        {
            get => itemFilterGroups;
            set => UpdateProperty(ref itemFilterGroups, value);
        }

        public int? MinimumRankForUse
        {
            get => minimumRankForUse;
            set => UpdateProperty(ref minimumRankForUse, value);
        }

        public string Name
        {
            get => name;
            set => UpdateProperty(ref name, value);
        }

        /// <summary>
        /// When set, SkillSlot.CacheValues treats a statistic landing exactly on its minimum after
        /// the user effects as too low, so the statistic must end up strictly above the minimum.
        /// </summary>
        public bool RequiresUserCost
        {
            get => requiresUserCost;
            set => UpdateProperty(ref requiresUserCost, value);
        }

        /// <summary>
        /// Defaults to -1, which SkillSlot.CacheValues reads as no type requirement; any value of 0
        /// or more must appear in the hero's SkillTypes for the slot to be usable.
        /// </summary>
        public int SkillType
        {
            get => skillType;
            set => UpdateProperty(ref skillType, value);
        }

        public Sound SoundEffect
        {
            get => soundEffect;
            set => UpdateProperty(ref soundEffect, value);
        }

        /// <summary>
        /// Its GrowthIndex and RankIndex select the statistic definitions whose formula names
        /// SkillSlot.CacheSkill passes to the slot's provider, and MaximumRank and Rows drive
        /// SkillSlot's growth-to-next-rank figure.
        /// </summary>
        public StatisticsTable StatisticsTable
        {
            get => statisticsTable;
            set => UpdateProperty(ref statisticsTable, value);
        }

        public string SuccessFormula
        {
            get => successFormula;
            set => UpdateProperty(ref successFormula, value);
        }

        public Tags Tags
        {
            get => tags;
            set => UpdateProperty(ref tags, value);
        }

        public TraitEffectTable TargetEffectTable
        {
            get => targetEffectTable;
            set => UpdateProperty(ref targetEffectTable, value);
        }

        public int TargetingAnimation
        {
            get => targetingAnimation;
            set => UpdateProperty(ref targetingAnimation, value);
        }

        /// <summary>
        /// A plain auto-property, so assigning it does not go through UpdateProperty; the
        /// constructor gives each instance a fresh GUID.
        /// </summary>
        public Guid UniqueID { get; set; }

        public bool UseCustomActionSequence
        {
            get => useCustomActionSequence;
            set => UpdateProperty(ref useCustomActionSequence, value);
        }

        public bool UseCustomTargetingAnimation
        {
            get => useCustomTargetingAnimation;
            set => UpdateProperty(ref useCustomTargetingAnimation, value);
        }

        /// <summary>
        /// SkillSlot.CacheValues evaluates this table against the slot's and the hero's statistics
        /// and checks each resulting statistic against its defined minimum.
        /// </summary>
        public TraitEffectTable UserEffectTable
        {
            get => userEffectTable;
            set => UpdateProperty(ref userEffectTable, value);
        }

        public UseScope UseScope
        {
            get => useScope;
            set => UpdateProperty(ref useScope, value);
        }

        public string WarmUpFormula
        {
            get => warmUpFormula;
            set => UpdateProperty(ref warmUpFormula, value);
        }

        private int actionSequence;
        private int animation;
        private bool autoTarget;
        private string battleMessage;
        private string coolDownFormula;
        private string description;
        private string failureMessage;
        private int globalScript;
        private int? icon;
        private bool includeEquipmentTraits;
        private bool isEscape = false;
        private bool isGlobalScript = false;
        private bool isUsedInBattle = true;
        private bool isUsedInMenu = true;
        private bool isUseItem = false;
        private ObservableCollection<FilterGroup> itemFilterGroups;
        private int? minimumRankForUse = 0;
        private string name;
        private bool requiresUserCost = false;
        private int skillType = -1;
        private Sound soundEffect;
        private StatisticsTable statisticsTable = new StatisticsTable();
        private string successFormula;
        private Tags tags = new Tags();
        private TraitEffectTable targetEffectTable = new TraitEffectTable();
        private int targetingAnimation = 0;
        private bool useCustomActionSequence = false;
        private bool useCustomTargetingAnimation = false;
        private TraitEffectTable userEffectTable = new TraitEffectTable();
        private UseScope useScope;
        private string warmUpFormula;

        /// <summary>
        /// Assigns ItemFilterGroups through its setter, unlike the tables and tags that are created
        /// at their field declarations, and gives each instance a new GUID.
        /// </summary>
        public Skill()
        {
            ItemFilterGroups = new ObservableCollection<FilterGroup>();
            UniqueID = Guid.NewGuid();
        }
    }
}
