/*
 * Builds the discount-history lookup for flat-grid cells on top of the stored procedure
 * S10S_GetHistoryValField. Fixed parameters tell it to read the CK field from S10T_SoHangHoa for
 * document types HDBH and HDBLe. @MaHang and @MaKH start empty and are filled when the user
 * presses G in a cell. The item code comes from the current row and the customer from the form's
 * cboMaKH combo. Picking a history row writes its CK value into the grid editor and clears the
 * selection.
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
    public sealed partial class LookupLichSuCk : LookupDefinition
    {
        public LookupLichSuCk()
        {
            Label = "Lịch sử chiết khấu";
            StoreName = "S10S_GetHistoryValField";
            ConfigureFlatGridCombo = ConfigureFlatCk;
            OnFlatGridKeyDown = HandleFlatKeyDownCk;
            OnFlatGridSelect = SelectFlatCk;
            ValueField = "MaHang";
            DisplayField = "TenHang";
            ColumnNames = "MaHang|TenHang|CK|ID2|ID1|NgayLap|ID";
            ColumnHeaders = "Mã hàng|Tên hàng hóa|Chiết khấu|Hóa đơn|Mã phiếu|Ngày lập|ID";
            // A width of 0 keeps ID2 in the result but hides its column.
            ColumnWidths = "100|180|80|0|110|90|20";
            FilterParameterName = string.Empty;
        }

        private static void ConfigureFlatCk(FlatGridComboEditor cbo)
        {
            // @MaKH and @MaHang start empty; HandleFlatKeyDownCk fills them from the current row
            // and the customer combo on each G press.
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "")
               .AddParams("@MaHang", SqlDbType.NVarChar, "")
               .AddParams("@Table", SqlDbType.NVarChar, "S10T_SoHangHoa")
               .AddParams("@Field", SqlDbType.NVarChar, "a.MaHang,TenHang_V AS TenHang,CK,ID2,ID1,NgayLap,ID")
               .AddParams("@LoaiCT", SqlDbType.NVarChar, "HDBH;HDBLe")
               .AddParams("@FieldGet", SqlDbType.NVarChar, "CK")
               .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.FetchOnCascade = false;

            // Liên kết @MaKH với combo khách hàng trên form
            var form = cbo.CurrentFlatGrid?.FindForm()
                       ?? cbo.CurrentAdaGrid?.FindForm()
                       ?? cbo.FindForm();
            // Only when a host form is found is @MaKH declared again, this time bound to the
            // cboMaKH combo rather than to a fixed empty string.
            if (form != null)
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cbo.FindCombo("cboMaKH"));
            }
        }

        private static void SelectFlatCk(FlatGridComboEditor cbo, DataRow row)
        {
            cbo.SetGridEditorText(CoreCols.GetString("CK", row));
            cbo.ResetSelected();
        }

        private static bool HandleFlatKeyDownCk(FlatGridComboEditor cbo, KeyEventArgs e)
        {
            // Any key other than G, or a null editor, returns false with no parameters changed.
            if (e.KeyCode != Keys.G || cbo == null) return false;

            var maHang = cbo.GetGridValueString("MaBienThe");
            // The variant code MaBienThe wins. The plain item code is used only when the variant
            // code is null or empty.
            if (string.IsNullOrEmpty(maHang)) maHang = cbo.GetGridValueString("MaHang");

            cbo.UpdateParam("@MaHang", maHang);
            // A missing combo or a null selection sends "" as the customer code.
            cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
            return true;
        }
    }
}
