/*
 * Maps the columns of a barcode-label spreadsheet to column indices and copies one sheet row into
 * a DataRow. Parse builds an instance and locates the header row through the base class. It then
 * scans every header cell and records the column whose text matches each known heading, and
 * UpdateRow reads rows through those indices.
 */
using TalriRo;
using ValvaTix;
using OfficeOpenXml;
using System;
using System.Data;

namespace EvteRo.Pos_DanhMuc
{
    public partial class ColImportBarCode : ColImportBase
    {
        public int STT { get; set; }
        /// <summary>
        /// These defaults are 1-based fallback column numbers, kept when Parse finds no matching
        /// heading; for example, with no barcode heading, barcodes are read from column 2.
        /// </summary>
        public int MaBarCode { get; set; } = 2;
        public int MaHang { get; set; } = 3;
        public int TenHang { get; set; } = 4;
        public int DVT { get; set; } = 5;
        public int DonGia { get; set; } = 6;
        public int SLTem { get; set; } = 7;
        public int MoTa { get; set; } = 8;

        /// <summary>
        /// Narrower than the base check: only "stt" marks a header, so a row with only "ghi chú"
        /// does not.
        /// </summary>
        public override bool IsHeader(ExcelRange row, int index)
        {
            return row.MatchIf("stt");
        }

        public static ColImportBarCode Parse(XlsxReader reader, int headerRow = -1)
        {
            var col = new ColImportBarCode();
            headerRow = col.FindHeaderRow(reader, headerRow);
            var maxCol = reader.Worksheet.Dimension.End.Column;
            // A heading that matches in several columns ends up at the last of them, because later
            // iterations overwrite earlier ones; the continue statements assign each cell to at
            // most one field.
            for (int i = 1; i <= maxCol; i++)
            {
                var ctext = reader.Worksheet.Cells[headerRow, i].ToText();
                if (CoreCols.Is(MaBarCodeCol, ctext))
                {
                    col.MaBarCode = i;
                    continue;
                }

                if (CoreCols.Is(MaHangCol, ctext))
                {
                    col.MaHang = i;
                    continue;
                }

                if (CoreCols.Is(TenHangCol, ctext))
                {
                    col.TenHang = i;
                    continue;
                }

                if (CoreCols.Is(DVTCol, ctext) || CoreCols.Is(DvtCol, ctext))
                {
                    col.DVT = i;
                    continue;
                }

                if (CoreCols.Is(DonGiaCol, ctext))
                {
                    col.DonGia = i;
                    continue;
                }

                if (CoreCols.Is(SoLuongCol, ctext))
                {
                    col.SLTem = i;
                    continue;
                }

                if (CoreCols.Is(MoTaCol, ctext))
                {
                    col.MoTa = i;
                    continue;
                }
            }

            return col;
        }

        public void UpdateRow(ExcelRange row, int index, DataRow dr)
        {
            // The text of the barcode column is stored in the MaHang field of the row.
            CoreCols.SetValue("MaHang", dr, row[index, MaBarCode].ToText());

            var ten = row[index, TenHang].ToText();
            // An empty name, a non-positive price or a non-positive quantity leaves the row's
            // existing value untouched, whereas MoTa is always overwritten, even with empty text.
            if (!String.IsNullOrEmpty(ten))
            {
                CoreCols.SetValue("TenHang", dr, ten);
            }

            var gia = row[index, DonGia].ToDouble();
            if (gia > 0)
            {
                CoreCols.SetValue("DonGia", dr, gia);
            }

            var sl = row[index, SLTem].ToDouble();
            if (sl > 0)
            {
                CoreCols.SetValue("SLTem", dr, sl);
            }

            CoreCols.SetValue("MoTa", dr, row[index, MoTa].ToText());
        }
    }

}
