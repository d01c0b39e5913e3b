/*
 * Re-sorts a ListView when a column header is clicked, by changing the column and direction held
 * by the sorter already attached to the list. A click on a new column sorts it ascending, and a
 * click on the current column flips the direction.
 */
using System;

namespace phototime
{
    //ListView排序类
    public class ListViewHelper
    {
        public static void ListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            System.Windows.Forms.ListView lv = sender as System.Windows.Forms.ListView;

            // The sender must be a ListView whose ListViewItemSorter is a ListViewColumnSorter, or
            // this line throws.
            if (e.Column != (lv.ListViewItemSorter as ListViewColumnSorter).SortColumn)
            {
                //更改SortColumn，开始升序排序
                (lv.ListViewItemSorter as ListViewColumnSorter).SortColumn = e.Column;
                (lv.ListViewItemSorter as ListViewColumnSorter).Order = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                //如果SortColumn和单击的栏目一致，则重复排序
                if ((lv.ListViewItemSorter as ListViewColumnSorter).Order == System.Windows.Forms.SortOrder.Ascending)
                {
                    (lv.ListViewItemSorter as ListViewColumnSorter).Order = System.Windows.Forms.SortOrder.Descending;
                }
                else
                {
                    (lv.ListViewItemSorter as ListViewColumnSorter).Order = System.Windows.Forms.SortOrder.Ascending;
                }
            }

            // Changing the sorter's properties does not reorder the items, so this call applies
            // them.
            lv.Sort();
        }
    }
}
