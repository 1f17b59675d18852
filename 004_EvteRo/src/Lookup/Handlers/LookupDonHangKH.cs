/*
 * Lists a customer's sales orders that are not cancelled, newest first, filtered by a
 * customer-code parameter and the typed text. Both configure delegates bind @MaKH to the cboMaKH
 * combo when the form has one, and to an empty string otherwise. In grid mode they write the
 * chosen order code into the cell. Before each flat-grid edit, the parameter is refreshed from
 * that combo's current value.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupDonHangKH : LookupDefinition
    {
        public LookupDonHangKH() {
            Label = "Đơn hàng khách hàng";
            VisibleAddNew = true;
            // An empty @strFilter returns every order of the customer; otherwise ID1 or ID2 must
            // match it with LIKE. An empty @MaKH matches only rows whose MaKH is empty.
            SQL = "SELECT ID1 as Code,ID2 as [Name],NgayLap FROM dbo.S04T_DonDatHangBan_INFO WITH(NOLOCK) WHERE MaKH=@MaKH AND ISNULL(Huy,0)=0 and (@strFilter='' or ID1 like @strFilter or ID2 like @strFilter) order by NgayLap DESC";
            ConfigureForm = delegate(SydaraComboBox cbo) {
                SydaraComboBox sydaraComboBox = cbo.FindCombo("cboMaKH");
                if (sydaraComboBox != null)
                {
                    // The combo object itself is passed as the parameter value, not a string code.
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)sydaraComboBox);
                }
                else
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)"");
                }
                if (cbo.CurrentGridData != null)
                {
                    // An empty row is enabled here, and the handler below also accepts a null row.
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = delegate(DataRow row)
                    {
                        // A null row clears the cell text instead of reading Code.
                        cbo.CurrentGridData.EditorText = ((row != null) ? CoreCols.GetString("Code", row) : string.Empty);
                    };
                }
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                SydaraComboBox sydaraComboBox = cbo.FindCombo("cboMaKH");
                if (sydaraComboBox != null)
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)sydaraComboBox);
                }
                else
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)"");
                }
                if (cbo.CurrentGridData != null)
                {
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = delegate(DataRow row)
                    {
                        cbo.CurrentGridData.EditorText = ((row != null) ? CoreCols.GetString("Code", row) : string.Empty);
                    };
                }
            };
            // @MaKH is refreshed at every edit start so the list follows the customer chosen after
            // configuration. If there is no cboMaKH or nothing is selected, it falls back to an
            // empty string, so only orders with an empty MaKH appear.
            OnFlatGridStartEdit = delegate(FlatGridComboEditor cbo)
            {
                SydaraComboBox customerCombo = cbo.FindCombo("cboMaKH");
                object customerCode = customerCombo?.SelectedValue ?? "";
                cbo.UpdateParam("@MaKH", customerCode);
            };
        }
    }
}
