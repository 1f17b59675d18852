/*
 * Registers, at startup, the catalog screens and list reports used by the application. Each loader
 * calls builder chains on DMChung for grid catalogs registered under a name, and on MenuForms for
 * list reports with their toolbar events. Load runs every loader in a fixed order. Event handlers
 * on the list reports later fetch shared DMChung definitions by name through GetSingle, replace
 * their SQL and open them with DMChung.Show, so a shared definition keeps whatever query the last
 * handler gave it. PosThietLap flags are read once during Load and decide which catalogs and
 * events get registered. The last helpers write price lists and financial periods directly with
 * SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using TalriRo;
using PrineVo;
using WelteRex;
using TalriRo.Dynamics;
using PrineVo.Core.DataFuncs;
using TalriRo;
using TalriRo;
using TalriRo;
using PrineVo.Forms;
using PrineVo.Reports;
using DataFuncs = PrineVo.Core.DataFuncs;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Every member is static and the class keeps no fields of its own, so all of its effect lives
    /// in the DMChung and MenuForms registrations and in the database statements it runs.
    /// </summary>
    public class BKDanhMuc
    {
        /// <summary>
        /// Reads the current request's language on every access. Lambdas that use lg when they run,
        /// such as combo setup and the TopKHSanPham query, get the language at that moment.
        /// Arguments passed during Load are fixed at Load time.
        /// </summary>
        static string lg { get { return GlobalRequest.Request.Language; } }
        static string user { get { return GlobalRequest.Request.User; } }
        /// <summary>
        /// The current employee ID. Passing it to WithDfValue during Load stores the value seen at
        /// that moment as the MaNVLap default for new rows.
        /// </summary>
        static string empid { get { return GlobalRequest.Request.EmpID; } }
        /// <summary>
        /// Branch code of the current request, used as the MaCNBP default on approval and warehouse
        /// catalogs.
        /// </summary>
        static string macnbp { get { return GlobalRequest.Request.MaCNBP; } }

        /// <summary>
        /// Turns a value into text that can sit between single quotes in SQL that is built by
        /// concatenation. Null becomes the empty string.
        /// </summary>
        static string SqlText(string value)
        {
            // Doubles every single quote, so O'Brien becomes O''Brien. No other character is
            // changed.
            return (value ?? "").Replace("'", "''");
        }

        #region "BKDanhMuc_Load"

        /// <summary>
        /// Entry point that registers everything. LoadDMChung runs first and registers the single
        /// definitions that the handlers of the later list reports look up by name when a user
        /// triggers them. Calling Load again repeats every registration with the current flag and
        /// request values.
        /// </summary>
        public static void Load()
        {
            LoadDMChung();
            LoadHangHoa();
            LoadKhachHang();
            LoadNhanVien();
            LoadBangGia();
            LoadTienTe();
            LoadKyTaiChinh();
            LoadBKKQKD();
            LoadApprovalPolicies();
            LoadPhanTichDoiTuong();
        }

        /// <summary>
        /// The three warehouse location catalogs each use their own table, take Ma as the key, and
        /// stamp Loai (D, T or K) and MaNVLap on new rows. The remaining module loaders follow in a
        /// fixed order.
        /// </summary>
        private static void LoadDMChung()
        {
            // WithDfValue takes its arguments as column and value pairs, so this call sets two
            // defaults: Loai and MaNVLap.
            DMChung.Of("S00T_DMDayKho", "S00T_DMDayKho", "Danh mục dãy kho").WithColID("Ma")
                   .WithDfValue("Loai", "D", "MaNVLap", empid);
            DMChung.Of("S00T_DMTangKho", "S00T_DMTangKho", "Danh mục tầng kho").WithColID("Ma")
                   .WithDfValue("Loai", "T", "MaNVLap", empid);
            DMChung.Of("S00T_DMKeKho", "S00T_DMKeKho", "Danh mục kệ kho").WithColID("Ma")
                   .WithDfValue("Loai", "K", "MaNVLap", empid);


            // The AR and IV module catalogs come first, then LG, then the single-table, single LG
            // and tree catalogs.
            LoadDanhMucAR();
            LoadDanhMucIV();

            LoadDanhMucLG();

            LoadDanhMucSingle();
            LoadDanhMucSingleLG();
            LoadDanhMucTree();
        }

        /// <summary>
        /// AR catalogs. The first argument is the name later code looks up, and the second is the
        /// table that is edited.
        /// </summary>
        static void LoadDanhMucAR()
        {
            // Payment methods are tagged with Loai "pmt" and the creating employee.
            DMChung.AR("S00T_PaymentMethods", "S00T_PaymentMethods", "Phương thức thanh toán")
                   .WithColID("Ma")
                   .WithDfValue("Loai", "pmt", "MaNVLap", empid);
            // The same S00T_LoaiGC table is registered again in LoadDanhMucSingle under the name
            // S00F_LoaiGC, with the same CongThucLookup editor on CongThuc.
            DMChung.AR("S00T_LoaiGC", "S00T_LoaiGC", "Loại gia công").WithColID("MaGC")
                   .WithComboEditor("CongThuc", "CongThucLookup");
            // Sales origins, channels and segments each live in their own table and get a Loai tag
            // plus MaNVLap on new rows.
            DMChung.AR("S00T_SalesOrigins", "S00T_SalesOrigins", "Nguồn gốc bán hàng").WithColID("Ma")
                   .WithDfValue("Loai", "Origin", "MaNVLap", empid);
            DMChung.AR("S00T_SalesChannels", "S00T_SalesChannels", "Kênh bán hàng").WithColID("Ma")
                   .WithDfValue("Loai", "Channel", "MaNVLap", empid);
            DMChung.AR("S00T_SalesSegments", "S00T_SalesSegments", "Phân khúc bán hàng").WithColID("Ma")
                   .WithDfValue("Loai", "Segment", "MaNVLap", empid);
            // The branch catalog is registered under a name that differs from its table and is
            // keyed by BranchID. It has no default values.
            DMChung.AR("S00F_ChiNhanh", "S00T_ChiNhanh", "Danh mục chi nhánh").WithColID("BranchID");

        }

        /// <summary>
        /// Inventory catalogs. Apart from the unit catalog, each block depends on a PosThietLap
        /// flag read at Load time, so a change to a flag takes effect only on the next Load.
        /// </summary>
        static void LoadDanhMucIV()
        {
            // Each row must carry MaHang, which ties a unit of measure to one item. The key is the
            // ID column.
            DMChung.IV("S00T_HangHoa_DVT", "S00T_HangHoa_DVT", "Hàng hóa - ĐVT").WithColID("ID")
               .WithColNotNull("MaHang").HideControl(false);

            // The set-code catalog exists only when DMQuanLyMaBo is on. MaHang serves as both key
            // and required column.
            if (PosThietLap.DMQuanLyMaBo)
            {
                DMChung.IV("S00T_HangHoa_MaBo", "S00T_HangHoa_MaBo", "Hàng hóa - Mã bộ").WithColID("MaHang")
                    .WithColNotNull("MaHang");
            }

            // Pairs each item with a container item. The MaHang and MaVo combos are filled by
            // PosEditor helpers.
            if (PosThietLap.IsQLVoBia)
            {
                DMChung.IV("S00T_HangHoa_DongGoi", "S00T_HangHoa_DongGoi", "Mã hàng - Mã vỏ ").WithColID("MaHang")
                    .WithColNotNull("MaHang").WithCombo("MaHang", (cbo) =>
                    {
                        PosEditor.ComboMaster_HangHoaQLVo(cbo, true);
                    }).WithCombo("MaVo", (cbo) =>
                    {
                        PosEditor.ComboMaster_HangHoaMaVo(cbo, true);
                    }).WithBeforeSelect(() =>
                    {
                        // Runs before the grid loads. For every item with CheckMaVo = 1 it inserts
                        // a pairing with one LoaiHH '4' item, chosen by TOP(1), with SoLuong 1,
                        // the item's DVT, Huy 'False' and the current time. NOT EXISTS skips pairs
                        // that are already stored, so repeated loads add no duplicates. When no
                        // LoaiHH '4' item exists, the EXISTS test gives no rows and nothing is
                        // inserted.
                        Db.QueryNonQuery(@";WITH cte_HangHoaVo as
(
SELECT MaHang, 'MaVo' = (SELECT TOP(1) MaHang FROM S00T_HangHoa WHERE LoaiHH = '4'), '1' AS SoLuong,
DVT AS MaDVT, 'False' AS Huy,GETDATE() AS NgayHT
FROM dbo.S00T_HangHoa h WHERE CheckMaVo = 1 AND EXISTS(SELECT 1 FROM S00T_HangHoa WHERE LoaiHH = '4')
)
INSERT INTO dbo.S00T_HangHoa_DongGoi(MaHang, MaVo, SoLuong, MaDVT, Huy, NgayHT)
SELECT MaHang, MaVo, SoLuong, MaDVT,Huy,NgayHT 
FROM cte_HangHoaVo h
WHERE not EXISTS(SELECT 1 FROM dbo.S00T_HangHoa_DongGoi k 
WHERE  k.MaHang =	h.MaHang AND k.MaVo = h.MaVo)");
                    });
            }

            // Color, size and variant-detail catalogs are registered when either size or color
            // tracking is on.
            if (PosThietLap.IsQLSizeItem || PosThietLap.IsQLColorItem)
            {
                DMChung.IV("S00T_MauSac", "S00T_MauSac", "Danh mục màu sắc").WithColID("MaMau")
               .WithColNotNull("MaMau");
                DMChung.IV("S00F_Size", "S00T_Size", "Danh mục Size").WithColID("MaSize")
               .WithColID("MaSize");
                DMChung.IV("S00T_HangHoa_Detail", "S00T_HangHoa_Detail", "Hàng hóa - Detail").WithColID("MaBienThe")
               .WithColNotNull("MaBienThe");
            }
        }

        /// <summary>
        /// Logistics and location catalogs. Several of them chain province, district and ward
        /// combos, and the lower levels receive the codes chosen higher up in the same row.
        /// </summary>
        static void LoadDanhMucLG()
        {
            // The two-argument Of form passes the registration name and the caption only. KhuyVuc
            // is chosen from the region lookup.
            DMChung.Of("S00T_TinhThanh", "Danh mục tỉnh thành").WithColID("MaTinh")
                .WithCombo("KhuVuc", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    PosEditor.ComboGrid_VungMien(cbo);
                })
                .WithDfValue("MaNVLap", empid);
            DMChung.Of("S00T_QuanHuyen", "Danh mục quận huyện").WithColID("MaHuyen")
               .WithCombo("MaTinh", (cbo) =>
               {
                   cbo.aaInsertRowNull = true;
                   PosEditor.ComboGrid_TinhThanh(cbo);
               })
               .WithDfValue("MaNVLap", empid);
            DMChung.Of("S00T_XaPhuong", "Danh mục xã phường").WithColID("MaXaPhuong")
               .WithCombo("MaTinh", (cbo) =>
               {
                   cbo.aaInsertRowNull = true;
                   PosEditor.ComboGrid_TinhThanh(cbo);
               }).WithCombo("MaHuyen", (cbo) =>
               {
                   // Takes the grid that hosts this combo so the start action below can read the
                   // province chosen in the same row.
                   AdaGrid g = cbo.CurrentGrid;

                   cbo.aaInsertRowNull = true;

                   PosEditor.ComboGrid_QuanHuyen(cbo, null);

                   // The start action passes the row's MaTinh as @MaTinh to the district lookup,
                   // so the list depends on the province already chosen in that row.
                   g.WithStartAction("MaHuyen", cb =>
                   {
                       // GetString is called inside the start action, not when the combo is built,
                       // so it reads MaTinh as the row holds it when the action runs.
                       cb.AddParams("@MaTinh", SqlDbType.NVarChar, CoreCols.GetString("MaTinh", g));
                   });
               })
               .WithDfValue("MaNVLap", empid);

            // WithColID comes after the other settings in this chain. The combo for Loai is filled
            // by ComboGrid_PhanLoaiPT.
            DMChung.LG("S00T_LoaiXe", "S00T_LoaiXe", "Loại xe").WithColNotNull("MaLoaiXe")
                .WithCombo("Loai", (cbo) =>
                {
                    PosEditor.ComboGrid_PhanLoaiPT(cbo, "Loai", "");
                })
                .WithDfValue("MaNVLap", empid).WithColID("MaLoaiXe");

            // The handover points catalog uses the full three-level address chain. LoaiGN offers a
            // fixed two-row code and name table built in memory, D and C, with no database call.
            DMChung.LG("S00T_NoiGiaoNhan", "S00T_NoiGiaoNhan", "Nơi giao nhận").WithColNotNull("MaGN")
            .WithCombo("LoaiGN", (cbo) =>
            {
                cbo.DataSource = DbFuncs.DtCodeName("D", "Đường bộ", "C", "Bến cảng");
            })
            .WithCombo("MaTinh", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_TinhThanh(cbo);
            })
            .WithCombo("MaHuyen", (cbo) =>
            {
                AdaGrid g = cbo.CurrentGrid;

                cbo.aaInsertRowNull = true;

                PosEditor.ComboGrid_QuanHuyen(cbo, null);

                g.WithStartAction("MaHuyen", cb =>
                {
                    cb.AddParams("@MaTinh", SqlDbType.NVarChar, CoreCols.GetString("MaTinh", g));
                });
            })
            .WithCombo("MaXaPhuong", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_XaPhuong(cbo, null);
                // For wards, the grid is taken from cb.CurrentGrid inside the start action rather
                // than captured at setup. Both MaTinh and MaHuyen are passed, so the ward list
                // depends on the two codes above it.
                cbo.CurrentGrid.WithStartAction("MaXaPhuong", cb =>
                {
                    AdaGrid g = cb.CurrentGrid;
                    cb.AddParams("@MaTinh", SqlDbType.NVarChar, CoreCols.GetString("MaTinh", g));
                    cb.AddParams("@MaHuyen", SqlDbType.NVarChar, CoreCols.GetString("MaHuyen", g));
                });
            })
            .WithDfValue("MaNVLap", empid).WithColID("MaGN");

            // Customs offices. LoaiHQ offers the codes HQ and CHQ, and NhomHQ uses the same
            // customs lookup. The MaHuyen combo here has no start action, so it gets no @MaTinh
            // from the row.
            DMChung.LG("S00T_CucHQ", "S00T_CucHQ", "DS hải quan").WithColNotNull("MaHQ")
            .WithCombo("LoaiHQ", (cbo) =>
            {
                cbo.DataSource = DbFuncs.DtCodeName("HQ", "Cục hải quan", "CHQ", "Chi cục hải quan");
            })
                  .WithCombo("NhomHQ", (cbo) =>
                  {
                      cbo.aaInsertRowNull = true;
                      PosEditor.ComboGrid_CucHQ(cbo);
                  })
                  .WithCombo("MaTinh", (cbo) =>
                  {
                      cbo.aaInsertRowNull = true;
                      PosEditor.ComboGrid_TinhThanh(cbo);
                  })
                  .WithCombo("MaHuyen", (cbo) =>
                  {
                      cbo.aaInsertRowNull = true;
                      PosEditor.ComboGrid_QuanHuyen(cbo, null);
                  })
                   .WithDfValue("MaNVLap", empid).WithColID("MaHQ");

            // Shipping lines. LoaiHangTau offers QT and ND, and the address combos are set up the
            // same way as for customs offices, without row-based filtering.
            DMChung.LG("S00T_HangTau", "S00T_HangTau", "Hãng tàu").WithColNotNull("MaHangTau")
            .WithCombo("LoaiHangTau", (cbo) =>
            {
                cbo.DataSource = DbFuncs.DtCodeName("QT", "Quốc tế", "ND", "Nội địa");
            })
                       .WithCombo("MaTinh", (cbo) =>
                       {
                           cbo.aaInsertRowNull = true;
                           PosEditor.ComboGrid_TinhThanh(cbo);
                       })
                       .WithCombo("MaHuyen", (cbo) =>
                       {
                           cbo.aaInsertRowNull = true;
                           PosEditor.ComboGrid_QuanHuyen(cbo, null);
                       })
                        .WithDfValue("MaNVLap", empid).WithColID("MaHangTau");


            // Module settings for transport. Each of the four fee columns uses ComboGrid_LGMaPhi
            // with the same code argument and its own code and name column pair. DFLoaiDHVC uses
            // the order-type lookup.
            DMChung.LG("LG_Param", "LG_Param", "Thiết lập module vận chuyển")
            .WithGrid("LG_Param.g")
            .WithCombo("DFMaCPVC", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_LGMaPhi(cbo, "0000000000", "DFMaCPVC", "TenCPVC", "");
            })
            .WithCombo("DFMaCPTX", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_LGMaPhi(cbo, "0000000000", "DFMaCPTX", "TenCPTX", "");
            })
            .WithCombo("DFMaCPPX", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_LGMaPhi(cbo, "0000000000", "DFMaCPPX", "TenCPPX", "");
            })
            .WithCombo("DFMaCPXN", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_LGMaPhi(cbo, "0000000000", "DFMaCPXN", "TenCPXN", "");
            })
            .WithCombo("DFLoaiDHVC", (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                PosEditor.ComboGrid_LGLoaiDHVC(cbo, "DFLoaiDHVC", "");
            });

            // A filtered view over S00T_LoaiChungTu. WithSQL shows only rows whose DoiTuong is
            // LG_DonHangVC_INFO, and the default stamps the same value on new rows, so rows added
            // here stay visible in this view.
            DMChung.LG("LG_LoaiDonHangVC", "S00T_LoaiChungTu", "Loại đơn hàng VC")
            .WithGrid("LG_LoaiDonHangVC.g")
            .WithSQL("Select * from S00T_LoaiChungTu where DoiTuong = 'LG_DonHangVC_INFO'")
            .WithColID("MaLoai").WithDfValue("DoiTuong", "LG_DonHangVC_INFO");
        }

        /// <summary>
        /// Single-table catalogs and the query containers that list-report handlers fill later.
        /// Several of them share a table with a catalog registered elsewhere and are told apart by
        /// a tag column.
        /// </summary>
        static void LoadDanhMucSingle()
        {

            // Vehicle types are stored in S00T_SalesOrigins with Loai "LOAIXE". WithCombo also
            // accepts a method group of the same shape as the lambdas used elsewhere.
            DMChung.Single("S00F_DMLoaiXe", "S00T_SalesOrigins", "Danh mục loại xe")
            .WithColID("Ma")
            .WithDfValue("Loai", "LOAIXE")
            .WithTenDM("Danh mục loại xe")
            .WithCombo("Nhom", PosEditor.ComboGrid_SalesSegment);

            // Vehicle makes are stored in S00T_SalesSegments and tagged with Loai "HANGXE".
            DMChung.Single("S00F_DMHangXe", "S00T_SalesSegments", "Danh mục hãng xe")
            .WithColID("Ma")
            .WithDfValue("Loai", "HANGXE").WithTenDM("Danh mục hãng xe");

            // Pallets live in the shared S00T_DMChung table and are tagged with PhanLoai "Pallet".
            // Loai comes from a fixed system list, and Nhom from PalletLookup.
            DMChung.Single("S00F_DMPallet", "S00T_DMChung", "Danh mục chung")
               .WithColID("Ma")
               .WithDfValue("PhanLoai", "Pallet")
               .WithTenDM("Danh mục Pallet")
               .WithCombo("Loai", (cbo) =>
               {
                   cbo.DataSource = DataFuncs.SysList.cboLoaiPallet();
               })
               .WithComboEditor("Nhom", "PalletLookup");

            DMChung.Single("S00F_LoaiGC", "S00T_LoaiGC", "Loại gia công")
               .WithColID("MaGC").WithComboEditor("CongThuc", "CongThucLookup");

            // Contracts are filtered to LoaiCT 'PHD', and the same value is the default, so new
            // rows stay in the list. NgayLap and NgayGiao are formatted once during Load, so new
            // rows get the Load time, not the moment they are added. WithGenID assigns ID1 using
            // the "PHD" argument.
            DMChung.Single("S00F_HopDong", "S09T_HopDong_INFO", "Danh mục hợp đồng")
               .WithSQL("select * from S09T_HopDong_INFO where LoaiCT = 'PHD'")
               .WithColID("ID2").WithDfValue("MaNVLap", GlobalRequest.Request.NguoiTao, "NgayLap", DateUtils.SqlValue(DateTime.Now), "NgayGiao", DateUtils.SqlValue(DateTime.Now), "LoaiCT", "PHD")
               .WithGenID("ID1", "PHD")
               .WithComboEditor("MaKH", "KhachHangFullLookup")
               .WithComboEditor("MaDa", "DuAnLookup");

            // Safety-stock models are keyed on MaKho. NguoiTao and NgayTao are also fixed at Load
            // time.
            DMChung.Single("S00F_HangHoa_MHKho", "S00T_HangHoa_MHKho", "Mô hình tồn kho an toàn")
               .WithColID("MaKho")
               .WithDfValue("NguoiTao", GlobalRequest.Request.NguoiTao, "NgayTao", DateUtils.SqlValue(DateTime.Now))
               .WithComboEditor("MaBienThe", "MaBienTheLookup")
               .WithComboEditor("MaKho", "KhoLookup")
               .WithComboEditor("MaDVT", "DVTMaHangLookup")
               .WithComboEditor("MaViTri", "ViTriKhoLookup");

            // Employees are rows of S00T_KhachHang with IsNV = 1. The select joins S00T_BoPhan
            // only to show TenBoPhan. WithUpdateSQL gives a separate statement over S00T_KhachHang
            // alone, without the joined column. New rows default IsNV, IsNVBH and SuDung to 1, so
            // they pass the IsNV filter.
            DMChung.Single("S00F_NhanVien", "S00T_KhachHang", "Danh sách nhân viên")
              .WithColID("MaKH")
              .WithSQL(@"SELECT MaKH,TenKH_V,TenKH_E,SinhNhat,SoCMND,NgayCap,DiaChi,DienThoai,Email,a.MaBoPhan,b.TenBoPhan_V AS TenBoPhan,ChiTieuDoanhSo,SuDung,NgayTao,a.Field1,a.Field2,a.Field3,Date1,Date2,Date3,IsNV,IsNCC,IsKH,IsTaiXe,IsNVBH,IsQLBanHang,SoXe,Huy,UserHuy,NgayHuy 
                        FROM dbo.S00T_KhachHang a WITH (NOLOCK) LEFT JOIN dbo.S00T_BoPhan b WITH(NOLOCK) ON a.MaBoPhan = b.MaBoPhan
                        WHERE IsNV = 1")
              .WithUpdateSQL(@"SELECT MaKH,TenKH_V,TenKH_E,SinhNhat,SoCMND,NgayCap,DiaChi,DienThoai,Email,MaBoPhan,ChiTieuDoanhSo,SuDung,NgayTao,a.Field1,a.Field2,a.Field3,Date1,Date2,Date3,IsNV,IsNCC,IsKH,IsTaiXe,IsNVBH,IsQLBanHang,SoXe,Huy,UserHuy,NgayHuy 
                        FROM dbo.S00T_KhachHang a")
              .WithDfValue("IsNVBH", "1", "SuDung", "1", "IsNV", "1")
              .WithComboEditor("MaBoPhan", "BoPhanLookup");

            // Business operation types. TableInfo and TableItem both choose from the table-name
            // lookup, and the creating user and branch are fixed at Load.
            DMChung.Single("S00F_NghiepVu", "S00T_NghiepVu", "")
               .WithColID("MaNVu")
               .WithDfValue("UserTao", GlobalRequest.Request.User, "MaCNBP", GlobalRequest.Request.MaCNBP)
               .WithCombo("TableInfo", Approver.ComboGrid_TableName)
               .WithCombo("TableItem", Approver.ComboGrid_TableName);

            // Approval declarations. LoaiCT is required and chosen from the operation lookup
            // defined just above, and tblInfo is chosen from the table-name lookup.
            DMChung.Single("S00F_KhaiBaoDuyet", "S00T_KhaiBaoDuyet", "Khai báo xét duyệt")
               .WithColID("RowID")
               .WithColNotNull("LoaiCT")
               .WithCombo("LoaiCT", Approver.ComboGrid_NghiepVu)
               .WithCombo("tblInfo", Approver.ComboGrid_TableName);

            // Approver groups are keyed by ApproverGroupID. WithColCheckExists is applied to the
            // same column, and ApprovalRule must be filled from the approval-rule lookup.
            DMChung.Single("sys_ApproverGroups", "sys_ApproverGroups", "")
                .WithColID("ApproverGroupID")
                .WithColCheckExists("ApproverGroupID")
                .WithColNotNull("ApprovalRule")
                .WithDfValue("UserTao", user, "MaCNBP", macnbp)
                .WithCombo("ApprovalRule", PosEditor.ComboGrid_AppRule);

            // Individual approvers. Approver is required and chosen from the user list, the group
            // comes from the approver-group lookup, and ApprovalLevel defaults to "1".
            DMChung.Single("sys_Approvers", "sys_Approvers", "")
                .WithColID("RecID")
                .WithColNotNull("Approver")
                .WithDfValue("ApprovalLevel", "1")
                .WithDfValue("UserTao", user, "MaCNBP", macnbp)
                .WithCombo("ApproverGroupID", (cbo) =>
                {
                    Approver.ComboGrid_ApproverGroup(cbo);
                })
                .WithCombo("Approver", (cbo) =>
                {
                    PosEditor.ComboGrid_User(cbo);
                });

            // A filtered view of sys_List for ListType cboLoaiTS. The default stamps that type on
            // new rows so they remain in the view. No key column is set.
            DMChung.Of("sys_ListTS", "sys_List", "DM loại tài sản cầm")
               .WithDfValue("ListType", "cboLoaiTS")
               .WithSQL("select * from sys_List where ListType = 'cboLoaiTS'");

            // The unfiltered sys_List, keyed by ListCode and registered under the table's own
            // name.
            DMChung.Single("sys_List", "sys_List", "")
                .WithColID("ListCode");

            // Shows the MaDVT of the current row in an information box. It is attached below as an
            // extra event on the unit catalog.
            Action<ActionArgs> handler = (ctx) =>
            {
                PrineVo.Views.Msg.Info(CoreCols.GetString("MaDVT", ctx.g), "");
            };
            DMChung.Single("S00F_DonViTinh", "S00T_DonViTinh", "Đơn vị tính")
                .WithColID("MaDVT")
                .WithColCheckExists("MaDVT;DVT;MaDVTCW").Event("check test", handler);

            // Before each load, SoDuQuy is recomputed for every payment method with
            // S10F_TonTien_SoQuy, using the date one day after the server's current time and the
            // row's Ma. The list then hides Loai 'TM' rows, and new rows default to 'NH', so they
            // appear in it.
            DMChung.Single("S00F_HinhThucTT", "S00T_HinhThucTT", "Hình thức thanh toán")
                .WithColID("Ma")
                .WithBeforeSelect(() =>
                {
                    Db.QueryNonQuery(@"UPDATE a
                                            SET SoDuQuy = (select dbo.S10F_TonTien_SoQuy(DATEADD(d,1, GETDATE()),a.Ma))
                                            FROM dbo.S00T_HinhThucTT a
                                        ");
                })
                .WithSQL("select * from S00T_HinhThucTT where Loai <> 'TM' order by Ma")
                 .WithDfValue("Loai", "NH");

            // By default it reads every item-unit row. DVTAction in LoadHangHoa replaces this
            // query with one filtered by item before opening it.
            DMChung.Single("S00T_HangHoa_DVT", "S00T_HangHoa_DVT", "Hàng hóa đvt").WithColID("ID")
                .WithSQL("SELECT  * FROM dbo.S00T_HangHoa_DVT");

            // By default it reads every variant row. MaBienTheAction replaces this query with a
            // per-item filter.
            DMChung.Single("S00T_HangHoa_Detail", "S00T_HangHoa_Detail", "Hàng hóa, màu - size")
                .WithSQL("SELECT * FROM dbo.S00T_HangHoa_Detail").WithColID("MaBienThe");

            DMChung.Single("S00F_ThueSuat", "S00T_ThueSuat", "Thuế suất").WithColID("MaThue");

            // Rates are keyed by currency. The handlers in LoadTienTe replace the query with one
            // currency's rates, newest first.
            DMChung.Single("S00F_TyGia", "S00T_TyGia", "Tỷ giá").WithColID("LoaiTienTe")
                .WithCombo("LoaiTienTe", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    PosEditor.ComboGrid_LoaiTienTe(cbo);
                });

            // Period locks with no key column. UpdateKttc and S00S_TaoKyTaiChinh in LoadKyTaiChinh
            // write to the same table.
            DMChung.Single("S10T_KhoaSoCT", "S10T_KhoaSoCT", "").WithSQL("SELECT  * FROM dbo.S10T_KhoaSoCT");

            // The next entries are registered without SQL. Handlers in LoadHangHoa and
            // LoadKhachHang give each one its query just before showing it.
            DMChung.Single("S00S_TopSPKhachHang", "S00S_TopSPKhachHang", "Top mặt hàng mua nhiều").WithColID("MaHang").HideControl(false);

            DMChung.Single("S00S_TopKHSanPham", "S00S_TopKHSanPham", "Top khách hàng mua nhiều").WithColID("MaKH").HideControl(false);

            DMChung.Single("S00S_TopKHSanPham", "S00S_TopKHSanPham", "Top khách hàng mua nhiều").WithColID("MaKH").HideControl(false);

            // PTDSAction fills this with a call to S10S_PhanTichDS_KH for one customer. DienGiai
            // is the key column.
            DMChung.Single("S00S_PTDSNamNay", "S00S_PTDSNamNay", "Phân tích doanh số KH").WithColID("DienGiai").HideControl(false);

            // DSCongNoAction fills this with a stored-procedure call, and the grid layout reuses
            // the one from the receivables-by-voucher report.
            DMChung.Single("S00S_DSHoaDonConNo", "S00S_DSHoaDonConNo", "Danh sách hóa đơn còn nợ").HideControl(false)
                .WithGrid("S10F_BC_CongNoPhaiThuTheoChungTu.g");

            DMChung.Single("CN_BuTruCN_ITEM", "S02T_PhieuTongHop_ITEM", "Danh sách chứng từ công nợ").HideControl(false)
                .WithGrid("CN_BuTruCN_ITEM.g");

            DMChung.Single("CN_BuTruCN_HD", "S05T_ThuChiTien_CTDC", "DS hóa đơn bù trừ công nợ").HideControl(false)
                .WithGrid("CN_BuTruCN_HD.g");

            // TruyVanTGV supplies the cost-calculation rows for one item.
            DMChung.Single("S00S_TruyVanTGV", "S00S_TruyVanTGV", "Truy vấn tính giá vốn").HideControl(false)
                .WithGrid("S00S_TruyVanTGV.g");

            // Purchase price query over the price-list lines, keyed by MaBG. TruyVanGM filters it
            // to purchase lists and one item.
            DMChung.Single("S00S_TruyVanGM", "S00T_DMGiaBan_Item", "Truy vấn giá mua").WithColID("MaBG")
                .WithGrid("S00S_TruyVanGM.g");

            // History of HSQD and CW updates. LSUpdateHSQDCW filters it per item, newest ID first.
            DMChung.Single("S00T_HangHoa_HSQDCW", "S00T_HangHoa_HSQDCW", "Truy vấn lịch sử cập nhật hsqd,cw")
                .WithColID("ID").WithGrid("S00T_HangHoa_HSQDCW.g").HideControl(false);

            // Tasks read all of CRM_CongViec. Loai and TrangThai come from system lists, the two
            // staff columns use NhanVienLookup, and new tasks get the current user and LoaiCT
            // "HDBH".
            DMChung.Single("S04S_PhanCongViec", "CRM_CongViec", "Danh sách công việc")
                .WithColID("Loai").WithSQL("SELECT * FROM dbo.CRM_CongViec")
                .WithGrid("CRM_CongViec.g")
                .WithComboEditor("MaNVPhuTrach", "NhanVienLookup")
                .WithComboEditor("MaNVHoTro", "NhanVienLookup")
                .WithCombo("Loai", (cbo) =>
                {
                    cbo.DataSource = DataFuncs.SysList.GetListLoaiCongViec();
                })
                .WithCombo("TrangThai", (cbo) =>
                {
                    cbo.DataSource = DataFuncs.SysList.GetListTrangThaiCV();
                })
                .WithDfValue("NguoiTao", user, "LoaiCT", "HDBH");

            // Sales price query. TruyVanGB narrows it to non-purchase lists for one item.
            DMChung.Single("S04S_TruyVanGB", "S00T_DMGiaBan_Item", "Truy vấn giá bán")
               .WithColID("MaBG").WithSQL("SELECT * FROM dbo.S00T_DMGiaBan_Item")
                .WithGrid("S00S_TruyVanGB.g");

            // Warranty check over the goods ledger. Both warranty handlers give it their own SQL.
            DMChung.Single("S00S_CheckHanBH", "S10T_SoHangHoa", "Kiểm tra bảo hành")
               .WithGrid("S00S_CheckHanBH.g");

            DMChung.Single("S07F_LoaiTheVip", "S07T_LoaiTheVip", "")
                .WithColID("MaLoaiThe");

            DMChung.Single("S06T_TinhDinhLuong_ITEM", "S06T_TinhDinhLuong_ITEM", "DS tính định mức NVL").HideControl(false).WithGrid("S06T_TinhDinhLuong_ITEM.g");
            DMChung.Single("S06T_TinhDinhLuong_DSHoaDon", "S04T_HOADONBAN_INFO", "DS hóa đơn tính định mức").HideControl(false).WithGrid("S06T_TinhDinhLuong_DSHoaDon.g");

            // Promotion targets require MaKH and are keyed by ID.
            DMChung.Single("S07T_KhuyenMai_KhachHang", "S07T_KhuyenMai_KhachHang", "áp dụng đối tượng khuyến mãi")
                .WithColID("ID").WithColNotNull("MaKH");

            // Carries balances forward into a new year through S00S_ChuyenSoDu_CuoiNam, using the
            // current date and user. Of the four carry-forward bits, only @KCKho is set. If the
            // procedure call throws, the success message is not shown.
            Action<ActionArgs> action = (ctx) =>
            {
                Db.ProcNonQuery("S00S_ChuyenSoDu_CuoiNam",
                    "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                    "@KCPhaiThu", SqlDbType.Bit, 0, "@KCPhaiTra", SqlDbType.Bit, 0,
                    "@KCKho", SqlDbType.Bit, 1, "@KCQuy", SqlDbType.Bit, 0,
                    "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                    "@type", SqlDbType.Int, 0);
                Views.Msg.Info("kết chuyển thành công");
            };
            // Opening stock. Nam and NgayNhap default to the year and date at Load. SoLuong is
            // computed from the converted quantity: with SoLuongQD 5 and HSDVTCB 12 it becomes 60,
            // and with HSDVTCB 0 it stays 5. Loai defaults to "0", and the year-end carry-forward
            // is added as an event.
            DMChung.Single("S00F_DKTonKho", "S00T_DKTonKho", "Đầu kỳ tồn kho")
                .WithSQL("SELECT  * FROM dbo.S00T_DKTonKho").WithColID("ID").WithColNotNull("MaHang")
                .WithDfValue("Nam", DateTime.Now.Year.ToString(), "NgayNhap", DateTime.Now.ToString("yyyy-MM-dd"))
                .WithGrid("S00T_DKTonKho.g").WithSystemExpr("SoLuong", "IF(HSDVTCB<>0,(SoLuongQD*HSDVTCB),SoLuongQD)")
                .WithComboEditor("MaKho", "KhoLookup")
                .WithComboEditor("ViTriKho", "KhoLookup")
                .WithComboEditor("MaXe", "PalletLookup")
                .WithComboEditor("MaBienThe", "HangHoaLookup")
                .WithComboEditor("MaDVT", "DVTMaHangLookup")
                .WithDfValue("Loai", "0")
                .Event("kết chuyển số dư năm trước", action);

            // Opening cash balances. MaHTTToan is required and chosen from the payment-method
            // lookup. Nam and NgayNhap are fixed at Load.
            DMChung.Single("S00F_DKTien", "S00T_DKTien", "Đầu kỳ tiền").WithSQL("SELECT  * FROM dbo.S00T_DKTien").WithColID("ID").WithColNotNull("MaHTTToan")
                .WithDfValue("Nam", DateTime.Now.Year.ToString(), "NgayNhap", DateTime.Now.ToString("yyyy-MM-dd")).WithGrid("S00F_DKTien.g")
                .WithComboEditor("MaHTTToan", "HinhThucTTLookup");

            // Opening receivables and payables. MaKH is required, and MaCT is numbered through the
            // "CongNoDK" counter. LoaiCN comes from the debt-type lookup.
            DMChung.Single("S00T_DKCongNoCT", "S00T_DKCongNoCT", "Công nợ đầu kỳ").WithColID("ID")
                .WithSQL("SELECT * FROM dbo.S00T_DKCongNoCT").WithColNotNull("MaKH")
                .WithDfValue("Nam", DateTime.Now.Year.ToString(), "NgayNhap", DateTime.Now.ToString("yyyy-MM-dd"))
                .WithCounter("MaCT", "CongNoDK").WithGrid("S00T_DKCongNoCT.g")
                .WithComboEditor("MaKH", "DoiTuongLookup")
                .WithCombo("LoaiCN", (cbo) =>
                {
                    PosEditor.ComboGrid_LoaiCongNo(cbo);
                });

            // Rows of the business-results report setup. MauBaoCao defaults to "KQHDKD".
            DMChung.Single("S10T_BCKQKD", "S10T_BCKQKD", "Thiết lập báo cáo KQKD").WithColID("RowID")
                .WithSQL("SELECT * FROM dbo.S10T_BCKQKD ").WithDfValue("MauBaoCao", "KQHDKD")
                .WithCombo("NguonDuLieu", (cbo) =>
                {
                    // Lists every user table in the database, with its name as both Code and Name
                    // and system-shipped objects left out. The query runs each time this combo is
                    // set up.
                    cbo.DataSource = Db.QueryReturnTable(@"SELECT Code=name,Name FROM sys.objects WHERE type ='U' 
                        AND is_ms_shipped = 0 ORDER BY name");
                });

            DMChung.Single("sys_ReportConfig", "sys_ReportConfig", "").WithSQL("SELECT * FROM dbo.sys_ReportConfig")
                .WithColID("ID");
            // The price-below-cost check, filled by actionGBGV in LoadBKKQKD.
            DMChung.Single("S10T_BCKQKD_CheckGBGV", "S10T_SoHangHoa", "Kiểm tra giá vốn cao hơn giá bán").HideControl(false);
        }

        /// <summary>
        /// Logistics catalogs: route costs, truck fuel norms and papers, transport price lines,
        /// price targets and query result lists.
        /// </summary>
        static void LoadDanhMucSingleLG()
        {
            // Route cost lines. MaPhi uses the fee lookup with a different code argument, and
            // brings along TienPhi.
            DMChung.Single("LG_TuyenGH_ITEM", "LG_TuyenGH_ITEM", "Chi phí MD theo tuyến GH").WithColID("MaTuyenGH")
                .WithGrid("LG_TuyenGH_ITEM.g").WithDfValue("MaNVLap", empid).WithComboEditor("MaTuyenGH", "TuyenGiaoHangLookup")
                .WithComboEditor("LoaiXe", "LoaiXeLookup")
                .WithCombo("MaPhi", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    PosEditor.ComboGrid_LGMaPhi(cbo, "0000000010", "MaPhi", "GhiChu", "TienPhi");
                });

            // Fuel norms per truck. The fuel type and road type lookups each receive a code column
            // and a Field column.
            DMChung.Single("S00T_DauXe_DMDau", "S00T_DauXe_DMDau", "Đầu xe - định mức dầu")
                .WithColID("MaXe").WithGrid("S00T_DauXe_DMDau.g")
                .WithDfValue("MaNVLap", empid).WithComboEditor("MaXe", "DauXeLookup")
                .WithCombo("LoaiNhienLieu", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    PosEditor.ComboGrid_LGLoaiNhienLieu(cbo, "LoaiNhienLieu", "Field1");
                })
                .WithCombo("LoaiDuongDi", (cbo) =>
                 {
                     cbo.aaInsertRowNull = true;
                     PosEditor.ComboGrid_LGLoaiDuongDi(cbo, "LoaiDuongDi", "Field2");
                 })
                .WithComboEditor("LoaiCont", "LoaiXeLookup");

            // Truck papers per MaXe. LoaiGiayTo comes from the paper-type lookup along with
            // NoiDungGiayTo.
            DMChung.Single("S00T_DauXe_GiayTo", "S00T_DauXe_GiayTo", "Đầu xe - giấy tờ")
                .WithColID("MaXe").WithGrid("S00T_DauXe_GiayTo.g")
                .WithDfValue("MaNVLap", empid).WithComboEditor("MaXe", "DauXeLookup")
                .WithCombo("LoaiGiayTo", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    PosEditor.ComboGrid_LGLoaiGiayTo(cbo, "LoaiGiayTo", "NoiDungGiayTo");
                });

            // Transport price lines are keyed by PolicyID. Routes, vehicle types and customers
            // come from named lookups.
            DMChung.Single("S00T_SalesPoliciesLines", "S00T_SalesPoliciesLines", "Bảng giá VC - Chi tiết")
                .WithColID("PolicyID").WithGrid("LG_BangGiaVC.g")
                .WithComboEditor("MaTuyenGH", "TuyenGiaoHangLookup")
                .WithComboEditor("MaLoaiXe", "LoaiXeLookup")
                .WithComboEditor("CustSelect", "KhachHangLookup");

            DMChung.Single("S00T_KhachHang_BG", "S00T_KhachHang_BG", "Đối tượng áp giá")
                .WithColID("MaBG").WithGrid("S00T_KhachHang_BG.g").WithComboEditor("MaKH", "KhachHangLookup");

            DMChung.Single("S00S_TruyVanDMD", "S00S_TruyVanDMD", "Kết quả tính định mức dầu")
                .HideControl(false).WithGrid("S00S_TruyVanDMD.g");

            // The grid holds only ID1, ID2 and TrangThaiCT from the dispatch orders, keyed by ID1,
            // and the status is picked from a system list.
            DMChung.Single("LG_TTLenhDieuXe", "LG_LenhDieuXe_INFO", "Cập nhật tình trạng LDX")
                .WithGrid("LG_TTLenhDieuXe.g").WithSQL("Select ID1,ID2,TrangThaiCT from LG_LenhDieuXe_INFO")
                .WithColID("ID1").WithCombo("TrangThaiCT", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.DataSource = DataFuncs.SysList.GetListTinhTrangLDX();
                });

            DMChung.Single("LG_PhanTich_LDX", "LG_PhanTich_LDX", "Phân tích lệnh điều xe")
                .HideControl(false).WithGrid("LG_PhanTich_LDX.g");

            DMChung.Single("FA_KhauHaoTS_ITEM", "FA_KhauHaoTS_ITEM", "Kết quả khấu hao")
                .HideControl(false).WithGrid("FA_KhauHaoTS_ITEM.g");
        }

        #endregion

        #region "BKDanhMuc_LoadTree"


        /// <summary>
        /// Tree catalogs. WithTreeCols names the parent, key and caption columns in that order.
        /// WithTreeBeforeSave can fix up a row before saving, and WithTreeCountChild returns the
        /// child count for the current key.
        /// </summary>
        static void LoadDanhMucTree()
        {
            DMChung.Tree("S00F_DMCongTrinh", "S00T_DMCongTrinh", "").WithColID("MaCT")
                .WithSQL("SELECT * FROM dbo.S00T_DMCongTrinh")
                .WithTreeCols("NhomCT", "MaCT", "TenCT")
                .WithTreeBeforeSave(row =>
                {
                    // A project saved with SuDung null is stored as in use.
                    if (DBNull.Value.Equals(row["SuDung"])) row["SuDung"] = true;
                })
                .WithTreeCountChild(g =>
                {
                    // The count comes from DanhMucs.CountNhomCT for the MaCT of the focused row.
                    return DanhMucs.CountNhomCT(CoreCols.GetString("MaCT", g));
                })
                .WithCombo("NhomCT", (cbo) =>
                {
                    // Column captions and widths are given as pipe-separated lists in the same
                    // order. The parent list is filled by a stored procedure.
                    cbo.WithHeaderWidth("Mã dự án|Tên dự án", "150|250");
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_CongTrinh");
                });

            DMChung.Tree("S00F_BoPhan", "S00T_BoPhan", "").WithColID("MaBoPhan")
                .WithSQL("select * from dbo.S00T_BoPhan order by MaBoPhan")
                .WithTreeCols("BPCha", "MaBoPhan", "TenBoPhan_V")
                .WithTreeBeforeSave(row =>
                {
                    // Recomputed on every save: IsParent becomes true when BPCha is empty and
                    // false otherwise. BPCha "" gives true, and BPCha "KD" gives false.
                    row["IsParent"] = String.IsNullOrEmpty(CoreCols.GetString("BPCha", row));
                })
                .WithTreeCountChild(g =>
                {
                    return DanhMucs.CountNhomBoPhan(CoreCols.GetString("MaBoPhan", g));
                })
                .WithCombo("BPCha", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.WithHeaderWidth("Mã nhóm|Tên nhóm", "150|250");
                    cbo.AddStore("S00S_GetCodeNhame_BoPhan");
                    // The language is passed to the procedure when the combo is set up, so the
                    // captions follow the current language.
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                }).WithComboEditor("BranchID", "ChiNhanhLookup");


            DMChung.Tree("S00F_DMKho", "S00T_DMKho", "").WithColID("MaKho")
                .WithSQL("select * from dbo.S00T_DMKho order by MaKho")
                .WithTreeCols("MaKhoCha", "MaKho", "TenKho_V")
                .WithTreeBeforeSave(row =>
                {
                    // A warehouse saved with KhoMacDinh null is stored as false, not as the
                    // default.
                    if (DBNull.Value.Equals(row["KhoMacDinh"])) row["KhoMacDinh"] = false;
                })
                 .WithDfValue("NguoiTao", user, "MaCNBP", macnbp)
                .WithTreeCountChild(g =>
                {
                    return DanhMucs.CountNhomKho(CoreCols.GetString("MaKho", g));
                })
                .WithComboEditor("MaKhoCha", "KhoLookup");


            DMChung.Tree("S00F_ChiPhi", "S00T_ChiPhi", "").WithColID("MaPhi")
                .WithSQL("select * from dbo.S00T_ChiPhi order by MaPhi")
                .WithTreeCols("NhomPhi", "MaPhi", "TenPhi_V")
                .WithTreeBeforeSave(row =>
                {
                    // A fee saved without a LoaiPhi gets "1".
                    if (DBNull.Value.Equals(row["LoaiPhi"])) row["LoaiPhi"] = "1";
                })
                .WithTreeCountChild(g =>
                {
                    return DanhMucs.CountNhomPhi(CoreCols.GetString("MaPhi", g));
                })
                .WithCombo("NhomPhi", (cbo) =>
                {
                    cbo.WithHeaderWidth("Mã phí|Tên phí", "150|250");
                    cbo.aaInsertRowNull = true;

                    cbo.AddStore("S00S_GetCodeName_ChiPhi");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                });


            // Item groups. Besides the parent list, MoHinhGia comes from a system list and
            // WarehouseID from a stored procedure, both with the current language.
            DMChung.Tree("S00F_NhomHang", "S00T_NhomHang", "").WithColID("MaNhom")
                .WithSQL("select * from dbo.S00T_NhomHang order by MaNhom")
                .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                .WithTreeCountChild(g =>
                {
                    return DanhMucs.CountNhomHang(CoreCols.GetString("MaNhom", g));
                })
              .WithCombo("MaNhomCha", (cbo) =>
              {
                  cbo.WithHeaderWidth("Mã nhóm|Tên nhóm", "150|250");
                  cbo.aaInsertRowNull = true;
                  cbo.AddStore("S00S_GetCodeName_NhomHang");
                  cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
              })
              .WithCombo("MoHinhGia", (cbo) =>
              {
                  cbo.DataSource = DataFuncs.SysList.GetListMoHinhGia();
              })
              .WithCombo("WarehouseID", (cbo) =>
              {
                  cbo.WithHeaderWidth("Mã kho|Tên kho", "160|400");
                  cbo.AddStore("S00S_GetCodeNhame_KhoHang");
                  cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
              });

            // Customer groups. MaTien defaults to VND, and the sales channel, segment, origin and
            // salesperson lists are loaded from DanhMucs when each combo is set up.
            DMChung.Tree("S00F_NhomKH", "S00T_NhomKH", "").WithColID("MaNhom")
                .WithSQL("select * from dbo.S00T_NhomKH order by MaNhom")
                .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                .WithTreeCountChild(g =>
                {
                    return DanhMucs.CountNhomKH(CoreCols.GetString("MaNhom", g));
                })
                .WithCombo("MaNhomCha", (cbo) =>
                {
                    cbo.WithHeaderWidth("Mã nhóm|Tên nhóm", "150|250");
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeNhame_NhomKH");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                })
                .WithComboEditor("MaKHTT", "KHTTLookup")
                .WithComboEditor("MaTien", "TyGiaLookup")
                .WithDfValue("MaTien", "VND")
                .WithCombo("SalesChannelID", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.DataSource = DanhMucs.GetCodeName_SalesChannel();
                })
                .WithCombo("SalesSegmentID", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.DataSource = DanhMucs.GetCodeName_SalesSegment();
                })
                .WithCombo("SalesOriginID", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.DataSource = DanhMucs.GetCodeName_SalesOrigin();
                })
                .WithComboEditor("SalesSupervisorID", "NhanVienLookup")
                .WithCombo("SalespersonID", (cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.DataSource = DanhMucs.GetCodeName_Salesperson();
                    // When a salesperson is picked, the picked row's SalesSupervisorID becomes the
                    // editor text and is written into the grid row. SetValue runs only when a row
                    // was actually picked.
                    cbo.OnSelectedItem = (dr) =>
                    {
                        AdaGrid g = cbo.CurrentGrid;
                        g.EditorText = CoreCols.GetString("SalesSupervisorID", dr);
                        if (dr != null) CoreCols.SetValue("SalesSupervisorID", g, dr["SalesSupervisorID"]);
                    };
                });
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_HangHoa"


        /// <summary>
        /// Builds the item list report S00F_BK_HangHoa and its handlers. Several handlers work by
        /// replacing the SQL of a shared DMChung definition and then showing it. Optional events
        /// are added afterwards through GetConfig, depending on flags read at Load.
        /// </summary>
        static void LoadHangHoa()
        {
            Action<ActionArgs> action = (ctx) =>
            {
                // Opens the item form for the row's ID1.
                MainUI.Show(new S00F_HangHoa(ctx.ID1), true);
            };

            // Confirms once for the whole selection, then deletes each code in ID2List on its own.
            // A failure shows an error and the loop goes on. With "A;B;C" and B failing, A and C
            // are deleted, with two success messages and one error.
            Action<ActionArgs> Action_Del = (ctx) => {
                if (Views.Msg.ConfirmDelete(ctx.g.ID2List) == DialogResult.No) return;
                List<string> patients = ctx.g.ID2List.Split(';').ToList<string>();
                foreach (string id in patients)
                {
                    try
                    {
                        DanhMucs.HangHoaDelete(id);
                        Views.Msg.DeleteOk(id);
                    }
                    catch (Exception ex)
                    {
                        Views.Msg.DeleteError(ex);
                    }
                }
            };

            // Runs sys_CheckDVTSoHangHoa for the current user inside Db.ExecTran. The second
            // callback receives any exception, and the third runs when the call succeeds.
            Action<ActionArgs> Action_KTDVT = (ctx) => {
                Db.ExecTran(db =>
                {
                    db.ExecProc_NonQuery("sys_CheckDVTSoHangHoa", "@User", user, "@type", 0);
                    Views.Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản");
                }, ex1 => Views.Msg.DeleteError(ex1), () => Views.Msg.Info("Đã kiểm tra xong mã đơn vị tính cơ bản"));
            };

            // Narrows the shared unit definition to the focused item, then shows it. The filter
            // stays on that definition until another handler changes it. If the name is not
            // registered, ?. skips WithSQL, but Show is still called.
            Action<ActionArgs> DVTAction = (ctx) =>
            {
                DMChung.GetSingle("S00T_HangHoa_DVT")
                    ?.WithSQL("SELECT * FROM dbo.S00T_HangHoa_DVT WHERE MaHang ='" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00T_HangHoa_DVT"));
            };

            Action<ActionArgs> MaBienTheAction = (ctx) =>
            {
                DMChung.GetSingle("S00T_HangHoa_Detail")
                    ?.WithSQL("SELECT * FROM dbo.S00T_HangHoa_Detail WHERE MaHang ='" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00T_HangHoa_Detail"));
            };

            Action<ActionArgs> TopKHSanPham = (ctx) =>
            {
                // For the focused item, totals SLXuat and TienXuat per customer over HDBH and
                // HDBLe ledger lines and sorts by quantity, largest first. TenKH_V is used when
                // the current language is 'v', and TenKH_E otherwise.
                DMChung.GetSingle("S00S_TopKHSanPham")
                    ?.WithSQL("SELECT a.*,'TenKH' = CASE WHEN '" + lg + @"' = 'v' THEN b.TenKH_V ELSE b.TenKH_E END FROM
(
SELECT MaKH, SUM(SLXuat) AS SoLuong,sum(TienXuat) as ThanhTien  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaHang = '" + SqlText(ctx.g.ID) + @"' AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaKH) a LEFT JOIN dbo.S00T_KhachHang b ON a.MaKH = b.MaKH
ORDER BY a.SoLuong DESC");
                ctx.ShowForm(DMChung.Show("S00S_TopKHSanPham"));
            };

            Action<ActionArgs> TruyVanTGV = (ctx) =>
            {
                // Cost calculations of the item in ID1, latest year and month first.
                DMChung.GetSingle("S00S_TruyVanTGV")
                  ?.WithSQL("select * from S00T_TinhGiaVon where MaHang = '" + SqlText(ctx.g.ID1) + "'  order by Nam DESC, Thang DESC ");
                ctx.ShowForm(DMChung.Show("S00S_TruyVanTGV"));
            };

            Action<ActionArgs> TruyVanGM = (ctx) =>
            {
                // Purchase prices: lines of LoaiBG 2 price lists that are not cancelled, with Huy
                // null counted as 0, matched on MaHangPrimary.
                DMChung.GetSingle("S00S_TruyVanGM")
                  ?.WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG 
WHERE b.LoaiBG = 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = '" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00S_TruyVanGM"));
            };

            Action<ActionArgs> TruyVanGB = (ctx) =>
            {
                // Sales prices: LoaiBG below 2, which covers the wholesale (0) and retail (1)
                // lists registered in LoadBangGia.
                DMChung.GetSingle("S00S_TruyVanGB")
                  ?.WithSQL(@"SELECT a.* FROM dbo.S00T_DMGiaBan_Item a INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = a.MaBG 
WHERE b.LoaiBG < 2 AND ISNULL(b.Huy,0) = 0 AND a.MaHangPrimary = '" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00S_TruyVanGB"));
            };

            Action<ActionArgs> CheckHanBH = (ctx) =>
            {
                // For every selected item, split from ID1List on ';' by S00F_XuLyCatChuoi, lists
                // purchase, receipt and sales lines with an expiry of NgayLap plus SoNgayBH days,
                // with null counted as 0. A line dated day D with SoNgayBH 30 expires on D+30, and
                // checked 35 days after D it has ConBH 0. Sales lines are tagged BHKH, and the
                // rest BHNCC.
                DMChung.GetSingle("S00S_CheckHanBH")
                  ?.WithSQL(@"
    SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
,'LoaiDTBH' = CASE WHEN a.LoaiCT IN ('HDBLe','HDBH') THEN 'BHKH' ELSE 'BHNCC' END
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDMH','PNK','HDBLe','HDBH')
	AND a.MaHang IN (SELECT * FROM dbo.S00F_XuLyCatChuoi('" + SqlText(ctx.g.ID1List) + @"',';'))        

");
                ctx.ShowForm(DMChung.Show("S00S_CheckHanBH"));
            };

            // Changes an item's code through a dynamic form. It stops at once when the sync
            // adapter is allowed, and is registered below only when it is not.
            Action<ActionArgs> action_doimahh = (ctx) =>
            {
                if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
                {
                    return;
                }
                // Prefills the form with the current code as both the old and the new value.
                string ordersSql = "select MaHang as strMaCu,MaHang as strMaMoi from S00T_HangHoa where MaHang = '"
                    + SqlText(ctx.g.ID) + "'";

                var viewDef = DynamicViewDefinition.New("DoiMaHH", "Đổi mã hàng hóa")
                        .WithSqlSelect(ordersSql)
                        .AddTextbox("strMaCu", "Mã cũ")
                        .AddTextbox("strMaMoi", "Mã mới").WithOnSave((parameters, dt) =>
                        {
                            // Sends the first row's old and new codes to sys_DoiMaDanhMuc.
                            // WithReload then refreshes the list through btnF6_Click.
                            Db.ProcNonQuery("sys_DoiMaDanhMuc", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString()
                             , "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString());

                        }).WithReload(
               (a, b) => ctx.btnF6_Click()
                );
                DynamicViewFactory.ShowView(viewDef);
            };

            // Runs DanhMucs.UpdateHSQDCW with the current time and the "HangHoa" argument, then
            // reports success. An exception would skip the message.
            Action<ActionArgs> actionCapNhataHSQDCW = (ctx) =>
            {
                DanhMucs.UpdateHSQDCW("", DateTime.Now, "HangHoa", 0, "");
                Views.Msg.Success("Cập nhật thành công");
            };

            Action<ActionArgs> LSUpdateHSQDCW = (ctx) =>
            {
                DMChung.GetSingle("S00T_HangHoa_HSQDCW")
                  ?.WithSQL("select * from S00T_HangHoa_HSQDCW where MaHang = '" + SqlText(ctx.g.ID1) + "'  order by ID desc ");
                ctx.ShowForm(DMChung.Show("S00T_HangHoa_HSQDCW"));
            };

            // Changes the base unit of the focused item. Both the old and new unit are chosen from
            // the unit list, and sys_DoiMaDVT receives the new, old and item codes from the first
            // row.
            Action<ActionArgs> actionDoiMaCwCb = (ctx) =>
            {
                string ordersSql = "select dvt as strMaCu,dvt as strMaMoi, mahang as strMaHang, mahang from S00T_HangHoa where MaHang = '"
                     + SqlText(ctx.g.ID) + "'";

                var viewDef = DynamicViewDefinition.New("DoiMaHHDVTCBan", "Đổi mã đơn vị tính cơ bản")
                        .WithSqlSelect(ordersSql)
                        .AddTextbox("mahang", "Mã hàng")
                        .AddCombo("strMaCu", "Mã củ", DanhMucs.GetCodeName_DVT, SqlDbType.NVarChar)
                        .AddCombo("strMaMoi", "Mã mới", DanhMucs.GetCodeName_DVT, SqlDbType.NVarChar)
                        .WithOnSave((parameters, dt) =>
                        {
                            Db.ProcNonQuery("sys_DoiMaDVT", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString()
                             , "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString(), "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString());

                        })
                        .WithReload(
               (a, b) => ctx.btnF6_Click()
                );
                DynamicViewFactory.ShowView(viewDef);
            };

            // Moves the selected items to another group. The prefill takes the focused item's
            // NhomHang and puts the whole ID1List in strMaHang.
            Action<ActionArgs> actionChuyenNhom = (ctx) =>
            {
                string ordersSql = "select top(1) NhomHang as strMaCu,NhomHang as strMaMoi, '" +
                    SqlText(ctx.g.ID1List) + "' as strMaHang from S00T_HangHoa where MaHang = '"
                     + SqlText(ctx.g.ID) + "'";

                var viewDef = DynamicViewDefinition.New("actionChuyenNhom", "Chuyển nhóm hàng")
                        .WithSqlSelect(ordersSql).AddTextbox("strMaHang", "Mã hàng")
                        .AddCombo("strMaCu", "Nhóm củ", DanhMucs.GetCodeName_NhomHang, SqlDbType.NVarChar)
                        .AddCombo("strMaMoi", "Nhóm mới", DanhMucs.GetCodeName_NhomHang, SqlDbType.NVarChar)
                        .WithOnSave((parameters, dt) =>
                        {
                            // Parameterised update. Every code in strMaHang, split on ';', gets
                            // the new NhomHang, so selecting "A;B" moves both items.
                            Db.QueryNonQuery(@"UPDATE  dbo.S00T_HangHoa SET NhomHang = @strMaMoi WHERE MaHang IN 
                            (SELECT * FROM dbo.S00F_XuLyCatChuoi(@strMaHang,';'))"
                                , "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString()
                             , "@strMaHang", SqlDbType.NVarChar, dt.Rows[0]["strMaHang"].ToString());

                        })
                        .WithReload(
               (a, b) => ctx.btnF6_Click()
                );
                DynamicViewFactory.ShowView(viewDef);
            };

            // The item list comes from S00S_GetList_HangHoa, grouped by NhomHang, with the date
            // filters hidden. The sync adapter type is attached to the report.
            MenuForms.Of("S00F_BK_HangHoa")
                .Report(new ReportDef().WithSyncAdapter(typeof(EvteRo.DataSync.SyncHangHoa))
                .WithStore("S00S_GetList_HangHoa").WithSystemParam(true, true, true, false)
                .WithGroupBy("NhomHang").WithShowOnGroup("TenHang_V", "TenNhomHang", 1)
                .AddTextbox("MaHang", "Mã hàng", SqlDbType.NVarChar, "")
                .AddTextbox("MaHang2", "Mã phụ", SqlDbType.NVarChar, "")
                .AddLookupKey("NhomHang", "Nhóm hàng", Sydara.Lookups.LookupRegistry.Resolve("NhomHangLookup"))
                .AddHidden("TenHang", SqlDbType.NVarChar, "")
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddComboInt("SuDung", "Xem mặt hàng", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), SqlDbType.Int)
                .WithVisibleToDate(false)
                .WithVisibleFromDate(false))
                .OnNewEdit(action)
                .OnDelete(Action_Del)
                .GridOptions(g =>
                {
                    // ColID and ColID2 both point at MaHang, so the single and the second key both
                    // carry the item code.
                    g.Options.ColID = "MaHang";
                    g.Options.ColID2 = "MaHang";
                    g.WithFilterColumns("MaHang", "TenHang_V");
                })
                .OnExport((ctx) =>
                {
                    // Writes the company header and then the grid's current table to
                    // DanhMucBanHang.xlsx. The same steps are used by the other exports in this
                    // class.
                    ValvaTix.XlsxExporter ex = new ValvaTix.XlsxExporter("DanhMucBanHang.xlsx", 1, false);
                    var org = DbFuncs.GetCompanyInfo();
                    ex.ExportCompany(org);
                    ex.ExportItems(ctx.g.Table, true);
                    ex.Save(true);
                }).Event("Nhập danh sách HH từ excel", (ctx) =>
                {
                    MainUI.Show(new S02F_ImportData(false));
                })
                .Event("Đổi mã đvt cơ bản", actionDoiMaCwCb)
                .Event("Kiểm tra hạn bảo hành", CheckHanBH)
                .Event("Kiểm tra hàng hóa ĐVT", Action_KTDVT)
                .Event("Hàng hóa đơn vị tính", DVTAction)
                .Event("Hàng hóa mã biến thể", MaBienTheAction)
                .Event("Top khách hàng mua nhiều", TopKHSanPham)
                .Event("Truy vấn tính giá vốn", TruyVanTGV)
                .Event("Truy vấn giá mua", TruyVanGM)
                .Event("Truy vấn giá bán", TruyVanGB)
                .Event("Chuyển nhóm hàng", actionChuyenNhom);

            // In debug builds an empty item form is embedded in the list screen.
            if (GlobalEnv.Debug)
            {
                MenuForms.GetConfig("S00F_BK_HangHoa")
                    .WithEmbed(() => new S00F_HangHoa(""));
            }

            // Optional events are added to the already registered report through GetConfig. Each
            // flag is read once here.
            if (PosThietLap.DMInBarCode)
            {
                MenuForms.GetConfig("S00F_BK_HangHoa").Event("In barcode hàng hóa", (ctx) =>
                {
                    MainUI.Show(new S02F_TaoBarCode());
                });
            }

            if (PosThietLap.UpdateHSQDCW)
            {
                MenuForms.GetConfig("S00F_BK_HangHoa")
                    .Event("Cập nhật HSQD,CW đến hiện tại", actionCapNhataHSQDCW)
                    .Event("Truy vấn lịch sử cập nhật hsqd,cw", LSUpdateHSQDCW);
            }

            // The code-change event is offered only when the sync adapter is not allowed, which
            // matches the early return inside action_doimahh.
            if (!PrineVo.Sync.SyncManager.AllowSyncAdapter)
                MenuForms.GetConfig("S00F_BK_HangHoa")
                    .Event("Đổi mã hàng hóa", action_doimahh);

        }

        #endregion

        #region "BKDanhMuc_DanhMuc_TienTe"

        /// <summary>
        /// Currency list. Both the new/edit action and the "Tỷ giá" event narrow the shared rate
        /// definition to the focused currency, newest rate first, and show it.
        /// </summary>
        static void LoadTienTe()
        {
            Action<ActionArgs> action = (ctx) =>
            {
                DMChung.GetSingle("S00F_TyGia")?.WithSQL("select * from S00T_TyGia where LoaiTienTe='" + SqlText(ctx.g.ID) + "' ORDER BY NgayTyGia DESC");
                ctx.ShowForm(DMChung.Show("S00F_TyGia"));
            };

            Action<ActionArgs> LayTyGia = (ctx) =>
            {
                // Updates exchange rates through Exrates.UpdateTyGia. Errors go to CommonError,
                // and success shows a message.
                Exrates.UpdateTyGia(ex => Views.Msg.CommonError(ex),
                                                   () => Views.Msg.Info("Cập nhật tỷ giá thành công"));
            };

            Action<ActionArgs> actionTyGia = (ctx) =>
            {
                DMChung.GetSingle("S00F_TyGia")?.WithSQL("select * from S00T_TyGia where LoaiTienTe='" + SqlText(ctx.g.ID) + "' ORDER BY NgayTyGia DESC");
                ctx.ShowForm(DMChung.Show("S00F_TyGia"));
            };

            // Currencies come from S00S_GetList_TienTe with the hidden Huy fixed at 0, keyed by
            // LoaiTienTe.
            MenuForms.Of("S00T_LoaiTienTe")
                .Report(new ReportDef()
                .WithStore("S00S_GetList_TienTe")
                    .WithSystemParam(false, false, true, false)
                    .AddHidden("Huy", SqlDbType.Int, 0)).OnNewEdit(action)
                .GridOptions(g =>
                {
                    g.Options.ColID = "LoaiTienTe";
                    g.Options.ColID2 = "LoaiTienTe";
                }).Event("Lấy tỷ giá từ Vietcombank", LayTyGia)
                .Event("Tỷ giá", actionTyGia);
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_PhanTichDoiTuong"

        /// <summary>
        /// Analysis report. Both the new/edit action and "Thiết lập công thức" open the S10T_BCKQKD
        /// setup. The result of GetSingle is not used, so the query registered in LoadDanhMucSingle
        /// applies.
        /// </summary>
        static void LoadPhanTichDoiTuong()
        {
            Action<ActionArgs> action = (ctx) =>
            {
                DMChung.GetSingle("S10T_BCKQKD");
                ctx.ShowForm(DMChung.Show("S10T_BCKQKD"));
            };

            Action<ActionArgs> actionTyGia = (ctx) =>
            {
                DMChung.GetSingle("S10T_BCKQKD");
                ctx.ShowForm(DMChung.Show("S10T_BCKQKD"));
            };

            MenuForms.Of("S10F_BC_PhanTichDoiTuong")
                .Report(new ReportDef()
                .WithStore("S10S_BC_PhanTichDoiTuong")
                .AddCombo("LoaiDT", "Phân tích theo", () => DataFuncs.SysList.GetList("cboPhanTichDoiTuong"), SqlDbType.NVarChar)
                .WithSystemParam(true, true, true, false))
                .OnNewEdit(action)
                .GridOptions(g =>
                {
                }).OnExport((ctx) => {
                    ValvaTix.XlsxExporter ex = new ValvaTix.XlsxExporter("PhanTichDoiTuong.xlsx", 1, false);
                    var org = DbFuncs.GetCompanyInfo();
                    ex.ExportCompany(org);
                    ex.ExportItems(ctx.g.Table, true);
                    ex.Save(true);
                }).Event("Thiết lập công thức", actionTyGia);
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_BKKQKD"

        /// <summary>
        /// Business results report. It shares the formula setup screen and adds a check for lines
        /// sold below cost.
        /// </summary>
        static void LoadBKKQKD()
        {
            Action<ActionArgs> action = (ctx) =>
            {
                DMChung.GetSingle("S10T_BCKQKD");
                ctx.ShowForm(DMChung.Show("S10T_BCKQKD"));
            };

            Action<ActionArgs> actionTyGia = (ctx) =>
            {
                DMChung.GetSingle("S10T_BCKQKD");
                ctx.ShowForm(DMChung.Show("S10T_BCKQKD"));
            };

            Action<ActionArgs> actionGBGV = (ctx) =>
            {
                // Relies on the registration at the end of LoadDanhMucSingle, since the result of
                // GetSingle is used without ?. here. It lists sales lines between the list form's
                // from and to dates where Gia is below GiaVon, with nulls as 0: Gia null and
                // GiaVon 10 is listed, while Gia 12 and GiaVon 10 is not.
                DMChung.GetSingle("S10T_BCKQKD_CheckGBGV")
                    .WithSQL(@"SELECT ID2,NgayLap,MaKH,MaHang,SLXuat AS SoLuong,Gia AS GiaBan,GiaVon,MaKy FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE NgayLap BETWEEN '" + DateUtils.SqlValue(ctx.FormBKe.dtpTuNgay.Value) + "' AND '" + DateUtils.SqlValue(ctx.FormBKe.dtpDenNgay.Value) + "' AND LoaiCT IN('HDBLe', 'HDBH') AND isnull(Gia,0) < isnull(GiaVon,0)");
                ctx.ShowForm(DMChung.Show("S10T_BCKQKD_CheckGBGV"));
            };

            MenuForms.Of("S10F_BK_KetQuaKinhDoanh")
                .Report(new ReportDef()
                .WithStore("S10S_BC_KetQuaKinhDoanh_New")
                    .WithSystemParam(true, true, true, false))
                .OnNewEdit(action)
                .GridOptions(g =>
                {
                }).OnExport((ctx) => {
                    ValvaTix.XlsxExporter ex = new ValvaTix.XlsxExporter("BangKeKQKD.xlsx", 1, false);
                    var org = DbFuncs.GetCompanyInfo();
                    ex.ExportCompany(org);
                    ex.ExportItems(ctx.g.Table, true);
                    ex.Save(true);
                }).Event("Thiết lập công thức", actionTyGia)
                  .Event("Kiểm tra giá vốn cao hơn giá bán", actionGBGV);
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_NhanVien"

        /// <summary>
        /// Employee list. Employees are rows of S00T_KhachHang, so deletion and code changes go
        /// through the customer routines.
        /// </summary>
        static void LoadNhanVien()
        {
            // Same per-code loop as the item delete: one confirmation, then each ID deleted
            // separately, and a failure does not stop the rest.
            Action<ActionArgs> Action_Del = (ctx) =>
            {
                if (Views.Msg.ConfirmDelete(ctx.g.ID2List) == DialogResult.No) return;
                List<string> patients = ctx.g.ID2List.Split(';').ToList<string>();
                foreach (string id in patients)
                {
                    try
                    {
                        DanhMucs.KhachHangDelete(id);
                        Views.Msg.DeleteOk(id);
                    }
                    catch (Exception ex)
                    {
                        Views.Msg.DeleteError(ex);
                    }
                }
            };

            Action<ActionArgs> ActImport = (ctx) =>
            {
                MainUI.Show(new S02F_ImportData(true));
            };

            // Keys the grid on MaNV and groups rows by MaBoPhan.
            Action<AdaGrid> PhanLoaiAction = (g) =>
            {
                g.Options.ColID = "MaNV";
                g.Options.ColID2 = "MaNV";
                g.GroupBy("MaBoPhan").TreeOn("MaNV");
                g.WithShowOnGroup("TenNV_V", "TenBoPhan", 1);
            };

            Action<ActionArgs> Action_Excel = (ctx) => {
                // Renames the company table's MST column to CompanyMST before the header is
                // written. The item export keeps the column name and passes 1 instead of 2 to the
                // exporter.
                ValvaTix.XlsxExporter ex = new ValvaTix.XlsxExporter("DanhMucBanHang.xlsx", 2, false);
                System.Data.DataTable org = DbFuncs.GetCompanyInfo();
                org.Columns["MST"].ColumnName = "CompanyMST";
                ex.ExportCompany(org);
                ex.ExportItems(ctx.g.Table, true);
                ex.Save(true);
            };

            Action<ActionArgs> Action_NewEdit = (ctx) =>
            {
                ctx.ShowForm(new S00F_NhanVien(ctx.ID1));
            };

            // Employee code change. It uses the same procedure as the customer code change, since
            // both live in S00T_KhachHang.
            Action<ActionArgs> LienHeDoiNVAction = (ctx) =>
             {
                 string ordersSql = "select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = '"
                     + SqlText(ctx.g.ID) + "'";
                 var viewDef = DynamicViewDefinition.New("DoiMaKH", "Đổi mã nhân viên")
                         .WithSqlSelect(ordersSql)
                         .AddTextbox("strMaCu", "Mã củ")
                         .AddTextbox("strMaMoi", "Mã mới").WithOnSave((parameters, dt) =>
                         {
                             Db.ProcNonQuery("sys_DoiMaDMKhachHang", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString()
                              , "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString());

                         }).WithReload(
                (a, b) => ctx.btnF6_Click()
                 );
                 DynamicViewFactory.ShowView(viewDef);
             };

            // Trims spaces from MaKH only for codes that appear in neither S10T_SoTongHop nor
            // S10T_SoHangHoa, so ledger rows never point at a changed code. The ISNULL filter
            // keeps NULL out of the NOT IN list, since one NULL there would make NOT IN match no
            // row. It affects every row of S00T_KhachHang, not only employees.
            Action<ActionArgs> LienHeCheckMaNVAction = (ctx) =>
            {
                Db.ExecTran(db =>
                {
                    string sql = @"UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a
WHERE MaKH NOT  IN  (
SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''
UNION ALL
SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                    db.ExecNonQuery(sql);
                }, ex => Views.Msg.CommonError(ex), () =>
                {
                    Views.Msg.Info("Đã kiểm tra xong mã khách hàng");
                });
            };

            // Employees come from S00S_GetList_NhanVien, filtered by code, group, department and
            // in-use state, with the hidden @Type fixed at 0.
            MenuForms.Of("S00F_BK_KhachHang_NV")
               .Report(new ReportDef().WithStore("S00S_GetList_NhanVien")
               .WithSystemParam(false, false, true, false)
               .ComboMaKH("MaNV", "Mã nhan viên", "")
               .ComboNhomKH("NhomNV", "Nhóm nhân viên", "")
               .ComboBoPhan("BoPhan", "Bộ phận", "")
               .AddComboInt("SuDung", "Xem nhân viên", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), SqlDbType.Int)
               .AddHidden("@Type", SqlDbType.Int, 0)
               .WithGrid("S00F_BK_KhachHang_NV.g"))
               .Event("Import từ excel", ActImport)
               .Event("Kiểm tra khoảng trắng Mã NV", LienHeCheckMaNVAction)
               .Event("Đổi mã nhân viên", LienHeDoiNVAction)
               .OnDelete(Action_Del)
               .GridOptions(PhanLoaiAction)
               .OnExport(Action_Excel)
               .OnNewEdit(Action_NewEdit);

            if (GlobalEnv.Debug)
            {
                MenuForms.GetConfig("S00F_BK_KhachHang_NV")
                    .WithEmbed(() => new S00F_NhanVien(""));
            }
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_KhachHang"

        static void LoadKhachHang()
        {
            Action<ActionArgs> Action_Del = (ctx) =>
            {
                if (Views.Msg.ConfirmDelete(ctx.g.ID2List) == DialogResult.No) return;
                List<string> patients = ctx.g.ID2List.Split(';').ToList<string>();
                foreach (string id in patients)
                {
                    try
                    {
                        DanhMucs.KhachHangDelete(id);
                        Views.Msg.DeleteOk(id);
                    }
                    catch (Exception ex)
                    {
                        Views.Msg.DeleteError(ex);
                    }
                }
            };

            // Opens the delivery address form for the focused MaKH, with an empty string when none
            // is focused, owned by the list form.
            Action<ActionArgs> Action_DiaChi = (ctx) =>
            {
                var MaKH = ctx.g.GetValueString("MaKH", "");
                var frm = new S00F_KhachHangDiaChi(MaKH);
                frm.Owner = ctx.FormBKe;
                MainUI.Show(frm);
            };

            Action<ActionArgs> CheckHanBHAction = (ctx) =>
            {
                // Customer version of the warranty check: only HDBH and HDBLe lines of this
                // customer, without the LoaiDTBH column.
                DMChung.GetSingle("S00S_CheckHanBH")
                  ?.WithSQL(@"
        SELECT ID2,NgayLap,a.MaHang,a.SoLuong AS SoLuong,a.DonGia,a.TienHang,ISNULL(b.SoNgayBH,0) AS SoNgayBH ,DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) AS NgayHetHanBH,c.makh,c.TenKH
,'ConBH' = CAST( (CASE WHEN DATEADD(dd,ISNULL(b.SoNgayBH,0),a.NgayLap) < GETDATE() THEN 0 ELSE 1 END) AS BIT)
FROM dbo.S10T_SoHangHoa a  WITH (NOLOCK) LEFT JOIN dbo.S00T_HangHoa b WITH (NOLOCK)  ON a.MaHang = b.MaHang
LEFT JOIN dbo.S00F_DoiTuong_Nhom('v') c ON a.MaKH = c.MaKH

WHERE LoaiCT IN ('HDBH','HDBLe')
	AND a.MaKH = '" + SqlText(ctx.g.ID1) + @"'
");
                ctx.ShowForm(DMChung.Show("S00S_CheckHanBH"));
            };

            Action<ActionArgs> Action_HSBHKH = (ctx) =>
            {
                // Same trimming statement as the employee check, with the same rule of leaving
                // codes used in the ledgers unchanged.
                Db.ExecTran(db =>
                {
                    string sql = @"UPDATE a SET a.MaKH = LTRIM(RTRIM(a.MaKH)) FROM dbo.S00T_KhachHang a
WHERE MaKH NOT  IN  (
SELECT MaKH FROM dbo.S10T_SoTongHop WHERE ISNULL(MaKH,'') <> ''
UNION ALL
SELECT MaKH FROM dbo.S10T_SoHangHoa WITH (NOLOCK) WHERE ISNULL(MaKH,'') <> '')";
                    db.ExecNonQuery(sql);
                }, ex => Views.Msg.CommonError(ex), () =>
                {
                    Views.Msg.Info("Đã kiểm tra xong mã khách hàng");
                });
            };

            Action<ActionArgs> Action_Query = (ctx) =>
            {
                // Opens the voucher query for the focused customer code.
                var MaKH = ctx.g.GetValueString("MaKH", "");
                var frm = new TruyVanChungTu(MaKH);
                frm.Owner = ctx.FormBKe;
                MainUI.Show(frm);
            };

            Action<ActionArgs> DSCongNoAction = (ctx) =>
            {
                // Builds an EXEC text for the receivables-by-voucher procedure, with a fixed early
                // start date, today as the end date and the customer code.
                DMChung.GetSingle("S00S_DSHoaDonConNo")
                       ?.WithSQL("S10S_BC_CongNoPhaiThu_TheoChungTu '01/01/2001','" + DateUtils.SqlValue(DateTime.Now) + "','','','" + SqlText(ctx.g.ID) + "',0," + lg + ",0");
                ctx.ShowForm(DMChung.Show("S00S_DSHoaDonConNo"));
            };

            Action<ActionArgs> PTDSAction = (ctx) =>
            {
                DMChung.GetSingle("S00S_PTDSNamNay")
                       ?.WithSQL("S10S_PhanTichDS_KH '" + SqlText(ctx.g.ID) + "'");
                ctx.ShowForm(DMChung.Show("S00S_PTDSNamNay"));
            };

            Action<ActionArgs> ActImport = (ctx) =>
            {
                MainUI.Show(new S02F_ImportData(true));
            };

            Action<ActionArgs> LoaiSanPhamAction = (ctx) =>
            {
                // For this customer, totals SLXuat per item over HDBH and HDBLe lines, largest
                // quantity first.
                DMChung.GetSingle("S00S_TopSPKhachHang")
                    ?.WithSQL(@"SELECT * FROM
(
SELECT MaHang, SUM(SLXuat) AS SoLuong  FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
WHERE MaKH = '" + SqlText(ctx.g.ID) + @"' AND LoaiCT IN ('HDBH','HDBLe')
GROUP BY MaHang) a
ORDER BY a.SoLuong DESC");
                ctx.ShowForm(DMChung.Show("S00S_TopSPKhachHang"));
            };

            // Groups by NhomKH and hides that column, keyed on MaKH.
            Action<AdaGrid> PhanLoaiAction = (g) =>
            {
                g.Options.ColID = "MaKH";
                g.Options.ColID2 = "MaKH";
                g.GroupBy("NhomKH").TreeOn("MaKH");
                g.Options.HideColumns("NhomKH");
                g.WithShowOnGroup("TenKH_V", "TenNhomKH", 1);
            };
            Action<ActionArgs> Action_Excel = (ctx) =>
            {
                ValvaTix.XlsxExporter ex = new ValvaTix.XlsxExporter("DanhMucBanHang.xlsx", 2, false);
                System.Data.DataTable org = DbFuncs.GetCompanyInfo();
                org.Columns["MST"].ColumnName = "CompanyMST";
                ex.ExportCompany(org);
                ex.ExportItems(ctx.g.Table, true);
                ex.Save(true);
            };

            Action<ActionArgs> action_KH = (ctx) =>
            {
                // Customers and suppliers open the same form, and the DoiTuong value selects the
                // kind.
                ctx.ShowForm(new S00F_KhachHang(DoiTuong.KhachHang, ctx.ID1));
            };

            Action<ActionArgs> action_NCC = (ctx) =>
            {
                ctx.ShowForm(new S00F_KhachHang(DoiTuong.NhaCungCap, ctx.ID1));
            };

            // Shared by the customer and supplier lists. It prefills the code and calls
            // sys_DoiMaDMKhachHang on save, then refreshes.
            Action<ActionArgs> action_doimakh = (ctx) =>
            {
                string ordersSql = "select MaKH as strMaCu,MaKH as strMaMoi from S00T_KhachHang where MaKH = '"
                    + SqlText(ctx.g.ID) + "'";
                var viewDef = DynamicViewDefinition.New("DoiMaKH", "Đổi mã khách hàng")
                        .WithSqlSelect(ordersSql)
                        .AddTextbox("strMaCu", "Mã củ")
                        .AddTextbox("strMaMoi", "Mã mới").WithOnSave((parameters, dt) =>
                        {
                            Db.ProcNonQuery("sys_DoiMaDMKhachHang", "@strMaMoi", SqlDbType.NVarChar, dt.Rows[0]["strMaMoi"].ToString()
                             , "@strMaCu", SqlDbType.NVarChar, dt.Rows[0]["strMaCu"].ToString());

                        }).WithReload(
               (a, b) => ctx.btnF6_Click()
                );
                DynamicViewFactory.ShowView(viewDef);
            };

            Action<ActionArgs> action_nguoilienhe = (ctx) =>
            {
                String dd = ctx.g.GetValueString("MaKH", "");
                S00F_NguoiLienHe frm = new S00F_NguoiLienHe(dd);
                frm.Owner = ctx.FormBKe;
                MainUI.Show(frm);
            };

            // GetReportKH returns a new ReportDef on each call, so the hidden @LoaiKH added here
            // does not reach the supplier report.
            MenuForms.Of("S00F_BK_KhachHang_KH")
                .Report(GetReportKH().AddHidden("@LoaiKH", SqlDbType.Int, (int)DoiTuong.KhachHang).WithGrid("S00F_BK_KhachHang_KH.g"))
                .Event("Cập nhật địa chỉ giao hàng", Action_DiaChi)
                .Event("Đổi mã khách hàng", action_doimakh)
                .Event("Cập nhật người liên hệ", action_nguoilienhe)
                .Event("Import từ excel", ActImport)
                .Event("Truy vấn chứng từ", Action_Query)
                .Event("Kiểm tra khoảng trắng MaKH", Action_HSBHKH)
                .OnDelete(Action_Del)
                .Event("Top mặt hàng mua nhiều", LoaiSanPhamAction)
                .Event("DS hóa đơn còn nợ", DSCongNoAction)
                .Event("Phân tích doanh số", PTDSAction)
                .Event("Kiểm tra hạn bảo hành sản phẩm", CheckHanBHAction)
                .GridOptions(PhanLoaiAction)
                .OnExport(Action_Excel)
                .OnNewEdit(action_KH);

            MenuForms.Of("S00F_BK_KhachHang_NCC")
                .Report(GetReportKH().AddHidden("@LoaiKH", SqlDbType.Int, (int)DoiTuong.NhaCungCap).WithGrid("S00F_BK_KhachHang_NCC.g"))
                .Event("Cập nhật địa chỉ giao hàng", Action_DiaChi)
                .Event("Cập nhật người liên hệ", action_nguoilienhe)
                .Event("Import từ excel", ActImport)
                .Event("Truy vấn chứng từ", Action_Query)
                .Event("Kiểm tra khoảng trắng Mã NCC", Action_HSBHKH)
                .Event("Đổi mã nhà cung cấp", action_doimakh)
                .OnDelete(Action_Del)
                .GridOptions(PhanLoaiAction)
                .OnExport(Action_Excel)
                .OnNewEdit(action_NCC);

            // In debug builds, empty customer and supplier forms are embedded in their lists.
            if (GlobalEnv.Debug)
            {
                MenuForms.GetConfig("S00F_BK_KhachHang_KH")
                   .WithEmbed(() => new S00F_KhachHang(DoiTuong.KhachHang, ""));
                MenuForms.GetConfig("S00F_BK_KhachHang_NCC")
                    .WithEmbed(() => new S00F_KhachHang(DoiTuong.NhaCungCap, ""));
            }
        }

        /// <summary>
        /// Builds the shared customer and supplier report: the store, the sync adapter, code and
        /// group filters, grouping by NhomKH and an in-use combo, with the date pickers hidden.
        /// </summary>
        static ReportDef GetReportKH()
        {
            return new ReportDef()
            .WithSyncAdapter(typeof(EvteRo.DataSync.SyncKhachHang))
            .WithStore("S00S_GetList_KhachHang")
            .WithSystemParam(true, true, true, false)
            .AddTextbox("MaKH", "Mã khách hàng", SqlDbType.NVarChar, "")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
            .WithGroupBy("NhomKH").WithShowOnGroup("TenKH_V", "TenNhomKH", 1)
            .AddComboInt("SuDung", "Xem khách hàng", () => DbFuncs.DtCodeName("1", "Đang sử dụng", "0", "Đã xóa"), SqlDbType.Int)
            .WithVisibleToDate(false)
            .WithVisibleFromDate(false);
        }

        #endregion

        #region "BKDanhMuc_UpdateGia"

        static void UpdateGia(string MaBG, int LoaiBG)
        {
            // Only one of the three predicates can be true. LoaiBG 0 reads wholesale invoices
            // (HDBH), 1 reads retail invoices (HDBLe), and 2 reads purchase invoices (HDMH). Any
            // other value matches no ledger row, so nothing is updated. ROW_NUMBER keeps the
            // latest row per variant and unit by NgayLap, with ID breaking ties. Gia1 changes only
            // where both the item and the unit (MaDVT = DVT) match that row.
            string sql = string.Format(@";WITH cte AS
(
SELECT MaBienThe AS MaHang, NgayLap,DVT,Gia ,ROW_NUMBER() OVER (
PARTITION BY MaBienThe, DVT ORDER BY NgayLap DESC , ID DESC ) AS STT
FROM dbo.S10T_SoHangHoa WITH(NOLOCK)
WHERE ({0} = 0 AND LoaiCT = 'HDBH') 
    OR ({1} = 1 AND LoaiCT = 'HDBLe') 
    OR ({2} = 2 AND LoaiCT = 'HDMH') 
)
UPDATE a
SET a.Gia1 = b.Gia
from dbo.S00T_DMGiaBan_Item a INNER JOIN cte b  ON (a.MaHang  = b.MaHang AND a.MaDVT  = b.DVT and b.STT = 1)
WHERE a.MaBG = @MaBG
", LoaiBG, LoaiBG, LoaiBG);

            // MaBG goes in as a parameter, with null sent as "", and LoaiBG is formatted into the
            // text as a number. If variant X in unit Thùng has ledger prices 10 and then 12, the
            // later row gets STT 1, and Gia1 becomes 12 on that list's X/Thùng line.
            Db.QueryNonQuery(sql, "@MaBG", SqlDbType.NVarChar, MaBG ?? "");
            Views.Msg.Info("Cập nhật thành công");

        }

        /// <summary>
        /// Same update as UpdateGia, except that it copies the ledger's DonGia instead of Gia into
        /// Gia1.
        /// </summary>
        internal static void UpdateGiaTheoDonGia(string MaBG, int LoaiBG)
        {
            string sql = string.Format(@"
;WITH cte AS
(
SELECT MaBienThe AS MaHang, NgayLap,DVT,DonGia as Gia ,ROW_NUMBER() OVER (
PARTITION BY MaBienThe, DVT ORDER BY NgayLap DESC , ID DESC ) AS STT
FROM dbo.S10T_SoHangHoa WITH(NOLOCK)
WHERE ({0} = 0 AND LoaiCT = 'HDBH') 
OR ({1} = 1 AND LoaiCT = 'HDBLe') 
OR ({2} = 2 AND LoaiCT = 'HDMH') 
)
UPDATE a
SET a.Gia1 = b.Gia
from dbo.S00T_DMGiaBan_Item a INNER JOIN cte b  ON (a.MaHang  = b.MaHang AND a.MaDVT  = b.DVT and b.STT = 1)
WHERE a.MaBG = @MaBG
", LoaiBG, LoaiBG, LoaiBG);

            Db.QueryNonQuery(sql, "@MaBG", SqlDbType.NVarChar, MaBG ?? "");
            Views.Msg.Info("Cập nhật thành công");
        }

        #endregion

        #region "BKDanhMuc_Updatename"

        static void updatename(string MaBG, int LoaiBG)
        {
            // Fills an empty or null TenHang on price-list lines of every list, not only one MaBG,
            // from TenHang_V of the item. The match uses MaHangPrimary, or MaHang when that is
            // null: a line with no MaHangPrimary and MaHang "X" takes item X's name.
            string sql = @"     update a
set a.tenhang = b.tenhang_v
from S00T_DMGiaBan_Item a inner join s00t_hanghoa b on (isnull(a.MaHangPrimary,a.mahang) = b.mahang)
where isnull(a.tenhang,'') = ''
";
            Db.QueryNonQuery(sql);
            Views.Msg.Info("Cập nhật thành công");
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_BangGia"

        /// <summary>
        /// The three price-list reports differ only in name, the hidden LoaiBG (1 retail, 0
        /// wholesale, 2 purchase), the value passed to UpdateGia and the LoaiBangGia given to the
        /// form. TuNgay defaults to ten years before Load.
        /// </summary>
        static void LoadBangGia()
        {
            MenuForms.Of("S00F_BK_BangGia_Le")
                .Report(new ReportDef()
                    .WithStore("S00S_GetList_BangGia").WithSystemParam(true, true, true, false)
                    .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
                    .AddHidden("MaBG", SqlDbType.NVarChar, "")
                    .AddHidden("LoaiBG", SqlDbType.Int, 1)
                    .AddComboInt("SuDung", "Hiệu lực", () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), SqlDbType.Int)
                    .AddComboInt("Huy", "Xem bảng giá", () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), SqlDbType.Int))
                .GridOptions((g) =>
                {
                    g.Options.ColID = "MaBG";
                    g.Options.ColID2 = "MaBG";
                })
                .Event("Import bảng giá từ excel", (ctx) =>
                {
                    // Opens the import form without a price-list code, with Show and no owner.
                    S00F_ImportBangGia frm = new S00F_ImportBangGia("");
                    frm.Show();
                })
                .Event("Cập nhật giá gần nhất", (ctx) =>
                {
                    // Refreshes Gia1 of the focused list from the latest retail invoice prices,
                    // then reloads the list.
                    UpdateGia(ctx.g.ID1, 1);
                    ctx.btnF6_Click();
                })
                .Event("Cập nhật tên hàng", (ctx) =>
                {
                    // updatename fills missing names on every price list, whichever list is
                    // focused.
                    updatename(ctx.g.ID1, 0);
                    ctx.btnF6_Click();
                })
            .OnNewEdit((ctx) =>
            {

                S00F_BangGia frm = new S00F_BangGia(LoaiBangGia.Le, ctx.ID1);
                MainUI.Show(frm);
            });

            MenuForms.Of("S00F_BK_BangGia_Si")
                .Report(new ReportDef()
                    .WithStore("S00S_GetList_BangGia").WithSystemParam(true, true, true, false)
                    .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
                    .AddHidden("MaBG", SqlDbType.NVarChar, "")
                    .AddHidden("LoaiBG", SqlDbType.Int, 0)
                    .AddComboInt("SuDung", "Hiệu lực", () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), SqlDbType.Int)
                    .AddComboInt("Huy", "Xem bảng giá", () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), SqlDbType.Int))
            .GridOptions((g) =>
            {
                g.Options.ColID = "MaBG";
                g.Options.ColID2 = "MaBG";
            })
            .Event("Import bảng giá từ excel", (ctx) =>
            {
                S00F_ImportBangGia frm = new S00F_ImportBangGia("");
                frm.Show();
            })
            .Event("Cập nhật giá gần nhất", (ctx) =>
            {
                // Wholesale lists take their latest prices from HDBH invoices.
                UpdateGia(ctx.g.ID1, 0);
                ctx.btnF6_Click();
            })
            .Event("Cập nhật tên hàng", (ctx) =>
            {
                updatename(ctx.g.ID1, 0);
                ctx.btnF6_Click();
            })
            .OnNewEdit((ctx) =>
            {

                S00F_BangGia frm = new S00F_BangGia(LoaiBangGia.Si, ctx.ID1);
                MainUI.Show(frm);
            });

            MenuForms.Of("S00F_BK_BangGia_Mua")
                .Report(new ReportDef()
                    .WithStore("S00S_GetList_BangGia").WithSystemParam(true, true, true, false)
                    .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
                    .AddHidden("MaBG", SqlDbType.NVarChar, "")
                    .AddHidden("LoaiBG", SqlDbType.Int, 2)
                    .AddComboInt("SuDung", "Hiệu lực", () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), SqlDbType.Int)
                    .AddComboInt("Huy", "Xem bảng giá", () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), SqlDbType.Int))
            .GridOptions((g) =>
            {
                g.Options.ColID = "MaBG";
                g.Options.ColID2 = "MaBG";
            })
            .Event("Import bảng giá từ excel", (ctx) =>
            {
                S00F_ImportBangGia frm = new S00F_ImportBangGia("");
                frm.Show();
            })
            .Event("Cập nhật giá gần nhất", (ctx) =>
            {
                // Purchase lists take their latest prices from HDMH invoices.
                UpdateGia(ctx.g.ID1, 2);
                ctx.btnF6_Click();
            })
            .Event("Cập nhật tên hàng", (ctx) =>
            {
                updatename(ctx.g.ID1, 0);
                ctx.btnF6_Click();
            })
            .OnNewEdit((ctx) =>
            {

                S00F_BangGia frm = new S00F_BangGia(LoaiBangGia.Mua, ctx.ID1);
                MainUI.Show(frm);
            });
        }

        #endregion

        #region createbanggia

        static PrineVo.BangKeOption GetBangGia(int loaiBG)
        {
            // Maps the price-list kind to a report name: the Le value gives _Le, the Mua value
            // gives _Mua, and any other value gives _Si.
            string masterReportName = loaiBG == (int)LoaiBangGia.Le ? "S00F_BK_BangGia_Le" : (loaiBG == (int)LoaiBangGia.Mua ? "S00F_BK_BangGia_Mua" : "S00F_BK_BangGia_Si");

            // Builds the same report as LoadBangGia for one kind. Its update event calls
            // UpdateGiaTheoDonGia, and it has no name-update event or new/edit handler.
            return BangKeOption.WithName(masterReportName)
            .Report(new ReportDef()
                .WithStore("S00S_GetList_BangGia").WithSystemParam(true, true, true, false)
                .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
                .AddHidden("MaBG", SqlDbType.NVarChar, "")
                .AddHidden("LoaiBG", SqlDbType.Int, loaiBG)
                .AddComboInt("SuDung", "Hiệu lực", () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), SqlDbType.Int)
                .AddComboInt("Huy", "Xem bảng giá", () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), SqlDbType.Int))
            .GridOptions((g) =>
            {
                g.Options.ColID = "MaBG";
                g.Options.ColID2 = "MaBG";
            })
            .Event("Import bảng giá từ excel", (ctx) =>
            {
                S00F_ImportBangGia frm = new S00F_ImportBangGia("");
                frm.Show();
            })
            .Event("Cập nhật giá gần nhất", (ctx) =>
            {
                UpdateGiaTheoDonGia(ctx.g.ID1, loaiBG);
                ctx.btnF6_Click();
            });
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_ApproverPolicies"

        /// <summary>
        /// Approval policies report. All four system parameters are on, with a status combo and a
        /// voucher-type text filter.
        /// </summary>
        static void LoadApprovalPolicies()
        {
            MenuForms.Of("sys_ApprovalPolicies")
                .Report(new ReportDef().WithStore("sys_getlist_ApprovalPolicies").WithSystemParam(true, true, true, true)
                .AddComboInt("type", "Tình trạng duyệt", () => DataFuncs.SysList.GetListTrangThaiDuyet(), SqlDbType.Int)
                .AddTextbox("loaict", "Loại chứng từ", SqlDbType.NVarChar, ""));
        }

        #endregion

        #region "BKDanhMuc_DanhMuc_bKyTaiChinh"

        /// <summary>
        /// Financial periods. Deletion only shows a warning, and both new/edit and the create event
        /// open TaoKTTC and then refresh.
        /// </summary>
        static void LoadKyTaiChinh()
        {
            Action<ActionArgs> DelAction = (ctx) =>
            {
                Views.Msg.Warning("Không được phép xóa kỳ tài chính");
            };

            Action<ActionArgs> UpdateKttc = (ctx) =>
            {
                // Rewrites every row of S10T_KhoaSoCT. MaKy is filled as year/two-digit month only
                // when empty, a null LoaiKy becomes 0, and TuNgay and DenNgay are always rebuilt
                // as the first and last day of the month through sys_GetDayIsMonth. An empty
                // NgayLap gets the current time. For Thang 3 the month text is '03', so MaKy is
                // "Y/03" and TuNgay "Y-03-01". Thang 11 stays "11".
                string ordersSql = @"UPDATE dbo.S10T_KhoaSoCT
SET MaKy = CASE WHEN ISNULL(MaKy,'') = '' THEN CAST(Nam AS NVARCHAR) + '/' + 
		CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) ELSE MaKy END,
	LoaiKy = CASE WHEN ISNULL(LoaiKy,0) = 0 THEN 0 ELSE LoaiKy END,
	TuNgay = CAST(Nam AS NVARCHAR)+'-'+ CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) +'-01',
	DenNgay = CAST(Nam AS NVARCHAR)+'-'+ CAST((CASE WHEN Thang < 10 THEN '0'+ CAST(Thang AS NVARCHAR(1)) ELSE CAST(Thang AS NVARCHAR(2)) END) AS NVARCHAR) +'-'
		+ CAST(dbo.sys_GetDayIsMonth(Thang,Nam) AS NVARCHAR),
	NgayLap = CASE WHEN ISNULL(NgayLap,'') = '' THEN GETDATE() ELSE NgayLap END";
                Db.QueryNonQuery(ordersSql);
                Views.Msg.Info("Cập nhật thành công");
                ctx.btnF6_Click();
            };

            MenuForms.Of("AD_KyTaiChinh")
                .Report(new ReportDef().WithStore("AD_GetList_KyTaiChinh").WithSystemParam(false, false, false, false))
                .OnNewEdit(ctx => { TaoKTTC(); ctx.btnF6_Click(); })
                 .OnDelete(DelAction)
                .GridOptions(g =>
                {
                    g.Options.ColID = "MaKy";
                    g.Options.ColID2 = "MaKy";
                }).Event("cập nhật kỳ tài chính", UpdateKttc)
                .Event("Tạo kỳ tài chính", ctx => { TaoKTTC(); ctx.btnF6_Click(); });
        }

        #endregion

        #region TaoKTTC

        /// <summary>
        /// Dynamic form for creating a financial year. It is prefilled from one row of
        /// S00T_KhoaSoCT taken with TOP(1), with a period combo from DanhMucs.
        /// </summary>
        internal static void TaoKTTC()
        {
            string ordersSql = "SELECT top(1) Nam,MaKy  FROM dbo.S10T_KhoaSoCT";
            var viewDef = DynamicViewDefinition.New("TaoKyTC", "Tạo kỳ tài chính")
                    .WithSqlSelect(ordersSql)
                    .AddTextbox("Nam", "Năm tài chính", SqlDbType.NVarChar, "")
                    .AddCombo("MaKy", "Kỳ tài chính", () => DanhMucs.GetCodeName_KyTaiChinh(), SqlDbType.NVarChar)
                    .WithOnSave((parameters, dt) =>
                    {
                        // The procedure receives Nam, read from the first row of the form's table,
                        // as its only argument.
                        Db.ProcNonQuery("S00S_TaoKyTaiChinh", "@Nam", SqlDbType.NVarChar, dt.Rows[0]["Nam"].ToString());

                    });
            DynamicViewFactory.ShowView(viewDef);
        }

        #endregion
    }
}
