/*
 * Builds the sales-price history lookup for flat-grid cells. The stored procedure is
 * S04S_GetDonGiaBanFormHDBan, keyed by item, customer and language. Pressing G refreshes the item
 * from the row's variant or item code, and the customer only when @MaKH is linked to cboMaKH.
 * Picking a row writes its price into the editor.
 */
#region

using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;
using System.Windows.Forms;

#endregion

namespace EvteRo.Lookup.Handlers
{
    public sealed partial class LookupLichSuGiaBan : LookupDefinition
    {
        public LookupLichSuGiaBan()
        {
            Label = "Lịch sử giá bán";
            StoreName = "S04S_GetDonGiaBanFormHDBan";
            ConfigureFlatGridCombo = ConfigureFlatGiaBan;
            OnFlatGridKeyDown = HandleFlatKeyDownGiaBan;
            OnFlatGridSelect = SelectFlatGiaBan;
            ValueField = "MaHang";
            DisplayField = "TenHang";
            FilterParameterName = string.Empty;
        }

        private static void ConfigureFlatGiaBan(FlatGridComboEditor cbo)
        {
            // All three parameters are declared up front. @MaKH stays "" unless it is linked to
            // the customer combo.
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.WithComboKey("cboLichSuGiaBan");
            cbo.LogLoadTiming = true;
            cbo.FetchOnCascade = false;
        }

        private static void SelectFlatGiaBan(FlatGridComboEditor cbo, DataRow row)
        {
            var value = CoreCols.GetString("Name", row);
            // Name is preferred; GiaBan is used when Name is null or empty.
            if (string.IsNullOrEmpty(value)) value = CoreCols.GetString("GiaBan", row);
            cbo.SetGridEditorText(value);
            cbo.ResetSelected();
        }

        private static bool HandleFlatKeyDownGiaBan(FlatGridComboEditor cbo, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.G || cbo == null) return false;

            var maHang = cbo.GetGridValueString("MaBienThe");
            if (string.IsNullOrEmpty(maHang)) maHang = cbo.GetGridValueString("MaHang");

            cbo.UpdateParam("@MaHang", maHang);
            // When @MaKH is not linked to cboMaKH, it keeps whatever value it already had.
            if (cbo.IsParamLinkedTo("cboMaKH"))
                cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
            // Timing starts only after the parameters are updated, tagged with the editing column.
            // It pairs with LogLoadTiming, which ConfigureFlatGiaBan sets.
            cbo.StartLoadTiming("key G on " + cbo.EditingColName);
            return true;
        }
    }
}
