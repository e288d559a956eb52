using System.Collections.Generic;

public class RowComparer : IComparer<ChipRow> {
    /// <summary>
    /// Sorts by number from highest to lowest; it never returns 0, so equal numbers have no fixed
    /// order.
    /// </summary>
    public int Compare(ChipRow x, ChipRow y) {
        if (x.number > y.number) {
            return -1;
        }
        else {
            return 1;
        }
    }
}
