/*
 * Maps a layout that has two sets of dimension and quantity columns. The HD set lies under the
 * 'quy cách' group and the plain set under the 'khối lượng' group. Parse takes the sub-headers two
 * rows below the header row. It uses one set of matching rules for both groups and only changes
 * which properties it fills. FormatGroupNoSubTotal then styles the group rows of the output sheet
 * and merges their Hạng mục cells, using the HangMuc and TenHangMuc positions that Parse derives
 * from the Diễn giải column.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using OfficeOpenXml;
using System.Windows.Forms;

namespace EvteRo.Pos_GiaCong
{
    public class ColPQuyetToan : ParseCols.ColQuyCach
    {
        /// <summary>
        /// These are the positions of the columns under the 'quy cách' group. Parse fills them; the
        /// constructor fills only the plain dimension and quantity properties.
        /// </summary>
        public int HDDoDai { get; set; } = 8;
        public int HDDoRong { get; set; } = 9;
        public int HDDoDay { get; set; } = 10;
        public int HDSoLuongCW { get; set; } = 11;
        public int HDSoLuongM2 { get; set; } = 12;
        public int HDSoLuongM { get; set; } = 13;
        public int HDSoLuongM3 { get; set; } = 14;
        public int HDSoLuong { get; set; } = 15;

        public ColPQuyetToan()
        {


            // The defaults place the plain dimensions and quantities in columns 16–23, after the
            // HD set in columns 8–15.
            STT = 2;
            MaHang = 3;
            TenHang = 4;
            DienGiai = 5;
            HangMuc = 5; TenHangMuc = 5; // Có thể thay đổi 2 cột gộp ra 2 cột thường, mặc định là 1 cột gộp

            DVT = 7;
            GhiChu = 24;
            DoDai = 16;
            DoRong = 17;
            DoDay = 18;
            SoLuongCW = 19;
            SoLuongM2 = 20;
            SoLuongM = 21;
            SoLuongM3 = 22;
            SoLuong = 23;
        }

        public static ColPQuyetToan Parse(XlsxReader reader, int headerRow = -1)
        {
            var cols = new ColPQuyetToan();
            headerRow = cols.FindHeaderRow(reader, headerRow);
            int column = reader.Worksheet.Dimension.End.Column;
            for (int j = 1; j <= column; j++)
            {
                var head = reader.Worksheet.Cells[headerRow, j];
                string text = reader.Worksheet.Cells[headerRow, j].ToText();
                // DVT is tested first, so a header that matches it is never also taken as Diễn
                // giải or an item column.
                if (Is(Cols.ĐơnViTính, text) || Is("Đơn Vị Tính", text)) cols.DVT = j; // Cột Đơn Vị Tính
                else if (Is(Cols.DienGiai, text)) // Cột Diễn Giải
                {
                    // Diễn giải also anchors the Hạng mục pair. With the header in column 5,
                    // HangMuc becomes 5 and TenHangMuc becomes 6, and FormatGroupNoSubTotal later
                    // merges these two cells.
                    cols.DienGiai = j;
                    cols.HangMuc = j;
                    cols.TenHangMuc = j + 1;
                }
                else if (Is(Cols.MaHang, text) || Is("Mã Hàng", text)) cols.MaHang = j;// Cột Mã Hàng
                else if (Is(Cols.TenHang, text) || Is("Tên Hàng", text)) cols.TenHang = j;// Cột Tên Hàng
                else if (Is(Cols.GhiChu, text)) // Cột Ghi Chú
                {
                    cols.GhiChu = j;
                }

                // 'Quy cách' must pass Is against the whole label, while 'khối lượng' only has to
                // appear somewhere in the text.
                bool isQuyCach = Is(Cols.QuyCach, text);
                bool isKhoiLuong = text.Has("khối lượng");
                // Sub-headers are read two rows below the header row. The scan runs from the
                // label's column to the last used column, so the right-most match wins for each HD
                // property.
                if (isQuyCach)
                {
                    for (int dk = j; dk <= column; dk++)
                    {
                        text = reader.Worksheet.Cells[headerRow + 2, dk].ToText();



                        // The order of the tests matters. A label that matches ĐộDai is taken as
                        // length before the wider thickness test, which accepts ĐộDay, Cao or Dai,
                        // or any text containing "cao" or "dày". A label containing "Khối lượng"
                        // lands in HDSoLuong only when nothing above matched.
                        if (Is(Cols.KhoiLuongM2, text)) cols.HDSoLuongM2 = dk;
                        else if (Is(Cols.KhoiLuongM, text)) cols.HDSoLuongM = dk;
                        else if (Is(Cols.KhoiLuongM3, text)) cols.HDSoLuongM3 = dk;
                        else if (Is(Cols.ĐộDai, text)) cols.HDDoDai = dk;
                        else if (Is(Cols.ĐộRong, text)) cols.HDDoRong = dk;
                        else if (Is(Cols.ĐộDay, text) || Is(Cols.Cao, text) || Is(Cols.Dai, text) || text.Has("cao") || text.Has("dày")) cols.HDDoDay = dk;
                        else if (text.Has("SỐ CẤU KIỆN")) cols.HDSoLuongCW = dk;
                        else if (text.Has("Khối lượng")) cols.HDSoLuong = dk;
                        
                    }
                }

                // These are the same matching rules as the 'quy cách' scan, but they fill the
                // plain properties.
                if (isKhoiLuong)
                {
                    for (int dk = j; dk <= column; dk++)
                    {
                        text = reader.Worksheet.Cells[headerRow + 2, dk].ToText();
                        if (Is(Cols.KhoiLuongM2, text)) cols.SoLuongM2 = dk;
                        else if (Is(Cols.KhoiLuongM, text)) cols.SoLuongM = dk;
                        else if (Is(Cols.KhoiLuongM3, text)) cols.SoLuongM3 = dk;
                        else if (Is(Cols.ĐộDai, text)) cols.DoDai = dk;
                        else if (Is(Cols.ĐộRong, text)) cols.DoRong = dk;
                        else if (Is(Cols.ĐộDay, text) || Is(Cols.Cao, text) || Is(Cols.Dai, text) || text.Has("cao") || text.Has("dày")) cols.DoDay = dk;
                        else if (text.Has("SỐ CẤU KIỆN")) cols.SoLuongCW = dk;
                        else if (text.Has("Khối lượng")) cols.SoLuong = dk;
                    }
                }
            }
            return cols;
        }

        public void FormatGroupNoSubTotal(ExcelRange cells, int index, System.Data.DataRow row)
        {
            // The styled range runs along row index from column 2 through the GhiChu column.
            var rowCell = cells[index, 2, index, GhiChu];
            bool ok = false;
            int subTotal = row.GetInt("SubTotal");
            // Only the first true flag applies. Levels 1 and 2 get black text, levels 3 and 4 red
            // text, and each level has its own fill. A row with no flag is left unstyled.
            if (row.GetBool("IsGroup1"))
            {
                rowCell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                rowCell.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(141, 179, 224));
                rowCell.Style.Font.Color.SetColor(System.Drawing.Color.Black);
                ok = true;
            }
            else if (row.GetBool("IsGroup2"))
            {
                rowCell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                rowCell.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(250, 211, 180));
                rowCell.Style.Font.Color.SetColor(System.Drawing.Color.Black);
                ok = true;
            }
            else if (row.GetBool("IsGroup3"))
            {
                rowCell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                rowCell.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(217, 217, 217));
                rowCell.Style.Font.Color.SetColor(System.Drawing.Color.Red);
                ok = true;
            }
            else if (row.GetBool("IsGroup4"))
            {
                rowCell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                rowCell.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(215, 227, 188));
                rowCell.Style.Font.Color.SetColor(System.Drawing.Color.Red);
                ok = true;
            }
            if (ok)
            {
                rowCell.Style.Font.Bold = true;
                // The Hạng mục value is read before the merge and written back into the cell at
                // HangMuc after it. With HangMuc 5 and TenHangMuc 6, cells E and F of the row
                // become one merged cell that shows that value. When the two positions are equal,
                // as in the defaults, the merge covers a single cell.
                object value = cells[index, HangMuc].Value;
                cells[index, HangMuc, index, TenHangMuc].Merge = true;
                rowCell[index, HangMuc].Value = value;
            }
        }
    }
}
