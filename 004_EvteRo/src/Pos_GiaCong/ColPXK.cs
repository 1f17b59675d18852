/*
 * Maps the columns of one spreadsheet layout to field positions and copies each data row into a
 * DataRow. Parse keeps the constructor's positions for any header it does not recognise and fixes
 * the subtotal column at H. Unlike the other layouts, it looks for the 'khối lượng' and 'quy cách'
 * group labels in the row just below the header row. It also reads their sub-headers from that
 * same row. UpdateRow and UpdateRowNoGroup then read each data row at the chosen positions;
 * UpdateRow also runs ProcessGroup.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using System.Windows.Forms;


namespace EvteRo.Pos_GiaCong
{
    public class ColPXK : ParseCols.ColQuyCach
    {
        /// <summary>
        /// Lot number column: 4 unless a header containing "Số lô" is found.
        /// </summary>
        public int SoLot { get; set; } = 4;

        /// <summary>
        /// Some fields share a default column (MaHang and TenHang on 2, SoLuongM2 and SoLuong on 8,
        /// DVT and DoDay on 6) until Parse assigns them separate headers.
        /// </summary>
        public ColPXK()
        {
            STT = 1;
            MaHang = 2;
            TenHang = 2;
            DienGiai = 3;


            DVT = 6;
            GhiChu = 9;
            SoLuongM2 = 8;
            SoLuongM = 12;
            SoLuongM3 = 13;
            SoLuongCW = 7;
            SoLuong = 8;
            DoDai = 4;
            DoRong = 5;
            DoDay = 6;


        }

        public static ColPXK Parse(XlsxReader reader, int headerRow = -1)
        {
            var cols = new ColPXK();
            cols.SubTotalCol = "H";
            headerRow = cols.FindHeaderRow(reader, headerRow);
            int column = reader.Worksheet.Dimension.End.Column;
            for (int j = 1; j <= column; j++)
            {
                string text = reader.Worksheet.Cells[headerRow, j].ToText();
                if (Is(Cols.DienGiai, text)) // Cột Diễn Giải
                {
                    cols.DienGiai = j;
                }
                else if (text.Has("mã đá") || Is(Cols.MaHang, text)) cols.MaHang = j;// Cột Mã Hàng
                else if (Is(Cols.TenHang, text) || Is("Tên Hàng", text)) cols.TenHang = j;// Cột Tên Hàng
                else if (Is(Cols.GhiChu, text)) // Cột Ghi Chú
                {
                    cols.GhiChu = j;
                }
                else if (Is(Cols.DVT, text) || Is("Đơn Vị Tính", text)) cols.DVT = j; // Cột Đơn Vị Tính
                else if (text.Has("Số lô")) // Cột Số Lô
                {
                    cols.SoLot = j;
                }

                // The group label is taken from the row below the header, not the header cell
                // itself. Both sub-header scans therefore read that same row, starting at the
                // label's own column.
                text = reader.Worksheet.Cells[headerRow + 1, j].ToText();
                bool isQuyCach = text.Has("quy cách");
                bool isKhoiLuong = text.Has("khối lượng");
                if (isKhoiLuong)
                {
                    // The scan runs to the last used column, so the right-most matching sub-header
                    // replaces any earlier one.
                    for (int dk = j; dk <= column; dk++)
                    {
                        text = reader.Worksheet.Cells[headerRow + 1, dk].ToText();
                        if (Is(Cols.KhoiLuongM2, text)) cols.SoLuongM2 = dk;
                        else if (Is(Cols.KhoiLuongM, text)) cols.SoLuongM = dk;
                        else if (Is(Cols.KhoiLuongM3, text)) cols.SoLuongM3 = dk;
                        else if (Is(Cols.SoCauKien, text)) cols.SoLuongCW = dk;
                    }
                }

                if (isQuyCach)
                {
                    for (int dk = j; dk <= column; dk++)
                    {
                        text = reader.Worksheet.Cells[headerRow + 1, dk].ToText();

                        if (Is(Cols.ĐộDai, text)) cols.DoDai = dk;
                        else if (Is(Cols.ĐộRong, text)) cols.DoRong = dk;
                        else if (Is(Cols.ĐộDay, text)) cols.DoDay = dk;
                    }
                }
            }
            return cols;
        }


        public override bool IsHeader(ExcelRange row, int index)
        {
            // A row also counts as a header when MatchIf finds "mục", in addition to the base
            // test.
            return row.MatchIf("mục") || base.IsHeader(row, index);
        }

        public void UpdateRowNoGroup(ExcelRange row, int index, System.Data.DataRow dr)
        {
            // Group data is not filled here; only UpdateRow calls ProcessGroup.
            ProcessMaHang(row, index, dr);
            DoCopySoLuong(row, dr, index);

            dr.SetValue(Cols.MaKho, Kho.Code);
            dr.SetValue(Cols.TenKho, Kho.Name);
            // The lot is read through ToText, while GhiChu takes the cell's displayed Text.
            dr.SetValue(Cols.SoLot, row[index, SoLot].ToText());
            dr.SetValue(Cols.GhiChu, (row[index, GhiChu].Text));
        }
        public void UpdateRow(ExcelRange row, int index, System.Data.DataRow dr)
        {
            ProcessMaHang(row, index, dr);
            ProcessGroup(row, index, dr);
            DoCopySoLuong(row, dr, index);

            dr.SetValue(Cols.MaKho, Kho.Code);
            dr.SetValue(Cols.TenKho, Kho.Name);
            dr.SetValue(Cols.GhiChu, (row[index, GhiChu].Text));
            dr.SetValue(Cols.SoLot, row[index, SoLot].ToText());

        }
    }
}
