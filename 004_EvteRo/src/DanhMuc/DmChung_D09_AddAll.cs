/*
 * Registers catalog items for three menu entries, each a DmChungLoader whose WithItems override
 * builds one item per Of(...) call and configures it through a fluent chain. AllDmChungLoader
 * covers general and warehouse lists, DmChungARLoader sales lists and DmChungIVLoader item-related
 * lists. Some items are added only when a PosThietLap flag is set, so the lists shown depend on
 * those settings. Several tables hold more than one kind of row, told apart by a type column
 * (ListType or Loai) that the item filters on, fills with a fixed value, or both.
 */
using System;
using System.Linq;
using PrineVo;
using TalriRo;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS009_DMChung", "SydaraDMChung")]
    public class AllDmChungLoader: DmChungLoader
    {
		// Callers name the first argument frmID; forwards to the base Of(name, tableName, title).
		protected new ActionDMItem Of(string frmID, string tableName, string title) => base.Of(frmID, tableName, title);

		protected override void WithItems()
		{
			if (PosThietLap.BindItems)
			{
                // Reads sys_List rows whose ListType is '_hidden_cboQuyCach', sorted by SapXep
                // then ListCode, and only when PosThietLap.BindItems is true. The same value is
                // the ListType default and that column is locked in the grid, so rows added here
                // keep matching the query.
                Of(frmID: "sys_QuyCachHD", tableName: sys_List.Table, "CM Dài Ngắn").WithColID(sys_List.RowID).WithColNotNull(sys_List.ListCode)
                .WithSQL($"SELECT * FROM dbo.{sys_List.Table} WHERE ListType = '_hidden_cboQuyCach' ORDER BY SapXep, ListCode")
                .WithDfValue(sys_List.ListType, "_hidden_cboQuyCach").WithLockFieldGv(sys_List.ListType)
                .WithTenDM("CM Dài Ngắn")
                .WithAfterLoad(g =>
                {
                    g.Options.ReplaceColViews(new ColView[]
                    {
                            ColBuilder.Name(sys_List.ListCode, "Tên").Index(0).Size(200).Build(),
                            ColBuilder.Name(sys_List.ListName, "CM Dài").Index(0).Size(120).Build(),
                            ColBuilder.Name(sys_List.ListName2, "CM Ngắn").Index(0).Size(120).Build(),
                    });
                    // ListName and ListName2 are shown as double with format #,##0.##, so 1234.5
                    // displays as 1,234.5 and 12 as 12.
                    g.Column(sys_List.ListName).DataType(typeof(double)).Format("#,##0.##");
                    g.Column(sys_List.ListName2).DataType(typeof(double)).Format("#,##0.##");

                    g.SetFormatGrid();
                });
            }

			// Same pattern as the dimension list: the query and the default share the ListType
			// value cboLoaiTS.
			Of(frmID: "sys_ListTS", tableName: "sys_List", "DM loại tài sản cầm")
            .WithDfValue("ListType", "cboLoaiTS")
			.WithSQL($"select * from sys_List where ListType = 'cboLoaiTS'");
			// The three warehouse tables get Loai D, T or K and the current employee's EmpID in
			// MaNVLap.
			Of(frmID: "S00T_DMDayKho", tableName: "S00T_DMDayKho", "Danh mục dãy kho").WithColID("Ma")
			.WithDfValue("Loai", "D", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00T_DMTangKho", tableName: "S00T_DMTangKho", "Danh mục tầng kho").WithColID("Ma")
            .WithDfValue("Loai", "T", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00T_DMKeKho", tableName: "S00T_DMKeKho", "Danh mục kệ kho").WithColID("Ma")
            .WithDfValue("Loai", "K", "MaNVLap", CurrentUser.EmpID);
            // Two-argument calls resolve to the inherited Of overload, not the three-argument
            // forwarding method above.
            Of("S00T_TinhThanh", "Danh mục tỉnh thành").WithColID("MaTinh")
				.WithComboEditor("KhuVuc", "LookupVungMienLoader")
				.WithDfValue("MaNVLap", CurrentUser.EmpID);
			Of("S00T_QuanHuyen", "Danh mục quận huyện").WithColID("MaHuyen")
				.WithComboEditor("MaTinh", "LookupTinhThanh")
				.WithDfValue("MaNVLap", CurrentUser.EmpID);
			// Wards get combo editors on both MaTinh and MaHuyen.
			Of("S00T_XaPhuong", "Danh mục xã phường").WithColID("MaXaPhuong")
				.WithComboEditor("MaTinh", "LookupTinhThanh")
                .WithComboEditor("MaHuyen", "LookupQuanHuyenTheoTinh")
				.WithDfValue("MaNVLap", CurrentUser.EmpID);
        }
    }

    [MenuForm("lblS009_DMSaleChung", "SydaraDMChung_AR")]
    public class DmChungARLoader : DmChungLoader
    {
        protected new ActionDMItem Of(string frmID, string tableName, string title) => base.Of(frmID, tableName, title);

        protected override void WithItems()
        {
            // Each sales list sets its own Loai value (pmt, Origin, Channel, Segment) together
            // with MaNVLap.
            Of(frmID: "S00T_PaymentMethods", tableName: "S00T_PaymentMethods", "Phương thức thanh toán").WithColID("Ma")
            .WithDfValue("Loai", "pmt", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00T_LoaiGC", tableName: "S00T_LoaiGC", "Loại gia công").WithColID("MaGC").WithComboEditor("CongThuc", "LookupCongThuc");
            Of(frmID: "S00T_SalesOrigins", tableName: "S00T_SalesOrigins", "Nguồn gốc bán hàng").WithColID("Ma").WithDfValue("Loai", "Origin", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00T_SalesChannels", tableName: "S00T_SalesChannels", "Kênh bán hàng").WithColID("Ma").WithDfValue("Loai", "Channel", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00T_SalesSegments", tableName: "S00T_SalesSegments", "Phân khúc bán hàng").WithColID("Ma").WithDfValue("Loai", "Segment", "MaNVLap", CurrentUser.EmpID);
            Of(frmID: "S00F_ChiNhanh", tableName: S00T_ChiNhanh.Table, "Danh mục chi nhánh").WithColID(S00T_ChiNhanh.BranchID);
        }
    }

    [MenuForm("lblS009_DMIVChung", "SydaraDMChung_IV")]
    public class DmChungIVLoader : DmChungLoader
    {
		protected new ActionDMItem Of(string frmID, string tableName, string title) => base.Of(frmID, tableName, title);

		protected override void WithItems()
		{
			// The unit list is always registered; every other item in this method depends on a
			// PosThietLap flag.
			Of(frmID: "S00T_HangHoa_DVT", tableName: S00T_HangHoa_DVT.Table, "Hàng hóa - ĐVT").WithColID(S00T_HangHoa_DVT.ID).WithColNotNull(S00T_HangHoa_DVT.MaHang).HideControl(false);

			if (PosThietLap.DMQuanLyMaBo)
			{
                Of(frmID: "S00T_HangHoa_MaBo", tableName: S00T_HangHoa_MaBo.Table, "Hàng hóa - Mã bộ").WithColID(S00T_HangHoa_MaBo.MaHang).WithColNotNull(S00T_HangHoa_MaBo.MaHang);
            }

            if (PosThietLap.IsQLVoBia)
            {
                Of(frmID: "S00T_HangHoa_DongGoi", tableName: S00T_HangHoa_DongGoi.Table, "Mã hàng - Mã vỏ ").WithColID(S00T_HangHoa_DongGoi.MaHang).WithColNotNull(S00T_HangHoa_DongGoi.MaHang)
                    .WithComboEditor("MaHang", "LookupHangHoaCoMaVo").WithComboEditor("MaVo", "LookupHangHoaLoaiVo").WithBeforeSelect(() =>
                    {
                        // Before the list is read, adds one S00T_HangHoa_DongGoi row for each
                        // S00T_HangHoa item with CheckMaVo = 1, pairing it with the first item of
                        // LoaiHH '4', quantity '1', its DVT as unit and Huy 'False'. The NOT
                        // EXISTS test skips pairs already present, so reopening the list does not
                        // duplicate them.
                        Db.ExecNonQuery(@";WITH cte_HangHoaVo as
(
SELECT MaHang, 'MaVo' = (SELECT TOP(1) MaHang FROM S00T_HangHoa WHERE LoaiHH = '4'), '1' AS SoLuong,
DVT AS MaDVT, 'False' AS Huy,GETDATE() AS NgayHT
FROM dbo.S00T_HangHoa h WHERE CheckMaVo = 1
)
INSERT INTO dbo.S00T_HangHoa_DongGoi(MaHang, MaVo, SoLuong, MaDVT, Huy, NgayHT)
SELECT MaHang, MaVo, SoLuong, MaDVT,Huy,NgayHT
FROM cte_HangHoaVo h
WHERE not EXISTS(SELECT 1 FROM dbo.S00T_HangHoa_DongGoi k
WHERE  k.MaHang =	h.MaHang AND k.MaVo = h.MaVo)");
                    });
            }

            // Colour, size and variant lists appear when either size or colour management is on.
            if (PosThietLap.IsQLSizeItem || PosThietLap.IsQLColorItem)
            {
                Of(frmID: "S00T_MauSac", tableName: S00T_MauSac.Table, "Danh mục màu sắc").WithColID("MaMau").WithColNotNull("MaMau");
                Of(frmID: "S00F_Size", tableName: S00T_Size.Table, "Danh mục Size").WithColID(S00T_Size.MaSize).WithColID(S00T_Size.MaSize);
                Of(frmID: "S00T_HangHoa_Detail", tableName: S00T_HangHoa_Detail.Table, "Hàng hóa - Detail").WithColID(S00T_HangHoa_Detail.MaBienThe).WithColNotNull(S00T_HangHoa_Detail.MaBienThe);
            }
        }
	}
}
