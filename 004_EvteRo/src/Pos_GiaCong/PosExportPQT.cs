/*
 * Builds Excel settlement sheets from XlsxExporter templates: each public method copies the first
 * info row for the header block, reshapes the item table, writes it to the sheet and then prints
 * or saves the workbook. The grouped exports walk the items in order and insert header rows for up
 * to four nested Group1..Group4 names, numbered as Roman numerals, integers, "n.m" pairs and
 * letters. A group lasts only while consecutive rows share its name. DoExportHDLe and DoExportXK
 * then keep one-slot stacks per level, appending subtotal formulas to each header's quantity cell
 * once the group's end row is known, while DoExportMasterXK folds rows with the same item code and
 * unit into one. The two period exports add contract values and the previous period's figures to
 * each item, write the table to three sheets and let the PQTSet helpers place rates and formulas
 * on the fourth.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;

namespace EvteRo.Pos_GiaCong
{
    /// <summary>
    /// The only static state is the read-only colsToCopyToHD list. Each public method opens its own
    /// XlsxExporter on a named template, so calls share no exporter and don't depend on each
    /// other's order.
    /// </summary>
    public static class PosExportPQT
    {
        //quyet toan
        public static void DoExportHDLe(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            // Interleaves item rows with header rows for up to four nesting levels, then gives
            // each header's quantity cell a subtotal formula built from the sheet rows of its
            // group. dtItem must be ordered so rows of one group are contiguous: a group continues
            // only while consecutive rows carry the same name, and a name that reappears later
            // starts a new header.
            var exporter = new XlsxExporter("S08F_PhieuQuyetToanHDLe.xlsx");

            // Works on a copy, so actionInfo and FillNgayThangNam can change the first info row
            // without touching the caller's table. dtInfo needs at least one row, or Rows[0]
            // throws.
            var rp = dtInfo.Copy();
            var rowInfo = rp.Rows[0];
            actionInfo?.Invoke(rowInfo);

            // Clone copies only the schema, so dtCopy starts empty and receives header and item
            // rows in output order.
            var dtCopy = dtItem.Clone();
            DataUtil.AddColumn(dtCopy, "DienGiai");
            DataUtil.AddColumn(dtCopy, "SubTotal");
            DataUtil.AddColumn(dtCopy, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup4", typeof(bool));
            // STT is dropped and re-added so the column comes from AddColumn instead of dtItem's
            // schema, which also moves it to the last position. Header rows store Roman numerals,
            // "n.m" text or a letter in it.
            if (dtCopy.Columns.Contains("STT")) { dtCopy.Columns.Remove("STT"); }
            DataUtil.AddColumn(dtCopy, "STT");

            int index = 0;
            // Columns are read from dtCopy, so CopyRow is handed the added columns as well, not
            // only dtItem's own.
            var columnsCopy = DataUtil.GetColumns(dtCopy);
            // groupN holds the name of the open group at level N. An empty string means no group
            // is open there, and that is what makes the next item carrying a name at that level
            // create a header row.
            var group1 = "";
            var group2 = "";
            var group3 = "";
            var group4 = "";
            // rowgN is the latest header row created at level N; the lookahead step below writes
            // its SubTotal when that group ends.
            DataRow rowg1 = null;
            DataRow rowg2 = null;
            DataRow rowg3 = null;
            DataRow rowg4 = null;

            // Per-level counters for header numbering. A new header at one level resets every
            // deeper counter, so numbering restarts under each parent.
            int indexG1 = 0;
            int indexG2 = 0;
            int indexG3 = 0;
            int indexG4 = 0;

            // The template's "[STT]" cell marks the column header row that Parse reads the layout
            // from.
            var col = ColPQToanPXK.Parse(exporter.Reader, exporter.Reader.FindCell("[STT]").Row);

            // These fixed columns override whatever Parse set: column 8 receives the subtotal
            // formulas and column 9 is the right edge of the row styling.
            col.SoLuongM2 = 8;
            col.GhiChu = 9;
            // Running number for item rows across the whole table, giving 1, 2, 3 and so on;
            // unlike header numbering it is not reset by group changes.
            int stt = 1;
            foreach (DataRow rowItem in dtItem.Rows)
            {
                var group1Row = rowItem.GetString("Group1");
                var group2Row = rowItem.GetString("Group2");
                var group3Row = rowItem.GetString("Group3");
                var group4Row = rowItem.GetString("Group4");

                // create row if first-time occur group
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(group1Row))
                {
                    // A level-1 header opens only when no level-1 group is open and this item has
                    // a Group1 name. Items with an empty Group1 never create one.
                    group1 = group1Row;
                    rowg1 = dtCopy.NewRow();
                    // Level-1 headers take Roman numerals from the shared counter, e.g. the third
                    // level-1 block gets ToRoman(3).
                    rowg1["STT"] = NumUtils.ToRoman(++indexG1);
                    rowg1["DienGiai"] = group1;
                    rowg1["IsGroup1"] = true;
                    dtCopy.Rows.Add(rowg1);

                    // Clearing the deeper names and counters forces fresh level 2 to 4 headers
                    // under the new parent, even if the item repeats the previous block's
                    // sub-group names.
                    indexG2 = 0;
                    indexG3 = 0;
                    indexG4 = 0;
                    group2 = "";
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group2) && !string.IsNullOrEmpty(group2Row))
                {
                    // Level-2 numbers are plain integers that restart at 1 under each level-1
                    // header.
                    group2 = group2Row;
                    rowg2 = dtCopy.NewRow();
                    rowg2["STT"] = (++indexG2).ToString() + "";
                    rowg2["DienGiai"] = group2;
                    rowg2["IsGroup2"] = true;
                    dtCopy.Rows.Add(rowg2);

                    indexG3 = 0;
                    indexG4 = 0;
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group3) && !string.IsNullOrEmpty(group3Row))
                {
                    group3 = group3Row;
                    rowg3 = dtCopy.NewRow();
                    // Level-3 numbers join the parent counter and their own, e.g. the second
                    // level-3 group under level-2 number 3 gives "3.2".
                    rowg3["STT"] = indexG2.ToString() + "." + (++indexG3).ToString();
                    rowg3["DienGiai"] = group3;
                    rowg3["IsGroup3"] = true;
                    dtCopy.Rows.Add(rowg3);

                    indexG4 = 0;
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group4) && !string.IsNullOrEmpty(group4Row))
                {
                    group4 = group4Row;
                    rowg4 = dtCopy.NewRow();
                    // Level-4 labels are letters: adding 96 maps 1 to 'a', 2 to 'b' and so on,
                    // stored as a char.
                    rowg4["STT"] = (char)(++indexG4 + 96);
                    rowg4["DienGiai"] = group4;
                    rowg4["IsGroup4"] = true;
                    dtCopy.Rows.Add(rowg4);
                }

                // The item row is added after any headers it opened, so each header sits directly
                // above its first item.
                var rowNew = dtCopy.NewRow();
                DataUtil.CopyRow(rowItem, rowNew, columnsCopy);
                // Items take their description from HangMuc, in the same DienGiai column that
                // holds the header names.
                rowNew.SetValue("DienGiai", rowItem.GetString("HangMuc"));
                dtCopy.Rows.Add(rowNew);

                rowNew.SetValue("STT", stt++);

                // subtotal for group
                index++;
                // index now points at the next dtItem row, and group ends are decided by comparing
                // against it. For the last row nothing happens here, so the final headers get no
                // SubTotal value.
                if (index < dtItem.Rows.Count)
                {
                    var group1Next = dtItem.Rows[index].GetString("Group1");
                    var group2Next = dtItem.Rows[index].GetString("Group2");
                    var group3Next = dtItem.Rows[index].GetString("Group3");
                    var group4Next = dtItem.Rows[index].GetString("Group4");

                    // When the next row's name at a level differs, the open name is cleared so the
                    // next iteration opens a new header, and the header gets SubTotal = index - 1,
                    // the dtItem position of the group's last item. Example: positions 0 and 1
                    // share Group2 P and position 2 has Q; after position 1, index is 2, so the P
                    // header gets SubTotal "1".
                    if (!group4Next.Is(group4))
                    {
                        group4 = "";
                        if (rowg4 != null)
                        {
                            rowg4["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    if (!group3Next.Is(group3))
                    {
                        group3 = "";
                        if (rowg3 != null)
                        {
                            rowg3["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    if (!group2Next.Is(group2))
                    {
                        group2 = "";
                        if (rowg2 != null)
                        {
                            rowg2["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    // Level 1 is checked last. Clearing group1 is enough to reset deeper levels
                    // too, because the new level-1 header in the next iteration clears groups 2 to
                    // 4.
                    if (!group1Next.Is(group1))
                    {
                        group1 = "";
                        if (rowg1 != null)
                        {
                            rowg1["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                }
            }

            // FillNgayThangNam runs on the copied info table before ExportInfo writes it to the
            // sheet.
            XlsxExporter.FillNgayThangNam(rp, 0);
            exporter.ExportInfo(rp);

            // Each stack holds at most one entry, the sheet row of the open header at that level:
            // every push comes after a pop or an empty check.
            var g1Stack = new Stack<int>();  //tong cho moi nhom 1
            var g2Stack = new Stack<int>();  //tong cho moi nhom 2
            var g3Stack = new Stack<int>();
            var g4Stack = new Stack<int>();
            // Records the last sheet row the callback saw, so groups still open after the export
            // can be closed at curIndex + 1.
            var curIndex = 1;

            // The callback receives the target cells, a sheet row number and the dtCopy row. Rows
            // with no IsGroup flag get no styling here; header rows get a level colour, bold font
            // and the subtotal bookkeeping.
            exporter.ExportItems(dtCopy, false, (cells, index, row) =>
            {
                // Styling covers columns 1 through GhiChu, set to 9 above, of the current sheet
                // row.
                var rCells = cells[index, 1, index, col.GhiChu];
                curIndex = index;
                var changeBold = false;
                var subTotal = row.GetInt("SubTotal", 0);
                if (row.GetBool("IsGroup1", false))
                {
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224));
                    rCells.Style.Font.Color.SetColor(Color.Black);
                    rCells.Style.Font.Bold = true;

                    // A new level-1 header closes the previous level-1 group: that header's
                    // SoLuongM2 cell gets GetSubTotal(previous header row, this row) appended, and
                    // this row becomes the open one. Example: level-1 headers at rows 10 and 25
                    // append GetSubTotal(10, 25) on row 10. The formula is appended, so text
                    // already in that cell's formula stays in front.
                    if (g1Stack.Count > 0)
                    {
                        var i1 = g1Stack.Pop();
                        g1Stack.Push(index);
                        var cell2 = cells[i1, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i1, index);
                    }
                    else
                    {
                        g1Stack.Push(index);
                    }

                    // A new level-1 header also ends any open level-4, level-3 and level-2 group.
                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell2 = cells[i4, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i4, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        var cell2 = cells[i3, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i3, index);
                    }

                    if (g2Stack.Count > 0)
                    {
                        var i2 = g2Stack.Pop();
                        var cell2 = cells[i2, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i2, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup2", false))
                {
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(250, 211, 180));
                    rCells.Style.Font.Color.SetColor(Color.Black);
                    rCells.Style.Font.Bold = true;

                    // Same close-and-replace step one level down. A level-2 header also ends open
                    // level-4 and level-3 groups at this row but leaves the level-1 group open.
                    if (g2Stack.Count > 0)
                    {
                        var i2 = g2Stack.Pop();
                        g2Stack.Push(index);
                        var cell2 = cells[i2, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i2, index);
                    } else
                    {
                        g2Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell2 = cells[i4, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i4, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        var cell2 = cells[i3, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i3, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup3", false))
                {
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(217, 217, 217));
                    rCells.Style.Font.Color.SetColor(Color.Red);
                    rCells.Style.Font.Bold = true;

                    // A level-3 header closes the previous level-3 group and any open level-4
                    // group.
                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        g3Stack.Push(index);
                        var cell2 = cells[i3, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i3, index);
                    } else
                    {
                        g3Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell2 = cells[i4, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i4, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup4", false))
                {
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(215, 227, 188));
                    rCells.Style.Font.Color.SetColor(Color.Red);
                    rCells.Style.Font.Bold = true;

                    // Level-4 headers only replace the previous level-4 group, as there is no
                    // deeper level to close.
                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        g4Stack.Push(index);
                        var cell2 = cells[i4, col.SoLuongM2];
                        cell2.Formula += col.GetSubTotal(i4, index);
                    }
                    else
                    {
                        g4Stack.Push(index);
                    }

                    changeBold = true;
                }

                if (changeBold)
                {
                    rCells.Style.Font.Bold = true;
                }
            });

            // Groups still open after the last row end one past the last written row. This matches
            // the callback, where the second argument is also the first row after the group.
            // Example: last row 40 with an open level-1 header at row 30 appends GetSubTotal(30,
            // 41).
            if (g1Stack.Count > 0)
            {
                var i1 = g1Stack.Pop();
                // Outside the callback the cells come from the reader's current worksheet, the one
                // ExportItems just wrote to.
                var cell2 = exporter.Reader.Worksheet.Cells[i1, col.SoLuongM2];
                cell2.Formula += col.GetSubTotal(i1, curIndex + 1);
            }
            if (g2Stack.Count > 0)
            {
                var i2 = g2Stack.Pop();
                var cell2 = exporter.Reader.Worksheet.Cells[i2, col.SoLuongM2];
                cell2.Formula += col.GetSubTotal(i2, curIndex + 1);
            }
            if (g3Stack.Count > 0)
            {
                var i3 = g3Stack.Pop();
                var cell2 = exporter.Reader.Worksheet.Cells[i3, col.SoLuongM2];
                cell2.Formula += col.GetSubTotal(i3, curIndex + 1);
            }
            if (g4Stack.Count > 0)
            {
                var i4 = g4Stack.Pop();
                var cell2 = exporter.Reader.Worksheet.Cells[i4, col.SoLuongM2];
                cell2.Formula += col.GetSubTotal(i4, curIndex + 1);
            }

            // The page size is set before either output path, so it applies to both printing and
            // saving.
            exporter.PageSize = XlsxPageSize.A4L;
            // Printing and saving are alternatives: print calls Print, otherwise Save(true) runs.
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        //QUYET TOAN XUAT KHO THEO PIVOT PAGE - OUT
        public static void DoExportXK(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            // Same header-and-subtotal layout as DoExportHDLe on the S08F_PhieuQuyetToanXK
            // template. Item rows here get no running STT value, so only header rows are numbered.
            var exporter = new XlsxExporter("S08F_PhieuQuyetToanXK.xlsx");

            // dtInfo needs at least one row; actionInfo edits the copy, not the caller's table.
            var rp = dtInfo.Copy();
            var rowInfo = rp.Rows[0];
            actionInfo?.Invoke(rowInfo);

            var dtCopy = dtItem.Clone();
            DataUtil.AddColumn(dtCopy, "DienGiai");
            DataUtil.AddColumn(dtCopy, "SubTotal");
            DataUtil.AddColumn(dtCopy, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dtCopy, "IsGroup4", typeof(bool));
            // STT is rebuilt as the last column so header rows can hold Roman numerals, "n.m" text
            // and letters.
            if (dtCopy.Columns.Contains("STT")) { dtCopy.Columns.Remove("STT"); }
            DataUtil.AddColumn(dtCopy, "STT");

            int index = 0;
            var columnsCopy = DataUtil.GetColumns(dtCopy);
            var group1 = "";
            var group2 = "";
            var group3 = "";
            var group4 = "";
            DataRow rowg1 = null;
            DataRow rowg2 = null;
            DataRow rowg3 = null;
            DataRow rowg4 = null;

            int indexG1 = 0;
            int indexG2 = 0;
            int indexG3 = 0;
            int indexG4 = 0;

            // Layout comes from the "[STT]" header row, then the subtotal column and the styling
            // edge are fixed at 8 and 9.
            var col = ColPQToanPXK.Parse(exporter.Reader, exporter.Reader.FindCell("[STT]").Row);

            col.SoLuongM2 = 8;
            col.GhiChu = 9;
            foreach (DataRow rowItem in dtItem.Rows)
            {
                var group1Row = rowItem.GetString("Group1");
                var group2Row = rowItem.GetString("Group2");
                var group3Row = rowItem.GetString("Group3");
                var group4Row = rowItem.GetString("Group4");

                // create row if first-time occur group
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(group1Row))
                {
                    // Header creation matches DoExportHDLe: Roman numerals, integers,
                    // "parent.child" and letters for levels 1 to 4, each deeper counter reset by
                    // its parent.
                    group1 = group1Row;
                    rowg1 = dtCopy.NewRow();
                    rowg1["STT"] = NumUtils.ToRoman(++indexG1);
                    rowg1["DienGiai"] = group1;
                    rowg1["IsGroup1"] = true;
                    dtCopy.Rows.Add(rowg1);

                    indexG2 = 0;
                    indexG3 = 0;
                    indexG4 = 0;
                    group2 = "";
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group2) && !string.IsNullOrEmpty(group2Row))
                {
                    group2 = group2Row;
                    rowg2 = dtCopy.NewRow();
                    rowg2["STT"] = (++indexG2).ToString() + "";
                    rowg2["DienGiai"] = group2;
                    rowg2["IsGroup2"] = true;
                    dtCopy.Rows.Add(rowg2);

                    indexG3 = 0;
                    indexG4 = 0;
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group3) && !string.IsNullOrEmpty(group3Row))
                {
                    group3 = group3Row;
                    rowg3 = dtCopy.NewRow();
                    rowg3["STT"] = indexG2.ToString() + "." + (++indexG3).ToString();
                    rowg3["DienGiai"] = group3;
                    rowg3["IsGroup3"] = true;
                    dtCopy.Rows.Add(rowg3);

                    indexG4 = 0;
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group4) && !string.IsNullOrEmpty(group4Row))
                {
                    group4 = group4Row;
                    rowg4 = dtCopy.NewRow();
                    rowg4["STT"] = (char)(++indexG4 + 96);
                    rowg4["DienGiai"] = group4;
                    rowg4["IsGroup4"] = true;
                    dtCopy.Rows.Add(rowg4);
                }

                // DienGiai takes HangMuc; STT is not assigned for item rows in this export.
                var rowNew = dtCopy.NewRow();
                DataUtil.CopyRow(rowItem, rowNew, columnsCopy);
                rowNew.SetValue("DienGiai", rowItem.GetString("HangMuc"));
                dtCopy.Rows.Add(rowNew);

                // subtotal for group
                index++;
                // Lookahead marks group ends: each level whose next name differs clears its open
                // name and stores the current item's dtItem position, index - 1, in that header's
                // SubTotal.
                if (index < dtItem.Rows.Count)
                {
                    var group1Next = dtItem.Rows[index].GetString("Group1");
                    var group2Next = dtItem.Rows[index].GetString("Group2");
                    var group3Next = dtItem.Rows[index].GetString("Group3");
                    var group4Next = dtItem.Rows[index].GetString("Group4");

                    if (!group4Next.Is(group4))
                    {
                        group4 = "";
                        if (rowg4 != null)
                        {
                            rowg4["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    if (!group3Next.Is(group3))
                    {
                        group3 = "";
                        if (rowg3 != null)
                        {
                            rowg3["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    if (!group2Next.Is(group2))
                    {
                        group2 = "";
                        if (rowg2 != null)
                        {
                            rowg2["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                    if (!group1Next.Is(group1))
                    {
                        group1 = "";
                        if (rowg1 != null)
                        {
                            rowg1["SubTotal"] = string.Format("{0}", index - 1);
                        }
                    }
                }
            }

            // The info copy is completed before ExportInfo writes it.
            XlsxExporter.FillNgayThangNam(rp, 0);
            exporter.ExportInfo(rp);

            var g1Stack = new Stack<int>();  //tong cho moi nhom 1
            var g2Stack = new Stack<int>();  //tong cho moi nhom 2
            var g3Stack = new Stack<int>();
            var g4Stack = new Stack<int>();
            var curIndex = 1;

            // Same stack-based subtotal scheme as in DoExportHDLe: one open header per level,
            // closed by the next header of that level or of a higher level, and leftovers are
            // closed after the loop.
            exporter.ExportItems(dtCopy, false, (cells, index, row) =>
            {
                var rCells = cells[index, 1, index, col.GhiChu];
                curIndex = index;
                var changeBold = false;
                var subTotal = row.GetInt("SubTotal", 0);
                // Level-1 header: fill colour and black font, then close the previous level-1
                // group and any open level 4, 3 and 2 groups at this row.
                if (row.GetBool("IsGroup1", false))
                {
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224));
                    rCells.Style.Font.Color.SetColor(Color.Black);

                    if (g1Stack.Count > 0)
                    {
                        var i1 = g1Stack.Pop();
                        g1Stack.Push(index);
                        var cell1 = cells[i1, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i1, index);
                    }
                    else
                    {
                        g1Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell1 = cells[i4, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i4, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        var cell1 = cells[i3, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i3, index);
                    }

                    if (g2Stack.Count > 0)
                    {
                        var i2 = g2Stack.Pop();
                        var cell1 = cells[i2, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i2, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup2", false))
                {
                    // A level-2 header closes its predecessor plus any open level-4 and level-3
                    // groups, keeping the level-1 group open.
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(250, 211, 180));
                    rCells.Style.Font.Color.SetColor(Color.Black);

                    if (g2Stack.Count > 0)
                    {
                        var i2 = g2Stack.Pop();
                        g2Stack.Push(index);
                        var cell1 = cells[i2, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i2, index);
                    }
                    else
                    {
                        g2Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell1 = cells[i4, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i4, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        var cell1 = cells[i3, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i3, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup3", false))
                {
                    // Level-3 headers use a red font and close the previous level-3 group and any
                    // open level-4 group.
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(217, 217, 217));
                    rCells.Style.Font.Color.SetColor(Color.Red);

                    if (g3Stack.Count > 0)
                    {
                        var i3 = g3Stack.Pop();
                        g3Stack.Push(index);
                        var cell1 = cells[i3, col.SoLuongM2];

                        cell1.Formula += col.GetSubTotal(i3, index);
                    }
                    else
                    {
                        g3Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        var cell1 = cells[i4, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i4, index);
                    }

                    changeBold = true;
                }
                else if (row.GetBool("IsGroup4", false))
                {
                    // Level-4 headers only replace the previous level-4 group.
                    rCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                    rCells.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(215, 227, 188));
                    rCells.Style.Font.Color.SetColor(Color.Red);

                    if (g4Stack.Count > 0)
                    {
                        var i4 = g4Stack.Pop();
                        g4Stack.Push(index);
                        var cell1 = cells[i4, col.SoLuongM2];
                        cell1.Formula += col.GetSubTotal(i4, index);
                    }
                    else
                    {
                        g4Stack.Push(index);
                    }

                    changeBold = true;
                }

                // The branches above set only fill and font colour here, so bold is applied in
                // this single place for every header level.
                if (changeBold)
                {
                    rCells.Style.Font.Bold = true;
                }
            });

            // Leftover open groups end at curIndex + 1, one row past the last exported row.
            if (g1Stack.Count > 0)
            {
                var i1 = g1Stack.Pop();
                var cell1 = exporter.Reader.Worksheet.Cells[i1, col.SoLuongM2];
                cell1.Formula += col.GetSubTotal(i1, curIndex + 1);
            }
            if (g2Stack.Count > 0)
            {
                var i2 = g2Stack.Pop();
                var cell1 = exporter.Reader.Worksheet.Cells[i2, col.SoLuongM2];
                cell1.Formula += col.GetSubTotal(i2, curIndex + 1);
            }
            if (g3Stack.Count > 0)
            {
                var i3 = g3Stack.Pop();
                var cell1 = exporter.Reader.Worksheet.Cells[i3, col.SoLuongM2];
                cell1.Formula += col.GetSubTotal(i3, curIndex + 1);
            }
            if (g4Stack.Count > 0)
            {
                var i4 = g4Stack.Pop();
                var cell1 = exporter.Reader.Worksheet.Cells[i4, col.SoLuongM2];
                cell1.Formula += col.GetSubTotal(i4, curIndex + 1);
            }

            // Page size is set before the print-or-save choice so both outputs use it.
            exporter.PageSize = XlsxPageSize.A4L;
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        //NHOM PXK TREN 1 DONG - OUT
        public static void DoExportMasterXK(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            // Collapses dtItem into one row per item code and unit, then exports the merged rows
            // with no grouping or subtotals.
            var exporter = new XlsxExporter("S08F_PhieuQuyetToanXKTongHop.xlsx");

            var rp = dtInfo.Copy();
            var rowInfo = rp.Rows[0];
            actionInfo?.Invoke(rowInfo);

            // Schema only; merged rows are imported one per key.
            var dtCopy = dtItem.Clone();
            var i = 0;
            // Keys already merged. A key is the lower-cased MaHang and MaDVT joined by "_", so
            // codes that differ only in letter case share one key.
            var projectKeyHashes = new HashSet<string>();

            while (i < dtItem.Rows.Count)
            {
                var row = dtItem.Rows[i];
                var mahang = row.GetString(Cols.MaHang);
                var dvt = row.GetString(Cols.MaDVT);
                var key = (mahang + "_" + dvt).ToLower();
                // Only the first row of each key is imported. Later rows with that key are skipped
                // here because the inner scan already folded their values in.
                if (!projectKeyHashes.Contains(key))
                {
                    projectKeyHashes.Add(key);
                    dtCopy.ImportRow(row);
                    // ImportRow appends at the end, so the last row is the one just imported.
                    var rowNew = dtCopy.Rows[dtCopy.Rows.Count - 1];
                    var ghichu = row.GetString(Cols.GhiChu);
                    var gia = row.GetDouble(Cols.GiaVon);
                    var soluong = row.GetDouble(Cols.SoLuong);
                    var thanhtien = row.GetDouble(Cols.ThanhTien);

                    // The inner scan visits every later row and matches it on MaHang and MaDVT
                    // with Is.
                    var j = i + 1;
                    while (j < dtItem.Rows.Count)
                    {
                        var rowCheck = dtItem.Rows[j];
                        if (mahang.Is(rowCheck.GetString(Cols.MaHang)) && dvt.Is(rowCheck.GetString(Cols.MaDVT)))
                        {
                            var ghichuCheck = rowCheck.GetString(Cols.GhiChu);
                            // A later non-empty note replaces the earlier one, so the last
                            // non-empty GhiChu wins.
                            if (!string.IsNullOrEmpty(ghichuCheck))
                            {
                                ghichu = ghichuCheck;
                            }
                            var giaCheck = rowCheck.GetDouble(Cols.GiaVon);
                            // A later positive price replaces the earlier one, while zero or
                            // negative prices keep it, so the last positive GiaVon wins.
                            if (giaCheck > 0)
                            {
                                gia = giaCheck;
                            }
                            // Quantities and amounts are summed. Example: rows with qty 2, price
                            // 10, amount 20 and qty 3, price 0, amount 30 for the same code and
                            // unit give one row with qty 5, price 10 and amount 50.
                            soluong += rowCheck.GetDouble(Cols.SoLuong);
                            thanhtien += rowCheck.GetDouble(Cols.ThanhTien);
                        }
                        j++;
                    }

                    // The merged values overwrite the imported copy; dtItem itself is unchanged.
                    rowNew["SoLuong"] = soluong;
                    rowNew["GiaVon"] = gia;
                    rowNew["ThanhTien"] = thanhtien;
                    rowNew["GhiChu"] = ghichu;
                }
                i++;
            }


            XlsxExporter.FillNgayThangNam(rp, 0);
            exporter.ExportInfo(rp);

            var curIndex = 1;
            // Unlike the grouped exports this passes true, and the callback only records the sheet
            // row.
            exporter.ExportItems(dtCopy, true, (cells, index, row) =>
            {
                curIndex = index;
            });
            exporter.PageSize = XlsxPageSize.A4L;
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        //YC THANH TOAN - IN
        static void PQTAddColumnHopDong(DataTable dtItemCopy)
        {
            // Extends the cloned item schema with every column the period exports fill: contract
            // values with the HD prefix, previous-period quantity and amount, the grouping
            // helpers, and STT re-added last. The HD columns must cover every name in
            // colsToCopyToHD, because the copy loop writes rowNew["HD" + c], and a DataRow throws
            // for an unknown column.
            DataUtil.AddColumn(dtItemCopy, "Index", typeof(int));
            DataUtil.AddColumn(dtItemCopy, "HDDoDai", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDoRong", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDoDay", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDSoLuongCW", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDSoLuongM2", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDSoLuongM", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDSoLuongM3", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDSoLuong", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDonGiaDa", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDonGiaGiaCong", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDonGiaDanhBong", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDDonGia", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "HDThanhTien", typeof(double));

            // Filled from the previous period's settlement items, whatever that period's number
            // is.
            DataUtil.AddColumn(dtItemCopy, "SoLuongDot1", typeof(double));
            DataUtil.AddColumn(dtItemCopy, "ThanhTienDot1", typeof(double));

            DataUtil.AddColumn(dtItemCopy, "DienGiai");
            DataUtil.AddColumn(dtItemCopy, "SubTotal");
            DataUtil.AddColumn(dtItemCopy, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dtItemCopy, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dtItemCopy, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dtItemCopy, "IsGroup4", typeof(bool));

            // STT is rebuilt so header rows can carry Roman numerals, "n.m" text and letters.
            if (dtItemCopy.Columns.Contains("STT")) { dtItemCopy.Columns.Remove("STT"); }
            DataUtil.AddColumn(dtItemCopy, "STT");
        }
        public static void DoExportPQTTheoDot(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            // DotTT defaults to 0 when missing; values below 2 are treated as period 1.
            var dot = dtInfo.Rows[0].GetInt("DotTT", 0);

            var dotTruoc = 1;
            // dotTruoc is the previous period only when dot > 1. For period 1 it stays 1 but goes
            // unused, because the previous-period lookup requires dot >= 2. Example: DotTT 3 gives
            // dot 3, dotTruoc 2 and part 2.
            if (dot > 1) { dotTruoc = dot - 1; } else { dot = 1; }
            // Period 1 uses the Dot1 template and every later period shares the Dot2 template,
            // e.g. DotTT 5 opens S08F_PhieuQuyetToanDot2.xlsx.
            var part = dot > 1 ? 2 : 1;
            var exporter = new XlsxExporter(string.Format("S08F_PhieuQuyetToanDot{0}.xlsx", part));

            var rp = dtInfo.Copy();
            var rowInfo = rp.Rows[0];
            actionInfo?.Invoke(rowInfo);

            var dtCopy = dtItem.Clone();
            PQTAddColumnHopDong(dtCopy);

            // ID1Ref is read after actionInfo ran, so a change made there decides which contract
            // and previous settlement are loaded.
            var id1Ref = rowInfo.GetString(Cols.ID1Ref);
            // dthd holds the contract items; each settlement item is matched to it below by ID =
            // IDItemReft.
            var dthd = PosHopDong.GetHopDongItem(id1Ref);

            // An empty table by default lets the per-item lookup test Rows.Count instead of null.
            // rowDot1 stays null when there is no previous period or no settlement is found for
            // it.
            var dtDot1 = new DataTable();
            DataRow rowDot1 = null;
            if (dot >= 2)
            {
                // Loads the settlement of period dotTruoc for the same contract and, if one
                // exists, its item rows.
                var dt = PosGiaCongs.GetID1PQTTheoDot(id1Ref, dotTruoc);
                if (dt.Rows.Count > 0)
                {
                    rowDot1 = dt.Rows[0];
                    var id1Dot1 = rowDot1.GetString(Cols.ID1);
                    dtDot1 = PosGiaCongs.GetPQTItem(id1Dot1);
                }
            }

            int index = 0;
            var group1 = "";
            var group2 = "";
            var group3 = "";
            var group4 = "";
            DataRow rowg1 = null;
            DataRow rowg2 = null;
            DataRow rowg3 = null;
            DataRow rowg4 = null;

            int indexG1 = 0;
            int indexG2 = 0;
            int indexG3 = 0;
            int indexG4 = 0;

            // Here the copied columns come from dtItem, so CopyRow fills only the source columns
            // and leaves the added ones to the steps below.
            var columnsCopy = DataUtil.GetColumns(dtItem);
            // The layout is found from the "STT" cell on the sheet the exporter starts on, and the
            // same col is reused when sheets 2 and 3 are written.
            var col = ColPQuyetToan.Parse(exporter.Reader, exporter.Reader.FindCell("STT").Row);
            foreach (DataRow rowItem in dtItem.Rows)
            {
                var group1Row = rowItem.GetString("Group1");
                var group2Row = rowItem.GetString("Group2");
                var group3Row = rowItem.GetString("Group3");
                var group4Row = rowItem.GetString("Group4");

                // create row if first-time occur group
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(group1Row))
                {
                    group1 = group1Row;
                    rowg1 = dtCopy.NewRow();
                    rowg1["STT"] = NumUtils.ToRoman(++indexG1);
                    rowg1["DienGiai"] = group1;
                    rowg1["IsGroup1"] = true;
                    // The level-1 header gets the item's MaDVTBo as TenDVT only when the item has
                    // no level 2, 3 or 4 name, that is, when this header is its innermost group.
                    if (string.IsNullOrEmpty(group2Row) && string.IsNullOrEmpty(group3Row) && string.IsNullOrEmpty(group4Row))
                    {
                        rowg1["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }
                    dtCopy.Rows.Add(rowg1);

                    indexG2 = 0;
                    indexG3 = 0;
                    indexG4 = 0;
                    group2 = "";
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group2) && !string.IsNullOrEmpty(group2Row))
                {
                    group2 = group2Row;
                    rowg2 = dtCopy.NewRow();
                    rowg2["STT"] = (++indexG2).ToString() + "";
                    rowg2["DienGiai"] = group2;
                    rowg2["IsGroup2"] = true;
                    // Same rule one level down: the unit goes on the level-2 header only if the
                    // item has no level-3 or level-4 name.
                    if (string.IsNullOrEmpty(group3Row) && string.IsNullOrEmpty(group4Row))
                    {
                        rowg2["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }
                    dtCopy.Rows.Add(rowg2);

                    indexG3 = 0;
                    indexG4 = 0;
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group3) && !string.IsNullOrEmpty(group3Row))
                {
                    group3 = group3Row;
                    rowg3 = dtCopy.NewRow();
                    rowg3["STT"] = indexG2.ToString() + "." + (++indexG3).ToString();
                    rowg3["DienGiai"] = group3;
                    rowg3["IsGroup3"] = true;
                    // A level-3 header takes the unit only when the item has no level-4 name.
                    if (string.IsNullOrEmpty(group4Row))
                    {
                        rowg3["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }
                    dtCopy.Rows.Add(rowg3);

                    indexG4 = 0;
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group4) && !string.IsNullOrEmpty(group4Row))
                {
                    group4 = group4Row;
                    rowg4 = dtCopy.NewRow();
                    rowg4["STT"] = (char)(++indexG4 + 96);
                    rowg4["DienGiai"] = group4;
                    rowg4["IsGroup4"] = true;
                    // Level 4 is the deepest level, so a level-4 header takes MaDVTBo
                    // unconditionally.
                    rowg4["TenDVT"] = rowItem.GetString("MaDVTBo");
                    dtCopy.Rows.Add(rowg4);
                }

                var rowNew = dtCopy.NewRow();
                DataUtil.CopyRow(rowItem, rowNew, columnsCopy);
                rowNew.SetValue("DienGiai", rowItem.GetString("HangMuc"));
                // IDItemReft links the settlement item both to its contract item, by ID, and to
                // the previous period's item, by IDItemReft.
                var id = rowItem.GetLong(Cols.IDItemReft);
                // SelectOne filters with an expression built from the numeric id; with no match
                // the HD columns stay unset.
                var rowHD = DataUtil.SelectOne(dthd, string.Format("ID={0}", id));
                if (rowHD != null)
                {
                    // Each name c from colsToCopyToHD is copied from the contract row into column
                    // "HD" + c.
                    foreach (var c in colsToCopyToHD)
                    {
                        rowNew["HD" + c] = rowHD[c];
                    }
                }

                // Runs only for period 2 and later when the previous settlement had items.
                // SoLuongDot1 and ThanhTienDot1 receive that period's SoLuong and ThanhTien, e.g.
                // period 3 rows show period 2 values.
                if (dtDot1.Rows.Count > 0)
                {
                    var rowDot = DataUtil.SelectOne(dtDot1, "IDItemReft=" + id);
                    if (rowDot != null)
                    {
                        rowNew["SoLuongDot1"] = rowDot["SoLuong"];
                        rowNew["ThanhTienDot1"] = rowDot["ThanhTien"];
                    }
                }

                dtCopy.Rows.Add(rowNew);

                index++;
                // Lookahead only clears open names here; there is no SubTotal bookkeeping, since
                // the sheets are formatted with FormatGroupNoSubTotal.
                if (index < dtItem.Rows.Count)
                {
                    var group1Next = dtItem.Rows[index].GetString("Group1");
                    var group2Next = dtItem.Rows[index].GetString("Group2");
                    var group3Next = dtItem.Rows[index].GetString("Group3");
                    var group4Next = dtItem.Rows[index].GetString("Group4");

                    if (!group4Next.Is(group4))
                    {
                        group4 = "";
                    }
                    if (!group3Next.Is(group3))
                    {
                        group3 = "";
                    }
                    if (!group2Next.Is(group2))
                    {
                        group2 = "";
                    }
                    if (!group1Next.Is(group1))
                    {
                        group1 = "";
                    }
                }
            }

            // The info copy is finished and written before the item table.
            XlsxExporter.FillNgayThangNam(rp, 0);
            exporter.ExportInfo(rp);
            // FillIndex receives the finished table, header rows included, before any sheet is
            // written.
            exporter.FillIndex(dtCopy);

            var ghiChu = col.GhiChu;
            // The same table is written to the first sheet, then to sheets 2 and 3, each with the
            // formatter of the parsed layout.
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            exporter.SelectSheet(2);
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            exporter.SelectSheet(3);
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            // Sheet 4 is selected last, and the PQTSet helpers all work on
            // exporter.Reader.Worksheet, so their labels and formulas land on sheet 4. Calling
            // them before this line would target sheet 3.
            exporter.SelectSheet(4);
            var workSheet = exporter.Reader.Worksheet;

            PQTSetTyLeTT(exporter, rowInfo);
            // The previous-period total is written only from period 2 on, using rowDot1 from the
            // lookup above.
            if (dot > 1)
            {
                PQTSetTTDotTruoc(exporter, rowDot1);
            }

            // The VAT labels and formulas are placed after the rate lines on the same sheet.
            PQTSetThueVAT(exporter, rowInfo);

            // Printing and saving are alternatives chosen by print.
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        public static void DoExportPQTFinal(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            // Same flow as DoExportPQTTheoDot on the fixed Final template. The period number here
            // only decides whether the previous period's settlement is loaded and its total
            // written.
            var dot = dtInfo.Rows[0].GetInt("DotTT", 0);

            var dotTruoc = 1;
            if (dot > 1) { dotTruoc = dot - 1; } else { dot = 1; }


            var exporter = new XlsxExporter("S08F_PhieuQuyetToanFinal.xlsx");

            var rp = dtInfo.Copy();
            var rowInfo = rp.Rows[0];
            actionInfo?.Invoke(rowInfo);

            // The empty clone gets the contract, previous-period and grouping columns before any
            // row is built.
            var dtCopy = dtItem.Clone();
            PQTAddColumnHopDong(dtCopy);

            // Contract items for ID1Ref, matched to settlement items by ID = IDItemReft.
            var dthd = PosHopDong.GetHopDongItem(rowInfo.GetString(Cols.ID1Ref));

            var dtDot1 = new DataTable();
            DataRow rowDot1 = null;
            // For period 2 and later, loads the previous period's settlement header and its items;
            // rowDot1 stays null if none is found.
            if (dot >= 2)
            {
                var id1Ref = rowInfo.GetString(Cols.ID1Ref);
                var dt = PosGiaCongs.GetID1PQTTheoDot(id1Ref, dotTruoc);
                if (dt.Rows.Count > 0)
                {
                    rowDot1 = dt.Rows[0];
                    var id1Dot1 = rowDot1.GetString(Cols.ID1);
                    dtDot1 = PosGiaCongs.GetPQTItem(id1Dot1);
                }
            }

            int index = 0;
            var group1 = "";
            var group2 = "";
            var group3 = "";
            var group4 = "";
            DataRow rowg1 = null;
            DataRow rowg2 = null;
            DataRow rowg3 = null;
            DataRow rowg4 = null;

            int indexG1 = 0;
            int indexG2 = 0;
            int indexG3 = 0;
            int indexG4 = 0;

            // Columns come from dtItem, so CopyRow leaves the added HD, previous-period and
            // grouping columns to the steps below.
            var columnsCopy = DataUtil.GetColumns(dtItem);
            var col = ColPQuyetToan.Parse(exporter.Reader, exporter.Reader.FindCell("STT").Row);
            foreach (DataRow rowItem in dtItem.Rows)
            {
                var group1Row = rowItem.GetString("Group1");
                var group2Row = rowItem.GetString("Group2");
                var group3Row = rowItem.GetString("Group3");
                var group4Row = rowItem.GetString("Group4");

                // create row if first-time occur group
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(group1Row))
                {
                    group1 = group1Row;
                    rowg1 = dtCopy.NewRow();
                    rowg1["STT"] = NumUtils.ToRoman(++indexG1);
                    rowg1["DienGiai"] = group1;
                    rowg1["IsGroup1"] = true;

                    // The unit goes on the level-1 header only when the item has no deeper group
                    // name.
                    if (string.IsNullOrEmpty(group2Row) && string.IsNullOrEmpty(group3Row) && string.IsNullOrEmpty(group4Row))
                    {
                        rowg1["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }
                    dtCopy.Rows.Add(rowg1);

                    indexG2 = 0;
                    indexG3 = 0;
                    indexG4 = 0;
                    group2 = "";
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group2) && !string.IsNullOrEmpty(group2Row))
                {
                    group2 = group2Row;
                    rowg2 = dtCopy.NewRow();
                    rowg2["STT"] = (++indexG2).ToString() + "";
                    rowg2["DienGiai"] = group2;
                    rowg2["IsGroup2"] = true;
                    // The level-2 header takes the unit only if the item has no level-3 or level-4
                    // name.
                    if (string.IsNullOrEmpty(group3Row) && string.IsNullOrEmpty(group4Row))
                    {
                        rowg2["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }

                    dtCopy.Rows.Add(rowg2);

                    indexG3 = 0;
                    indexG4 = 0;
                    group3 = "";
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group3) && !string.IsNullOrEmpty(group3Row))
                {
                    group3 = group3Row;
                    rowg3 = dtCopy.NewRow();
                    rowg3["STT"] = indexG2.ToString() + "." + (++indexG3).ToString();
                    rowg3["DienGiai"] = group3;
                    rowg3["IsGroup3"] = true;
                    // A level-3 header takes the unit only when the item has no level-4 name.
                    if (string.IsNullOrEmpty(group4Row))
                    {
                        rowg3["TenDVT"] = rowItem.GetString("MaDVTBo");
                    }
                    dtCopy.Rows.Add(rowg3);

                    indexG4 = 0;
                    group4 = "";
                }

                if (string.IsNullOrEmpty(group4) && !string.IsNullOrEmpty(group4Row))
                {
                    group4 = group4Row;
                    rowg4 = dtCopy.NewRow();
                    rowg4["STT"] = (char)(++indexG4 + 96);
                    rowg4["DienGiai"] = group4;
                    rowg4["IsGroup4"] = true;
                    rowg4["TenDVT"] = rowItem.GetString("MaDVTBo");
                    dtCopy.Rows.Add(rowg4);
                }

                var rowNew = dtCopy.NewRow();
                DataUtil.CopyRow(rowItem, rowNew, columnsCopy);
                rowNew.SetValue("DienGiai", rowItem.GetString("HangMuc"));
                // IDItemReft finds the matching contract row by ID and the previous period's item
                // by IDItemReft.
                var id = rowItem.GetLong(Cols.IDItemReft);
                var rowHD = DataUtil.SelectOne(dthd, string.Format("ID={0}", id));
                if (rowHD != null)
                {
                    foreach (var c in colsToCopyToHD)
                    {
                        rowNew["HD" + c] = rowHD[c];
                    }
                }

                // Previous-period quantity and amount are filled only when the previous settlement
                // had items and one matches this item.
                if (dtDot1.Rows.Count > 0)
                {
                    var rowDot = DataUtil.SelectOne(dtDot1, "IDItemReft=" + id);
                    if (rowDot != null)
                    {
                        rowNew["SoLuongDot1"] = rowDot["SoLuong"];
                        rowNew["ThanhTienDot1"] = rowDot["ThanhTien"];
                    }
                }
                dtCopy.Rows.Add(rowNew);

                index++;
                // Lookahead only clears open names, so a differing next row opens new headers; no
                // subtotals are tracked.
                if (index < dtItem.Rows.Count)
                {
                    var group1Next = dtItem.Rows[index].GetString("Group1");
                    var group2Next = dtItem.Rows[index].GetString("Group2");
                    var group3Next = dtItem.Rows[index].GetString("Group3");
                    var group4Next = dtItem.Rows[index].GetString("Group4");

                    if (!group4Next.Is(group4))
                    {
                        group4 = "";
                    }
                    if (!group3Next.Is(group3))
                    {
                        group3 = "";
                    }
                    if (!group2Next.Is(group2))
                    {
                        group2 = "";
                    }
                    if (!group1Next.Is(group1))
                    {
                        group1 = "";
                    }
                }
            }

            XlsxExporter.FillNgayThangNam(rp, 0);
            exporter.ExportInfo(rp);
            // FillIndex sees the finished table before the three sheets are written.
            exporter.FillIndex(dtCopy);

            var ghiChu = col.GhiChu;
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            exporter.SelectSheet(2);
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            exporter.SelectSheet(3);
            exporter.ExportItems(dtCopy, false, col.FormatGroupNoSubTotal);
            // The helpers below write to this selected sheet 4.
            exporter.SelectSheet(4);
            var workSheet = exporter.Reader.Worksheet;

            PQTSetTyLeTT(exporter, rowInfo);

            if (dot > 1)
            {
                PQTSetTTDotTruoc(exporter, rowDot1);
            }
            // VAT is placed after the rate lines and the previous-period total.
            PQTSetThueVAT(exporter, rowInfo);

            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        static void PQTSetTTDotTruoc(XlsxExporter exporter, DataRow rowInfoDot1)
        {
            // Writes the previous period's TongTien four columns to the right of the label found
            // by FindCell on the current sheet; if the label is absent the sheet is left
            // unchanged.
            var workSheet = exporter.Reader.Worksheet;
            var tongTien = rowInfoDot1.GetDouble("TongTien");
            var tongTienRef = exporter.Reader.FindCell("Lũy kế giá trị thanh toán đến đợt trước");
            if (tongTienRef != null)
            {
                workSheet.Cells[tongTienRef.Row, tongTienRef.Column + 4].Value = tongTien;
            }
        }

        static void PQTSetTyLeTT(XlsxExporter exporter, DataRow rowInfo)
        {
            var sheet = exporter.Reader.Worksheet;
            // TyLeTT is a percentage, e.g. 15 for fifteen percent.
            var tyleTT = rowInfo.GetDouble("TyLeTT");
            var rowTamUng = exporter.Reader.FindCell("Tạm ứng giá trị Hợp đồng nếu có");
            if (rowTamUng != null)
            {
                // The label is replaced by text that includes the rate, e.g. TyLeTT 15 gives "Tạm
                // ứng (15%) giá trị Hợp đồng nếu có".
                sheet.Cells[rowTamUng.Address].Value = string.Format("Tạm ứng ({0}%) giá trị Hợp đồng nếu có", tyleTT);
                // The percentage becomes a factor with two decimals, e.g. 15 becomes 0.15; the
                // float cast happens before rounding.
                var calc = Math.Round((float)(tyleTT / 100), 2);
                // The cell four columns right of the label multiplies the fixed cell C20 by that
                // factor, e.g. "=C20*0.15". The factor is formatted into the formula text with the
                // current culture.
                sheet.Cells[rowTamUng.Row, rowTamUng.Column + 4].Formula = string.Format("=C20*{0}", calc);
            }
            // Same pattern for TyLeHT, whose label is likewise rewritten only if the template has
            // it.
            var tyleHT = rowInfo.GetDouble("TyLeHT");
            var rowHT = exporter.Reader.FindCell("Gía trị thực hiện đợt này sau thuế");
            if (rowHT != null)
            {
                sheet.Cells[rowHT.Address].Value = string.Format("{0}% Gía trị thực hiện đợt này sau thuế", tyleHT);
                var calc = Math.Round((float)(tyleHT / 100), 2);
                // Unlike the line above, this multiplies column F of the row just above the label,
                // e.g. a label on row 30 with TyLeHT 95 gives "=F29*0.95".
                sheet.Cells[rowHT.Row, rowHT.Column + 4].Formula = string.Format("=F{0}*{1}", rowHT.Row - 1, calc);
            }
        }

        static void PQTSetThueVAT(XlsxExporter exporter, DataRow rowInfo)
        {
            var sheetInUp = exporter.Reader.Worksheet;
            // FindCell searches the current sheet, so the caller must select the target sheet
            // first.
            var rowVAT = exporter.Reader.FindCell("THUẾ GTGT");
            var tyleVAT = rowInfo.GetDouble("TyLeVAT");
            // A zero or missing rate leaves the VAT row as the template has it.
            if (rowVAT != null && tyleVAT > 0)   //CON THUE
            {
                // The rate is appended to the existing label text, e.g. rate 10 adds " 10%".
                sheetInUp.Cells[rowVAT.Address].Value = sheetInUp.Cells[rowVAT.Address].Value?.ToString() + string.Format(" {0}%", tyleVAT);
                var row = rowVAT.Row - 1; //ket thuc bang ke chi tiet
                var col = rowVAT.Column;
                // Two-decimal factor, e.g. 10 becomes 0.1.
                var calc = Math.Round(tyleVAT / 100, 2);
                // Four formulas go into the four cells right of the label and multiply columns C
                // to F of the row above by the rate. The letters are fixed while the targets are
                // offset from the label, so they pair up column for column only when the label
                // sits in column B. Example: a label at B25 with 10% writes "=+C24*0.1" into C25.
                sheetInUp.Cells[rowVAT.Row, col + 1].Formula = string.Format("=+C{0}*{1}", row, calc);
                sheetInUp.Cells[rowVAT.Row, col + 2].Formula = string.Format("=+D{0}*{1}", row, calc);
                sheetInUp.Cells[rowVAT.Row, col + 3].Formula = string.Format("=+E{0}*{1}", row, calc);
                sheetInUp.Cells[rowVAT.Row, col + 4].Formula = string.Format("=+F{0}*{1}", row, calc);
            }
        }

        /// <summary>
        /// Names of contract-item columns copied into the HD-prefixed columns of each settlement
        /// row; every entry needs a matching "HD" column added by PQTAddColumnHopDong.
        /// </summary>
        private readonly static List<string> colsToCopyToHD = Lists.New(
            Cols.SoLuong,
            Cols.SoLuongCW,
            Cols.SoLuongM,
            Cols.SoLuongM2,
            Cols.SoLuongM3,
            Cols.DoDai,
            Cols.DoRong,
            Cols.DoDay,
            Cols.DonGia,
            Cols.DonGiaDanhBong,
            Cols.DonGiaGiaCong,
            Cols.DonGiaDa,
            Cols.ThanhTien);
    }
}
