/*
 * Fluent builder for the one-row header table used in report exports. A static factory starts from
 * the company-info table or from a copy of a caller's table. The With methods either record fill
 * options or write straight into row 0. Build then applies the recorded fills in a fixed order and
 * returns the same table, and the public static Fill methods can also be used on their own.
 */
using TalriRo;
using System;
using System.Data;

namespace PrineVo
{
    public class ExportTableBuilder
    {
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

        private DataTable dtInfo;

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private ExportTableBuilder(DataTable dt)
        {
            dtInfo = dt;
        }

        public static ExportTableBuilder WithCompanyInfo()
        {
            // The fetched table is used as is, with no copy, while WithInfo copies its source so
            // the caller's table is left untouched.
            var dt = DbFuncs.GetCompanyInfo();

            return new ExportTableBuilder(dt);
        }

        /// <summary>
        /// Tạo nhanh thông tin header in báo cáo với
        /// CompanyInfo
        /// Từ ngày - đến ngày
        /// Ngày tháng năm
        /// </summary>
        /// <param name="tuNgay"></param>
        /// <param name="denNgay"></param>
        /// <param name="hasNgayThangNam"></param>
        /// <returns></returns>
        public static DataTable CreateReportHeader(DateTime tuNgay, DateTime denNgay, bool hasNgayThangNam = true)
        {
            // Company info, then the date range on row 0, then optionally today's date, all
            // written by Build.
            var builder = ExportTableBuilder
                .WithCompanyInfo()
                .WithTuNgayDenNgay(tuNgay, denNgay);
            if (hasNgayThangNam)
                builder.WithNgayThangNam();
            return builder.Build();
        }

        public static ExportTableBuilder WithInfo(DataTable srcInfo)
        {
            return new ExportTableBuilder(srcInfo.Copy());
        }

        public ExportTableBuilder WithNgayThangNam(int rowIndex = 0, bool export = true)
        {
            fillNgayThangNam = true;
            fillNgayThangNamStart = rowIndex;
            fillNgayThangNamExport = export;
            return this;
        }

        public ExportTableBuilder WithTuNgayDenNgay(DateTime dTuNgay, DateTime dDenNgay, int rowIndex = 0)
        {
            fillFromTo = true;
            fillFromToTuNgay = dTuNgay;
            fillFromToDenNgay = dDenNgay;
            fillFromToRowIndex = rowIndex;
            return this;
        }

        public ExportTableBuilder WithStt(int start)
        {
            fillStt = true;
            fillSttStart = start;
            return this;
        }

        public ExportTableBuilder WithTienBangChu(int rowIndex = 0, string column = "TongTien")
        {
            fillTienBangChu = true;
            // The total is read now, not at Build time, so values written to that column by later
            // calls are not seen. The row must already exist.
            fillTienBangChuTongTien = dtInfo.Rows[rowIndex][column];
            return this;
        }

        public ExportTableBuilder WithSetValue(string name, object value)
        {
            // Always targets row 0. The column must already exist, or the DataRow indexer throws.
            dtInfo.Rows[0][name] = value;
            return this;
        }

        public ExportTableBuilder WithAddColumn(string name, Type type, object value)
        {
            // Adds the column only when missing, so repeated calls with the same name just
            // overwrite row 0's value.
            if (!dtInfo.Columns.Contains(name))
                DataUtil.AddColumn(dtInfo, name, type);
            dtInfo.Rows[0][name] = value;
            return this;
        }

        public ExportTableBuilder WithAddColumn(string name, object value)
        {
            if (!dtInfo.Columns.Contains(name))
                DataUtil.AddColumn(dtInfo, name, null);
            dtInfo.Rows[0][name] = value;
            return this;
        }

        public DataTable Build()
        {
            // Fills run in this order: serial numbers, date range, current date plus the company
            // copy, amount in words.
            if (fillStt)
                FillSTT(dtInfo, fillSttStart);

            if (fillFromTo)
                FillTuNgayDenNgay(dtInfo, fillFromToTuNgay, fillFromToDenNgay, fillFromToRowIndex);

            if (fillNgayThangNam)
                FillNgayThangNam(dtInfo, fillNgayThangNamStart, fillNgayThangNamExport);

            if (fillTienBangChu)
                FillTienBangChu(dtInfo, fillTienBangChuTongTien);

            return dtInfo;
        }

        #region Fill

