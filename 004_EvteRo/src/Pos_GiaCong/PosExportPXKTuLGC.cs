/*
 * Produces two xlsx exports from the same kind of item table. DoExportPXKDetail builds a grouped
 * list the same way as the sibling grouped export: it inserts numbered header rows whenever Group1
 * to Group4 start, colours them in the ExportItems callback, and appends GetSubTotal fragments to
 * each header's SoLuongM2 cell through per-level stacks. DoExportPXKMaster merges all rows that
 * share MaHang and MaDVT into one row, summing SoLuong and ThanhTien and keeping the last
 * non-empty GhiChu and last positive GiaVon, and writes the merged list with no grouping. Both
 * copy dtInfo, let actionInfo edit its first row, fill date fields, write the info, and then print
 * or save with an A4 landscape page.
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
    public static class PosExportPXKTuLGC
    {
        /// <summary>
        /// dtInfo needs at least one row, or Rows[0] throws. Items whose group values repeat must
        /// be adjacent, since a value seen again after a change opens a new header. print defaults
        /// to false, so by default the file is saved.
        /// </summary>
        public static void DoExportPXKDetail(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo,
            bool print = false, string fileName = "S08F_PXKTuLGC.xlsx")
        {
            // The template named by fileName is opened here, and its Reader supplies both the
            // column positions and the worksheet whose cells are patched after ExportItems.
            var exporter = new XlsxExporter(fileName);
            // The copy lets actionInfo and FillNgayThangNam change the first row without touching
            // the caller's table.
            var info = dtInfo.Copy();
            var infoRow = info.Rows[0];
            actionInfo?.Invoke(infoRow);

            /* tao du lieu ghi ra */
            var dataOut = dtItem.Clone();
            // Clone brought only the schema, so the header text, closing position and level flag
            // columns are added before any row is made.
            DataUtil.AddColumn(dataOut, "DienGiai");
            DataUtil.AddColumn(dataOut, "SubTotal");
            DataUtil.AddColumn(dataOut, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dataOut, "IsGroup4", typeof(bool));
            // STT is recreated through AddColumn rather than kept with the source type, because
            // header rows put text numbers and letters into it.
            if (dataOut.Columns.Contains("STT"))
            {
                dataOut.Columns.Remove("STT");
            }

            DataUtil.AddColumn(dataOut, "STT");

            // index is both the count of copied items and the dtItem position of the next row used
            // for the lookahead.
            var index = 0;
            // Here the column list is taken from dataOut, which includes the added columns, and
            // CopyRow uses it for every item.
            var columns = DataUtil.GetColumns(dataOut);
            // These hold the open group value per level ("" when closed), the last header row per
            // level, and each level's running number under its parent.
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
            // ColPXK is parsed from the Reader alone; its SoLuongM2, GhiChu and GetSubTotal are
            // used by the callback and the closing steps.
            var col = ColPXK.Parse(exporter.Reader);

            foreach (DataRow row in dtItem.Rows)
            {
                var currentGroup1 = CoreCols.GetString("Group1", row);
                var currentGroup2 = CoreCols.GetString("Group2", row);
                var currentGroup3 = CoreCols.GetString("Group3", row);
                var currentGroup4 = CoreCols.GetString("Group4", row);

                /* nhom cap 1 */
                if (string.IsNullOrEmpty(group1) && !string.IsNullOrEmpty(currentGroup1))
                {
                    // Opening a level-1 group resets all lower values and counters, so level-2 to
                    // level-4 numbering restarts beneath it.
                    group1 = currentGroup1;
                    rowGroup1 = dataOut.NewRow();
                    // indexGroup1 only grows, so level-1 headers are numbered through the sheet by
                    // passing 1, 2, 3 to ToRoman.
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
                    // The level-2 number is the bare counter, turned into a string by
                    // concatenation.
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
                    // A level-3 header joins the current level-2 number and its own, giving "1.1",
                    // "1.2" under the first level-2 header.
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
                    // 96 + 1 is 'a' in ASCII, so level-4 headers read a, b, c until the 27th,
                    // which falls past 'z'.
                    rowGroup4["STT"] = (char)(96 + (indexGroup4 += 1));
                    rowGroup4["DienGiai"] = group4;
                    rowGroup4["IsGroup4"] = true;
                    dataOut.Rows.Add(rowGroup4);
                }

                // The item row is copied after any headers opened for it, with DienGiai taken from
                // HangMuc.
                var rowCopy = dataOut.NewRow();
                DataUtil.CopyRow(row, rowCopy, columns);
                CoreCols.SetValue("DienGiai", rowCopy, CoreCols.GetString("HangMuc", row));
                dataOut.Rows.Add(rowCopy);


                // The next dtItem row decides which open levels end here. Each changed level is
                // reset to "" and its last header records index - 1, the 0-based position of this
                // item. The last item has no next row, so nothing is closed or recorded for it.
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


            // Dates are filled on the copied info before ExportInfo writes it.
            XlsxExporter.FillNgayThangNam(info);
            exporter.ExportInfo(info, null);


            // Each stack keeps at most one sheet row, the open header at that level. It is popped
            // before any push, and the stacks are emptied after ExportItems.
            var g1Stack = new Stack<int>();
            var g2Stack = new Stack<int>();
            var g3Stack = new Stack<int>();
            var g4Stack = new Stack<int>();
            // curIndex ends as the last sheet row written; the closing steps use the row after it
            // as the end of every open group.
            var curIndex = 1;
            exporter.ExportItems(dataOut, false, (cells, index, row) =>
            {
                // The header fill runs from column 1 to the template's GhiChu column.
                var range = cells[index, 1, index, col.GhiChu];
                curIndex = index;
                var applyStyle = false;
                var subTotal = CoreCols.GetInt("SubTotal", row);
                if (CoreCols.GetBool("IsGroup1", row))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224));
                    range.Style.Font.Color.SetColor(Color.Black);
                    range.Style.Font.Bold = true;
                    // A second header at the same level closes the first. A level-1 header on row
                    // 5 followed by the next on row 20 appends GetSubTotal(5, 20) to cell (5,
                    // SoLuongM2), and row 20 then becomes the open one.
                    if (g1Stack.Count > 0)
                    {
                        var start = g1Stack.Pop();
                        g1Stack.Push(index);
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g1Stack.Push(index);
                    }

                    // A level-1 header also closes any open level-2 and level-3 groups at this
                    // same row, so they never reach past it.
                    if (g2Stack.Count > 0)
                    {
                        var start = g2Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var start = g3Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }

                    // Level 1, 2 and 3 headers close an open level 4 group.
                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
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
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g2Stack.Push(index);
                    }

                    if (g3Stack.Count > 0)
                    {
                        var start = g3Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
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
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
                    }
                    else
                    {
                        g3Stack.Push(index);
                    }

                    if (g4Stack.Count > 0)
                    {
                        var start = g4Stack.Pop();
                        var sumRange = cells[start, col.SoLuongM2];
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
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
                        sumRange.Formula +=
                            col.GetSubTotal(start, index);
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

            // After the last row every open header is closed with curIndex + 1 as the end, so a
            // sheet ending on row 30 uses GetSubTotal(start, 31).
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

            // The page size is set before Print or Save so that either output uses A4 landscape.
            exporter.PageSize = XlsxPageSize.A4Landscape;
            if (print)
            {
                exporter.Print();
            }
            else
            {
                exporter.Save(true);
            }
        }

        /// <summary>
        /// dtInfo needs at least one row. dtItem rows are merged by MaHang and MaDVT, and the
        /// output keeps the order in which each pair first appears.
        /// </summary>
        public static void DoExportPXKMaster(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo,
            bool print = false, string fileName = "S08F_PXKTuLGC_TongHop.xlsx")
        {
            var exporter = new XlsxExporter(fileName);
            var info = dtInfo.Copy();
            var infoRow = info.Rows[0];
            actionInfo?.Invoke(infoRow);

            /* tao du lieu ghi ra */
            var dataOut = dtItem.Clone();


            var index = 0;
            // hashSet holds lower-cased keys of pairs already merged, so later rows of a handled
            // pair are skipped by the outer loop.
            var hashSet = new HashSet<string>();
            while (index < dtItem.Rows.Count)
            {
                var row = dtItem.Rows[index];
                var maHang = CoreCols.GetString(Cols.MaHang, row);
                var maDVT = CoreCols.GetString(Cols.MaDVT, row);
                var key = (maHang + "_" + maDVT).ToLower();
                if (hashSet.Contains(key))
                {
                    index++;
                    continue;
                }

                hashSet.Add(key);

                // ImportRow adds a copy of the first row of the pair, and dr is that copy, the
                // last row of dataOut, which gets the merged totals.
                dataOut.ImportRow(row);
                var dr = dataOut.Rows[dataOut.Rows.Count - 1];

                var chiTiet = CoreCols.GetString(Cols.GhiChu, row);
                var giaVon = CoreCols.GetDouble(Cols.GiaVon, row);
                var soLuong = CoreCols.GetDouble(Cols.SoLuong, row);
                var thanhTien = CoreCols.GetDouble(Cols.ThanhTien, row);

                // Every later row of the same pair is folded in, so the cost grows with the square
                // of the row count. For example, rows A/kg qty 2 total 20, then B, then A/kg qty 3
                // total 36 price 12 give one A row with qty 5, total 56 and GiaVon 12.
                var j = index + 1;
                while (j < dtItem.Rows.Count)
                {
                    var rowJ = dtItem.Rows[j];
                    if (CoreCols.Is(maHang, CoreCols.GetString(Cols.MaHang, rowJ)) &&
                        CoreCols.Is(maDVT, CoreCols.GetString(Cols.MaDVT, rowJ)))
                    {
                        var ghiChuRowJ = CoreCols.GetString(Cols.GhiChu, rowJ);
                        // An empty GhiChu on a later row leaves the earlier text, so the last
                        // non-empty note wins.
                        if (!string.IsNullOrEmpty(ghiChuRowJ))
                        {
                            chiTiet = ghiChuRowJ;
                        }

                        var donGiaRowJ = CoreCols.GetDouble(Cols.GiaVon, rowJ);
                        // A GiaVon of zero or less is ignored, so the last positive price wins; if
                        // none is positive, the first row's value stays.
                        if (donGiaRowJ > 0)
                        {
                            giaVon = donGiaRowJ;
                        }

                        soLuong += CoreCols.GetDouble(Cols.SoLuong, rowJ);
                        thanhTien += CoreCols.GetDouble(Cols.ThanhTien, rowJ);
                    }

                    j++;
                }

                // The sums replace the first row's values on the copy only; dtItem keeps its
                // original rows.
                dr["SoLuong"] = soLuong;
                dr["GiaVon"] = giaVon;
                dr["ThanhTien"] = thanhTien;
                dr["GhiChu"] = chiTiet;

                index++;
            }

            // Date fields are filled on the copied info before it is written.
            XlsxExporter.FillNgayThangNam(info);
            exporter.ExportInfo(info, null);


            var curIndex = 1;
            // The callback only records the sheet row; this export has no headers or formulas to
            // add.
            exporter.ExportItems(dataOut, true, (cells, index, row) => { curIndex = index; });
            // As in the detail export, A4 landscape is set before the file is printed or saved.
            exporter.PageSize = XlsxPageSize.A4Landscape;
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
