/*
 * SplitCsvGrid cuts the text into lines, drops a trailing carriage return from each, and hands
 * each line to SplitCsvLine, which walks it one character at a time. Only the first two cells of a
 * line are used, and a name that repeats keeps its first code.
 */
using System.Collections.Generic;
using System.Text;

namespace WelbeLix
{
    // Reads a two-column CSV text (a name, then its code; a field may be "quoted", with "" for a quote inside)
    // into name -> code, in the file's order. Blank lines and lines without a name are skipped.
    public static class CSVReader
    {
        public static Dictionary<string, string> SplitCsvGrid(string csvText)
        {
            Dictionary<string, string> grid = new Dictionary<string, string>();

            // Null text is read as empty: its single blank line is skipped, giving an empty
            // dictionary.
            foreach (string line in (csvText ?? string.Empty).Split('\n'))
            {
                List<string> cells = SplitCsvLine(line.TrimEnd('\r'));

                // SplitCsvLine always returns at least one cell, so cells[0] exists even for a
                // blank line.
                if (cells[0] == string.Empty || grid.ContainsKey(cells[0]))
                    continue;

                // A name with no comma gets an empty code; cells after the second are ignored.
                grid.Add(cells[0], cells.Count > 1 ? cells[1] : string.Empty);
            }

            return grid;
        }

        private static List<string> SplitCsvLine(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (quoted)
                {
                    // Inside quotes, "" becomes one quote and skips its second half, while a lone
                    // quote closes the quoting. For example, "a""b",c gives the cells a"b and c.
                    // Commas inside quotes stay in the cell.
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        cell.Append(c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    // Cells are trimmed, so spaces at a cell's ends go even when they were inside
                    // quotes.
                    cells.Add(cell.ToString().Trim());
                    cell.Length = 0;
                }
                else
                    cell.Append(c);
            }

            cells.Add(cell.ToString().Trim());
            return cells;
        }
    }
}
