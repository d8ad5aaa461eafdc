/*
 * Sorts the list's items by the bound property of a clicked grid column header. It replaces the
 * items' single sort description each time, and flips the direction on repeated clicks of the same
 * column.
 */
namespace Intuit.Dalvevik.Map.UI.Wpf
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// A list view that sorts its items by a column when the column's header is clicked (again: the
    /// other direction).
    /// </summary>
    public class SortableListView : ListView
    {
        /// <summary>
        /// The property path last sorted by and its direction; together they decide whether the
        /// next click on that column reverses the order.
        /// </summary>
        private string sortedBy;
        private ListSortDirection direction;

        public SortableListView()
        {
            // Header clicks bubble up from the grid view's headers, so one handler on the list
            // covers every column.
            this.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(this.OnHeaderClick));
        }

        private void OnHeaderClick(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = e.OriginalSource as GridViewColumnHeader;
            Binding binding = header?.Column?.DisplayMemberBinding as Binding;
            // A header without a column, or a column shown without a plain Binding as its
            // DisplayMemberBinding, has no property to sort by and is ignored.
            if (binding == null)
            {
                return;
            }

            string property = binding.Path.Path;
            // Only an ascending sort of the same property turns descending; a new column, or a
            // click after descending, starts ascending, so clicking one column three times gives
            // ascending, descending, ascending.
            this.direction = property == this.sortedBy && this.direction == ListSortDirection.Ascending
                ? ListSortDirection.Descending : ListSortDirection.Ascending;
            this.sortedBy = property;
            this.Items.SortDescriptions.Clear();
            this.Items.SortDescriptions.Add(new SortDescription(property, this.direction));
        }
    }
}
