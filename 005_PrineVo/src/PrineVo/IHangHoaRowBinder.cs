/*
 * Lists the operations that bind a goods record to grid rows. Bind and the next six methods match
 * IGridData's BindRow and its six same-named methods in parameters and defaults.
 */
using System;
using System.Data;

namespace PrineVo
{
    public interface IHangHoaRowBinder
    {
        void Bind(DataRow drHangHoa, int? rowIndex = null, double? soLuong = null);
        void BindCKVAT_AfterNewRow(double TyLeVAT = 0, double TyLeCK = 0);
        bool CW_GridAfterEdit(string colName);
        string SetDvt(DataRow rowSrc, string colSrc = "DVT");
        void BindDVTCW(int row, DataRow dr, bool mua);
        void BindGiaVonTamTinh(DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false);
        void BindHangHoaItemFields(DataRow drHangHoa, DataRow drItem = null);
        void ResolveColumns();
        bool HasBindColumn { get; }
    }
}
