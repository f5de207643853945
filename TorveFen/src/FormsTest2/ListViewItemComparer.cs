/*
 * Orders ListView rows by the text of one sub-item column, in a direction fixed when the comparer
 * is built. Column 1 is read as a 16-bit integer and compared by value. Every other column is
 * compared as text with String.Compare, and the operands are swapped for descending order.
 */
using System.Windows.Forms;
using System;
using System.Collections;

namespace FormsTest2
{
    class ListViewItemComparer : IComparer
    {
        private int col;
        private bool isAscending;
        /// <summary>
        /// The parameterless constructor sorts on column 0 and leaves isAscending at its default of
        /// false, so text runs descending.
        /// </summary>
        public ListViewItemComparer()
        {
            col = 0;
        }
        public ListViewItemComparer(int column, bool ascending)
        {
            col = column;
            isAscending = ascending;
        }
        public int Compare(object x, object y)
        {

            if (1 == col)
            {
                // Convert.ToInt16 throws for text that is not a number or lies outside -32768 to
                // 32767.
                int mx = Convert.ToInt16(((ListViewItem)x).SubItems[col].Text);
                int my = Convert.ToInt16(((ListViewItem)y).SubItems[col].Text);
                // i stays 0 for equal values, so a tie such as 5 and 5 reports neither row as
                // larger.
                int i = 0;
                if (isAscending)
                {
                    if (mx > my)
                    {
                        i = 1;
                    }
                    else if (mx < my)
                    {
                        i = -1;
                    }
                    return i;
                }
                else
                {
                    // Descending flips the signs, so mx 3 and my 7 give 1, which puts 7 first.
                    if (mx > my)
                    {
                        i = -1;
                    }
                    else if (mx < my)
                    {
                        i = 1;
                    }
                    return i;
                }
            }
            else
            {
                // With isAscending true, x is compared to y, so text columns run A to Z, as
                // numbers run upwards above.
                if (isAscending)
                {
                    return String.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text);
                }
                else
                {
                    return String.Compare(((ListViewItem)y).SubItems[col].Text, ((ListViewItem)x).SubItems[col].Text);
                }

            }


        }

    }
}
