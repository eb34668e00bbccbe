/*
 * Collects the rows of a ranked trait table into modifier lookups, one method per kind of row.
 * Each method filters rows by kind and by rank, then feeds the remaining rows to AddOrIncrement or
 * AddOrMultiply, keyed by trait index or formula name. A row passes the rank test when its Rank is
 * at most the requested rank, or when RankIndex is -1, its default, which turns rank filtering
 * off. Sort orders the rows by Rank through the shared comparer.
 */
using BELTEZA.Game.Shared.Extensions;
using Newtonsoft.Json;

namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public class TraitTable : BaseTraitTable<TraitRow>
    {
        /// <summary>
        /// -1 disables rank filtering in every Generate method. Any other value acts only as a
        /// flag, since the methods compare row ranks against the rank argument, not against this
        /// value.
        /// </summary>
        int rankIndex = -1;
        public int RankIndex { get => rankIndex; set => this.UpdateProperty(ref rankIndex, value); }

        public Dictionary<int, int> GenerateEquipmentSlotsModifiers(int rank)
        {
            Dictionary<int, int> tileTags = [];
            List<TraitRow> relevantRows = [];
            // A null Rows list makes i < null false, so an empty dictionary is returned.
            for (int i = 0; i < Rows?.Count; i++)
            {
                // With rank 2 and RankIndex not -1, rows of Rank 0, 1 and 2 count and a Rank 3 row
                // is left out.
                if (Rows[i].IsEquipmentSlot && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    relevantRows.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in relevantRows)
            {
                // Each adding row passes 1 and each other row passes -1 under its TraitIndex.
                tileTags.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
            }
            return tileTags;
        }
        public Dictionary<int, int> GenerateItemTypesModifiers(int rank)
        {
            Dictionary<int, int> tileTags = [];
            List<TraitRow> relevantRows = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsItemType && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    relevantRows.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in relevantRows)
            {
                tileTags.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
            }
            return tileTags;
        }
        public Dictionary<string, float> GeneratePhysicalPropertiesModifiers(int rank)
        {
            Dictionary<string, float> values = [];
            List<TraitRow> physicalProperties = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsPhysicalProperty && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    physicalProperties.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in physicalProperties)
            {
                values.AddOrMultiply(row.FormulaName, row.ScaleModifier, false);
            }
            return values;
        }
        public Dictionary<string, float> GenerateScaleModifiers(int rank)
        {
            Dictionary<string, float> values = [];
            List<TraitRow> effects = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsStatistic && Rows[i].IsScaleModifier && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    effects.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in effects)
            {
                // Null or empty names are skipped instead of being used as keys.
                if (!string.IsNullOrEmpty(row.FormulaName))
                {
                    values.AddOrMultiply(row.FormulaName, row.ScaleModifier, false);
                }
            }
            return values;
        }
        /// <summary>
        /// Generates a table of the skill types that a statistic is allowed to
        /// learn.
        /// </summary>
        /// <param name="rank">
        /// Rank of the statistic - used to determine which rows to apply.
        /// </param>
        /// <returns>A dictionary of skill types to increase a slot for to learn.</returns>
        public Dictionary<int, int> GenerateSkillTypesModifiers(int rank)
        {
            Dictionary<int, int> tileTags = [];
            List<TraitRow> relevantRows = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsSkillType && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    relevantRows.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in relevantRows)
            {
                tileTags.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
            }
            return tileTags;
        }
        public Dictionary<int, int> GenerateTileTagsModifiers(int rank)
        {
            Dictionary<int, int> tileTags = [];
            List<TraitRow> relevantRows = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsTileTag && (Rows[i].Rank <= rank || RankIndex == -1))
                {
                    relevantRows.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in relevantRows)
            {
                tileTags.AddOrIncrement(row.TraitIndex, row.IsAdd ? 1 : -1);
            }
            return tileTags;
        }
        /// <summary>
        /// isRankAgnostic is a third way past the rank test, so these rows are read whatever the
        /// rank argument and RankIndex are.
        /// </summary>
        public Dictionary<string, int> GenerateValueModifiers(int rank, bool isRankAgnostic = false)
        {
            Dictionary<string, int> values = [];
            List<TraitRow> damages = [];
            for (int i = 0; i < Rows?.Count; i++)
            {
                if (Rows[i].IsStatistic && Rows[i].IsValueModifier
                    && (isRankAgnostic || Rows[i].Rank <= rank || RankIndex == -1))
                {
                    damages.Add(Rows[i]);
                }
            }
            foreach (TraitRow row in damages)
            {
                if (!string.IsNullOrEmpty(row.FormulaName))
                {
                    values.AddOrIncrement(row.FormulaName, row.ValueModifier);
                }
            }
            return values;
        }
        /// <summary>
        /// Sorts Rows in place by ascending Rank, so later rows in list order have an equal or
        /// higher rank.
        /// </summary>
        public void Sort()
            => Rows.Sort(SortedTraitRowComparison.Instance);
    }
}
