/*
 * Lets scripts read a property of a party member's skill slot into a variable, or one of its flags
 * into a switch. The slot is named by a GUID string in the source variable at SourceIndex, read
 * from local or global variables according to IsLocal. GetByUniqueID resolves it by scanning every
 * party member's skills. SkillProperty picks the value written, and ParameterIndex supplies a key
 * or index for the statistics and tag properties, which IsIndexRequired lists. SkillFlag picks
 * which usability or use-scope test is written to the switch.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models.Skills;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models.DataSources;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Scripts;
using Newtonsoft.Json;
using System;

namespace BELTEZA.Game.RPGCore.Models.DataSources
{
    /// <summary>
    /// A data source for retrieving properties of a skill for a party member.
    /// </summary>
    [JsonTypeRegistry(typeof(SkillDataSource), typeof(DataSource))]
    public class SkillDataSource : UniqueIDDataSource
    {
        /// <summary>
        /// Starts non-null, but SetVariable still reads it with ?.; if it is set to null, both key
        /// and index become null and the indexed properties write nothing.
        /// </summary>
        private VariableOrValue parameterIndex = new VariableOrValue();
        /// <summary>
        /// Gets or sets the variable or literal value expression for the array index of the statistic, tag, etc. to store the skill property to.
        /// </summary>
        public VariableOrValue ParameterIndex { get => parameterIndex;
            set => UpdateProperty(ref parameterIndex, value);
        }

        /// <summary>
        /// Selects the test SetSwitch writes; GetProperty(false) returns its description.
        /// </summary>
        private SkillFlag skillFlag;
        /// <summary>
        /// Gets or sets the flag property to retrieve.
        /// </summary>
        public SkillFlag SkillFlag { get => skillFlag;
            set => UpdateProperty(ref skillFlag, value);
        }

        private SkillProperty skillProperty;
        /// <summary>
        /// Gets or sets the property to retrieve.
        /// </summary>
        public SkillProperty SkillProperty { get => skillProperty;
            // Passes IsIndexRequired's name along with the update, because IsIndexRequired is
            // computed from SkillProperty.
            set => UpdateProperty(ref skillProperty, value, nameof(IsIndexRequired));
        }

        /// <summary>
        /// Gets whether the index is required. 
        /// </summary>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsIndexRequired => SkillProperty == SkillProperty.StatisticsFormulaNameByIndex
            || SkillProperty == SkillProperty.StatisticsValueByFormulaName
            || SkillProperty == SkillProperty.StatisticsValueByIndex
            || SkillProperty == SkillProperty.Tag;

        /// <inheritdoc/>
        [JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public override string Name => "Skill";

        /// <inheritdoc/>
        public override object GetByUniqueID(Guid uniqueID)
        {
            // Walks the members in order, and each member's skills in order; the first slot with
            // the GUID is returned, so an ID shared by two members resolves to the earlier one.
            // When no slot matches, the result is null.
            for (int i = 0; i < RPGAgent.Party.Members.Count; i++)
            {
                for (int j = 0; j < RPGAgent.Party.Members[i].Skills.Count; j++)
                {
                    if (RPGAgent.Party.Members[i].Skills[j].UniqueID == uniqueID)
                        return RPGAgent.Party.Members[i].Skills[j];
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public override string GetProperty(bool isVariable = true) => isVariable ? SkillProperty.GetDescription() : SkillFlag.GetDescription();

        /// <inheritdoc/>
        /// <param name="variable">The variable to modify.</param>
        /// <param name="localDataSource">The data source containing runtime variables.</param>
        public override void SetVariable(Variable variable, ILocalDataSource localDataSource = null)
        {
            // localDataSource is consulted only when IsLocal is set; otherwise the global
            // variables are read.
            Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
            // As in the shop data source, a missing variable, an unparsable GUID or an unknown
            // slot leaves the variable unchanged.
            if (sourceVariable != null && Guid.TryParse(sourceVariable.Value, out Guid uniqueID) && GetByUniqueID(uniqueID) is SkillSlot skillSlot)
            {
                // The parameter is evaluated both as a string key and as an integer index for
                // every property. Only the statistics and tag cases use the results.
                string key = ParameterIndex?.EvaluateString(localDataSource?.Variables, GameAgent.GlobalData.Variables);
                int? index = ParameterIndex?.EvaluateInteger(localDataSource?.Variables, GameAgent.GlobalData.Variables);

                switch (SkillProperty)
                {
                    case SkillProperty.Name:
                        variable.Set(skillSlot.Name);
                        break;
                    case SkillProperty.Description:
                        variable.Set(skillSlot.Description);
                        break;
                    case SkillProperty.SkillReferenceIndex:
                        variable.Set(skillSlot.ReferenceSkillIndex);
                        break;
                    case SkillProperty.SkillType:
                        // -1 stands for a slot with no referenced skill.
                        variable.Set(skillSlot.Skill?.SkillType ?? -1);
                        break;
                    case SkillProperty.StatisticsCount:
                        variable.Set(skillSlot.Statistics.Current.Count);
                        break;
                    case SkillProperty.UseScope:
                        // The cast to int? lets a missing skill fall back to -1 instead of to an
                        // enum value.
                        variable.Set((int?)skillSlot.Skill?.UseScope ?? -1);
                        break;
                    case SkillProperty.SoundID:
                        // A missing skill or sound effect gives the defaults: an empty name here,
                        // pan 0, pitch 0 and volume 1 below.
                        variable.Set(skillSlot.Skill?.SoundEffect?.Name ?? string.Empty);
                        break;
                    case SkillProperty.SoundPan:
                        variable.Set(skillSlot.Skill?.SoundEffect?.Pan ?? 0);
                        break;
                    case SkillProperty.SoundPitch:
                        variable.Set(skillSlot.Skill?.SoundEffect?.Pitch ?? 0);
                        break;
                    case SkillProperty.SoundVolume:
                        variable.Set(skillSlot.Skill?.SoundEffect?.Volume ?? 1);
                        break;
                    case SkillProperty.StatisticsFormulaNameByIndex:
                        // Example: with 3 statistics, index 0, 1 or 2 writes that entry's formula
                        // name; -1, 3 or a null index writes nothing.
                        if (index != null && index >= 0 && index < skillSlot.Statistics.Current.Count)
                            variable.Set(skillSlot.Statistics.Current.ItemAt(index.Value).Key);
                        break;
                    case SkillProperty.StatisticsValueByFormulaName:
                        // The key must be non-empty and present among the current statistics;
                        // otherwise the variable is left unchanged.
                        if (!string.IsNullOrEmpty(key) && skillSlot.Statistics.Current.Keys.ContainsItem(key))
                            variable.Set(skillSlot.Statistics.Current[key]);
                        break;
                    case SkillProperty.StatisticsValueByIndex:
                        // Uses the same 0 to Count-1 range check as the formula name case, but
                        // writes the entry's value instead of its key.
                        if (index != null && index >= 0 && index < skillSlot.Statistics.Current.Count)
                            variable.Set(skillSlot.Statistics.Current.ItemAt(index.Value).Value);
                        break;
                    case SkillProperty.Tag:
                        // Unlike the statistics cases, the tag is read without checking that the
                        // key exists; only a null or empty key is skipped.
                        if (!string.IsNullOrEmpty(key))
                            variable.Set(skillSlot.Tags[key]);
                        break;
                }
            }
        }

        /// <inheritdoc/>
        public override void SetSwitch(ref bool @switch, ILocalDataSource localDataSource = null)
        {
            Variable sourceVariable = GetVariable(IsLocal ? localDataSource?.Variables : GameAgent.GlobalData.Variables, SourceIndex);
            if (sourceVariable != null && Guid.TryParse(sourceVariable.Value, out Guid uniqueID) && GetByUniqueID(uniqueID) is SkillSlot skillSlot)
            {
                // Flag values without a case here leave the switch unchanged.
                switch (SkillFlag)
                {
                    case SkillFlag.IsUseable:
                        @switch = skillSlot.IsUseable;
                        break;
                    case SkillFlag.IsUseableInBattle:
                        @switch = skillSlot.IsUseableInBattle;
                        break;
                    case SkillFlag.IsUseableInMenu:
                        @switch = skillSlot.IsUseableInMenu;
                        break;
                    case SkillFlag.UseScopeAllEnemies:
                        // Each scope test is a lifted == on a UseScope?; a null Skill makes it
                        // false.
                        @switch = skillSlot.Skill?.UseScope == UseScope.AllEnemies;
                        break;
                    case SkillFlag.UseScopeAnyone:
                        @switch = skillSlot.Skill?.UseScope == UseScope.Anyone;
                        break;
                    case SkillFlag.UseScopeEnemy:
                        @switch = skillSlot.Skill?.UseScope == UseScope.Enemy;
                        break;
                    case SkillFlag.UseScopeEveryone:
                        @switch = skillSlot.Skill?.UseScope == UseScope.Everyone;
                        break;
                    case SkillFlag.UseScopeHero:
                        // Hero and Party flags map to the ally scopes: Hero to Ally, Party to
                        // Allies and RandomHero to RandomAlly.
                        @switch = skillSlot.Skill?.UseScope == UseScope.Ally;
                        break;
                    case SkillFlag.UseScopeParty:
                        @switch = skillSlot.Skill?.UseScope == UseScope.Allies;
                        break;
                    case SkillFlag.UseScopeRandom:
                        @switch = skillSlot.Skill?.UseScope == UseScope.Random;
                        break;
                    case SkillFlag.UseScopeRandomEnemy:
                        @switch = skillSlot.Skill?.UseScope == UseScope.RandomEnemy;
                        break;
                    case SkillFlag.UseScopeRandomHero:
                        @switch = skillSlot.Skill?.UseScope == UseScope.RandomAlly;
                        break;
                    case SkillFlag.UseScopeUser:
                        @switch = skillSlot.Skill?.UseScope == UseScope.User;
                        break;
                    case SkillFlag.RandomIncludesHeroes:
                        // True for either random scope that can target allies: Random or
                        // RandomAlly.
                        @switch = skillSlot.Skill?.UseScope == UseScope.Random || skillSlot.Skill?.UseScope == UseScope.RandomAlly;
                        break;
                    case SkillFlag.AllIncludesHeroes:
                        // True for either scope that covers every ally: Everyone or Allies.
                        @switch = skillSlot.Skill?.UseScope == UseScope.Everyone || skillSlot.Skill?.UseScope == UseScope.Allies;
                        break;
                    case SkillFlag.AllComponent:
                        // The component tests delegate to UseScope extension methods and give
                        // false when the slot has no skill.
                        @switch = skillSlot.Skill?.UseScope.IsAll() ?? false;
                        break;
                    case SkillFlag.RandomComponent:
                        @switch = skillSlot.Skill?.UseScope.IsRandom() ?? false;
                        break;
                    case SkillFlag.HeroComponent:
                        @switch = skillSlot.Skill?.UseScope.IsHeroDirected() ?? false;
                        break;
                    case SkillFlag.EnemyComponent:
                        @switch = skillSlot.Skill?.UseScope.IsEnemyDirected() ?? false;
                        break;
                    case SkillFlag.AutoTarget:
                        // Read from the slot itself, so it needs no Skill and is never forced to
                        // false by a missing skill.
                        @switch = skillSlot.AutoTarget;
                        break;
                }
            }
        }
    }
}
