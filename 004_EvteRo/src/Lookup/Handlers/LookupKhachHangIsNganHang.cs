/*
 * Lists active customers flagged IsNH as code and name pairs for a combo, offers the
 * S00F_KhachHang form to add one, and changes the combo's setup when the combo sits inside a grid.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupKhachHangIsNganHang : LookupDefinition
    {
        public LookupKhachHangIsNganHang()
        {
            Label = "Ngân hàng";
            // An empty @strFilter returns every row; 'AB%' matches code AB exactly once '%' is
            // stripped, or any code or name starting with AB.
            SQL = "select Code=MaKH,[Name]=TenKH_V from S00T_KhachHang where IsNH=1 and SuDung=1 and (@strFilter='' or MaKH=REPLACE(@strFilter,'%','') or MaKH like @strFilter or TenKH_V like @strFilter)";
            ColumnHeaders = "Mã|Tên";
            ColumnWidths = "200|450";
            MenuFormList = "lblS010_DSDoiTac";
            VisibleAddNew = true;
            FormAddNew = () => new S00F_KhachHang(DoiTuong.KhachCaNhan);
            ConfigureCombo = cbo => {
                cbo.aaInsertRowNull = false;
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                cbo.OnAddNewField = Cols.MaKH;
                if(cbo.CurrentGrid != null)
                {
                    // Inside a grid a blank row is allowed, and picking a row binds the TenKH
                    // column.
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = (row) =>
                    {
                        cbo.OnSelectedBindColumnName(
                            "TenKH"
                        );
                    };
                }
            };
        }
    }
}
