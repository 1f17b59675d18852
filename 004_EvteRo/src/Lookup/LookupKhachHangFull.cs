/*
 * Customer lookup that fetches its list through DanhMucs.GetDataInfo_KhachHang with an empty
 * argument and opens NewKhachHang("") for adding a customer. When it is attached to a grid (g not
 * null), it allows a null row and registers column pairs through WithBindColToGrid.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using TalriRo;
using System;
using System.Linq;
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS010_DSDoiTac")]
    [LookupColumnCode("Mã", 140)]
    [LookupColumnName("Tên", 280)]
    [LookupColumn("DiaChi", "Địa chỉ", 140)]
    [LookupColumn("DienThoai", "Điện thoại", 90)]
    public class LookupKhachHangFull : LookupEditor
    {
        protected override Form OnFormAddNew()
        {
            return EvteRo.Pos_DanhMuc.S00F_KhachHang.NewKhachHang("");
        }
        public override void Setup()
        {
            cbo.WithFetchTable(() => DanhMucs.GetDataInfo_KhachHang(""));

            if (g != null)
            {
                cbo.aaInsertRowNull = true;
                // The lookup's Name column is paired with Field1 on the grid named gCP and with
                // TenKH on any other grid.
                if ("gCP".Equals(g.Name))
                    cbo.WithBindColToGrid("Field1", "Name");

                else cbo.WithBindColToGrid("TenKH", "Name");
                cbo.WithBindColToGrid(Cols.DienThoai, Cols.DienThoai);
                cbo.WithBindColToGrid(Cols.DiaChi, Cols.DiaChi);
                cbo.WithBindColToGrid("BangGiaVC", "MaBGVC");
            }

            else
            {
                cbo.aaInsertRowNull = false;
            }
        }
    }
}
