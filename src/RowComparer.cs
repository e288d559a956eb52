using System.Collections.Generic;

public class RowComparer : IComparer<ChipRow> {
    /// <summary>
    /// Sorts by number from highest to lowest.
    /// </summary>
    public int Compare(ChipRow x, ChipRow y) {
        if (x.number > y.number) {
            return -1;
        }
        else if (x.number < y.number) {
            return 1;
        }
        return 0;
    }
}
