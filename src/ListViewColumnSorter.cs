using System;
using System.Collections;
using System.Windows.Forms;
namespace phototime {
/// <summary>
/// Sorts the list view's rows by the text of column SortColumn, as Order says. With no order set
/// the rows stay as they came.
/// </summary>
public class ListViewColumnSorter : IComparer
{
  public int SortColumn = 0;
  public SortOrder Order = SortOrder.None;
  public int Compare(object x, object y) {
   int result = string.Compare(((ListViewItem)x).SubItems[SortColumn].Text, ((ListViewItem)y).SubItems[SortColumn].Text);
   if (Order == SortOrder.Ascending) return result;
   if (Order == SortOrder.Descending) return -result;
   return 0;
  }
 }
}
