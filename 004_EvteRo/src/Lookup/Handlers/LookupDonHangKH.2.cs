/*
 * Lists a customer's non-cancelled orders, newest first. The @MaKH parameter ties the list to the
 * form's cboMaKH combo. OnStartEdit refreshes that parameter each time editing begins, so the list
 * follows the customer currently selected.
 */
using System.Data;
using Core = TalriRo.Core;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Đơn mua hàng khách hàng.
    /// </summary>
    public sealed class LookupDonHangKH : LookupDefinition
    {
        public LookupDonHangKH()
        {
            Label = "Đơn hàng khách hàng";
            VisibleAddNew = true;
            // An empty @strFilter returns every order for the customer. Otherwise ID1 or ID2 must
            // match the filter with LIKE.
            SQL = @"SELECT ID1 as Code,ID2 as [Name],NgayLap FROM dbo.S04T_DonDatHangBan_INFO WITH(NOLOCK) WHERE MaKH=@MaKH AND ISNULL(Huy,0)=0 and (@strFilter='' or ID1 like @strFilter or ID2 like @strFilter) order by NgayLap DESC";
            ConfigureCombo = cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cbo.FindCombo("cboMaKH"));
                if (cbo.CurrentGrid != null)
                {
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = row =>
                    {
                        if (row != null) cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
                    };
                }
            };
            // If cboMaKH is missing or has no selection, @MaKH becomes an empty string, and the
            // query's MaKH=@MaKH then matches only rows whose MaKH is empty.
            OnStartEdit = cbo => cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
        }
    }
}
