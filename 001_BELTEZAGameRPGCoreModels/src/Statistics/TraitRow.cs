/*
 * Adds a rank to a trait row, stored as the first CSV cell, plus an ascending-rank comparer used
 * to sort such rows.
 */
namespace BELTEZA.Game.RPGCore.Models.Statistics
{
    public class TraitRow : BaseTraitRow
    {
        int rank = 0;
        public int Rank { get => rank; set => this.UpdateProperty(ref rank, value); }

        public override string ExportToCSV() => $"{rank},{base.ExportToCSV()}";
        /// <summary>
        /// Rank is read only with two or more cells and an int first cell: "3,a,b" sets Rank 3 and
        /// passes "a,b" on, while "a,b" reaches the base unchanged.
        /// </summary>
        public override void ImportFromCSV(string line)
        {
            List<string> lineCells = new(line.Split(','));
            if (lineCells.Count > 1)
            {
                if (int.TryParse(lineCells[0], out int value))
                {
                    Rank = value;
                    lineCells.RemoveAt(0);
                    line = string.Join(',', lineCells);
                }
            }
            base.ImportFromCSV(line);
        }
    }
    public class SortedTraitRowComparison : IComparer<TraitRow>
    {
        public int Compare(TraitRow x, TraitRow y) => x.Rank.CompareTo(y.Rank);
        public static SortedTraitRowComparison Instance { get; } = new();
    }
}
