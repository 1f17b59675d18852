/*
 * Defines a fuller customer lookup using the same query and filter as the plain customer lookup.
 * In a grid, choosing a row copies code, name, phone and address into the row. It then reads the
 * customer's record again by code to fill BangGiaVC. The name goes to Field1 when the grid's name
 * is gCP, and to TenKH otherwise.
 */
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

using DanhMuc = EvteRo.Pos_DanhMuc;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupKhachHangFull : LookupDefinition
    {
        public LookupKhachHangFull()
        {
            Label = "Khách hàng";
            MenuFormList = "lblS010_DSDoiTac";

            VisibleAddNew = true;
            FormAddNew = () =>
                new Pos_DanhMuc.S00F_KhachHang(DoiTuong.KHACHHANG, "");

            SQL =
                @"SELECT Code=MaKH,Name=TenKH_V,DiaChi,DienThoai,MaBG,DebtLimitDay,SinhNhat,MaTien,MaKHTT
FROM dbo.S00T_KhachHang where SuDung = 1 and (LoaiKH=4 or IsKH = 1)
and (@strFilter = '' or MaKH = REPLACE(@strFilter, '%', '') or MaKH like @strFilter or TenKH_V like @strFilter or DienThoai like @strFilter or DiaChi like @strFilter)";

            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã|Tên|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";

            ConfigureCombo = cbo =>
            {
                // aaInsertRowNull is true only when the combo is in a grid.
                cbo.aaInsertRowNull = cbo.CurrentGrid != null;

                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = row =>
                    {
                        // A null row leaves the editor and all grid cells unchanged.
                        if (row == null) return;
                        var grid = cbo.CurrentGrid;

                        grid.EditorText = CoreCols.GetString("Code", row);

                        if (CoreCols.Is("gCP", grid.Name))
                            CoreCols.SetValue("Field1", grid, CoreCols.GetString("Name", row));
                        else
                            CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", row));

                        // DienThoai and DiaChi are copied from the matching columns of the chosen
                        // row.
                        CoreCols.SetValue(Cols.DienThoai, grid, CoreCols.GetString(Cols.DienThoai, row));
                        CoreCols.SetValue(Cols.DiaChi, grid, CoreCols.GetString(Cols.DiaChi, row));

                        // The second read supplies MaBGVC. If it returns no rows, BangGiaVC keeps
                        // its previous value.
                        var dsKH = DanhMucs.GetDataInfo_KhachHang(CoreCols.GetString("Code", row));
                        if (dsKH.Rows.Count > 0)
                        {
                            CoreCols.SetValue("BangGiaVC", grid,
                                CoreCols.GetString("MaBGVC", dsKH.Rows[0]));
                        }
                    };
            };
        }
    }
}
