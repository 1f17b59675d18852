/*
 * Builds a DataTable for report export, usually one info row, and adds computed columns to it. A
 * factory loads or copies the source table. WithSetValue and WithAddColumn write to row 0 at once,
 * while the other With… calls only record what to fill. Build applies the recorded fills in a
 * fixed order and returns the same table instance. The static Fill… helpers also work alone on any
 * table and add missing columns as they go.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using NLog;

namespace PrineVo
{
    public class ExportTableBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private bool fillNgayThangNam;
        private int fillNgayThangNamStart;
        private bool fillNgayThangNamExport;
        private bool fillStt;
        private int fillSttStart;
        private bool fillFromTo;
        private DateTime fillFromToTuNgay;
        private DateTime fillFromToDenNgay;
        private int fillFromToRowIndex;
        private bool fillTienBangChu;
        private object fillTienBangChuTongTien;

        /// <summary>
        /// The table every step writes into; WithInfo copies the caller's table so the caller's own
        /// table stays unchanged.
        /// </summary>
        private DataTable dtInfo;

        private ExportTableBuilder(DataTable dt)
        {
            dtInfo = dt;
        }

        public static ExportTableBuilder WithCompanyInfo()
        {
            var dt = DbFuncs.GetCompanyInfo();
            return new ExportTableBuilder(dt);
        }

        public static ExportTableBuilder WithInfo(DataTable srcInfo)
        {
            // Copy duplicates schema and rows, so later column additions and writes do not reach
            // srcInfo.
            return new ExportTableBuilder(srcInfo.Copy());
        }

        public ExportTableBuilder WithNgayThangNam(int rowIndex = 0, bool export = true)
        {
            this.fillNgayThangNam = true;
            this.fillNgayThangNamStart = rowIndex;
            this.fillNgayThangNamExport = export;
            return this;
        }

        public ExportTableBuilder WithTuNgayDenNgay(DateTime dTuNgay, DateTime dDenNgay, int rowIndex = 0)
        {
            this.fillFromTo = true;
            this.fillFromToTuNgay = dTuNgay;
            this.fillFromToDenNgay = dDenNgay;
            this.fillFromToRowIndex = rowIndex;
            return this;
        }

        public ExportTableBuilder WithStt(int start)
        {
            this.fillStt = true;
            this.fillSttStart = start;
            return this;
        }

        public ExportTableBuilder WithTienBangChu(int rowIndex = 0, string column = "TongTien")
        {
            this.fillTienBangChu = true;
            // The amount is read now, not in Build, so it must already hold its final value; a
            // later WithSetValue on that column does not change the words. Throws if rowIndex or
            // column is absent.
            this.fillTienBangChuTongTien = dtInfo.Rows[rowIndex][column];
            return this;
        }

        public ExportTableBuilder WithSetValue(string name, object value)
        {
            // Writes to row 0 immediately; the column must exist and the table must have a row, or
            // DataTable throws.
            dtInfo.Rows[0][name] = value;
            return this;
        }

        public ExportTableBuilder WithAddColumn(string name, Type type, object value)
        {
            if (!dtInfo.Columns.Contains(name))
            {
                DataUtil.AddColumn(dtInfo, name, type);
            }
            dtInfo.Rows[0][name] = value;
            return this;
        }

        public ExportTableBuilder WithAddColumn(string name, object value)
        {
            if (!dtInfo.Columns.Contains(name))
            {
                DataUtil.AddColumn(dtInfo, name, null);
            }
            dtInfo.Rows[0][name] = value;
            return this;
        }

        /// <summary>
        /// STT numbering runs before company-info columns are copied in, and the money text is
        /// written last from the amount captured earlier. Calling Build twice reapplies every fill
        /// to the same table.
        /// </summary>
        public DataTable Build()
        {
            if (this.fillStt)
            {
                FillSTT(this.dtInfo, this.fillSttStart);
            }

            if (this.fillFromTo)
            {
                FillTuNgayDenNgay(this.dtInfo, this.fillFromToTuNgay, this.fillFromToDenNgay, this.fillFromToRowIndex);
            }

            if (this.fillNgayThangNam)
            {
                FillNgayThangNam(this.dtInfo, this.fillNgayThangNamStart, this.fillNgayThangNamExport);
            }

            if (this.fillTienBangChu)
            {
                FillTienBangChu(this.dtInfo, this.fillTienBangChuTongTien);
            }

            return this.dtInfo;
        }

        public static void FillTuNgayDenNgay(DataTable dt, DateTime dTuNgay, DateTime dDenNgay, int rowIndex = 0)
        {
            // Null or empty tables are left alone; the three text columns are created on demand
            // with a null type.
            if (dt == null || dt.Rows.Count <= 0)
            { return; }

            if (!dt.Columns.Contains("TuNgayDenNgay"))
            {
                DataUtil.AddColumn(dt, "TuNgayDenNgay", null);
            }
            if (!dt.Columns.Contains("TuNgay"))
            {
                DataUtil.AddColumn(dt, "TuNgay", null);
            }
            if (!dt.Columns.Contains("DenNgay"))
            {
                DataUtil.AddColumn(dt, "DenNgay", null);
            }

            // Both dates use the dd/MM/yyyy pattern and are also stored separately in TuNgay and
            // DenNgay.
            string tuNgay = dTuNgay.ToString("dd/MM/yyyy");
            string denNgay = dDenNgay.ToString("dd/MM/yyyy");
            string ky = "Từ ngày: " + tuNgay + " đến ngày: " + denNgay;
            dt.Rows[rowIndex]["TuNgayDenNgay"] = ky;
            dt.Rows[rowIndex]["TuNgay"] = tuNgay;
            dt.Rows[rowIndex]["DenNgay"] = denNgay;
        }

        /// <summary>
        /// Bổ sung field STT
        /// </summary>
        public static void FillSTT(DataTable dt, int start = 1)
        {
            if (dt == null)
            { return; }

            // Dropping and re-adding the column makes STT an int column even when the source query
            // already returned one of another type.
            if (dt.Columns.Contains("STT"))
            {
                dt.Columns.Remove("STT");  // phòng trường hợp người dùng viết trong SQL trả ra key này
            }
            DataUtil.AddColumn(dt, "STT", typeof(int));
            // Numbers run over every row: start 1 over three rows gives 1, 2, 3; an empty table
            // gets the column but no values.
            int i = start;
            foreach (DataRow row in dt.Rows)
            {
                row["STT"] = i++;
            }
        }

        public static void FillNgayThangNam(DataTable dt, int rowIndex = 0, bool export = true)
        {
            if (dt == null || dt.Rows.Count <= 0)
            { return; }

            if (!dt.Columns.Contains("NgayThangNam"))
            {
                DataUtil.AddColumn(dt, "NgayThangNam", null);
            }
            if (!dt.Columns.Contains("NgayThangNam_NgayLap"))
            {
                DataUtil.AddColumn(dt, "NgayThangNam_NgayLap", null);
            }
            if (!dt.Columns.Contains("NgayThangNam_NgayHT"))
            {
                DataUtil.AddColumn(dt, "NgayThangNam_NgayHT", null);
            }

            // Today's date goes only into rowIndex, while the two document dates below are always
            // read from and written to row 0.
            dt.Rows[rowIndex]["NgayThangNam"] =
                "Ngày " + DateTime.Now.ToString("dd") + " tháng " + DateTime.Now.ToString("MM") + " năm " + DateTime.Now.ToString("yyyy");
            FormatFieldDate(dt, "NgayThangNam_NgayLap", "NgayLap");
            FormatFieldDate(dt, "NgayThangNam_NgayHT", "NgayHT");

            // Company columns are added to dt and row 0 of the company table is copied into every
            // row; any failure, such as an empty company table, is logged and the date fields
            // already set stay.
            if (export)
            {
                try
                {
                    var dtInfo = DbFuncs.GetCompanyInfo();
                    foreach (DataColumn item in dtInfo.Columns)
                    {
                        DataUtil.AddColumn(dt, item.ColumnName, item.DataType);
                    }
                    DataRow srcRow = dtInfo.Rows[0];
                    List<string> cols = DataUtil.GetColumns(dtInfo);
                    foreach (DataRow desRow in dt.Rows)
                    {
                        DataUtil.CopyRow(srcRow, desRow, cols);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("ExportTable {0}", ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Reads colGet from row 0 and writes its long date text into colSet; a missing source
        /// column or unreadable value is swallowed and colSet keeps what it held.
        /// </summary>
        private static void FormatFieldDate(DataTable dt, string colSet, string colGet)
        {
            try
            {
                DateTime d = CoreCols.GetDateTime(colGet, dt.Rows[0]);
                dt.Rows[0][colSet] =
                    "Ngày " + d.ToString("dd") + " tháng " + d.ToString("MM") + " năm " + d.ToString("yyyy");
            }
            catch { }
        }

        public static void FillTienBangChu(DataTable dt, object tongtien)
        {
            if (dt == null || dt.Rows.Count <= 0)
            { return; }

            if (!dt.Columns.Contains("TienBangChu"))
            {
                DataUtil.AddColumn(dt, "TienBangChu", null);
            }

            // Always writes row 0; the amount is turned into words by DataUtil.TranslateToText and
            // followed by the currency word "Đồng".
            dt.Rows[0]["TienBangChu"] = DataUtil.TranslateToText(tongtien) + " Đồng.";
        }
    }
}
