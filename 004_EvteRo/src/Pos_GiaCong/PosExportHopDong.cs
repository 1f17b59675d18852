/*
 * Builds two Excel documents, a quote and a contract, from a header table and a flat list of item
 * rows. Each item row can carry up to four nested group names. Each export first walks the items
 * to build a new table, inserting a numbered, flagged header row wherever a group value begins,
 * and then hands that table to XlsxExporter row by row. While rows are written, four stacks
 * remember the sheet row of the currently open header at each level. When a header at the same or
 * a higher level appears, or the rows run out, BindSubtotalThanhTien writes that header's amount
 * formula over the rows beneath it. The two exports share this flow and differ in template, in how
 * wide the styling reaches, and in the quantity prefix that only the quote puts on level-4
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using ValvaTix;
using OfficeOpenXml;
using System.Drawing;
using OfficeOpenXml.Style;
using TalriRo;
using PrineVo;

namespace EvteRo.Pos_GiaCong
{
    /// <summary>
    /// Keeps no state of its own: every call creates its own exporter, tables, counters and stacks.
    /// </summary>
    public static class PosExportHopDong
    {
        /// <summary>
        /// Exports the quote template. dtInfo must have at least one row, because its first row is
        /// read directly. actionInfo may be null; otherwise it edits that row before export. dtItem
        /// must keep rows of the same group next to each other, because a group closes as soon as
        /// the next row's value differs. A name that reappears later opens a second header with a
        /// new number.
        /// </summary>
        public static void DoExportBaoGia(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            var ex = new XlsxExporter("S09F_PhieuBaoGia.xlsx");
            // Copy keeps the caller's table untouched by actionInfo and FillNgayThangNam.
            var dt = dtInfo.Copy();
            // Rows[0] throws when dtInfo has no rows; only this first row is handed to actionInfo.
            var drInfo = dt.Rows[0];
            actionInfo?.Invoke(drInfo);
            // Listup detail items to datatable
            var dataSource = dtItem.Clone();
            DataUtil.AddColumn(dataSource, "DienGiai");
            DataUtil.AddColumn(dataSource, "SubTotal");
            DataUtil.AddColumn(dataSource, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup4", typeof(bool));
            // STT is dropped and re-added so the column is recreated through AddColumn after the
            // group columns, whatever its type was in dtItem.
            if (dataSource.Columns.Contains("STT"))
            {
                dataSource.Columns.Remove("STT");
            }
            DataUtil.AddColumn(dataSource, "STT");
            // After its increment, i is the index of the next item in dtItem, which the look-ahead
            // below reads.
            int i = 0;
            // g1 to g4 hold the names of the currently open headers; an empty string means that
            // level is closed, and the next row with a value there opens a new header.
            string g1 = "";
            string g2 = "";
            string g3 = "";
            string g4 = "";
            DataRow drG1 = null, drG2 = null, drG3 = null, drG4 = null;
            // STT numbers level-1 headers across the whole table, STT1 numbers level 2 within a
            // level 1, STT2 numbers level 3 within a level 2, and STT3 numbers level 4 within a
            // level 3. Each opening resets the counters below it.
            int STT = 0, STT1 = 0, STT2 = 0, STT3 = 0;
            //Listup detail items
            var cols = DataUtil.GetColumns(dtItem);
            // Column positions taken from the template through the exporter's reader; the callback
            // uses them to address ThanhTien, HangMuc and TenHangMuc.
            var col = ColHopDong.Parse(ex.Reader);
            foreach (DataRow dr in dtItem.Rows)
            {
                string sG1 = CoreCols.GetString(nameof(ColHopDong.Group1), dr);
                string sG2 = CoreCols.GetString(nameof(ColHopDong.Group2), dr);
                string sG3 = CoreCols.GetString(nameof(ColHopDong.Group3), dr);
                string sG4 = CoreCols.GetString(nameof(ColHopDong.Group4), dr);
                //Xử lý dựng group theo A,B,C,D,E
                if (string.IsNullOrEmpty(g1) && !string.IsNullOrEmpty(sG1))
                {
                    // A level-1 header opens when none is open and this row names one. Opening it
                    // closes every lower level, so the checks below reopen those levels for this
                    // same row.
                    g1 = sG1;
                    // Gán lại stt
                    drG1 = dataSource.NewRow();
                    drG1["STT"] = (++STT).ToRoman();
                    drG1["DienGiai"] = g1;
                    drG1["IsGroup1"] = true;
                    // The unit from MaDVTBo goes on the deepest header the row has; here that is
                    // only when no lower level is named.
                    if (string.IsNullOrEmpty(sG2) && string.IsNullOrEmpty(sG3) && string.IsNullOrEmpty(sG4))
                    {
                        drG1["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG1);

                    STT1 = 0;
                    STT2 = 0;
                    STT3 = 0;
                    g2 = ""; g3 = ""; g4 = "";
                }
                // This also fires for the same row right after a level-1 opening, because that
                // opening emptied g2.
                if (string.IsNullOrEmpty(g2) && !string.IsNullOrEmpty(sG2))
                {
                    g2 = sG2;
                    drG2 = dataSource.NewRow();
                    // Level 2 uses plain digits that restart at 1 under each level-1 header.
                    drG2[nameof(STT)] = (++STT1).ToString();
                    drG2["DienGiai"] = g2;
                    drG2["IsGroup2"] = true;
                    if (string.IsNullOrEmpty(sG3) && string.IsNullOrEmpty(sG4))
                    {
                        drG2["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG2);

                    STT2 = 0;
                    STT3 = 0;
                    g3 = ""; g4 = "";
                }
                if (string.IsNullOrEmpty(g3) && !string.IsNullOrEmpty(sG3))
                {
                    g3 = sG3;
                    drG3 = dataSource.NewRow();
                    // Level 3 takes its parent's number as a prefix: the third level-3 header
                    // under level-2 header 2 gets 2.3.
                    drG3[nameof(STT)] = $"{STT1}.{++STT2}";
                    drG3["DienGiai"] = g3;
                    drG3["IsGroup3"] = true;
                    if (string.IsNullOrEmpty(sG4))
                    {
                        drG3["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG3);

                    STT3 = 0;
                    g4 = "";
                }
                if (string.IsNullOrEmpty(g4) && !string.IsNullOrEmpty(sG4))
                {
                    g4 = sG4;
                    drG4 = dataSource.NewRow();
                    // 96 plus the counter gives lowercase letters in order: the first level-4
                    // header under a level-3 header gets a, the second gets b.
                    drG4[nameof(STT)] = ((char)(96 + ++STT3)).ToString();
                    drG4["DienGiai"] = g4;
                    drG4["IsGroup4"] = true;
                    drG4["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    // A positive per-set quantity is kept on the header row; zero or a missing
                    // value leaves SoLuong empty.
                    int soLuong = CoreCols.GetInt(nameof(ColHopDong.SoLuong1Bo), dr, 0);
                    if (soLuong > 0)
                    {
                        drG4["SoLuong"] = soLuong;
                    }
                    dataSource.Rows.Add(drG4);
                }
                
                // Gán dữ liệu, bind groupby
                var drNew = dataSource.NewRow();
                // The item row is added after any headers it opened, so every header precedes the
                // items it groups.
                DataUtil.CopyRow(dr, drNew, cols);
                // On item rows, DienGiai carries HangMuc, in the same column where headers put
                // their group name.
                CoreCols.SetValue("DienGiai", drNew, CoreCols.GetString(nameof(ColHopDong.HangMuc), dr));
                dataSource.Rows.Add(drNew);

                // Kiểm tra bắt group và tính toán subtotal
                i++;
                // Look-ahead compares the next item's group names with the open ones. A level
                // whose name changes is emptied so the next pass opens a new header, and its
                // header row records i - 1, the index of this last item, in SubTotal. Nothing is
                // recorded after the final item.
                if (i < dtItem.Rows.Count)
                {
                    var ng1 = CoreCols.GetString(nameof(ColHopDong.Group1), dtItem.Rows[i]);
                    var ng2 = CoreCols.GetString(nameof(ColHopDong.Group2), dtItem.Rows[i]);
                    var ng3 = CoreCols.GetString(nameof(ColHopDong.Group3), dtItem.Rows[i]);
                    var ng4 = CoreCols.GetString(nameof(ColHopDong.Group4), dtItem.Rows[i]);
                    if (!ng4.Is(g4))
                    {
                        g4 = "";
                        if (drG4 != null)
                        {
                            drG4["SubTotal"] = $"{i - 1}";
                        }
                    }
                    if (!ng3.Is(g3))
                    {
                        g3 = "";
                        if (drG3 != null)
                        {
                            drG3["SubTotal"] = $"{i - 1}";
                        }
                    }
                    if (!ng2.Is(g2))
                    {
                        g2 = "";
                        if (drG2 != null)
                        {
                            drG2["SubTotal"] = $"{i - 1}";
                        }
                    }
                    // Closing level 1 here leaves lower levels as they are; the new level-1 header
                    // on the next pass resets them.
                    if (!ng1.Is(g1))
                    {
                        g1 = "";
                        if (drG1 != null)
                        {
                            drG1["SubTotal"] = $"{i - 1}";
                        }
                    }
                }
            }
            // Do export to Excel file
            XlsxExporter.FillNgayThangNam(dt);
            // FillNgayThangNam runs on dt before this call, so whatever it sets is part of what
            // gets written.
            ex.ExportInfo(dt);

            // Tác vụ tạo group và tính tổng
            var g1Stack = new Stack<int>();     // Row Start
            // Each stack holds at most one sheet row, the header currently open at its level,
            // because a push only happens on an empty stack or right after a pop.
            var g2Stack = new Stack<int>();     // Row Start
            var g3Stack = new Stack<int>();     // Row Start
            var g4Stack = new Stack<int>();     // Row Start
            // Ends as the last sheet row written; with no items it stays 1 and all stacks stay
            // empty.
            int curIndex = 1;
            //export items
            ex.ExportItems(dataSource, false, (cells, index, row) =>
            {
                // The styled range runs from the first column to the last column of cells.
                var range = cells[index, 1, index, cells.End.Column];
                curIndex = index;
                //Nhóm theo group
                bool hasStyle = false;
                int subTotal = CoreCols.GetInt("SubTotal", row, 0);
                // A header row closes the open header of its own level and of every deeper level,
                // ending each range at this row; higher levels stay open. Item rows carry no flag,
                // so they pass through unstyled. Example: a level-1 header on row 10, level-2
                // headers on rows 11 and 14, and the next level-1 header on row 16. Row 14 binds
                // 11 to 14; row 16 binds 10 to 16 and 14 to 16.
                if (CoreCols.GetBool("IsGroup1", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224)); // light blue 141,179,224
                    range.Style.Font.Color.SetColor(Color.Black);
                    if (g1Stack.Count <= 0)
                    {
                        g1Stack.Push(index);
                    }
                    else
                    {
                        // Pop then push replaces the previous start row with this one after
                        // closing it.
                        var oldIndex = g1Stack.Pop();
                        g1Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }

                    // Bind cell cộng G4 (nếu đang dùng)
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g3Stack.Count > 0)
                    {
                        var gIndex = g3Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g2Stack.Count > 0)
                    {
                        var gIndex = g2Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup2", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(250, 211, 180)); // light orange 250 211 180
                    range.Style.Font.Color.SetColor(Color.Black);
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g3Stack.Count > 0)
                    {
                        var gIndex = g3Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    // Level 2 closes the deeper levels before its own. The order has no effect,
                    // since each call writes only its own header cell.
                    if (g2Stack.Count <= 0)
                    {
                        g2Stack.Push(index);
                    } 
                    else
                    {
                        var oldIndex = g2Stack.Pop();
                        g2Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup3", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(217, 217, 217)); // 217	217	217
                    range.Style.Font.Color.SetColor(Color.Red);
                    // Besides its own level, level 3 closes only level 4; the enclosing level 2
                    // stays open.
                    if (g3Stack.Count <= 0)
                    {
                        g3Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g3Stack.Pop();
                        g3Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }

                    // Bind cell cộng G4 (nếu đang dùng)
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup4", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(215, 227, 188)); // 215	227	188
                    range.Style.Font.Color.SetColor(Color.Red);
                    // Level 4 closes only a previous level-4 header.
                    if (g4Stack.Count <= 0)
                    {
                        g4Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g4Stack.Pop();
                        g4Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    // This is the quantity copied onto the header row during the first pass.
                    int soLuong = CoreCols.GetInt("SoLuong", row, 0);
                    if (soLuong > 0)
                    {
                        // Leaves the formula as an open product such as "3 * ". The
                        // BindSubtotalThanhTien call that later closes this group appends the subtotal
                        // expression, so the header shows the quantity per set times the sum of its rows.
                        cells[index, col.ThanhTien].Formula = $"{soLuong} * ";
                    }
                    hasStyle = true;
                }
                // Header rows get HangMuc through TenHangMuc merged. The value read before the
                // merge is written back to the first cell so the merged block shows the header
                // text.
                if (hasStyle)
                {
                    range.Style.Font.Bold = true;
                    var vHangMuc = cells[index, col.HangMuc].Value;
                    cells[index, col.HangMuc, index, col.TenHangMuc].Merge = true;

                    range[index, col.HangMuc].Value = vHangMuc;
                }
            });
            // unbind group if in stack
            if (g1Stack.Count > 0)
            {
                // Headers still open after the last row are closed with curIndex + 1, one past the
                // last row, which is the end a following header would have given.
                var oldIndex = g1Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g2Stack.Count > 0)
            {
                var oldIndex = g2Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g3Stack.Count > 0)
            {
                var oldIndex = g3Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g4Stack.Count > 0)
            {
                var oldIndex = g4Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }

            // Printing or saving happens only after every subtotal formula is in place.
            if (print)
            {
                ex.Print();
            }
            else
            {
                ex.Save(true);
            }
        }

     
        /// <summary>
        /// Same two-pass flow and preconditions as DoExportBaoGia, on the contract template.
        /// Differences: cols is read before the extra columns are added, styling stops at the
        /// GhiChu column, and level-4 headers get no quantity prefix, so their ThanhTien formula is
        /// the subtotal alone.
        /// </summary>
        public static void DoExportHopDong(DataTable dtInfo, DataTable dtItem, Action<DataRow> actionInfo, bool print = false)
        {
            var ex = new XlsxExporter("S09F_PhieuHopDong.xlsx");
            // Copy keeps the caller's table untouched here as well.
            var dt = dtInfo.Copy();
            var drInfo = dt.Rows[0];
            actionInfo?.Invoke(drInfo);
            // Listup detail items to datatable
            var dataSource = dtItem.Clone();
            // Read before the extra columns are added, unlike the quote export, which reads it
            // from dtItem.
            var cols = DataUtil.GetColumns(dataSource);
            DataUtil.AddColumn(dataSource, "DienGiai");
            DataUtil.AddColumn(dataSource, "SubTotal");
            DataUtil.AddColumn(dataSource, "IsGroup1", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup2", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup3", typeof(bool));
            DataUtil.AddColumn(dataSource, "IsGroup4", typeof(bool));
            if (dataSource.Columns.Contains("STT"))
            {
                dataSource.Columns.Remove("STT");
            }
            DataUtil.AddColumn(dataSource, "STT");
            int i = 0;
            string g1 = "";
            string g2 = "";
            string g3 = "";
            string g4 = "";
            DataRow drG1 = null, drG2 = null, drG3 = null, drG4 = null;
            int STT = 0, STT1 = 0, STT2 = 0, STT3 = 0;
            //Listup detail items
            var col = ColHopDong.Parse(ex.Reader);
            foreach (DataRow dr in dtItem.Rows)
            {
                string sG1 = CoreCols.GetString(nameof(ColHopDong.Group1), dr);
                string sG2 = CoreCols.GetString(nameof(ColHopDong.Group2), dr);
                string sG3 = CoreCols.GetString(nameof(ColHopDong.Group3), dr);
                string sG4 = CoreCols.GetString(nameof(ColHopDong.Group4), dr);
                //Xử lý dựng group theo A,B,C,D,E
                if (string.IsNullOrEmpty(g1) && !string.IsNullOrEmpty(sG1))
                {
                    // Grouping and numbering follow the same rules as the quote export.
                    g1 = sG1;
                    // Gán lại stt
                    drG1 = dataSource.NewRow();
                    drG1["STT"] = (++STT).ToRoman();
                    drG1["DienGiai"] = g1;
                    drG1["IsGroup1"] = true;
                    if (string.IsNullOrEmpty(sG2) && string.IsNullOrEmpty(sG3) && string.IsNullOrEmpty(sG4))
                    {
                        drG1["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG1);

                    STT1 = 0;
                    STT2 = 0;
                    STT3 = 0;
                    g2 = ""; g3 = ""; g4 = "";
                }
                if (string.IsNullOrEmpty(g2) && !string.IsNullOrEmpty(sG2))
                {
                    g2 = sG2;
                    drG2 = dataSource.NewRow();
                    drG2[nameof(STT)] = (++STT1).ToString();
                    drG2["DienGiai"] = g2;
                    drG2["IsGroup2"] = true;
                    if (string.IsNullOrEmpty(sG3) && string.IsNullOrEmpty(sG4))
                    {
                        drG2["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG2);

                    STT2 = 0;
                    STT3 = 0;
                    g3 = ""; g4 = "";
                }
                if (string.IsNullOrEmpty(g3) && !string.IsNullOrEmpty(sG3))
                {
                    g3 = sG3;
                    drG3 = dataSource.NewRow();
                    drG3[nameof(STT)] = $"{STT1}.{++STT2}";
                    drG3["DienGiai"] = g3;
                    drG3["IsGroup3"] = true;
                    if (string.IsNullOrEmpty(sG4))
                    {
                        drG3["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    }
                    dataSource.Rows.Add(drG3);

                    STT3 = 0;
                    g4 = "";
                }
                if (string.IsNullOrEmpty(g4) && !string.IsNullOrEmpty(sG4))
                {
                    g4 = sG4;
                    drG4 = dataSource.NewRow();
                    drG4[nameof(STT)] = ((char)(96 + ++STT3)).ToString();
                    drG4["DienGiai"] = g4;
                    drG4["IsGroup4"] = true;
                    drG4["TenDVT"] = CoreCols.GetString(nameof(ColHopDong.MaDVTBo), dr);
                    // The quantity is stored on the header row, but this export's callback never
                    // turns it into a formula.
                    int soLuong = CoreCols.GetInt(nameof(ColHopDong.SoLuong1Bo), dr, 0);
                    if (soLuong > 0)
                    {
                        drG4["SoLuong"] = soLuong;
                    }
                    dataSource.Rows.Add(drG4);
                }

                // Gán dữ liệu, bind groupby
                var drNew = dataSource.NewRow();
                DataUtil.CopyRow(dr, drNew, cols);
                CoreCols.SetValue("DienGiai", drNew, CoreCols.GetString(nameof(ColHopDong.HangMuc), dr));
                dataSource.Rows.Add(drNew);

                // Kiểm tra bắt group và tính toán subtotal
                i++;
                // Same look-ahead: changed levels are emptied so the next pass reopens them, and
                // their headers record i - 1.
                if (i < dtItem.Rows.Count)
                {
                    var ng1 = CoreCols.GetString(nameof(ColHopDong.Group1), dtItem.Rows[i]);
                    var ng2 = CoreCols.GetString(nameof(ColHopDong.Group2), dtItem.Rows[i]);
                    var ng3 = CoreCols.GetString(nameof(ColHopDong.Group3), dtItem.Rows[i]);
                    var ng4 = CoreCols.GetString(nameof(ColHopDong.Group4), dtItem.Rows[i]);
                    if (!ng4.Is(g4))
                    {
                        g4 = "";
                        if (drG4 != null)
                        {
                            drG4["SubTotal"] = $"{i - 1}";
                        }
                    }
                    if (!ng3.Is(g3))
                    {
                        g3 = "";
                        if (drG3 != null)
                        {
                            drG3["SubTotal"] = $"{i - 1}";
                        }
                    }
                    if (!ng2.Is(g2))
                    {
                        g2 = "";
                        if (drG2 != null)
                        {
                            drG2["SubTotal"] = $"{i - 1}";
                        }
                    }
                    if (!ng1.Is(g1))
                    {
                        g1 = "";
                        if (drG1 != null)
                        {
                            drG1["SubTotal"] = $"{i - 1}";
                        }
                    }
                }
            }

            // Do export to Excel file
            XlsxExporter.FillNgayThangNam(dt);
            ex.ExportInfo(dt);
            // Tác vụ tạo group và tính tổng
            var g1Stack = new Stack<int>();     // Row Start
            var g2Stack = new Stack<int>();     // Row Start
            var g3Stack = new Stack<int>();     // Row Start
            var g4Stack = new Stack<int>();     // Row Start
            int curIndex = 1;
            //export items
            ex.ExportItems(dataSource, false, (cells, index, row) =>
            {
                // Styling stops at the GhiChu column instead of the end of cells.
                var range = cells[index, 1, index, col.GhiChu];
                curIndex = index;
                //Nhóm theo group
                bool hasStyle = false;
                int subTotal = CoreCols.GetInt("SubTotal", row, 0);
                // Same stack rules as the quote export: a header closes its own open level and
                // every deeper one.
                if (CoreCols.GetBool("IsGroup1", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(141, 179, 224)); // light blue 141,179,224
                    range.Style.Font.Color.SetColor(Color.Black);
                    if (g1Stack.Count <= 0)
                    {
                        g1Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g1Stack.Pop();
                        g1Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    // Bind cell cộng G4 (nếu đang dùng)
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g3Stack.Count > 0)
                    {
                        var gIndex = g3Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g2Stack.Count > 0)
                    {
                        var gIndex = g2Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup2", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(250, 211, 180)); // light orange 250 211 180
                    range.Style.Font.Color.SetColor(Color.Black);
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g3Stack.Count > 0)
                    {
                        var gIndex = g3Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    if (g2Stack.Count <= 0)
                    {
                        g2Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g2Stack.Pop();
                        g2Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup3", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(217, 217, 217)); // 217	217	217
                    range.Style.Font.Color.SetColor(Color.Red);
                    if (g3Stack.Count <= 0)
                    {
                        g3Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g3Stack.Pop();
                        g3Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    // Bind cell cộng G4 (nếu đang dùng)
                    if (g4Stack.Count > 0)
                    {
                        var gIndex = g4Stack.Pop();
                        BindSubtotalThanhTien(cells, col, gIndex, index);
                    }
                    hasStyle = true;
                }
                else if (CoreCols.GetBool("IsGroup4", row, false))
                {
                    range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    range.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(215, 227, 188)); // 215	227	188
                    range.Style.Font.Color.SetColor(Color.Red);
                    // No quantity prefix here, so BindSubtotalThanhTien later finds an empty
                    // formula and writes the subtotal whole.
                    if (g4Stack.Count <= 0)
                    {
                        g4Stack.Push(index);
                    }
                    else
                    {
                        var oldIndex = g4Stack.Pop();
                        g4Stack.Push(index);
                        BindSubtotalThanhTien(cells, col, oldIndex, index);
                    }
                    hasStyle = true;
                }
                if (hasStyle)
                {
                    range.Style.Font.Bold = true;
                    var vHangMuc = cells[index, col.HangMuc].Value;
                    cells[index, col.HangMuc, index, col.TenHangMuc].Merge = true;
                    range[index, col.HangMuc].Value = vHangMuc;
                }
            });
            // unbind group if in stack
            if (g1Stack.Count > 0)
            {
                // Remaining open headers end one row past the last written row.
                var oldIndex = g1Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g2Stack.Count > 0)
            {
                var oldIndex = g2Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g3Stack.Count > 0)
            {
                var oldIndex = g3Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }
            if (g4Stack.Count > 0)
            {
                var oldIndex = g4Stack.Pop();
                BindSubtotalThanhTien(ex.Reader.Worksheet.Cells, col, oldIndex, curIndex + 1);
            }

            if (print)
            {
                ex.Print();
            }
            else
            {
                ex.Save(true);
            }
        }

        /// <summary>
        /// Writes the subtotal for the rows from gi up to index into the ThanhTien cell of header
        /// row gi. Index is always either the next header's row or one past the last written row.
        /// An empty formula receives the subtotal exactly as GetSubTotal returns it; a non-empty
        /// formula is extended with it.
        /// </summary>
        private static void BindSubtotalThanhTien(ExcelRange cells, ColHopDong col, int gi, int index)
        {
            var c = cells[gi, col.ThanhTien];
            // After a level-4 quantity such as "3 * " the subtotal follows without its leading "=+".
            var subTotal = col.GetSubTotal(gi, index, col.ColSubTotalTongThanhTien);
            // TrimStart removes every leading '=' and '+', not just one of each.
            c.Formula += string.IsNullOrEmpty(c.Formula) ? subTotal : subTotal.TrimStart('=', '+');
        }
    }
}
