/*
 * Supplies a combo of invoices to offset against a payment voucher. Each time editing starts, it
 * reads the customer code and the date from the host form and reloads the combo from
 * S05S_GetData_HoaDonChoPhieuChi. ComboGrid_MaHD2 binds this lookup to a grid's MaHD2 column.
 */
using System;
using System.Data;
using System.Linq;
using TalriRo;
using Adaline.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridHoaDonCanTruPhieuChi : LookupDefinition
    {
        public LookupGridHoaDonCanTruPhieuChi()
        {
            Label = "Hóa đơn cấn trừ";
            ValueField = "MaPhieu2";
            ConfigureCombo = Configure;
            OnStartEdit = Start;
        }

        static void Configure(SydaraComboBox cbo)
        {
            cbo.WithComboKey("cboDSHoaDon");
            cbo.ValueColumnName = "MaPhieu2";
        }

        static void Start(SydaraComboBox cbo)
        {
            var frm = cbo.FindForm();
            if (frm == null) return;

            // The customer code comes from the cboMaKH combo. If that is empty, it falls back to
            // the form's MaKhachHang property, read by reflection, and then to "".
            var maKH = cbo.FindCombo("cboMaKH")?.SelectedValue ?? "";
            if (string.IsNullOrEmpty(maKH))
            {
                var prop = frm.GetType().GetProperty("MaKhachHang");
                if (prop != null) maKH = prop.GetValue(frm, null) as string ?? "";
            }

            var dtp = frm.Controls.Find("dtpNgayLap", true).FirstOrDefault() as DateEditor;
            // The current time is used when the form has no dtpNgayLap editor or its value is
            // null.
            var ngayLap = dtp?.Value ?? DateTime.Now;

            // DataSource is replaced on each edit start, so the list follows the current customer
            // and date.
            cbo.DataSource = Db.FetchTable("S05S_GetData_HoaDonChoPhieuChi",
                "@MaKH", SqlDbType.NVarChar, maKH,
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(ngayLap),
                "@lang", SqlDbType.NVarChar, CurrentUser.Language
            );
        }

        public static void ComboGrid_MaHD2(AdaGrid grid, Action<DataRow> onSelectedRow = null)
        {
            // The editor is registered under the lookup's class name as a string.
            grid.RegisterComboEditor("MaHD2", "LookupGridHoaDonCanTruPhieuChi", null, onSelectedRow, null);
        }
    }
}
