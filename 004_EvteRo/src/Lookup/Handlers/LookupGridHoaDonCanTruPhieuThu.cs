using PrineVo;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup cho DSHoaDon (Danh sách hóa đơn để cấn trừ)
    /// </summary>
    public sealed class LookupGridHoaDonCanTruPhieuThu : Sydara.Lookups.LookupDefinition
    {
        public LookupGridHoaDonCanTruPhieuThu()
        {
            Label = "Hóa đơn cấn trừ";
            // ValueField and ValueColumnName below must both name MaPhieu2.
            ValueField = "MaPhieu2";
            
            // ===== Handler cho FlatGrid (Grid modal) =====
            ConfigureFlatGridCombo = Configure;
            OnFlatGridStartEdit = Start;
        }
        private static void Configure(FlatGridComboEditor cbo)
        {
            // Use the key that you used on the add dialog.
            cbo.WithComboKey("cboDSHoaDon");
            cbo.ValueColumnName = "MaPhieu2";
        }


        // Called when the combo is about to open its dropdown
        private static void Start(FlatGridComboEditor cbo)
        {
            // Reloads the invoice list each time the dropdown opens, filtered by the current
            // customer and user language with @type 0. An empty customer code is still sent, as
            // "".
            var form = cbo.FindForm();
            // Without a host form no customer can be resolved, so the existing DataSource is left
            // as it is.
            if (form == null) return;

            // ---------- Resolve MaKhachHang ----------
            string sMaKH = cbo.FindCombo("cboMaKH")?.SelectedValue ?? "";
            // cboMaKH takes priority. The fallback reads the form's MaKhachHang property by
            // reflection and yields "" if the property is missing or not a string.
            if (string.IsNullOrEmpty(sMaKH))
            {
                var pi = form.GetType().GetProperty("MaKhachHang");
                if (pi != null) sMaKH = pi.GetValue(form, null) as string ?? "";
            }

            var sMaHopDong = cbo.FindCombo("cboMaHopDong")?.SelectedValue ?? "";

            // ---------- Load data ----------
            cbo.DataSource = Db.FetchTable("S05S_GetData_HoaDonChoPhieuThu", "@MaKH", SqlDbType.NVarChar, sMaKH, "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language,
                "@type", SqlDbType.SmallInt, 0, "@MaHopDong", SqlDbType.NVarChar, sMaHopDong);
        }

        /// <summary>
        /// Helper method để set combo SELECT cho MaHD2 trên AdaGrid
        /// </summary>
        /// <param name="grid">AdaGrid</param>
        /// <param name="onSelectedRow">Callback khi user chọn hóa đơn</param>
        public static void ComboGrid_MaHD2(AdaGrid grid, System.Action<DataRow> onSelectedRow = null)
        {
            // Both overloads register the same column and lookup name, passing onSelectedRow
            // through, and it may be null.
            grid.RegisterComboEditor(
                "MaHD2",
                "LookupGridHoaDonCanTruPhieuThu",
                null,
                onSelectedRow
            );
        }
        
        /// <summary>
        /// Helper method để set combo SELECT cho MaHD2 trên FlatGrid
        /// </summary>
        /// <param name="grid">FlatGrid</param>
        /// <param name="onSelectedRow">Callback khi user chọn hóa đơn</param>
        public static void ComboGrid_MaHD2(FlatGrid grid, System.Action<DataRow> onSelectedRow = null)
        {
            grid.RegisterComboEditor(
                "MaHD2",
                "LookupGridHoaDonCanTruPhieuThu",
                null,
                onSelectedRow
            );
        }
    }
}
