/*
 * Supplies the offset-invoice combo inside a receipt grid. Each time editing starts, Start reloads
 * the rows from S05S_GetData_HoaDonChoPhieuThu, so the list reflects the customer and contract
 * that are selected at that moment. Configure only sets the combo key and the value column.
 * ComboGrid_MaHD2 binds this lookup to a grid's MaHD2 column.
 */
using System;
using C1.Win.C1FlexGrid;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Combo trong grid hóa đơn cấn trừ.
    /// </summary>
    public sealed class LookupGridHoaDonCanTruPhieuThu : LookupDefinition
    {
        public LookupGridHoaDonCanTruPhieuThu()
        {
            Label = "Hóa đơn cấn trừ";
            ValueField = "MaPhieu2";
            ConfigureCombo = Configure;
            OnStartEdit = Start;
        }

        private static void Configure(SydaraComboBox cbo)
        {
            cbo.WithComboKey("cboDSHoaDon");
            cbo.ValueColumnName = "MaPhieu2";
        }

        private static void Start(SydaraComboBox cbo)
        {
            // Without a host form there is no customer context, so the current DataSource is left
            // unchanged.
            var sender = cbo.FindForm(); if (sender == null) return;
            var maKh = cbo.FindCombo("cboMaKH")?.SelectedValue ?? "";
            if (string.IsNullOrEmpty(maKh))
            {
                // When cboMaKH gives no value, the customer is read by reflection from a
                // MaKhachHang property on the form. A missing property or a value that is not a
                // string leaves maKh empty.
                var p = sender.GetType().GetProperty("MaKhachHang");
                if (p != null) maKh = (p.GetValue(sender, null) as string) ?? "";
            }
            var maHd = cbo.FindCombo("cboMaHopDong")?.SelectedValue ?? "";
            // The procedure is always called with @type 0 and the user's language. @MaHopDong is
            // empty when cboMaHopDong has no selection.
            cbo.DataSource = Db.FetchTable("S05S_GetData_HoaDonChoPhieuThu",
                "@MaKH", System.Data.SqlDbType.NVarChar, maKh,
                "@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language,
                "@type", System.Data.SqlDbType.SmallInt, 0,
                "@MaHopDong", System.Data.SqlDbType.NVarChar, maHd);
        }

        /// <summary>Gắn lookup grid MaHD2.</summary>
        public static void ComboGrid_MaHD2(AdaGrid grid, Action<System.Data.DataRow> onSelectedRow = null)
        {
            grid.RegisterComboEditor("MaHD2", "LookupGridHoaDonCanTruPhieuThu", null, onSelectedRow);
        }
    }
}
