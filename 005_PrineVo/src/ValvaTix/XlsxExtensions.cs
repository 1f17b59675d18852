/*
 * Extension helpers for EPPlus ranges. They convert between 1-based column numbers and letter
 * labels, test whether a row contains given texts, and read a cell's text as a string, double or
 * int with a default.
 */
using TalriRo;
using PrineVo;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ValvaTix
{
    public static class XlsxExtensions
    {
        /// <summary>
        /// Bijective base-26 with A=1. Example for 28: (28-1)%26=1 gives 'B', then (28-1)/26=1;
        /// (1-1)%26=0 gives 'A'. Result "AB".
        /// </summary>
        public static string ColumnLabel(this int col)
        {
            int columnIndex = col;
            var columnLabel = string.Empty;
            while (columnIndex > 0)
            {
                int modulo = (columnIndex - 1) % 26;
                columnLabel = Convert.ToChar('A' + modulo) + columnLabel;
                columnIndex = (columnIndex - modulo) / 26;
            }
            return columnLabel;
        }

        public static int ColumnIndex(this string colLabel)
        {
            int colIndex = 0;
            for (int i = 0, j = colLabel.Count() - 1; i < colLabel.Count(); i++, j--)
            {
                // Each character counts as its code minus 64, so 'A'..'Z' give 1..26, weighted by
                // powers of 26. Example "AB": 1*26 + 2*1 = 28.
                int exponent = Convert.ToInt32(colLabel[i]) - 64;
                colIndex += exponent * (int)Math.Pow(26, j);
            }
            return colIndex;
        }

        public static bool MatchIf(this ExcelRange row, params string[] values)
        {
            if (row == null || values == null) return false;
            var matchedValues = 0;
            // Every pair of cell and value that matches adds one, so a value found in two cells
            // counts twice. An empty values array returns true.
            foreach (var cell in row)
            {
                foreach (var value in values)
                {
                    if (cell.Text.Is(value)) matchedValues++;
                }
            }
            return matchedValues >= values.Length;
        }

        public static bool IsEmpty(this ExcelRangeBase cell)
        {
            return cell == null || string.IsNullOrEmpty(cell.Text);
        }

        public static string ColumnName(this ExcelRangeBase cell)
        {
            // Same conversion as ColumnLabel, applied to the range's first column.
            int columnIndex = cell.Start.Column;
            var columnLabel = string.Empty;
            var modulo = 0;
            while (columnIndex > 0)
            {
                modulo = (columnIndex - 1) % 26;
                columnLabel = ((char)('A' + modulo)) + columnLabel;
                columnIndex = (columnIndex - modulo) / 26;
            }
            return columnLabel;
        }

        public static string ToText(this ExcelRangeBase cell, string defaultValue = "")
        {
            // A null cell or empty text gives defaultValue.
            return cell == null ? defaultValue
                : string.IsNullOrEmpty(cell.Text) ? defaultValue
                : cell.Text;
        }

        public static double ToDouble(this ExcelRangeBase cell, double def = 00)
        {
            return cell == null ? def : cell.Text.ToDouble();
        }

        public static int ToInt(this ExcelRangeBase cell, int def = 0)
        {
            return cell == null ? def : cell.Text.ToInt();
        }
    }
}
