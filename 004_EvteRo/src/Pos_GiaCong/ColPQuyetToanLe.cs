/*
 * Maps a layout with item, unit, price and amount columns and no group rows. Parse reads the
 * header row and, for the 'quy cách' and 'khối lượng' groups, the sub-headers one row below. The
 * Thành tiền header also sets the subtotal column. IsGroup always returns false and the group
 * formatter does nothing, so every data row goes through UpdateRowNoGroup. That method copies the
 * unit price and line amount into the DataRow along with the usual item, quantity and warehouse
 * fields.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using System.Windows.Forms;

namespace EvteRo.Pos_GiaCong
{
    public class ColPQuyetToanLe : ParseCols.ColQuyCach
    {
        /// <summary>
        /// These are the unit price and line amount columns, replaced when Parse finds the Đơn giá
        /// or Thành tiền header.
        /// </summary>
        public int DonGia { get; set; } = 12;
        public int ThanhTien { get; set; } = 13;

        /// <summary>
        /// STT is not assigned here. TenHang and DienGiai share column 3 because the code and name
        /// occupy two merged columns.
        /// </summary>
        public ColPQuyetToanLe()
        {
            MaHang = 2;
            TenHang = 3;// Mã + tên 2 cột gộp
            DienGiai = 3;

            DVT = 4;
            GhiChu = 14;
            DoDai = 16;
            DoRong = 17;
            DoDay = 18;
            SoLuongCW = 19;
            SoLuongM2 = 20;
            SoLuongM = 21;
            SoLuongM3 = 22;
            SoLuong = 23;
        }

        public static ColPQuyetToanLe Parse(XlsxReader reader, int headerRow = -1)
        {
            var cols = new ColPQuyetToanLe();
            headerRow = cols.FindHeaderRow(reader, headerRow);
            int column = reader.Worksheet.Dimension.End.Column;
            for (int j = 1; j <= column; j++)
            {
                var head = reader.Worksheet.Cells[headerRow, j];
                string text = reader.Worksheet.Cells[headerRow, j].ToText();
                if (Is(Cols.ĐơnViTính, text) || Is("Đơn Vị Tính", text)) cols.DVT = j; // Cột Đơn Vị Tính
                else if (Is(Cols.DienGiai, text)) // Cột Diễn Giải
                {
                    cols.DienGiai = j;
                }
                else if (Is(Cols.MaHang, text) || Is("Mã Hàng", text)) cols.MaHang = j;// Cột Mã Hàng
                else if (Is(Cols.TenHang, text) || Is("Tên Hàng", text)) cols.TenHang = j;// Cột Tên Hàng
                else if (Is(Cols.GhiChu, text)) // Cột Ghi Chú
                {
                    cols.GhiChu = j;
                }
                else if (Is(Cols.DonGia, text)) // Cột Đơn giá
                {
                    cols.DonGia = j;
                }
                else if (Is(Cols.ThanhTien, text)) // Cột Thành tiền 
                {
                    cols.ThanhTien = j;
                    // The subtotal column follows wherever Thành tiền is found, taken as the label
                    // of the header cell's column.
                    cols.SubTotalCol = head.Start.Column.ColumnLabel();
                }
                    
                bool isQuyCach = text.Has("quy cách");
                bool isKhoiLuong = text.Has("khối lượng");
                // Headers that belong to neither group skip the sub-header scans entirely.
                if (!isKhoiLuong && !isQuyCach) continue;

                if (isQuyCach)
                {
                    for (int dk = j; dk <= column; dk++)
                    {
                        // Sub-headers come from the row below the header. The scan runs to the
                        // last used column, so the right-most match wins.
                        text = reader.Worksheet.Cells[headerRow + 1, dk].ToText();

                        if (Is(Cols.ĐộDai, text)) cols.DoDai = dk;
                        else if (Is(Cols.ĐộRong, text)) cols.DoRong = dk;
                        else if (Is(Cols.ĐộDay, text) || Is(Cols.Cao, text) || Is(Cols.Dai, text) || text.Has("cao") || text.Has("dày")) cols.DoDay = dk;
                    }
                }

                if (isKhoiLuong)
                {
                    for (int dk = j; dk <= column; dk++)
                    {
                        text = reader.Worksheet.Cells[headerRow + 1, dk].ToText();
                        // The quantity sub-headers are matched against the SoLuong keys, not the
                        // KhoiLuong keys that the other layouts use.
                        if (Is(Cols.SoLuongCW, text)) cols.SoLuongCW = dk;
                        else if (Is(Cols.SoLuongM2, text)) cols.SoLuongM2 = dk;
                        else if (Is(Cols.SoLuongM, text)) cols.SoLuongM = dk;
                        else if (Is(Cols.SoLuongM3, text)) cols.SoLuongM3 = dk;
                    }
                }
            }
            return cols;
        }

        public override bool IsGroup(ExcelRange row, int index)
        {
            // No row is treated as a group in this layout, whatever it contains.
            return false;
        }

        public void FormatGroupNoSubTotal(ExcelRange cells, int index, System.Data.DataRow row)
        {
            // Không có group
        }

        public void UpdateRowNoGroup(ExcelRange row, int index, System.Data.DataRow dr)
        {
            ProcessMaHang(row, index, dr);
            // ProcessGroup still runs even though IsGroup never reports a group row.
            ProcessGroup(row, index, dr);
            DoCopySoLuong(row, dr, index);

            dr.SetValue(Cols.MaKho, Kho.Code);
            dr.SetValue(Cols.TenKho, Kho.Name);
            dr.SetValue(Cols.GhiChu, (row[index, GhiChu].Text));
            double donGia = row[index, DonGia].ToDouble();
            // The single unit price is written to the sale, previous and cost price fields alike.
            dr.SetValue("GiaBan", donGia);
            dr.SetValue("GiaTruoc", donGia);
            dr.SetValue("GiaVon", donGia);
            double thanhTien = row[index, ThanhTien].ToDouble();
            // The line amount fills both ThanhTien and TienHang.
            dr.SetValue(Cols.ThanhTien, thanhTien);
            dr.SetValue(Cols.TienHang, thanhTien);

        }
    }
}