        /// <summary>
        /// Thêm TuNgayDenNgay vào header
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dTuNgay"></param>
        /// <param name="dDenNgay"></param>
        /// <param name="rowIndex"></param>
        public static void FillTuNgayDenNgay(DataTable dt, DateTime dTuNgay, DateTime dDenNgay, int rowIndex = 0)
        {
            // Tables that are null or have no rows are left unchanged. rowIndex must be below the
            // row count.
            if (dt == null || dt.Rows.Count <= 0)
                return;

            if (!dt.Columns.Contains("TuNgayDenNgay"))
                DataUtil.AddColumn(dt, "TuNgayDenNgay");

            if (!dt.Columns.Contains("TuNgay"))
                DataUtil.AddColumn(dt, "TuNgay");

            if (!dt.Columns.Contains("DenNgay"))
                DataUtil.AddColumn(dt, "DenNgay");

            // Both dates are formatted as two-digit day and month and a four-digit year. The
            // combined Vietnamese sentence and the two separate parts go into three columns.
            var tuNgay = dTuNgay.ToString("dd/MM/yyyy");
            var denNgay = dDenNgay.ToString("dd/MM/yyyy");
            var value = "Từ ngày: " + tuNgay + " đến ngày: " + denNgay;
            dt.Rows[rowIndex]["TuNgayDenNgay"] = value;
            dt.Rows[rowIndex]["TuNgay"] = tuNgay;
            dt.Rows[rowIndex]["DenNgay"] = denNgay;
        }

        public static void FillSTT(DataTable dt, int start = 1)
        {
            if (dt == null)
                return;

            // Any existing STT column is dropped and re-added as Int32, so the numbering always
            // replaces earlier values. For example, start 1 over three rows gives 1, 2, 3.
            if (dt.Columns.Contains("STT"))
                dt.Columns.Remove("STT");

            DataUtil.AddColumn(dt, "STT", typeof(System.Int32));

            int n = start;
            foreach (DataRow dr in dt.Rows)
            {
                dr["STT"] = n++;
            }
        }

        /// <summary>
        /// Thêm ngày tháng năm vào header
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="rowIndex"></param>
        public static void FillNgayThangNam(DataTable dt, int rowIndex = 0, bool export = true)
        {

            if (dt == null || dt.Rows.Count <= 0)
                return;

            if (!dt.Columns.Contains("NgayThangNam"))
                DataUtil.AddColumn(dt, "NgayThangNam");

            if (!dt.Columns.Contains("NgayThangNam_NgayLap"))
                DataUtil.AddColumn(dt, "NgayThangNam_NgayLap");
            if (!dt.Columns.Contains("NgayThangNam_NgayHT"))
                DataUtil.AddColumn(dt, "NgayThangNam_NgayHT");

            // Only this value goes to rowIndex. The two formatted-date columns below always read
            // and write row 0.
            dt.Rows[rowIndex]["NgayThangNam"] = "Ngày " + DateTime.Now.ToString("dd") + " tháng " + DateTime.Now.ToString("MM") + " năm " + DateTime.Now.ToString("yyyy");

            FormatFieldDate(dt, "NgayThangNam_NgayLap", "NgayLap");
            FormatFieldDate(dt, "NgayThangNam_NgayHT", "NgayHT");

            if (export)
            {
                try
                {
                    // Company info is fetched again, and its first row is copied into every row of
                    // dt. Errors are logged and not rethrown, so the date columns are kept even if
                    // the copy fails.
                    var dtInfo = DbFuncs.GetCompanyInfo();

                    foreach (DataColumn col in dtInfo.Columns)
                    {
                        DataUtil.AddColumn(dt, col.ColumnName, col.DataType);
                    }

                    var drSrc = dtInfo.Rows[0];

                    var srcCols = DataUtil.GetColumns(dtInfo);

                    foreach (DataRow item in dt.Rows)
                    {
                        DataUtil.CopyRow(drSrc, item, srcCols);
                    }

                }
                catch (Exception ex)
                {
                    log.Error("ExportTable {0}", ex.Message, ex);
                }
            }
        }

        private static void FormatFieldDate(DataTable dt, string colSet, string colGet)
        {
            try
            {
                // Reads the source date from row 0. Any exception is swallowed and the target
                // column keeps its previous value.
                var date1 = CoreCols.GetDateTime(colGet, dt.Rows[0]);
                dt.Rows[0][colSet] = "Ngày " + date1.ToString("dd") + " tháng " + date1.ToString("MM") + " năm " + date1.ToString("yyyy");
            }
            catch
            { }
        }

        public static void FillTienBangChu(DataTable dt, object tongtien)
        {
            if (dt == null || dt.Rows.Count <= 0)
                return;

            if (!dt.Columns.Contains("TienBangChu"))
                DataUtil.AddColumn(dt, "TienBangChu");

            // Always writes to row 0, adding the " Đồng." suffix after the amount in words.
            dt.Rows[0]["TienBangChu"] = DataUtil.TranslateToText(tongtien) + " Đồng.";
        }
        #endregion

    }
}
