/*
 * Imports rows from a source DataTable into a target model through overridable hooks.
 * ImportEntityTemplate copies each accepted source row into an item table, either into a row that
 * findRow matched or into a new row. It then passes the row to DoUpdateRow. ImportTableTemplate
 * maps sheet column names onto the columns of the empty table that LoadEmpty returns, and builds a
 * typed preview from those mappings. It then imports the source in pages of 200 rows through
 * DoImportRows, and calls AfterImportRows once at the end.
 */
using TalriRo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.ImportExport {
    /// <summary>
    /// Lớp trừu tượng cho mẫu Entity để import dữ liệu
    /// </summary>
    public abstract class ImportEntityTemplate {
        /// <summary>
        /// Nạp dữ liệu tạo mẫu Entity cho nhập dữ liệu
        /// </summary>
        public virtual void Prepare() { }

        /// <summary>
        /// Kiểm tra 1 hàng nguồn có thể được nhập hay không
        /// </summary>
        /// <param name="srcRow"></param>
        /// <returns></returns>
        public virtual bool CanImportRow(DataRow srcRow) {
            return true;
        }

        /// <summary>
        /// Nạp các text của trường: cột nguồn -> cột đích
        /// </summary>
        public virtual Dictionary<string, string> LoadColumnTexts() {
            return null;
        }

        public virtual void DoUpdateRow(DataRow row) {

        }

        /// <summary>
        /// Prepare runs once before the loop, and the copied columns are the list
        /// DataUtil.GetColumns gives for dtItem. When findRow is null, every accepted source row is
        /// appended as a new row.
        /// </summary>
        public virtual void ImportRows(DataTable dtImport, DataTable dtItem, Func<DataTable, DataRow, DataRow> findRow, Action<int> report) {
            List<string> copyColumns = DataUtil.GetColumns(dtItem);

            Prepare();
            int count = 0;

            foreach (DataRow srcRow in dtImport.Rows) {
                count++;
                if (CanImportRow(srcRow)) {
                    DataRow row = findRow?.Invoke(dtItem, srcRow);
                    if (row == null) {
                        row = dtItem.NewRow();
                        DataUtil.CopyRow(srcRow, row, copyColumns);
                        dtItem.Rows.Add(row);
                    } else {
                        DataUtil.CopyRow(srcRow, row, copyColumns);
                    }
                    // Runs after the copy, so overrides see the imported values. A new row is
                    // already attached to dtItem by this point.
                    DoUpdateRow(row);
                }

                // count includes rejected rows, so report gets the source position. For three rows
                // with the second rejected, it receives 1, 2, 3.
                report?.Invoke(count);
            }
        }
    }

    /// <summary>
    /// Mẫu (Entity) thông dụng cho Import
    /// </summary>
    public class DefaultImportEntityTemplate: ImportEntityTemplate {
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        public override void Prepare() {
        }

    }

    /// <summary>
    /// Lớp trừu tượng cho mẫu Table Model của nhập dữ liệu
    /// </summary>
    public abstract class ImportTableTemplate {
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        public virtual string GridName { get; }

        public virtual string RequiredCodeColumn => string.Empty;

        public virtual string RequiredCodeDisplayName => RequiredCodeColumn;

        public virtual bool SupportPriceListMapping => false;

        /// <summary>
        /// Cache of sheet column to database column, filled lazily from GetTextColumns.
        /// </summary>
        protected Dictionary<string, string> dicTextColumns = new Dictionary<string, string>();

        public virtual Dictionary<string, string> GetTextColumns() {
            return new Dictionary<string, string>();
        }

        public virtual string ResolveSheetColumn(string sheetColumn) {
            // Refilled whenever it is empty, so a GetTextColumns that returns no entries is called
            // again on every lookup.
            if (dicTextColumns.Count <= 0) dicTextColumns = GetTextColumns();
            dicTextColumns.TryGetValue(sheetColumn, out string dbColumn);
            // A sheet column with no mapping, or one mapped to an empty name, resolves to itself.
            return string.IsNullOrEmpty(dbColumn) ? sheetColumn : dbColumn;
        }

        /// <summary>
        /// Dữ liệu rỗng cho nhập
        /// </summary>
        public virtual DataTable LoadEmpty() {
            return new DataTable();
        }

        /// <summary>
        /// Keys compare case-insensitively. A name already in the target wins. Otherwise the
        /// resolved name is used if the target has it, and an empty string marks the column as
        /// unmapped. For example, a sheet column resolving to a target column maps to it, while an
        /// unknown one maps to "".
        /// </summary>
        public virtual Dictionary<string, string> BuildColumnMappings(DataTable sourceTable) {
            var mappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (sourceTable == null) return mappings;

            var targetTable = LoadEmpty();
            foreach (DataColumn column in sourceTable.Columns) {
                string sourceColumn = column.ColumnName;
                if (targetTable.Columns.Contains(sourceColumn)) {
                    mappings[sourceColumn] = sourceColumn;
                    continue;
                }

                string resolvedColumn = ResolveSheetColumn(sourceColumn);
                mappings[sourceColumn] = !string.IsNullOrEmpty(resolvedColumn) && targetTable.Columns.Contains(resolvedColumn)
                                         ? resolvedColumn
                                         : string.Empty;
            }
            return mappings;
        }

        public virtual DataTable CreatePreviewTable(DataTable sourceTable, IDictionary<string, string> columnMappings) {
            var previewTable = LoadEmpty();
            // With no data or no mappings, the caller still gets the empty target schema.
            if (sourceTable == null || sourceTable.Rows.Count <= 0 || columnMappings == null) return previewTable;

            foreach (DataRow sourceRow in sourceTable.Rows) {
                var previewRow = previewTable.NewRow();
                foreach (var item in columnMappings) {
                    // Skips unmapped entries, keys absent from the source and targets absent from
                    // the preview.
                    if (string.IsNullOrWhiteSpace(item.Value)) continue;
                    if (!sourceTable.Columns.Contains(item.Key)) continue;
                    if (!previewTable.Columns.Contains(item.Value)) continue;
                    previewRow[item.Value] = ConvertPreviewValue(sourceRow[item.Key], previewTable.Columns[item.Value].DataType);
                }
                previewTable.Rows.Add(previewRow);
            }
            return previewTable;
        }

        /// <summary>
        /// Blank or whitespace input becomes DBNull, and nullable targets are unwrapped to their
        /// underlying type. For bool, "1", "x" and "yes" give true, "0" and "no" give false, and
        /// anything else goes to bool.Parse. Any exception from a conversion yields DBNull.
        /// </summary>
        protected virtual object ConvertPreviewValue(object value, Type targetType) {
            if (value == null || value == DBNull.Value) return DBNull.Value;

            string textValue = value.ToString()?.Trim();
            if (string.IsNullOrEmpty(textValue)) return DBNull.Value;

            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            try {
                if (type == typeof(string)) return textValue;
                if (type == typeof(bool)) {
                    if (textValue == "1" || textValue.Equals("x", StringComparison.OrdinalIgnoreCase) || textValue.Equals("yes", StringComparison.OrdinalIgnoreCase)) return true;
                    if (textValue == "0" || textValue.Equals("no", StringComparison.OrdinalIgnoreCase)) return false;
                    return bool.Parse(textValue);
                }
                if (type == typeof(int)) return Fields.ToInt(textValue);
                if (type == typeof(long)) return Fields.ToLong(textValue);
                if (type == typeof(double)) return Fields.ToDouble(textValue);
                if (type == typeof(decimal)) return Fields.ToDecimal(textValue);
                if (type == typeof(DateTime)) return Fields.ToDateTime(textValue);
                // Fallback converts the original untrimmed value, not textValue.
                return Convert.ChangeType(value, type);
            } catch {
                // Any conversion failure returns DBNull, leaving the cell empty.
                return DBNull.Value;
            }
        }

        /// <summary>
        /// For 450 rows, pages hold 200, 200 and 50 rows, and report receives 200, 400 and 450.
        /// report is invoked directly after each page.
        /// </summary>
        public virtual void ImportRows(DataTable dataSource, Action<int> report) {
            const int pageSize = 200;
            int pageIndex = 0;
            int sourceRows = dataSource.Rows.Count;
            int done = 0;

            while (done < sourceRows) {
                DataRow[] pageRows = DataUtil.GetPageRows(dataSource, pageIndex, pageSize);
                done += pageRows.Length;
                try {
                    DoImportRows(dataSource, pageRows);
                } catch (Exception ex) {
                    log.Error("Import rows {0}", ex.Message, ex);
                    // The range is 1-based. A failure on page index 1 with 200 rows reports
                    // "201-400", and AfterImportRows is then not reached.
                    throw new InvalidOperationException($"Import lỗi {pageIndex * pageSize + 1}-{pageIndex * pageSize + pageRows.Length}: {ex.Message}", ex);
                }
                report(done);
                pageIndex++;
            }

            AfterImportRows();
        }

        /// <summary>
        /// Receives the whole source table plus only the current page's rows.
        /// </summary>
        protected virtual void DoImportRows(DataTable dataSource, DataRow[] rows) {
        }

        protected virtual void AfterImportRows() {
        }
    }
}
