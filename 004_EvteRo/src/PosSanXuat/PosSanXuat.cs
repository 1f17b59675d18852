/*
 * Static helpers that supply lookup data and combo wiring for grids and combo boxes. They provide
 * two fixed code/name tables, grid combo registrations that each set a lookup type, a setter for a
 * master combo, and a cached code/name query on S06T_CongDoanSX. The lg property reads the current
 * request each time it is used, so the query takes the language of the request that is active at
 * call time.
 */
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using System.Data;

namespace EvteRo.PosSanXuat
{
    public static class PosSanXuat
    {
        /// <summary>
        /// Read from GlobalRequest on every access, not captured once, so GetCodeName_CongDoanSX
        /// always passes the current request's language.
        /// </summary>
        private static string lg => GlobalRequest.Request.Language;
        private static string user => GlobalRequest.Request.User;

        #region Static, Constant

        public static DataTable Cbo_LoaiSX()
        {
            // The arguments are laid out as code, display-name pairs, which gives four rows for
            // SX, KH, BG and SO.
            return DbFuncs.DtCodeName(
                "SX", "Sản xuất", 
                "KH", "Kế hoạch", 
                "BG", "Báo giá", 
                "SO", "Đơn hàng bán");
        }
        public static DataTable Cbo_TrangThai_LSX()
        {
            return DbFuncs.DtCodeName(
                "LCT", "Lập phiếu",
                "YCD", "Yêu cầu duyệt",
                "DUYET", "Duyệt",
                "DTH", "Đang thực hiện",
                "HT", "Hoàn thành");
        }

        /// <summary>
        /// Combo popup chọn biến thể => TenBT
        /// </summary>
        /// <param name="onSelectedRow">Khi chọn hàng nào</param>
        public static void ComboGrid_MaBienThe(this AdaGrid grid, string colfield, System.Action<DataRow> onSelectedRow)
        {
            // The configure callback only sets LookupKey. onSelectedRow is handed through
            // unchanged, so the caller decides what to do with the chosen DataRow.
            grid.RegisterComboGridSelect(colfield, cbo =>
            {
                cbo.LookupKey = typeof(EvteRo.Lookup.Handlers.MaBienTheLookup);
            }, onSelectedRow);
        }

        public static void ComboGrid_CongDoanSX(this AdaGrid grid, string fieldSet = "MaCD")
        {
            // Null is passed as the selection callback, so nothing runs beyond
            // RegisterComboGridSelect's own handling. The target column defaults to MaCD.
            grid.RegisterComboGridSelect(fieldSet, cbo =>
            {
                cbo.LookupKey = typeof(EvteRo.Lookup.CongDoanSXLookup); 
            }, null);
        }

        /// <summary>
        /// Combo set MaDM
        /// </summary>
        public static void ComboMaster_DinhMucSX(this SydaraComboBox cbo) => cbo.LookupKey = typeof(EvteRo.Lookup.DinhMucSXLookup);

        public static DataTable GetCodeName_CongDoanSX()
        {
            // The result is cached under Topic.MaCDSX. The name column is TenCD_E when @lg is 'e'
            // and TenCD_V for any other value; for example, lg "v" gives TenCD_V. Rows with huy
            // set are excluded, and a null huy counts as 0.
            return CacheFactory.FetchTable(Topic.MaCDSX, "SELECT Code = MaCD, name = case when @lg = 'e' then TenCD_E else TenCD_V end " +
                "  FROM S06T_CongDoanSX WHERE isnull(huy,0) = 0 ", "@lg", SqlDbType.NVarChar, lg);
        }

        #endregion
    }
}
