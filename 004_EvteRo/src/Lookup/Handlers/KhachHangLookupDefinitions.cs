/*
 * Defines customer-table lookups for combo boxes: a scope-keyed query builder, plus lookups for
 * banks, customer groups and the voucher creator. Each definition's constructor sets its data
 * source, either as SQL text filtered through @strFilter or as a FetchTable delegate. It also sets
 * the callbacks the lookup framework uses to configure the combo and to copy a picked row into the
 * current grid cell.
 */
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    internal class KhachHangLookupDefinitions
    {
        internal enum Scope { KhachHang, NhaCungCap, DoiTuong }

        internal static string BuildQuery(Scope scope)
        {
            string kh = scope == Scope.KhachHang ? "SuDung=1 AND (LoaiKH=4 OR IsKH=1)"
                                                   : scope == Scope.NhaCungCap ? "dbo.f_ktThuocTinh(LoaiKH,2)=1 AND SuDung=1"
                                                                               : "SuDung=1";
            var filter = " OR DienThoai LIKE @strFilter OR DiaChi LIKE @strFilter";
            return "SELECT Code=MaKH, [Name]=TenKH_V, DiaChi, DienThoai, MaBG, DebtLimitDay, SinhNhat, MaTien, MaKHTT, Field1, Field2, Field3, Field4, Field5\r\n" +
                   "FROM dbo.S00T_KhachHang\r\n" +
                   "WHERE " + kh + "\r\n" +
                   "AND (@strFilter='' OR MaKH=REPLACE(@strFilter,'%','') OR MaKH LIKE @strFilter OR TenKH_V LIKE @strFilter" + filter + ")";
        }
    }

    public sealed class LookupKhachHangIsNganHang : LookupDefinition
    {
        public LookupKhachHangIsNganHang()
        {
            this.Label = "Ngân hàng";
            this.SQL = "select Code=MaKH,[Name]=TenKH_V from S00T_KhachHang where IsNH=1 and SuDung=1 and (@strFilter='' or MaKH=REPLACE(@strFilter,'%','') or MaKH like @strFilter or TenKH_V like @strFilter)";
            this.ColumnHeaders = "Mã|Tên";
            this.ColumnWidths = "200|450";
            this.MenuFormList = "lblS010_DSDoiTac";
            this.VisibleAddNew = true;
            this.FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, "");
            // On a form the bank combo offers no blank row, while in a flat grid it does so a cell
            // can be cleared. New entries added from either combo are keyed on MaKH.
            this.ConfigureForm = cbo => { cbo.aaInsertRowNull = false; cbo.OnAddNewField = Cols.MaKH; };
            this.ConfigureFlatGridCombo = cbo => { cbo.aaInsertRowNull = true; cbo.OnAddNewField = Cols.MaKH; };
            this.OnFlatGridSelect = (cbo, row) => cbo.OnSelectedBindColumnName(new string[] { "TenKH" });
        }
    }

    public sealed class LookupNhomKhachHang : LookupDefinition
    {
        public LookupNhomKhachHang()
        {
            this.Label = "Nhóm khách hàng";
            this.MenuFormList = "lblS004_NhomKH";
            // The procedure's parameter is passed as a flat name, SQL type and value triple,
            // carrying the current user's language.
            this.FetchTable = () => Db.FetchTable("S00S_GetCodeNhame_NhomKH", new object[] { "@lang", SqlDbType.NVarChar, CurrentUser.Language });
            this.ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            this.ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            this.OnFlatGridSelect = (cbo, row) =>
            {
                // A missing row or grid cell leaves the cell untouched. Otherwise the group code
                // goes to both the editor text and MaNhom.
                if (row == null) return;
                var cell = cbo.CurrentGridData;
                if (cell == null) return;
                cell.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaNhom", cell, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenNhom", cell, CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class LookupMaNVLap : LookupDefinition
    {
        public LookupMaNVLap()
        {
            this.Label = "NV lập phiếu";
            this.MenuFormList = "lblS010_1DSNhanVien";
            // On a form the creator combo is read-only. At first it holds only the current user's
            // row, which OnNewItem selects on a new record. FetchByValue loads the row for any
            // stored code, so an existing voucher can show a creator other than the current user.
            this.ConfigureForm = cbo => { cbo.aaInsertRowNull = false; ((BaseEditor)cbo).AllowEdit = false; };
            this.FetchTable = () => Fetch(CurrentUser.EmpID);
            this.OnNewItem = (cbo, e) =>
            {
                cbo.SelectedValue = CurrentUser.EmpID;
            };
            this.FetchByValue = (cbo, value, e) => Fetch(value);
        }

        /// <summary>
        /// Reads S00T_KhachHang rows whose MaKH equals the given value, with NOLOCK so no shared
        /// locks are taken.
        /// </summary>
        private static DataTable Fetch(string value)
            => Db.ReadTable("select Code=MaKH,[Name]=TenKH_V from S00T_KhachHang WITH(NOLOCK) where MaKH=@MaKH",
                            new { MaKH = value });
    }
}
