/*
 * Supplies a customer drop-down with code, name, address and phone columns, loading rows through
 * GetDataInfo_KhachHang and opening the customer form for new entries. Inside a grid the combo
 * gets an empty first row, and a pick fills the customer code into the editor and copies name,
 * phone, address and price-list code into the current grid row. Outside a grid the empty row is
 * turned off.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using TalriRo;
using PrineVo;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_DanhMuc;
using static EvteRo.DanhMucs;
namespace EvteRo.Lookup
{
    [Lookup]
    public class KhachHangFullLookup : SydaraLookup
    {
        [LookupColumn("Mã", 140)]
        public string Code { get; set; }
        [LookupColumn("Tên", 280)]
        public string Name { get; set; }
        protected override Form FormAddNew() => S00F_KhachHang.NewKhachHang();

        [LookupColumn("Địa chỉ", 140)]
        public string DiaChi { get; set; }
        [LookupColumn("Điện thoại", 90)]
        public string DienThoai { get; set; }

        protected override string MenuFormList => "lblS010_DSDoiTac";
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            // The table is handed over as a delegate, so GetDataInfo_KhachHang is not called at
            // this line.
            cbo.WithFetchTable(() => GetDataInfo_KhachHang());
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    var grid = cbo.CurrentGrid;
                    // A null row, the empty choice, leaves the grid row unchanged.
                    if (dr == null)
                    {

                    }
                    else
                    {
                        grid.EditorText = CoreCols.GetString("MaKH", dr);

                        // A grid named gCP receives the name in Field1; every other grid receives
                        // it in TenKH.
                        if (CoreCols.Is("gCP", grid.Name))
                        {
                            CoreCols.SetValue("Field1", grid, CoreCols.GetString("Name", dr));
                        }
                        else
                        {
                            CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
                        }
                        CoreCols.SetValue(Cols.DienThoai, grid, CoreCols.GetString(Cols.DienThoai, dr)); //Điện Thoại
                        CoreCols.SetValue(Cols.DiaChi, grid, CoreCols.GetString(Cols.DiaChi, dr)); // Địa chỉ

                        // The source column MaBGVC and the target column BangGiaVC have different
                        // names.
                        CoreCols.SetValue("BangGiaVC", grid, CoreCols.GetString("MaBGVC", dr)); //Bảng giá
                    }
                });
            }
            else
            {
                cbo.aaInsertRowNull = false;
            }
        };
    }
}
