/*
 * Compares two ListView items by the subitem text of one column: first as numbers, then as dates,
 * then as culture-aware text, and negates the result for a descending sort.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace UserProvisioning.View
{
    /// <summary>
    /// Sorts list view items by the text of one column: as numbers when both are numbers, as
    /// dates when both are dates, else as text.
    /// </summary>
    public class ListViewComparer : IComparer
    {
        private int _column;
        private SortOrder _sortOrder;

        public ListViewComparer(int column, SortOrder sortOrder)
        {
            _column = column;
            _sortOrder = sortOrder;
        }

        public int Compare(object x, object y)
        {
            string textX = Text(x as ListViewItem);
            string textY = Text(y as ListViewItem);
            int result;
            double numberX, numberY;
            DateTime dateX, dateY;

            // Both texts must parse. For example, "2" and "10" compare as numbers, putting 2
            // first, where text order would put "10" first; "2" against "abc" falls through to
            // text.
            if (double.TryParse(textX, out numberX) && double.TryParse(textY, out numberY))
            {
                result = numberX.CompareTo(numberY);
            }
            else if (DateTime.TryParse(textX, out dateX) && DateTime.TryParse(textY, out dateY))
            {
                result = dateX.CompareTo(dateY);
            }
            else
            {
                result = string.Compare(textX, textY, StringComparison.CurrentCulture);
            }

            return _sortOrder == SortOrder.Descending ? -result : result;
        }

        private string Text(ListViewItem item)
        {
            // An item with too few subitems sorts as empty text.
            return item.SubItems.Count > _column ? item.SubItems[_column].Text : "";
        }
    }
}
