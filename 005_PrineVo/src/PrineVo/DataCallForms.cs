using System.Collections.Generic;
using System.Data;
using TalriRo;
using ValvaTix;

namespace PrineVo
{
    /// <summary>
    /// The instance forms of DataUtil's row/table copies and Fields' readers that the stock and
    /// contracting forms call: row.CopyRow(to, cols), dt.CopyDataCol(cols), dr["X"].GetString(), text.IsEmpty(),
    /// and exporting a FlatGrid's rows. Each forwards to the existing member.
    /// </summary>
    public static class DataCallForms
    {
        /// <summary>The listed columns of this row copied into <paramref name="to"/>, as DataUtil.CopyRow.</summary>
        public static DataRow CopyRow(this DataRow from, DataRow to, List<string> fields) => DataUtil.CopyRow(from, to, fields);

        /// <summary>A copy of the table holding only the named columns, as DataUtil.CopyDataCol.</summary>
        public static DataTable CopyDataCol(this DataTable originalTable, params string[] columnNames) => DataUtil.CopyDataCol(originalTable, columnNames);

        /// <summary>A cell value as text: "" for null or DBNull.</summary>
        public static string GetString(this object value) => Fields.ToText(value);

        /// <summary>A cell value as a whole number: 0 when empty or not a number.</summary>
        public static int GetInt(this object value) => Fields.ToInt(value);

        /// <summary>A cell value as a number: 0 when empty or not a number.</summary>
        public static double GetDouble(this object value) => Fields.ToDouble(value);

        /// <summary>An amount read out in words, as DataUtil.TranslateToText.</summary>
        public static string TranslateToText(this object num) => DataUtil.TranslateToText(num);

        /// <summary>True for a null or empty text.</summary>
        public static bool IsEmpty(this string value) => string.IsNullOrEmpty(value);

        /// <summary>The delete question naming these codes, as Msg.ConfirmDelete.</summary>
        public static System.Windows.Forms.DialogResult ConfirmDelete(this string id) => Views.Msg.ConfirmDelete(id);

        /// <summary>The delete error message for this exception, as Msg.DeleteError.</summary>
        public static void DeleteError(this System.Exception ex) => Views.Msg.DeleteError(ex);

        /// <summary>The FlatGrid's rows written as the item list, from a copy of its table.</summary>
        public static void ExportItems(this XlsxExporter exporter, FlatGrid g) => exporter.ExportItems(g.Table.Copy());
    }
}
