/*
 * Maps the columns of two quotation-style Excel sheet layouts onto DataRow fields, one layout for
 * a contract table and one for a processing order. Each class starts from fixed default column
 * numbers and then lets Parse move them to wherever matching header texts are found. Parse reads
 * the header row and the sub-header row below it. UpdateRow then copies one item row into a
 * DataRow through the inherited ProcessMaHang, ProcessGroup and DoCopySoLuong helpers. For the
 * contract layout, IsGroup records the current set row in RowGroupBo. UpdateRow reads that state,
 * so group rows must be checked before the item rows under them.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using System;
using System.Data;

namespace EvteRo.Pos_GiaCong {
    /// <summary>
    /// Column map for the contract layout, which adds stone, processing and total price columns and
    /// per-set totals on top of the spec columns of ColQuyCach.
    /// </summary>
    public class ColHopDong : ParseCols.ColQuyCach {
        public int SoLuongCai;
        public int GiaDa;
        public int GiaGiaCong;
        public int DonGia;
        public int ThanhTien;
        public int SoLuong1Bo;
        public int MaDVTBo;
        public int ThanhTien1Bo;
        /// <summary>
        /// Both subtotal labels come from the same Thành tiền header column, through
        /// XlsxExtensions.ColumnLabel.
        /// </summary>
        public string ColSubTotalThanhTien;
        public string ColSubTotalTongThanhTien;
        /// <summary>
        /// Sheet row index of the group row whose DVT and Số lượng act as the set unit and set
        /// count for the items below it; 0 means no such row.
        /// </summary>
        public int RowGroupBo = 0;
        // Item-table group columns (Group1..Group4) that ProcessGroup fills; named through nameof.
        public int Group1, Group2, Group3, Group4;
        /// <summary>
        /// Default positions, used when Parse finds no matching header; DienGiai and HangMuc share
        /// column 4.
        /// </summary>
        public ColHopDong() {
            MaHang = 2;
            TenHang = 3;
            DienGiai = 4;
            HangMuc = 4;
            TenHangMuc = 5;
            DoDai = 6;
            DoRong = 7;
            DoDay = 8;
            SoLuongCW = 9;
            SoLuongM2 = 10;
            SoLuongM = 11;
            SoLuongM3 = 12;
            SoLuong = 14;
            DVT = 15;
            GhiChu = 20;

            SoLuongCai = 13;
            GiaDa = 16;
            GiaGiaCong = 17;
            DonGia = 18;
            ThanhTien = 19;
        }
        /// <summary>
        /// Scans every used column of the header row and reassigns a column when its text matches a
        /// known title. A later match for the same title overwrites an earlier one.
        /// </summary>
        public static ColHopDong Parse(XlsxReader reader, int headerRow = -1) {
            ColHopDong cols = new ColHopDong();
            headerRow = cols.FindHeaderRow(reader, headerRow);
            int limitCol = reader.Worksheet.Dimension.End.Column;
            for (int col = 1; col <= limitCol; col++) {
                ExcelRange range = reader.Worksheet.Cells[headerRow, col];
                string name = reader.Worksheet.Cells[headerRow, col].ToText();
                if (CoreCols.Is("ĐVT", name) || CoreCols.Is("DVT", name)) {
                    cols.DVT = col;
                } else if (CoreCols.Is("Diễn giải", name)) {
                    cols.DienGiai = col;
                    cols.HangMuc = col;
                    // The name of the item group is read from the column just right of the Diễn
                    // giải header.
                    cols.TenHangMuc = col + 1;
                } else if (CoreCols.Is("Mã HH", name) || CoreCols.Is("Mã số/Số Hiệu", name)) {
                    cols.MaHang = col;
                } else if (CoreCols.Is("TÊN VẬT TƯ", name) || CoreCols.Is("Tên Vật Tư", name)) {
                    cols.TenHang = col;
                } else if (CoreCols.Is("Ghi chú", name)) {
                    cols.GhiChu = col;
                } else if (CoreCols.Is("Thành tiền", name)) {
                    cols.ThanhTien = col;
                    cols.ThanhTien1Bo = col;
                    // range covers the single cell at (headerRow, col), so its Start.Column equals
                    // col.
                    cols.ColSubTotalThanhTien = XlsxExtensions.ColumnLabel(range.Start.Column);
                    cols.ColSubTotalTongThanhTien = XlsxExtensions.ColumnLabel(range.Start.Column);
                } else if (CoreCols.Is("Số lượng", name)) {
                    cols.SoLuong = col;
                    cols.SoLuong1Bo = col;
                } else if (name.Has("SỐ CẤU KIỆN")) {
                    cols.SoLuongCW = col;
                }

                // These three parent headers have their real titles in the sub-header row
                // (headerRow + 1), so each one starts a second scan there.
                bool is1 = name.Has("quy cách");
                bool is2 = name.Has("khối lượng chi tiết");
                bool is3 = name.Has("đơn giá");
                if (!is1 && !is2 && !is3) continue;

                if (is2) {
                    // The scan runs from the parent column to the last used column, not just under
                    // the parent, so a later matching sub-header wins.
                    for (int col2 = col; col2 <= limitCol; col2++) {
                        name = reader.Worksheet.Cells[headerRow + 1, col2].ToText();
                        if (CoreCols.Is("DIỆN TÍCH (M2)", name)) {
                            cols.SoLuongM2 = col2;
                        } else if (CoreCols.Is("SỐ MÉT TK", name)) {
                            cols.SoLuongM = col2;
                        } else if (CoreCols.Is("KHỐI TÍCH (M3)", name)) {
                            cols.SoLuongM3 = col2;
                        }
                    }
                }

                if (is1) {
                    for (int col3 = col; col3 <= limitCol; col3++) {
                        name = reader.Worksheet.Cells[headerRow + 1, col3].ToText();
                        if (CoreCols.Is("DÀI", name)) {
                            cols.DoDai = col3;
                        } else if (CoreCols.Is("RỘNG", name)) {
                            cols.DoRong = col3;
                        } else if (CoreCols.Is("CAO", name) || CoreCols.Is("Cao", name) || CoreCols.Is("cao", name) || name.Has("cao") || name.Has("dày")) {
                            cols.DoDay = col3;
                        }
                    }
                }

                if (is3) {
                    for (int col4 = col; col4 <= limitCol; col4++) {
                        name = reader.Worksheet.Cells[headerRow + 1, col4].ToText();
                        if (CoreCols.Is("ĐƠN GIÁ ĐÁ (C+O)", name)) {
                            cols.GiaDa = col4;
                        } else if (CoreCols.Is("ĐƠN GIÁ DỊCH VỤ", name) || name.Has("gia công")) {
                            cols.GiaGiaCong = col4;
                        } else if (CoreCols.Is("THÀNH TIỀN ĐÁ (C+O)", name) || CoreCols.Is("THÀNH TIỀN DỊCH VỤ", name)) {
                            cols.DonGia = col4;
                        }
                    }
                }
            }
            return cols;
        }

        /// <summary>
        /// A row is a group row when STT and Diễn giải are filled but MaHang and TenHang are empty.
        /// The STT text then picks the level: setting one level's name clears every level below it.
        /// </summary>
        public override bool IsGroup(ExcelRange row, int index) {
            if (!row[index, STT].IsEmpty() && !row[index, DienGiai].IsEmpty() && row[index, MaHang].IsEmpty() && row[index, TenHang].IsEmpty()) {
                string text = row[index, STT].ToText();
                double d = text.ToDouble();
                string name = row[index, DienGiai].Text;
                string dvt = row[index, DVT].Text;
                // RowGroupBo is set first, but levels 1 to 3 clear it again. Only a lower-case or
                // unmatched STT keeps a row with a DVT as the set row.
                if (!string.IsNullOrEmpty(dvt)) {
                    RowGroupBo = index;
                }
                // An upper-case STT that does not parse above zero is level 1.
                if (text.IsUpper() && d <= 0) {
                    Group1Name = name;
                    Group2Name = "";
                    Group3Name = "";
                    Group4Name = "";
                    RowGroupBo = 0;
                    return true;
                } else if (d > 0 && !text.Has(".")) {
                    Group2Name = name;
                    Group3Name = "";
                    Group4Name = "";
                    RowGroupBo = 0;
                    return true;
                } else if (text.Has(".")) {
                    Group3Name = name;
                    Group4Name = "";
                    RowGroupBo = 0;
                    return true;
                } else if (text.IsLower()) {
                    Group4Name = name;
                    return true;
                }
                // A row that fits the group shape still counts as a group even when no level
                // matched; no names change.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills the DataRow for one item row, combining its own cells with the set row that
        /// IsGroup recorded last.
        /// </summary>
        public void UpdateRow(ExcelRange row, int index, DataRow dr) {
            ProcessMaHang(row, index, dr);
            ProcessGroup(row, index, dr);
            DoCopySoLuong(row, dr, index);
            CoreCols.SetValue(Cols.GhiChu, dr, row[index, GhiChu].Text);
            CoreCols.SetValue(Cols.DonGiaDa, dr, row[index, GiaDa].ToDouble(0));
            CoreCols.SetValue(Cols.DonGiaGiaCong, dr, row[index, GiaGiaCong].ToDouble(0));
            CoreCols.SetValue(Cols.DonGia, dr, row[index, DonGia].ToDouble(0));
            // The set unit is written only when a set row exists and its DVT is not empty;
            // otherwise MaDVTBo keeps its previous value.
            string dvt = RowGroupBo >= 1 ? row[RowGroupBo, DVT].Text : "";
            if (!string.IsNullOrEmpty(dvt)) {
                CoreCols.SetValue("MaDVTBo", dr, dvt);
            }
            // A blank, zero or missing set quantity becomes 1, so an item without a set keeps its
            // own total.
            double bo = RowGroupBo >= 1 ? row[RowGroupBo, SoLuong].ToDouble(0) : 1;
            bo = Math.Max(1, bo);
            CoreCols.SetValue("SoLuong1Bo", dr, bo);

            // The sheet's total is treated as the amount for one set. For example, 1000 per set
            // with a set count of 3 gives ThanhTien 3000.
            double tt = row[index, ThanhTien1Bo].ToDouble(0);
            CoreCols.SetValue("ThanhTien1Bo", dr, tt);
            CoreCols.SetValue("ThanhTien", dr, bo * tt);
        }
    }
    /// <summary>
    /// Column map for the processing-order layout, which has no price columns. Here DienGiai,
    /// HangMuc and TenHangMuc all point at the same column.
    /// </summary>
    public class ColLenhGiaCong : ParseCols.ColQuyCach {
        public ColLenhGiaCong() {  
            MaHang = 2;
            TenHang = 3; 
            HangMuc = 5;
            DienGiai = 5;
            TenHangMuc = 5;
            DVT = 6;
            GhiChu = 14;

            DoDai = 7;
            DoRong = 8;
            DoDay = 9;
            SoLuongCW = 10;
            SoLuongM2 = 11;
            // SoLuong defaults to the same column as SoLuongM2.
            SoLuong = 11;
            SoLuongM = 12;
            SoLuongM3 = 13;
        }
        /// <summary>
        /// Unlike ColHopDong.Parse, this reads the sub-header row under every column, with no
        /// parent header needed, and stops at the first match per column.
        /// </summary>
        public static ColLenhGiaCong Parse(XlsxReader reader, int headerRow = -1) {
            ColLenhGiaCong cols = new ColLenhGiaCong();
            headerRow = cols.FindHeaderRow(reader, headerRow);
            int limitCol = reader.Worksheet.Dimension.End.Column;
            for (int col = 1; col <= limitCol; col++) {
                string name = reader.Worksheet.Cells[headerRow, col].ToText();
                if (CoreCols.Is("ĐVT", name) || CoreCols.Is("DVT", name)) {
                    cols.DVT = col;
                } else if (CoreCols.Is("DIỄN GIẢI", name) || name.Has("Hạng mục") || name.Has("Diễn giải")) {
                    cols.DienGiai = col;
                    cols.HangMuc = col;
                    cols.TenHangMuc = col;
                } else if (CoreCols.Is("Mã HH", name) || CoreCols.Is("Mã vật tư", name)) {
                    cols.MaHang = col;
                } else if (CoreCols.Is("Tên Hàng", name) || CoreCols.Is("Tên VT", name)) {
                    cols.TenHang = col;
                } else if (CoreCols.Is("Ghi chú", name)) {
                    cols.GhiChu = col;
                }

                name = reader.Worksheet.Cells[headerRow + 1, col].ToText();
                if (CoreCols.Is("DÀI", name)) {
                    cols.DoDai = col;
                } else if (CoreCols.Is("RỘNG", name)) {
                    cols.DoRong = col;
                } else if (CoreCols.Is("CAO", name)) {
                    cols.DoDay = col;
                } else if (CoreCols.Is("SỐ CẤU KIỆN", name)) {
                    cols.SoLuongCW = col;
                } else if (CoreCols.Is("DIỆN TÍCH (M2)", name)) {
                    // The area column also becomes SubTotalCol, as the column label of that
                    // sub-header cell.
                    ExcelRange range = reader.Worksheet.Cells[headerRow + 1, col];
                    cols.SubTotalCol = XlsxExtensions.ColumnLabel(range.Start.Column);
                    cols.SoLuongM2 = col;
                } else if (CoreCols.Is("SỐ MÉT TK", name)) {
                    cols.SoLuongM = col;
                } else if (CoreCols.Is("KHỐI TÍCH (M3)", name)) {
                    cols.SoLuongM3 = col;
                }
            }
            return cols;
        }

        /// <summary>
        /// Same inherited steps as ColHopDong.UpdateRow, plus only the note; no prices or set
        /// totals are written.
        /// </summary>
        public void UpdateRow(ExcelRange row, int index, DataRow dr) {
            ProcessMaHang(row, index, dr);
            ProcessGroup(row, index, dr);
            DoCopySoLuong(row, dr, index);
            CoreCols.SetValue(Cols.GhiChu, dr, row[index, GhiChu].Text);
        }
    }
}
