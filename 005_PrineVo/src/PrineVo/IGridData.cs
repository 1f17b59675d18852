using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// BKForm or any data source order by DataRow
    /// </summary>
    public interface IGridData
    {
        /// <summary>
        /// Name is read-only here, so a Control's read-write Name property also satisfies it.
        /// </summary>
        string Name { get; }
        int Row { get; set; }

        /// <summary>
        /// Data rows need not start at zero, so loop from FirstDataRow or test with IsDataRow
        /// rather than starting at index 0.
        /// </summary>
        int FirstDataRow { get; }
        int RowCount { get; }
        bool IsDataRow(int row);

        DataRow GetDataRow(int row);

        /// <summary>
        /// GetCalcContext on UI side.
        /// </summary>
        /// <param name="row">Should be btHead or RowIndex</param>
        /// <returns></returns>
        object GetCalcContext(int row);

        DataTable Table { get; }

        bool ContainsCol(string col);

        string CurrentColName { get; }

        bool AllowEditing { get; } 

        void StartEditCol(string col);

        bool IsColVisible(string col);

        object GetValue(string field);

        object GetValue(int row, string field);

        string GetValueString(string field, string defValue = "");

        string GetValueString(int row, string field, string defValue = "");

        void SetValue(string field, object value);

        void SetValue(int row, string field, object value);

        void EvalCell(int row, string column);

        void EvalDataRow(System.Data.DataRow row, string column);

        void EvalOnDataRow(System.Data.DataRow row, string column);

        bool HasExpression(params string[] colNames);

        void WithSubTotalCols(params string[] cols);

        bool HasDefaultValue(string col);

        #region COLUMNS
        bool ColumnsLoaded { get; }

        int ColumnsVersion { get; }

        IEnumerable<ColView> GetColSettings();
        #endregion

        string EditorText { get; set; }

        bool Redraw { get; set; }

        /// <summary>
        /// Returns double, while IBaoCaoForm.GetSummaryValue returns decimal, so convert when
        /// combining the two.
        /// </summary>
        double GetSubTotal(string col);
        
        /// <summary>
        /// returns like this: 'a';'b';'c'
        /// </summary>
        string colList(string col, string ktphancach = ";", bool whereinsql = false);
        /// <summary>
        /// returns like "a";"b";"c"
        /// </summary>
        string colListAll(string col, string ktphancach = ";", bool whereinsql = false);

        int CountListAll(string col, string ktphancach = ";", bool chon = false);

        /// <summary>
        /// CW_RowBind: Xử lý bind hàng hóa
        /// dr hàng hóa, rowIndex = -1 nếu thêm mới
        /// </summary>
        IHangHoaRowBinder RowBinder { get; set; }

        /// <summary>
        /// Same signature as Control.FindForm, so a Control implementing this interface already has
        /// it.
        /// </summary>
        Form FindForm();

        // Gộp CW_Hỗ trợ bind dòng hàng hóa và dòng DVT
        string ID { get; }
        string ID1 { get; }
        string ID2 { get; }
        /// <summary>
        /// '0001';'0002'
        /// </summary>
        string ID1List { get; }
        /// <summary>
        /// '0001';'0002'
        /// </summary>
        string ID2List { get; }

        /// <summary>
        /// BindRow and the methods after it repeat IHangHoaRowBinder, with Bind named BindRow
        /// there; RowBinder holds an instance of that interface.
        /// </summary>
        void BindRow(DataRow drHangHoa, int? rowIndex = null, double? soLuong = null);
        void BindCKVAT_AfterNewRow(double TyLeVAT = 0, double TyLeCK = 0);
        bool CW_GridAfterEdit(string colName);
        string SetDvt(DataRow rowSrc, string colSrc = "DVT");
        void BindDVTCW(int row, DataRow dr, bool mua);
        void BindGiaVonTamTinh(DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false);
        void BindHangHoaItemFields(DataRow drHangHoa, DataRow drItem = null);

        /// <summary>
        /// The row filter now applied to the grid's rows, as a DataView expression; empty when no
        /// filter is set.
        /// </summary>
        string FilterDefinition { get; }
    }
}
