using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WGDevTools.Helper
{
    /// <summary>
    /// Plain-text table: a header line, a dash line, then one line per row; every column is padded
    /// to its widest cell. A row with more or fewer cells than the header is printed as it is.
    /// </summary>
    public class TablePrinter
    {
        private readonly List<string[]> rows = new List<string[]>();

        public TablePrinter(params string[] columnNames)
        {
            AddRow(columnNames);
        }

        public void AddRow(params object[] cells)
        {
            rows.Add(cells.Select(c => Convert.ToString(c)).ToArray());
        }

        public string Print()
        {
            int[] widths = new int[rows.Max(r => r.Length)];
            foreach (string[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    widths[i] = Math.Max(widths[i], row[i].Length);
                }
            }

            StringBuilder text = new StringBuilder();
            foreach (string[] row in rows)
            {
                text.AppendLine("| " + string.Join(" | ", row.Select((cell, i) => cell.PadRight(widths[i]))) + " |");
                if (row == rows[0])
                {
                    text.AppendLine(new string('-', widths.Sum() + 3 * widths.Length + 1));
                }
            }
            return text.ToString();
        }
    }
}
