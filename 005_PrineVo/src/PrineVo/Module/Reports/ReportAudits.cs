/*
 * Records how reports and their rows are output. MarkRowsExported updates an in-memory DataTable
 * after an export, matching rows to the exported table by the ID1 and ID key. SaveExport and
 * SaveItemExports queue Excel/PDF and per-item export records on ReportAuditQueueProcessor.
 * SaveLanIn writes print rows to sys_ReportAudit directly, numbering copies one after another
 * inside a transaction. GetHistory and GetLanInGanNhat read that table back. The ThamSoHeThong
 * flags switch the queueing and printing paths off, but they do not affect MarkRowsExported or
 * GetHistory.
 */
using TalriRo;
using WelteRex;
using PrineVo.Reports;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;

namespace PrineVo.Module.Reports
{
    public class ReportAudits
    {
        public const string PrintCountColumn = "PrintCount";
        public const string ExportCountColumn = "ExportCount";

        /// <summary>
        /// The match is exact and case-sensitive, so only these two column names count.
        /// </summary>
        public static bool IsCountColumn(string name)
        {
            return name == PrintCountColumn || name == ExportCountColumn;
        }

        // Caption hiển thị cho cột chọn và các cột đếm, đa ngôn ngữ qua I18n.
        public static string ExportSelectCaption
        {
            get { return I18n.Get("bangKe.exportSelect", "Chọn"); }
        }

        public static string PrintCountCaption
        {
            get { return I18n.Get("bangKe.printCount", "Số bản in"); }
        }

        public static string ExportCountCaption
        {
            get { return I18n.Get("bangKe.exportCount", "Số lần xuất"); }
        }

        public static string ExportFolderPrompt
        {
            get { return I18n.Get("bangKe.exportFolderByItem", "Chọn thư mục lưu các file Excel xuất theo mã hàng"); }
        }

        // Đánh dấu các dòng vừa xuất: tăng số lần xuất và bỏ tích chọn (nếu có cột chọn).
        public static void MarkRowsExported(DataTable source, DataTable exported, string selectionColumn)
        {
            // Rows can only be matched by the ID1 plus ID key, so if either table lacks those
            // columns nothing is changed.
            if (source == null || exported == null) return;
            if (!source.Columns.Contains("ID") || !source.Columns.Contains("ID1")) return;
            if (!exported.Columns.Contains("ID") || !exported.Columns.Contains("ID1")) return;

            // Keys are compared case-insensitively, so a source row with ID1 "ab" and ID 5 matches
            // an exported row keyed "AB|5".
            var exportedKeys = new HashSet<string>(exported.AsEnumerable()
                .Where(row => row.RowState != DataRowState.Deleted)
                .Select(ExportKey), StringComparer.OrdinalIgnoreCase);
            if (exportedKeys.Count == 0) return;

            DataColumn countColumn = source.Columns.Contains(ExportCountColumn) ? source.Columns[ExportCountColumn] : null;
            DataColumn selectColumn = string.IsNullOrEmpty(selectionColumn) || !source.Columns.Contains(selectionColumn)
                ? null
                : source.Columns[selectionColumn];
            // The counter column may be read-only for display, so it is unlocked for the loop, and
            // the finally block restores the flag even if an assignment throws.
            bool countReadOnly = countColumn != null && countColumn.ReadOnly;
            if (countReadOnly) countColumn.ReadOnly = false;
            try
            {
                foreach (DataRow row in source.Rows)
                {
                    if (row.RowState == DataRowState.Deleted || !exportedKeys.Contains(ExportKey(row))) continue;
                    // A row that was Unchanged is accepted again afterwards, so this bookkeeping
                    // edit does not mark it Modified for a later save. Added or Modified rows keep
                    // their pending state.
                    bool unchanged = row.RowState == DataRowState.Unchanged;
                    // A null or non-numeric count falls back to the 0 passed to Fields.ToInt, so
                    // the first export sets it to 1.
                    if (countColumn != null) row[countColumn] = Fields.ToInt(row[countColumn], 0) + 1;
                    if (selectColumn != null) row[selectColumn] = false;
                    if (unchanged) row.AcceptChanges();
                }
            }
            finally
            {
                if (countReadOnly) countColumn.ReadOnly = true;
            }
        }

        /// <summary>
        /// The key is built as "ID1|ID". A DBNull ID converts to an empty string, which gives a key
        /// such as "X|".
        /// </summary>
        static string ExportKey(DataRow row)
        {
            return CoreCols.GetString("ID1", row) + "|" + Convert.ToString(row["ID"]);
        }

