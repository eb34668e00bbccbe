/*
 * Turns a table of trait effect rows into statistic changes and applies them to heroes. Apply
 * resolves the target list from the use scope and builds each target's change set with
 * CalculateTargetStatisticEffects. It can then ask IsUseful whether anything would change, applies
 * the user's own effects once, and applies each target's effects after a per-target success roll.
 * Rows are read in list order, so a scale row works on whatever earlier rows in the same call
 * already stored under its name. The Generate methods instead collect one kind of row into a
 * lookup keyed by formula name or trait index.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Extensions;
using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public class TraitEffectTable : BaseTraitTable<TraitEffectRow>
    {
        /// <summary>
        /// Builds the change set for one target. Value rows and formula rows feed AddOrIncrement
        /// under FormulaName. A scale row either rescales what earlier rows already stored under
        /// that name or, failing that, derives a value from the target's current statistics. Rows
        /// must be non-null here, as Rows.Count is read without a null check.
        /// </summary>
        public IDictionary<string, int> CalculateTargetStatisticEffects(
            StatisticsContainer statistics,
            StatisticsContainer? userStatistics,
            StatisticsContainer targetStatistics)
        {
            Dictionary<string, int> results = [];

            for (int i = 0; i < Rows.Count; i++)
            {
                TraitEffectRow row = Rows[i];
                if (row.IsStatistic)
                {
                    if (row.IsValueModifier)
                    {
                        results.AddOrIncrement(row.FormulaName, row.ValueModifier);
                    }
                    else if (row.IsScaleModifier)
                    {
                        // Compounding case: with 20 already stored for "hp" and a ScaleModifier of
                        // 1.5, the entry becomes 30. The int cast truncates, so 7 scaled by 0.5
                        // gives 3.
                        if (results.ContainsKey(row.FormulaName))
                        {
                            results[row.FormulaName] = (int)(results[row.FormulaName] * row.ScaleModifier);
                        }
                        else
                        {
                            // The max_ form of the name is preferred, so a scale on "hp" with
                            // max_hp 200, hp 50 and a modifier of 0.25 gives 50, not 12. If
                            // neither key exists the row adds nothing.
                            string key = "max_" + row.FormulaName;
                            if (!targetStatistics.Current.ContainsKey(key))
                            {
                                key = row.FormulaName;
                            }
                            if (targetStatistics.Current.TryGetValue(key, out int currentValue))
                            {
                                results[row.FormulaName] = (int)(currentValue * row.ScaleModifier);
                            }
                        }
                    }
                }
                else if (row.IsFormula)
                {
                    // Formulas see three containers: the empty-string key for the source, "User"
                    // and "Target". A missing one is swapped for StatisticsContainer.Empty so
                    // lookups have something to read.
                    results.AddOrIncrement(row.FormulaName, row.Formula.EvaluateFormulaAsInteger(new Dictionary<string, StatisticsContainer>
                    {
                        { string.Empty, statistics ?? StatisticsContainer.Empty },
                        { "User", userStatistics ?? StatisticsContainer.Empty },
                        { "Target", targetStatistics ?? StatisticsContainer.Empty }
                    }));
                }
            }
            return results;
        }

        /// <summary>
        /// Same row walk as the target version, but scale rows read from userStatistics. Callers
        /// must therefore pass a user container whenever the table has scale rows with nothing yet
        /// stored under that name; Apply passes the user's statistics and null for the target.
        /// </summary>
        public IDictionary<string, int> CalculateUserStatisticEffects(
            StatisticsContainer statistics,
            StatisticsContainer? userStatistics,
            StatisticsContainer? targetStatistics)
        {
            Dictionary<string, int> results = [];

            for (int i = 0; i < Rows.Count; i++)
            {
                TraitEffectRow row = Rows[i];
                if (row.IsStatistic)
                {
                    if (row.IsValueModifier)
                    {
                        results.AddOrIncrement(row.FormulaName, row.ValueModifier);
                    }
                    else if (row.IsScaleModifier)
                    {
                        if (results.ContainsKey(row.FormulaName))
                        {
                            results[row.FormulaName] = (int)(results[row.FormulaName] * row.ScaleModifier);
                        }
                        else
                        {
                            string key = "max_" + row.FormulaName;
                            if (!userStatistics.Current.ContainsKey(key))
                            {
                                key = row.FormulaName;
                            }
                            if (userStatistics.Current.TryGetValue(key, out int currentValue))
                            {
                                results[row.FormulaName] = (int)(currentValue * row.ScaleModifier);
                            }
                        }
                    }
                }
                else if (row.IsFormula)
                {
                    results.AddOrIncrement(row.FormulaName, row.Formula.EvaluateFormulaAsInteger(new Dictionary<string, StatisticsContainer>
                    {
                        { string.Empty, statistics ?? StatisticsContainer.Empty },
                        { "User", userStatistics ?? StatisticsContainer.Empty },
                        { "Target", targetStatistics ?? StatisticsContainer.Empty }
                    }));
                }
            }
            return results;
        }

        /// <summary>
        /// Evaluates one row alone, without the compounding on earlier rows that the Calculate
        /// methods do. Returns 0 for a row that is neither a statistic nor a formula, and for a
        /// scale row whose target has neither the max_ key nor the plain key.
        /// </summary>
        public (string FormulaName, int ModifyingValue) GetTraitEffectRowValue(
            TraitEffectRow row,
            IStatisticsContainer target,
            Dictionary<string, StatisticsContainer> statisticsContainers)
        {
            string formulaName = row.FormulaName;
            int modifyingValue = 0;
            if (row.IsStatistic)
            {
                if (row.IsValueModifier)
                {
                    modifyingValue = row.ValueModifier;
                }
                else if (row.IsScaleModifier)
                {
                    string key = "max_" + formulaName;
                    if (target.Statistics.Current.ContainsKey(key))
                    {
                        modifyingValue = (int)(target.Statistics.Current[key] * row.ScaleModifier);
                    }
                    else if (target.Statistics.Current.ContainsKey(formulaName))
                    {
                        modifyingValue = (int)(target.Statistics.Current[formulaName] * row.ScaleModifier);
                    }
                }
            }
            else if (row.IsFormula)
            {
                // The caller supplies the formula's container lookup directly, whereas the
                // Calculate methods build it themselves.
                modifyingValue = row.Formula.EvaluateFormulaAsInteger(statisticsContainers);
            }
            return (FormulaName: formulaName, ModifyingValue: modifyingValue);
        }
        /// <summary>
        /// If Rows is null, the comparison i &lt; null is false, so the loop never runs and an
        /// empty dictionary comes back; the same holds for the other Generate methods here.
        /// </summary>
        public Dictionary<string, float> GeneratePhysicalPropertiesModifiers()
        {
            Dictionary<string, float> values = [];
            List<TraitEffectRow> physicalProperties = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsPhysicalProperty)
                {
                    physicalProperties.Add(Rows[i]);
                }
            }
            foreach (TraitEffectRow row in physicalProperties)
            {
                values.AddOrMultiply(row.FormulaName, row.ScaleModifier, false);
            }
            return values;
        }
        public Dictionary<string, float> GenerateScaleModifiers()
        {
            Dictionary<string, float> values = [];
            List<TraitEffectRow> effects = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsStatistic && Rows[i].IsScaleModifier)
                {
                    effects.Add(Rows[i]);
                }
            }
            foreach (TraitEffectRow row in effects)
            {
                // Scale rows with a null or empty FormulaName are dropped rather than used as
                // keys.
                if (!string.IsNullOrEmpty(row.FormulaName))
                {
                    values.AddOrMultiply(row.FormulaName, row.ScaleModifier, false);
                }
            }
            return values;
        }
        public Dictionary<int, int> GenerateTileTagsModifiers()
        {
            Dictionary<int, int> tileTags = [];
            List<TraitEffectRow> relevantRows = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsTileTag)
                {
                    relevantRows.Add(Rows[i]);
                }
            }
            foreach (TraitEffectRow row in relevantRows)
            {
                // Keyed by TraitIndex rather than by name: each adding row passes 1 and each other
                // row passes -1.
                tileTags.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
            }
            return tileTags;
        }
        public Dictionary<string, int> GenerateValueModifiers()
        {
            Dictionary<string, int> values = [];
            List<TraitEffectRow> damages = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsStatistic && Rows[i].IsValueModifier)
                {
                    damages.Add(Rows[i]);
                }
            }
            foreach (TraitEffectRow row in damages)
            {
                if (!string.IsNullOrEmpty(row.FormulaName))
                {
                    values.AddOrIncrement(row.FormulaName, row.ValueModifier);
                }
            }
            return values;
        }

        /// <summary>
        /// Applies the trait effects to the user and target.
        /// </summary>
        /// <param name="preventPointlessUse">
        /// If true, checks if the effect would be useful to the user or targets before applying.
        /// E.g. prevents healing if hp is max.
        /// </param>
        /// <param name="useScope">Who the skills are being used on.</param>
        /// <param name="successFormula">
        /// A formula that determines the chance of success from 0 to 100.
        /// If null or empty, the effect will be applied.
        /// </param>
        /// <param name="targetEffectTable">The trait effect table of the target or to apply the effects to.</param>
        /// <param name="userEffectTable">The trait effect table of the user or source.</param>
        /// <param name="sourceStatistics">
        /// Statistics container of the thing that sourced this trait effect application.
        /// E.g. the skill that created the effects.
        /// </param>
        /// <param name="user">The user of the source, the one using a skill or item.</param>
        /// <param name="targets">The targets of the source, the one being used on.</param>
        /// <returns>True if the targets were affected.</returns>
        public static bool Apply(
            bool preventPointlessUse,
            UseScope useScope,
            string successFormula,
            TraitEffectTable targetEffectTable,
            TraitEffectTable? userEffectTable,
            StatisticsContainer? sourceStatistics,
            IHero? user,
            IEnumerable<IHero> targets)
        {
            // Allies and Everyone ignore the passed targets and use the party's active members;
            // RandomAlly and Random pick one of those members by index.
            if (useScope is UseScope.Allies or UseScope.Everyone)
            {
                targets = RPGAgent.Party.ActiveMembers;
            }
            else if (useScope is UseScope.RandomAlly or UseScope.Random)
            {
                int index = MathAgent.RandomInteger(RPGAgent.Party.ActiveMembers.Count);
                targets = [RPGAgent.Party.ActiveMembers[index]];
            }
            // Get effects.
            Dictionary<IHero, IDictionary<string, int>> targetEffects = [];
            // Effects are computed once per target here, before any statistics change, so the
            // values applied later do not see changes made by the user effects. Each target must
            // appear once, since Dictionary.Add throws on a repeated key.
            foreach (IHero target in targets)
            {
                targetEffects.Add(target, targetEffectTable.CalculateTargetStatisticEffects(
                    sourceStatistics, user?.Statistics, target.Statistics));
            }
            // Returning here leaves user and targets untouched, because this check runs before
            // anything is applied.
            if (preventPointlessUse && !IsUseful(userEffectTable, targetEffectTable, targetEffects, user, targets))
            {
                return false;
            }
            // Apply user effects.
            if (userEffectTable is not null && user is not null)
            {
                // User effects apply once per call, before any target and regardless of the
                // success rolls. No target container is given to their formulas.
                IDictionary<string, int> userEffects = userEffectTable.CalculateUserStatisticEffects(
                    sourceStatistics, user.Statistics, null);
                user.Statistics.AddValues(userEffects);
                RPGAgent.StatusEffectManager.Apply(user.Statistics, userEffectTable);
            }
            // Apply target effects.
            bool results = false;
            foreach (IHero target in targets)
            {
                // An empty or whitespace formula means every target succeeds. Otherwise its
                // integer result goes to RandomSuccessCheck as the documented 0 to 100 chance, and
                // a failed target is skipped without ending the loop.
                if (!string.IsNullOrWhiteSpace(successFormula))
                {
                    string? formula = successFormula;
                    Dictionary<string, StatisticsContainer> formulaAgentLookup = new()
                    {
                        { string.Empty, sourceStatistics ?? StatisticsContainer.Empty },
                        { "User", user?.Statistics ?? StatisticsContainer.Empty },
                        { "Target", target?.Statistics ?? StatisticsContainer.Empty },
                    };
                    int value = formula.EvaluateFormulaAsInteger(formulaAgentLookup);
                    if (!MathAgent.RandomSuccessCheck(value))
                    {
                        continue;
                    }
                }
                // Statistic changes come before status effects for each target.
                target.Statistics.AddValues(targetEffects[target]);
                RPGAgent.StatusEffectManager.Apply(target?.Statistics, targetEffectTable);
                results = true;
            }
            // True when at least one target passed its roll. With no targets it stays false, even
            // though user effects may already have been applied.
            return results;
        }

        /// <summary>
        /// Checks if any of the statistics users or targets can benefit from
        /// the skill or item usage. E.g. if healing would benefit someone if
        /// they aren't at max hp, or if the state would affect the statistics
        /// of a user or target.
        /// </summary>
        /// <remarks>
        /// Uses the difference between the total statistics computed via
        /// <see cref="IStatisticsContainer.Statistics"/> and the calculated
        /// modifications in <paramref name="targetEffects"/> to determine if
        /// the effects - in their final form - would be adopted by the ends.
        /// E.g. if the stat is already at max, it wouldn't attempt to apply.
        /// </remarks>
        /// <param name="userEffectTable">Effect applied to user.</param>
        /// <param name="targetEffectTable">Effect applied to target.</param>
        /// <param name="targetEffects">Calculated effects to apply to targets.</param>
        /// <param name="user">User that is using the effect.</param>
        /// <param name="targets">Target that the effect would be applied to.</param>
        public static bool IsUseful(
            TraitEffectTable? userEffectTable,
            TraitEffectTable targetEffectTable,
            Dictionary<IHero, IDictionary<string, int>> targetEffects,
            IHero? user,
            IEnumerable<IHero> targets)
        {
            // Checks run in a fixed order and stop at the first hit: statistic changes on any
            // target, then state rows on the user, then state rows on the targets. Every target
            // needs an entry in targetEffects, as the indexer throws otherwise; Apply builds both
            // from the same list.
            foreach (IHero target in targets)
            {
                if (target.Statistics.AreValidChanges(targetEffects[target]))
                {
                    return true;
                }
            }
            // A null table makes the comparison false, so this loop is skipped. State rows whose
            // index has no status effect are passed over, and so are all user state rows when
            // there is no user.
            for (int i = 0; i < userEffectTable?.Rows.Count; i++)
            {
                if (userEffectTable.Rows[i].IsState)
                {
                    TraitEffectRow row = userEffectTable.Rows[i];
                    StatusEffect? effect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(row.TraitIndex);
                    if (effect is null || user is null)
                    {
                        continue;
                    }
                    if (RPGAgent.StatusEffectManager.CanStatusEffectBeApplied(user?.Statistics, row.IsStateAdd, effect))
                    {
                        return true;
                    }
                }
            }
            // A target state row counts as useful if its effect could be added or removed on any
            // one target.
            for (int i = 0; i < targetEffectTable?.Rows.Count; i++)
            {
                if (targetEffectTable.Rows[i].IsState)
                {
                    TraitEffectRow row = targetEffectTable.Rows[i];
                    StatusEffect? effect = RPGAgent.Database.StatusEffects.GetValueAtIndexOrDefault(row.TraitIndex);
                    if (effect is null)
                    {
                        continue;
                    }
                    foreach (IHero target in targets)
                    {
                        if (RPGAgent.StatusEffectManager.CanStatusEffectBeApplied(target?.Statistics, row.IsStateAdd, effect))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
