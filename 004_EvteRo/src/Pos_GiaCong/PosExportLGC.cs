/*
 * Writes a grouped item list into an xlsx template, then prints or saves it. DoExportLGC first
 * walks dtItem in order and builds dataOut. Each time a Group1 to Group4 value starts, it inserts
 * a numbered header row, then adds a copy of the item row. The info table and dataOut then go
 * through one XlsxExporter. In the per-row callback, each header is coloured and its sheet row
 * kept in a per-level stack, and a GetSubTotal fragment is appended to an earlier header's
 * SoLuongM2 cell once the row that ends that header's group is reached. Headers still open after
 * the last row are closed against the row after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace EvteRo.Pos_GiaCong
{
    public static class PosExportLGC
    {
        /// <summary>
        /// dtInfo needs at least one row, or Rows[0] throws. The items should arrive with each
        /// group's rows adjacent, because a group value that comes back after a different one gets
        /// a second header. print selects Print over Save; fileName names the template handed to
        /// XlsxExporter.
        /// </summary>
        public static void DoExportLGC(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print, string fileName = "S08F_LenhGiaCong.xlsx")
        {
            // The exporter's Reader is used twice: here to locate the template's columns, and
            // after ExportItems to patch formulas into cells it has already written.
            var exporter = new XlsxExporter(fileName);
            // Working on a copy keeps dtInfo unchanged while actionInfo and FillNgayThangNam edit
            // the first row.
            var info = dtInfo.Copy();
            var infoRow = info.Rows[0];
            actionInfo?.Invoke(infoRow);

            /* tao du lieu ghi ra */
            var dataOut = dtItem.Clone();
            // Clone copied only the schema, so these columns are added to carry the header text,
            // the closing position and the level flags that the export callback reads.
            DataUtil.AddColumn(dataOut, "DienGiai");
            DataUtil.AddColumn(dataOut, "SubTotal");
            DataUtil.AddColumn(dataOut, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup4", typeof(bool));
            // STT is dropped and recreated through AddColumn so it does not keep the source
            // column's type, because header rows store text such as "2.1" or a letter in it.
            if (dataOut.Columns.Contains("STT"))
            {
                dataOut.Columns.Remove("STT");
            }

            DataUtil.AddColumn(dataOut, "STT");

            // index counts item rows already copied and is also the position of the next dtItem
            // row for the lookahead. groupN is the open value at each level, or "" when none is
            // open. rowGroupN is the last header made at that level, and indexGroupN is its
            // running number under the parent.
            var index = 0;
            var group1 = "";
            var group2 = "";
            var group3 = "";
            var group4 = "";
            DataRow rowGroup1 = null;
            DataRow rowGroup2 = null;
            DataRow rowGroup3 = null;
            DataRow rowGroup4 = null;
            var indexGroup1 = 0;
            var indexGroup2 = 0;
            var indexGroup3 = 0;
            var indexGroup4 = 0;
            // CopyRow uses these dtItem columns to move an item's values into its dataOut copy.
            var columns = DataUtil.GetColumns(dtItem);
            // The column layout is parsed from the template row that holds the "STT" cell.
            var col = ColLenhGiaCong.Parse(exporter.Reader, exporter.Reader.FindCell("STT").Row);

            foreach (DataRow row in dtItem.Rows)
            {
                var currentGroup1 = CoreCols.GetString("Group1", row);
                var currentGroup2 = CoreCols.GetString("Group2", row);
                var currentGroup3 = CoreCols.GetString("Group3", row);
                var currentGroup4 = CoreCols.GetString("Group4", row);

                /* nhom cap 1 */
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(currentGroup1))
                {
                    // A level-1 header opens only when no level-1 group is open and this row has a
                    // value. Opening it clears every lower group and counter, so numbering below
                    // restarts at 1.
                    group1 = currentGroup1;
                    rowGroup1 = dataOut.NewRow();
                    // indexGroup1 is never reset, so level-1 numbers run on across the whole
                    // sheet, passing 1, 2, 3 to ToRoman.
                    rowGroup1["STT"] = NumUtils.ToRoman(indexGroup1 += 1);
                    rowGroup1["DienGiai"] = group1;
                    rowGroup1["IsGroup1"] = true;
                    dataOut.Rows.Add(rowGroup1);

                    indexGroup2 = 0;
                    indexGroup3 = 0;
                    indexGroup4 = 0;
                    group2 = "";
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group2) && !string.IsNullOrEmpty(currentGroup2))
                {
                    group2 = currentGroup2;
                    rowGroup2 = dataOut.NewRow();
                    // Level-2 numbers are plain integers that restart under each level-1 header.
                    rowGroup2["STT"] = (indexGroup2 += 1) + "";
                    rowGroup2["DienGiai"] = group2;
                    rowGroup2["IsGroup2"] = true;
                    dataOut.Rows.Add(rowGroup2);

                    indexGroup3 = 0;
                    indexGroup4 = 0;
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group3) && !string.IsNullOrEmpty(currentGroup3))
                {
                    group3 = currentGroup3;
                    rowGroup3 = dataOut.NewRow();
                    // Level-3 numbers are prefixed with the current level-2 number; under the
                    // second level-2 header they read "2.1", "2.2".
                    rowGroup3["STT"] = $"{indexGroup2}" + "." + (indexGroup3 += 1);
                    rowGroup3["DienGiai"] = group3;
                    rowGroup3["IsGroup3"] = true;
                    dataOut.Rows.Add(rowGroup3);

                    indexGroup4 = 0;
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group4) && !string.IsNullOrEmpty(currentGroup4))
                {
                    group4 = currentGroup4;
                    rowGroup4 = dataOut.NewRow();
                    // Adding the counter to 96 gives lowercase letters in ASCII: 1 gives 'a' and 2
                    // gives 'b'. Past 26 the result is no longer a letter.
                    rowGroup4["STT"] = (char)(96 + (indexGroup4 += 1));
                    rowGroup4["DienGiai"] = group4;
                    rowGroup4["IsGroup4"] = true;
                    dataOut.Rows.Add(rowGroup4);
                }

                // The item follows any headers just opened, and its DienGiai is taken from
                // HangMuc.
                var rowCopy = dataOut.NewRow();
                DataUtil.CopyRow(row, rowCopy, columns);
                CoreCols.SetValue("DienGiai", rowCopy, CoreCols.GetString("HangMuc", row));
                dataOut.Rows.Add(rowCopy);


                // After each item, the next row's groups are compared with the open ones. A level
                // whose value changes is reset to "" so that the next row opens a fresh header
                // there. For the last row there is no lookahead, so its headers get no SubTotal
                // here.
                index++;
                if (index < dtItem.Rows.Count)
                {
                    var nextG1 = CoreCols.GetString("Group1", dtItem.Rows[index]);
                    var nextG2 = CoreCols.GetString("Group2", dtItem.Rows[index]);
                    var nextG3 = CoreCols.GetString("Group3", dtItem.Rows[index]);
                    var nextG4 = CoreCols.GetString("Group4", dtItem.Rows[index]);
                    /* group 4 */
                    if (!CoreCols.Is(nextG4, group4))
                    {
                        group4 = "";
                        if (rowGroup4 != null)
                        {
                            // SubTotal is the 0-based dtItem position of the item just copied;
                            // after the third item index is 3, so "2" is stored.
                            rowGroup4["SubTotal"] =
                                $"{index - 1}";
                        }
                    }

                    /* group 3 */
                    if (!CoreCols.Is(nextG3, group3))
                    {
                        group3 = "";
                        if (rowGroup3 != null)
                        {
                            rowGroup3["SubTotal"] =
                                $"{index - 1}";
                        }
                    }


                    /* group 2 */
                    if (!CoreCols.Is(nextG2, group2))
                    {
                        group2 = "";
                        if (rowGroup2 != null)
                        {
                            rowGroup2["SubTotal"] =
                                $"{index - 1}";
                        }
                    }

                    /* group 1 */
                    if (!CoreCols.Is(nextG1, group1))
                    {
                        group1 = "";
                        if (rowGroup1 != null)
                        {
                            rowGroup1["SubTotal"] =
                                $"{index - 1}";
                        }
                    }
                }
            }

            // The date fields are filled on the copy before ExportInfo, so the values this sets
            // are the ones written to the sheet.
            XlsxExporter.FillNgayThangNam(info);
            exporter.ExportInfo(info, null);


            // Each stack holds the sheet row of the open header at its level. Every push follows a
            // pop or an empty check, so a stack holds at most one entry.
            var g1Stack = new Stack<int>();
            var g2Stack = new Stack<int>();
            var g3Stack = new Stack<int>();
            var g4Stack = new Stack<int>();
            // curIndex keeps the last sheet row the callback saw, so groups still open after
            // ExportItems can be closed against the row after it.
            var curIndex = 1;
            var subtotalCol = col.SubTotalCol;
            // In the callback, index is the sheet row being written, not the dtItem position.
            exporter.ExportItems(dataOut, false, (cells, index, row) =>
            {
                // Header styling covers the row from column 1 to the end column that cells
                // reports.
                var range = cells[index, 1, index, cells.End.Column];
                curIndex = index;
                var applyStyle = false;
                var subTotal = CoreCols.GetInt("SubTotal", row);
                if (CoreCols.GetBool("IsGroup1", row))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224));
                    range.Style.Font.Color.SetColor(Color.Black);
                    range.Style.Font.Bold = true;
                    // A new header at the same level closes the previous one. For example, a
                    // level-2 header on row 10 with items on rows 11 to 13 and the next level-2
                    // header on row 14 gets GetSubTotal(10, 14) on cell (10, SoLuongM2).
                    if (g1Stack.Count > 0)
                    {
                        var start = g1Stack.Pop();
                        g1Stack.Push(index);
                        var sumRange = cells[start, col.SoLuongM2];
                        // += appends the fragment to whatever formula the header cell already
                        // holds instead of replacing it.
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g1Stack.Push(index);
                    }

                    // A header also closes every open group of a lower level, so a lower group
                    // stays open only until the next header of its own or a higher level or the
                    // end of the sheet.
                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var start = g3Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    if (g2Stack.Count > 0)
                    {
                        var start = g2Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    applyStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup2", row))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(250, 211, 180));
                    range.Style.Font.Color.SetColor(Color.Black);
                    range.Style.Font.Bold = true;
                    if (g2Stack.Count > 0)
                    {
                        var start = g2Stack.Pop();
                        g2Stack.Push(index);
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g2Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var start = g3Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    applyStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup3", row))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(217, 217, 217));
                    range.Style.Font.Color.SetColor(Color.Red);
                    range.Style.Font.Bold = true;
                    if (g3Stack.Count > 0)
                    {
                        var start = g3Stack.Pop();
                        g3Stack.Push(index);
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g3Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }

                    applyStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup4", row))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(215, 227, 188));
                    range.Style.Font.Color.SetColor(Color.Red);
                    range.Style.Font.Bold = true;
                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        g4Stack.Push(index);
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula += col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g4Stack.Push(index);
                    }

                    applyStyle = true;
                }

                if (applyStyle)
                {
                    range.Style.Font.Bold = true;
                }
            });

            // Groups still open are closed against curIndex + 1, so if the last written row is 40,
            // each open header gets GetSubTotal(start, 41).
            if (g1Stack.Count > 0)
            {
                var start = g1Stack.Pop();
                var sumRange = exporter.Reader.Worksheet.Cells[start, col.SoLuongM2];
                sumRange.Formula += col.GetSubTotal(start, curIndex + 1);
            }

            if (g2Stack.Count > 0)
            {
                var start = g2Stack.Pop();
                var sumRange = exporter.Reader.Worksheet.Cells[start, col.SoLuongM2];
                sumRange.Formula += col.GetSubTotal(start, curIndex + 1);
            }

            if (g3Stack.Count > 0)
            {
                var start = g3Stack.Pop();
                var sumRange = exporter.Reader.Worksheet.Cells[start, col.SoLuongM2];
                sumRange.Formula += col.GetSubTotal(start, curIndex + 1);
            }

            if (g4Stack.Count > 0)
            {
                var start = g4Stack.Pop();
                var sumRange = exporter.Reader.Worksheet.Cells[start, col.SoLuongM2];
                sumRange.Formula += col.GetSubTotal(start, curIndex + 1);
            }


            // print sends the sheet to Print; otherwise it is saved with Save(true).
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }
    }
}
