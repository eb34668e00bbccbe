/*
 * Defines a usable entry on top of ItemBase and adds how it is used: action sequence and
 * animations, messages, success, warm-up and cool-down formulas, use counts, scope and a trait
 * effect table. An entry acts as one of three kinds: a plain item, a skill reference or a global
 * script reference. The IsSkill and IsGlobalScript setters keep those two flags from both being
 * true, and IsItem is derived from them rather than stored.
 */
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Items
{
    public class Item : ItemBase
    {
        #region Fields

        private int actionSequence;
        private int animation;
        private bool autoTarget;
        private string battleMessage;
        /// <summary>
        /// Formulas are held as strings and are not evaluated by this class.
        /// </summary>
        private string coolDownFormula;
        private string failureMessage;
        private int globalScript;
        private bool ignoreSkillTargetEffects = false;
        private bool ignoreSkillUserEffects = false;
        private bool isGlobalScript = false;
        private bool isSkill = false;
        private bool isUsedInBattle;
        private bool isUsedInMenu = true;
        /// <summary>
        /// Uses starts at 1, and the random minimum and maximum start null; all three are nullable,
        /// and nothing here chooses between a fixed count and the random bounds.
        /// </summary>
        private int? randomMaximumUses;
        private int? randomMinimumUses;
        private int skill;
        private Sound soundEffect;
        private string successFormula;
        /// <summary>
        /// The targeting animation starts at 0 with its custom flag off; like the action sequence
        /// pair, the flag and the number are stored independently.
        /// </summary>
        private int targetingAnimation = 0;
        private TraitEffectTable traitEffectTable = new TraitEffectTable();
        private bool useCustomActionSequence;
        private bool useCustomTargetingAnimation = false;
        private int? uses = 1;
        private UseScope useScope;
        private string warmUpFormula;

        #endregion Fields

        #region Properties

        public int ActionSequence
        {
            get => actionSequence;
            set => this.UpdateProperty(ref actionSequence, value, nameof(ActionSequence));
        }
        public int Animation
        {
            get => animation;
            set => this.UpdateProperty(ref animation, value, nameof(Animation));
        }
        public bool AutoTarget
        {
            get => autoTarget;
            set => this.UpdateProperty(ref autoTarget, value, nameof(AutoTarget));
        }
        public string BattleMessage
        {
            get => battleMessage;
            set => this.UpdateProperty(ref battleMessage, value, nameof(BattleMessage));
        }
        public string CoolDownFormula
        {
            get => coolDownFormula;
            set => this.UpdateProperty(ref coolDownFormula, value, nameof(CoolDownFormula));
        }
        public string FailureMessage
        {
            get => failureMessage;
            set => this.UpdateProperty(ref failureMessage, value, nameof(FailureMessage));
        }

        public int GlobalScript
        {
            get => globalScript;
            set => this.UpdateProperty(ref globalScript, value, nameof(GlobalScript));
        }
        public bool IgnoreSkillTargetEffects
        {
            get => ignoreSkillTargetEffects;
            set => this.UpdateProperty(ref ignoreSkillTargetEffects, value, nameof(IgnoreSkillTargetEffects));
        }
        public bool IgnoreSkillUserEffects
        {
            get => ignoreSkillUserEffects;
            set => this.UpdateProperty(ref ignoreSkillUserEffects, value, nameof(IgnoreSkillUserEffects));

        }
        public bool IsGlobalScript
        {
            get => isGlobalScript;
            set
            {
                // UpdateProperty is also given nameof(IsItem) because IsItem depends on this flag
                // and has no setter of its own; the follow-up below runs only when the call
                // returns true.
                if (this.UpdateProperty(ref isGlobalScript, value, nameof(IsGlobalScript), nameof(IsItem)))
                {
                    // Turning this on clears IsSkill, whose own setter then resets Skill to 0;
                    // setting IsSkill to false does not write back to IsGlobalScript, so the chain
                    // stops there. For example, with IsSkill true and Skill 5, setting
                    // IsGlobalScript to true leaves IsSkill false, Skill 0 and IsItem false.
                    if (IsGlobalScript)
                    {
                        IsSkill = false;
                    }
                    else
                    {
                        // Turning the flag off drops the script reference to 0, so an entry that
                        // stops being a global script keeps no stale script number.
                        GlobalScript = 0;
                    }
                }
            }
        }
        /// <summary>
        /// True only when neither flag is set, so the three kinds stay exclusive as long as the
        /// flags change through their setters.
        /// </summary>
        public bool IsItem => !IsGlobalScript && !IsSkill;
        public bool IsSkill
        {
            get => isSkill;
            set
            {
                if (this.UpdateProperty(ref isSkill, value, nameof(IsSkill), nameof(IsItem)))
                {
                    // This mirrors IsGlobalScript: turning the flag on clears IsGlobalScript,
                    // which resets GlobalScript to 0, and turning it off resets Skill to 0.
                    if (IsSkill)
                    {
                        IsGlobalScript = false;
                    }
                    else
                    {
                        Skill = 0;
                    }
                }
            }
        }
        public bool IsUsedInBattle
        {
            get => isUsedInBattle;
            set => this.UpdateProperty(ref isUsedInBattle, value, nameof(IsUsedInBattle));
        }
        public bool IsUsedInMenu
        {
            get => isUsedInMenu;
            set => this.UpdateProperty(ref isUsedInMenu, value, nameof(IsUsedInMenu));
        }

        public int? RandomMaximumUses
        {
            get => randomMaximumUses;
            set => this.UpdateProperty(ref randomMaximumUses, value, nameof(RandomMaximumUses));
        }
        public int? RandomMinimumUses
        {
            get => randomMinimumUses;
            set => this.UpdateProperty(ref randomMinimumUses, value, nameof(RandomMinimumUses));
        }
        public int Skill
        {
            get => skill;
            set => this.UpdateProperty(ref skill, value, nameof(Skill));
        }
        public Sound SoundEffect
        {
            get => soundEffect;
            set => this.UpdateProperty(ref soundEffect, value, nameof(SoundEffect));
        }
        public string SuccessFormula
        {
            get => successFormula;
            set => this.UpdateProperty(ref successFormula, value, nameof(SuccessFormula));
        }

        public int TargetingAnimation
        {
            get => targetingAnimation;
            set => this.UpdateProperty(ref targetingAnimation, value, nameof(TargetingAnimation));
        }
        /// <summary>
        /// Starts with a fresh TraitEffectTable rather than null.
        /// </summary>
        public TraitEffectTable TraitEffectTable
        {
            get => traitEffectTable;
            set => this.UpdateProperty(ref traitEffectTable, value, nameof(TraitEffectTable));
        }

        public bool UseCustomActionSequence
        {
            get => useCustomActionSequence;
            set => this.UpdateProperty(ref useCustomActionSequence, value, nameof(UseCustomActionSequence));
        }
        public bool UseCustomTargetingAnimation
        {
            get => useCustomTargetingAnimation;
            set => this.UpdateProperty(ref useCustomTargetingAnimation, value, nameof(UseCustomTargetingAnimation));
        }

        public int? Uses
        {
            get => uses;
            set => this.UpdateProperty(ref uses, value, nameof(Uses));
        }
        public UseScope UseScope
        {
            get => useScope;
            set => this.UpdateProperty(ref useScope, value, nameof(UseScope));
        }
        public string WarmUpFormula
        {
            get => warmUpFormula;
            set => this.UpdateProperty(ref warmUpFormula, value, nameof(WarmUpFormula));
        }

        #endregion Properties
    }
}