        //Mode: 1-Excel, 2-PDF
        public static void SaveExport(string id1, string id2, string loaiCT, long? reportID, string reportFile, ReportOutputMode mode, string user, string employee)
        {
            // Only Excel and Pdf are accepted here, because printing is recorded through
            // SaveLanIn.
            if (!ThamSoHeThong.IsTrackReportPrint || string.IsNullOrEmpty(id1)) return;
            if (mode != ReportOutputMode.Excel && mode != ReportOutputMode.Pdf)
                throw new ArgumentOutOfRangeException("mode");
            // The record is queued rather than written at once. The mode is stored as its byte
            // value, and LanIn stays 0 because exports carry no print sequence.
            ReportAuditQueueProcessor.Enqueue(new ReportAuditQueueItem
            {
                ID1 = id1,
                ID2 = id2,
                LoaiCT = loaiCT,
                ReportID = reportID,
                ReportFile = reportFile,
                OutputMode = (byte)mode,
                UserID = user,
                EmpID = employee,
                NgayGio = DateTime.Now,
                LanIn = 0
            });
        }

        //Ghi lịch sử xuất theo từng nhóm mã CT và mã hàng.
        public static void SaveItemExports(DataTable exportedItems, string user, string employee)
        {
            // This path is switched by its own setting, separate from print tracking.
            if (!ThamSoHeThong.IsTrackReportExportItem || exportedItems == null) return;
            if (!exportedItems.Columns.Contains("ID") || !exportedItems.Columns.Contains("ID1")) return;
            bool hasMaHang = exportedItems.Columns.Contains("MaHang");
            // Rows with a DBNull ID or a blank ID1 are dropped, then the rest are grouped by ID1,
            // so each document yields one queue item.
            var groups = exportedItems.AsEnumerable()
                .Where(row => row["ID"] != DBNull.Value && !string.IsNullOrWhiteSpace(CoreCols.GetString("ID1", row)))
                .GroupBy(row => CoreCols.GetString("ID1", row))
                .ToList();
            if (groups.Count == 0) return;

            var nowTime = DateTime.Now;
            foreach (var group in groups)
            {
                var items = group
                    .Select(row =>
                    {
                        long val;
                        // IDs are parsed from their string form, so both numeric and text columns
                        // work. Rows whose ID does not parse are logged and skipped.
                        if (!long.TryParse(Convert.ToString(row["ID"]), out val))
                        {
                            log.Warn("SaveItemExports: bỏ qua dòng có ID không phải số [{0}] (ID1 = {1})", row["ID"], group.Key);
                            return null;
                        }
                        return new { ID = val, Row = row };
                    })
                    .Where(x => x != null)
                    .GroupBy(x => x.ID, x => x.Row)
                    .Select(itemGroup => new ReportAuditExportItem
                    {
                        ID = itemGroup.Key,
                        ID2 = hasMaHang ? CoreCols.GetString("MaHang", itemGroup.First()) : null
                    })
                    .ToList();
                // A group whose IDs all failed to parse is skipped rather than queued empty.
                if (items.Count == 0) continue;
                // Every group shares one timestamp and is recorded as Excel output (OutputMode 1).
                ReportAuditQueueProcessor.Enqueue(new ReportAuditQueueItem
                {
                    ID1 = group.Key,
                    OutputMode = 1,
                    UserID = user,
                    EmpID = employee,
                    NgayGio = nowTime,
                    LanIn = 0,
                    Items = items
                });
            }
        }

        //Get ReportAudit
        public static DataTable GetHistory(string id1)
        {
            // A null OutputMode is treated as a print (0) and shown as text. LanIn is returned
            // only for print rows and is null for exports. Rows come newest first, with ties
            // broken by ID.
            return Db.QueryReturnTable(@"select NgayGio,ID2,LoaiCT,
case isnull(OutputMode, 0) when 0 then N'In' when 1 then N'Excel' when 2 then N'PDF' end as OutputMode,
ReportFile,ReportID,UserID,EmpID,case when isnull(OutputMode, 0)=0 then LanIn end as LanIn
from sys_ReportAudit where ID1=@ID1 order by NgayGio desc,ID desc",
                    "@ID1", SqlDbType.NVarChar, id1);
        }

