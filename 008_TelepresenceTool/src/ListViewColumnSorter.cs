using System.Collections;
using System.Windows.Forms;

namespace TelepresenceTool
{
    /// <summary>
    /// Orders list view items by the text of one column, ascending or descending.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            if (Order == SortOrder.None)
                return 0;
            int r = string.Compare(((ListViewItem)x).SubItems[SortColumn].Text, ((ListViewItem)y).SubItems[SortColumn].Text);
            return Order == SortOrder.Ascending ? r : -r;
        }
    }
}
