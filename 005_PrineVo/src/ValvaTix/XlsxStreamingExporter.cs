using PrineVo;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace ValvaTix
{
    /// <summary>
    /// Used by ExportTaskManager: exports large
    /// item lists into an Excel template off the UI thread, reading the rows from a data reader
    /// (a table already loaded, or a stored procedure read with Db.ExecuteReaderAsync) and writing
    /// them with XlsxExporter as the smaller exports do. Progress is reported per written row;
    /// the token stops reading and writing. At most itemRowDelThreshold item rows are taken.
    /// A targetFolder or targetFileName places the file as XlsxExporter's constructor does.
    /// </summary>
    public static class XlsxStreamingExporter
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public static Task<string> ExportFromReaderAsync(string templateFilePath, IDataReader reader, int totalRows,
            DataTable dtMaster, DateTime? tuNgay, DateTime? denNgay, bool hasNgayThangNam,
            Action<int, int> onProgress, CancellationToken token, bool autoOpenFile = false,
            int itemRowDelThreshold = 1000000, Action<IDataRecord> itemRowCallback = null, string targetFolder = null, string targetFileName = null)
        {
            return Task.Run(() => Write(templateFilePath, reader, totalRows, dtMaster, tuNgay, denNgay, hasNgayThangNam,
                onProgress, token, autoOpenFile, itemRowDelThreshold, itemRowCallback, targetFolder, targetFileName), token);
        }

        public static async Task<string> ExportAsync(string templateFilePath, string storeName, object[] procParameters, int totalRows,
            DataTable dtMaster, DateTime? tuNgay, DateTime? denNgay, bool hasNgayThangNam,
            Action<int, int> onProgress, CancellationToken token, bool autoOpenFile = false,
            int itemRowDelThreshold = 1000000, Action<IDataRecord> itemRowCallback = null)
        {
            string file = null;
            await Db.ExecuteReaderAsync(storeName, procParameters ?? new object[0], reader =>
            {
                file = Write(templateFilePath, reader, totalRows, dtMaster, tuNgay, denNgay, hasNgayThangNam,
                    onProgress, token, autoOpenFile, itemRowDelThreshold, itemRowCallback);
                return Task.FromResult(0);
            }, token).ConfigureAwait(false);
            return file;
        }

        private static string Write(string templateFilePath, IDataReader reader, int totalRows,
            DataTable dtMaster, DateTime? tuNgay, DateTime? denNgay, bool hasNgayThangNam,
            Action<int, int> onProgress, CancellationToken token, bool autoOpenFile,
            int itemRowDelThreshold, Action<IDataRecord> itemRowCallback, string targetFolder = null, string targetFileName = null)
        {
            DataTable items = ReadItems(reader, token, itemRowDelThreshold, itemRowCallback);
            token.ThrowIfCancellationRequested();
            if (totalRows >= 0 && totalRows != items.Rows.Count)
            {
                log.Info("Streaming export: {0} rows expected, {1} read", totalRows, items.Rows.Count);
            }

            using (XlsxExporter exporter = new XlsxExporter(templateFilePath, 1, targetFolder, targetFileName))
            {
                exporter.Export(new ExportRequest
                {
                    dTuNgay = tuNgay ?? DateTime.Now.AddMonths(-1),
                    dDenNgay = denNgay ?? DateTime.Now.AddDays(1),
                    HasNgayThangNam = hasNgayThangNam
                });
                if (dtMaster != null)
                {
                    exporter.ExportInfo(dtMaster);
                }
                exporter.ExportItems(items, (current, total) =>
                {
                    token.ThrowIfCancellationRequested();
                    onProgress?.Invoke(current, total);
                });
                token.ThrowIfCancellationRequested();
                exporter.Save(XlsxPageSize.A4, autoOpenFile);
                return exporter.ExcelFileName;
            }
        }

        private static DataTable ReadItems(IDataReader reader, CancellationToken token, int maxRows, Action<IDataRecord> itemRowCallback)
        {
            var table = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (string.IsNullOrEmpty(name) || table.Columns.Contains(name)) name = "Column" + (i + 1);
                table.Columns.Add(name, reader.GetFieldType(i));
            }

            var values = new object[reader.FieldCount];
            table.BeginLoadData();
            while (reader.Read())
            {
                token.ThrowIfCancellationRequested();
                if (maxRows > 0 && table.Rows.Count >= maxRows)
                {
                    log.Warn("Streaming export: item rows cut at {0}", maxRows);
                    break;
                }
                reader.GetValues(values);
                table.LoadDataRow(values, true);
                itemRowCallback?.Invoke(reader);
            }
            table.EndLoadData();
            return table;
        }
    }
}