        public static ReportAuditItem GetLanInGanNhat(string ID1, long reportID)
        {
            if (!ThamSoHeThong.IsTrackReportPrint) return null;
            // Only print rows for this ID1 and report are considered, and ordering by LanIn
            // descending picks the highest print number.
            string query = @"select top 1 ra.ID1,ra.UserID,ra.NgayGio,ra.LanIn,ra.EmpID from sys_ReportAudit ra 
where ra.ID1=@ID1 and ra.ReportID=@ReportID and isnull(ra.OutputMode, 0)=0 order by LanIn desc";
            ReportAuditItem p = Db.QueryFirstOrDefault<ReportAuditItem>(query,
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@ReportID", SqlDbType.BigInt, reportID);

            return p;
        }

        // Ghi log và cộng dồn LanIn.
        // reportID null hoặc <= 0 được ghi là không xác định báo cáo.
        public static void SaveLanIn(string ID1, long reportID)
        {
            // This overload records one copy for the current user. A reportID of 0 or less is
            // later stored as null.
            SaveLanIn(ID1, new long?(reportID), 1, CurrentUser.User, CurrentUser.EmpID);
        }

        public static void SaveLanIn(
            string ID1,
            long? reportID,
            int copies,
            string userID,
            string employeeID,
            string id2 = null,
            string loaiCT = null,
            string reportFile = null)
        {
            // Nothing is written for zero or negative copies or for an empty ID1.
            if (!ThamSoHeThong.IsTrackReportPrint || copies <= 0 || string.IsNullOrEmpty(ID1)) return;

            // The max read and the inserts share one transaction. The updlock/holdlock hints keep
            // a concurrent print of the same key and report from reading the same max and reusing
            // LanIn numbers. A missing or non-positive reportID matches only rows whose ReportID
            // is null.
            Db.ExecTran(delegate (DbExecutor db)
            {
                //Lần in lớn nhất (theo mã CT + báo cáo) được tính trong cùng transaction.
                int maxLanIn = Fields.ToInt(db.ExecQuery_Scalar(@"select isnull(max(LanIn), 0) from sys_ReportAudit with(updlock, holdlock)
where ID1=@ID1 and (@ReportID is null and ReportID is null or ReportID=@ReportID) and isnull(OutputMode, 0)=0",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@ReportID", SqlDbType.BigInt, (reportID.HasValue && reportID.Value > 0) ? reportID.Value : (object)DBNull.Value), 0);

                // Mỗi bản in được ghi một dòng riêng.
                for (int copy = 1; copy <= copies; copy++)
                {
                    // Each copy takes the next number, so with a current max of 3 and 2 copies the
                    // rows get LanIn 4 and 5. Only the file name part of reportFile is stored, and
                    // OutputMode 0 marks the row as a print.
                    db.ExecNonQuery(@"insert into sys_ReportAudit(UserID,EmpID,NgayGio,ReportID,ID1,LanIn,ID2,LoaiCT,ReportFile,OutputMode)
values(@UserID,@EmpID,@NgayGio,@ReportID,@ID1,@LanIn,@ID2,@LoaiCT,@ReportFile,0)",
                        "@UserID", SqlDbType.NVarChar, (object)userID ?? DBNull.Value,
                        "@EmpID", SqlDbType.NVarChar, (object)employeeID ?? DBNull.Value,
                        "@NgayGio", SqlDbType.DateTime, DateTime.Now,
                        "@ReportID", SqlDbType.BigInt, (reportID.HasValue && reportID.Value > 0) ? reportID.Value : (object)DBNull.Value,
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@LanIn", SqlDbType.Int, maxLanIn + copy,
                        "@ID2", SqlDbType.NVarChar, (object)id2 ?? DBNull.Value,
                        "@LoaiCT", SqlDbType.NVarChar, (object)loaiCT ?? DBNull.Value,
                        "@ReportFile", SqlDbType.NVarChar, (object)Path.GetFileName(reportFile) ?? DBNull.Value);
                }
            });
        }

        /// <summary>
        /// The NLog logger is used by SaveItemExports to note skipped non-numeric IDs.
        /// </summary>
        static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
    /// <summary>
    /// Row shape for GetLanInGanNhat, filled from the five columns its query selects.
    /// </summary>
    public class ReportAuditItem
    {
        public string ID1 { get; set; }
        public string UserID { get; set; }
        public string EmpID { get; set; }
        public DateTime NgayGio { get; set; }
        public int LanIn { get; set; }
    }

    /// <summary>
    /// A serializable description of a report; GetReportFile resolves its file from Code through
    /// ReportFiles.
    /// </summary>
    [Serializable]
    public class ReportItem
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string LoaiBaoCao { get; set; }
        public int STT { get; set; }

        public string GetReportFile()
        {
            return ReportFiles.GetReportFile(Code);
        }

    }
}
