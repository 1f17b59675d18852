using PrineVo;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup cho DSHoaDon (Danh sách hóa đơn để cấn trừ)
    /// </summary>
    public sealed class LookupGridHoaDonCanTruPhieuChi : Sydara.Lookups.LookupDefinition
    {
        public LookupGridHoaDonCanTruPhieuChi()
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
            // Reloads the list on every dropdown open. No @type parameter is sent, unlike the
            // receipt variant.
            var form = cbo.FindForm();
            if (form == null) return;

            // ---------- Resolve MaKhachHang ----------
            string sMaKH = cbo.FindCombo("cboMaKH")?.SelectedValue ?? "";
            // cboMaKH takes priority. The fallback reads the form's MaKhachHang property by
            // reflection and yields "" if it is missing or not a string.
            if (string.IsNullOrEmpty(sMaKH))
            {
                var pi = form.GetType().GetProperty("MaKhachHang");
                if (pi != null) sMaKH = pi.GetValue(form, null) as string ?? "";
            }

            // dtpNgayLap is searched across all nested controls. If it is missing, not a
            // DateEditor, or has no value, the current time is used as @DenNgay, which is passed
            // as NVarChar text.
            var dtpNgayLap = form.Controls.Find("dtpNgayLap", true).FirstOrDefault() as DateEditor;
            var dDenNgay = dtpNgayLap?.Value ?? System.DateTime.Now;

            // ---------- Load data ----------
            cbo.DataSource = Db.FetchTable("S05S_GetData_HoaDonChoPhieuChi", "@MaKH", SqlDbType.NVarChar, sMaKH, "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay), "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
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
                "LookupGridHoaDonCanTruPhieuChi",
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
                "LookupGridHoaDonCanTruPhieuChi",
                null,
                onSelectedRow
            );
        }
    }
}
