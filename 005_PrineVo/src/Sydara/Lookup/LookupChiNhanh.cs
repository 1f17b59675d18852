/*
 * Defines a branch combo-box lookup. Its grid columns come from the class attributes, and its rows
 * come from a stored-procedure query run with the current user's language. When the lookup is
 * attached to a grid, picking a row writes that row's Code into the grid's active editor.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using PrineVo;
using TalriRo;

namespace Sydara.Lookup
{
    [Lookup()]
    [LookupColumn("Code", "Mã", 90)]
    [LookupColumn("CompanyName", "Tên CN", 200)]
    [LookupColumn("CompanyAddress", "Địa chỉ", 200)]
    [LookupColumn("Tel", "SĐT", 90)]
    [LookupColumn("MST", "MST", 90)]
    [LookupColumn("SoTKNH", "Số TKNH", 90)]
    [LookupColumn("TenNganHang", "Tên ngân hàng", 100)]
    public class LookupChiNhanh : SydaraComboBox
    {
        public static DataTable GetCodeName_ChiNhanh()
        {
            return Db.QueryReturnTable("S00S_GetCodeNhame_ChiNhanh '" + (CurrentUser.Language ?? "").Replace("'", "''") + " '");
        }
        public override void Setup()
        {
            var cbo = this;
            cbo.WithFetchTable(() => GetCodeName_ChiNhanh());

            if (cbo.CurrentGrid != null)
            {
                // The handler is wired only when a grid is present. A null row leaves the editor
                // text unchanged.
                cbo.OnSelectedItem = (dr) =>
                {
                    if (dr != null)
                    {

                        cbo.CurrentGrid.Editor.Text = CoreCols.GetString("Code", dr);
                    }

                };


            }




            
        }
    }
}
