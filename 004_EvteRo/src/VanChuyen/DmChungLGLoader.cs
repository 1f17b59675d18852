/*
 * Gathers the transport catalogs into one category screen: vehicle types, delivery places, customs
 * offices, shipping lines, module settings and transport order types. Each Of call registers one
 * table, with its required and key columns, combo lookups for coded fields and the current
 * employee as the default MaNVLap. A static helper also sets up a customs-office combo that can
 * write the chosen code into the grid being edited.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using TalriRo;
using PrineVo;

namespace EvteRo.VanChuyen
{
    [MenuForm("lblS009_DMLGChung", "SydaraDMChung_LG", Title = "Danh mục vận tải")]
    public class DmChungLGLoader : DmChungLoader
    {
        protected override void WithItems()
        {
            // The second argument is the table behind the catalog; MaLoaiXe is both required and
            // the key.
            Of("S00T_LoaiXe", "S00T_LoaiXe", "Loại xe")
                .WithColNotNull("MaLoaiXe")
                .WithComboEditor("Loai", "LookupPhanLoaiPhuongTien")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaLoaiXe");

            // MaGN is required and serves as the key; the province, district and ward columns each
            // get their own lookup.
            Of("S00T_NoiGiaoNhan", "S00T_NoiGiaoNhan", "Nơi giao nhận")
                .WithColNotNull("MaGN")
                 .WithComboEditor("LoaiGN", "LookupLoaiGiaoNhan")
                .WithComboEditor("MaTinh", "LookupTinhThanh")
                 .WithComboEditor("MaHuyen", "LookupQuanHuyenTheoTinh")
                .WithComboEditor("MaXaPhuong", "LookupXaPhuongTheoHuyen")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaGN");



            // Customs offices use LookupQuanHuyenLoader for the district, unlike the per-province
            // district lookup used for delivery places.
            Of("S00T_CucHQ", "S00T_CucHQ", "DS hải quan")
                .WithColNotNull("MaHQ")
                .WithComboEditor("LoaiHQ", "LookupLoaiHaiQuan")
                .WithComboEditor("NhomHQ", "LookupNhomHaiQuan")
                .WithComboEditor("MaTinh", "LookupTinhThanh")
                 .WithComboEditor("MaHuyen", "LookupQuanHuyenLoader")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaHQ");



            Of("S00T_HangTau", "S00T_HangTau", "Hãng tàu")
                .WithColNotNull("MaHangTau")
                .WithComboEditor("LoaiHangTau", "LookupLoaiHangTau")
                .WithComboEditor("MaTinh", "LookupTinhThanh")
                 .WithComboEditor("MaHuyen", "LookupQuanHuyenLoader")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaHangTau");

            // Settings for the transport module, holding default cost codes and a default order
            // type; this catalog sets no key or required column.
            Of("LG_Param", "LG_Param", "Thiết lập module vận chuyển")
                .WithGrid("LG_Param.g")
                .WithComboEditor("DFMaCPVC", "LookupChiPhiVanChuyenMacDinh")
                .WithComboEditor("DFMaCPTX", "LookupChiPhiTaiXeMacDinh")
                .WithComboEditor("DFMaCPPX", "LookupChiPhiPhuXeMacDinh")
                .WithComboEditor("DFMaCPXN", "LookupChiPhiXepNhanMacDinh")
                .WithComboEditor("DFLoaiDHVC", "LookupLoaiDVHC");

            // This catalog shares S00T_LoaiChungTu with other document types. The SQL shows only
            // rows whose DoiTuong is LG_DonHangVC_INFO, and the same value is the default
            // DoiTuong, so rows added here remain visible in this filtered view.
            Of("LG_LoaiDonHangVC", "S00T_LoaiChungTu", "Loại đơn hàng VC")
                .WithGrid("LG_LoaiDonHangVC.g")
                  .WithSQL("Select * from S00T_LoaiChungTu where DoiTuong = 'LG_DonHangVC_INFO'")
                .WithColID("MaLoai")
                .WithDfValue("DoiTuong", "LG_DonHangVC_INFO");

        }


        // lookup dùng nhiều

        public static void ComboGrid_CucHQ(FlatGridComboEditor cbo)
        {
            // The header string holds two captions separated by "|", one for code and one for
            // name.
            cbo.WithHeaderWidth("Mã Cục HQ|Tên Cục HQ", "");
            // Lists only offices that are not cancelled (Huy null or 0) and whose LoaiHQ is "HQ".
            cbo.AddSQL(@"SELECT Code = MaHQ,Name= TenHQ_V FROM dbo.S00T_CucHQ WHERE ISNULL(Huy,0) = 0 and LoaiHQ  = 'HQ'");
            // When a row is picked, its Code is written to the editor text and also to the NhomHQ
            // column.
            cbo.OnSelectedItem = delegate (DataRow dr)
            {
                IGridData grid = cbo.CurrentGridData;
                // Nothing is written when no grid is attached or the grid is read-only.
                if (grid == null || !grid.AllowEditing) return;

                if (grid.ContainsCol("NhomHQ"))
                {
                    try
                    {
                        // Drawing is paused while the two values are set, and the finally block
                        // turns it back on even if SetValue throws.
                        grid.Redraw = false;
                        grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                        grid.SetValue("NhomHQ", CoreCols.GetString("Code", dr));
                    }
                    finally
                    {
                        grid.Redraw = true;
                    }

                }
            };

            // Lets the user open this catalog screen straight from the combo.
            cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
        }

    }
}
