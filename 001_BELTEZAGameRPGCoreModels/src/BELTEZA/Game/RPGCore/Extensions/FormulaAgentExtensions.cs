/*
 * Flattens grouped statistic maps into one name-to-value dictionary and hands it, with the
 * formula, to FormulaAgent for integer or floating-point evaluation. Groups keyed by a null or
 * empty string contribute bare statistic names. Other groups prefix each name with the group key
 * and a dot, so a formula can refer to hp and target.hp side by side. Two overloads read the
 * Current values of StatisticsContainer groups; the other two take plain read-only dictionaries.
 * IncludeMissingValues separately pads a dictionary with every known statistic.
 */
using System.Collections.Generic;
using BELTEZA.Game.RPGCore.Models.Statistics;
using BELTEZA.Game.RPGCore.Models.Statistics.Providers;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Extensions;

namespace BELTEZA.Game.RPGCore.Extensions
{
    public static class FormulaAgentExtensions
    {
        public static int EvaluateFormulaAsInteger(this string formula, Dictionary<string, StatisticsContainer> statistics, int defaultValue = 0)
        {
            // A null or empty formula short-circuits to 0, not to defaultValue, and the statistics
            // are not read.
            if (string.IsNullOrEmpty(formula))
                return 0;

            var statisticsDictionary = new Dictionary<string, int>();

            // Example: {"": {hp: 10}, "target": {hp: 5}} flattens to {hp: 10, target.hp: 5}.
            foreach (var statisticsPair in statistics)
            {
                if (string.IsNullOrEmpty(statisticsPair.Key))
                {
                    foreach (var key in statisticsPair.Value.Current.Keys)
                    {
                        // Add throws ArgumentException if two groups flatten to the same name.
                        statisticsDictionary.Add(key, statisticsPair.Value.Current[key]);
                    }
                }
                else
                {
                    foreach (var key in statisticsPair.Value.Current.Keys)
                    {
                        statisticsDictionary.Add($"{statisticsPair.Key}.{key}", statisticsPair.Value.Current[key]);
                    }
                }
            }

            return FormulaAgent.EvaluateInteger(formula, statisticsDictionary, defaultValue);
        }
        /// <summary>
        /// Same flattening, but read directly from each group's dictionary instead of a container's
        /// Current values.
        /// </summary>
        public static int EvaluateFormulaAsInteger(this string formula, Dictionary<string, IReadOnlyDictionary<string, int>> statistics, int defaultValue = 0)
        {
            if (string.IsNullOrEmpty(formula))
                return 0;

            var statisticsDictionary = new Dictionary<string, int>();

            foreach (var statisticsPair in statistics)
            {
                if (string.IsNullOrEmpty(statisticsPair.Key))
                {
                    foreach (var key in statisticsPair.Value.Keys)
                    {
                        statisticsDictionary.Add(key, statisticsPair.Value[key]);
                    }
                }
                else
                {
                    foreach (var key in statisticsPair.Value.Keys)
                    {
                        statisticsDictionary.Add($"{statisticsPair.Key}.{key}", statisticsPair.Value[key]);
                    }
                }
            }

            return FormulaAgent.EvaluateInteger(formula, statisticsDictionary, defaultValue);
        }
        public static float EvaluateFormulaAsFloatingPoint(this string formula, Dictionary<string, StatisticsContainer> statistics, float defaultValue = 0)
        {
            if (string.IsNullOrEmpty(formula))
                return 0;

            // Values stay integers in the flattened map; only the evaluation is floating point.
            var statisticsDictionary = new Dictionary<string, int>();

            foreach (var statisticsPair in statistics)
            {
                if (string.IsNullOrEmpty(statisticsPair.Key))
                {
                    foreach (var key in statisticsPair.Value.Current.Keys)
                    {
                        statisticsDictionary.Add(key, statisticsPair.Value.Current[key]);
                    }
                }
                else
                {
                    foreach (var key in statisticsPair.Value.Current.Keys)
                    {
                        statisticsDictionary.Add($"{statisticsPair.Key}.{key}", statisticsPair.Value.Current[key]);
                    }
                }
            }

            return FormulaAgent.EvaluateFloatingPoint(formula, statisticsDictionary, defaultValue);
        }
        /// <summary>
        /// Floating-point counterpart of the plain-dictionary overload; an empty formula still
        /// returns 0 regardless of defaultValue.
        /// </summary>
        public static float EvaluateFormulaAsFloatingPoint(this string formula, Dictionary<string, IReadOnlyDictionary<string, int>> statistics, float defaultValue = 0)
        {
            if (string.IsNullOrEmpty(formula))
                return 0;

            var statisticsDictionary = new Dictionary<string, int>();

            foreach (var statisticsPair in statistics)
            {
                if (string.IsNullOrEmpty(statisticsPair.Key))
                {
                    foreach (var key in statisticsPair.Value.Keys)
                    {
                        statisticsDictionary.Add(key, statisticsPair.Value[key]);
                    }
                }
                else
                {
                    foreach (var key in statisticsPair.Value.Keys)
                    {
                        statisticsDictionary.Add($"{statisticsPair.Key}.{key}", statisticsPair.Value[key]);
                    }
                }
            }

            return FormulaAgent.EvaluateFloatingPoint(formula, statisticsDictionary, defaultValue);
        }
        /// <summary>
        /// Fills in place and returns the same dictionary. Each statistic in
        /// BaseStatisticsProvider.AllStatistics that is absent gets defaultValue, and existing
        /// entries are left unchanged.
        /// </summary>
        public static Dictionary<string, int> IncludeMissingValues(this Dictionary<string, int> statistics, int defaultValue = 0)
        {
            BaseStatisticsProvider.AllStatistics.ForEach((i) =>
            {
                if (!statistics.ContainsKey(i.Key))
                {
                    statistics.Add(i.Key, defaultValue);
                }
            });

            return statistics;
        }
    }
}
