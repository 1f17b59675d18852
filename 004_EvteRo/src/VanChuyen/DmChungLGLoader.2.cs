/*
 * Sets up a shared catalog screen whose WithItems registers five table editors, each with its
 * grid, lookups and defaults. Four of them make their code column required and the key. Two use
 * custom grids or SQL: one for LG_Param and one for the order types kept in S00T_LoaiChungTu. A
 * static helper builds the Cuc HQ lookup combo, which can open this same catalog screen.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TalriRo;
using PrineVo;
using EvteRo;

namespace EvteRo.VanChuyen
{
    [MenuForm("lblS009_DMLGChung", "SydaraDMChung_LG")]
    public class DmChungLGLoader : DmChungLoader

    {
        protected override void WithItems()
        {
            // For the first four tables, WithColNotNull and WithColID name the same code column,
            // and MaNVLap defaults to the current employee.
            Of("S00T_LoaiXe", "S00T_LoaiXe", "Loại xe")
                .WithColNotNull("MaLoaiXe")
                .WithComboEditor("Loai", "LookupPhanLoaiPhuongTien")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaLoaiXe");
            Of("S00T_NoiGiaoNhan", "S00T_NoiGiaoNhan", "Nơi giao nhận")
                .WithColNotNull("MaGN")
                .WithComboEditor("LoaiGN", "LookupLoaiGiaoNhan")
                .WithComboEditor("MaTinh", "LookupTinhThanh")
                .WithComboEditor("MaHuyen", "LookupQuanHuyenTheoTinh")
                .WithComboEditor("MaXaPhuong", "LookupXaPhuongTheoHuyen")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithColID("MaGN");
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
            // LG_Param sets no key or required column; its fields choose default cost codes and
            // the default order type from lookups.
            this.Of("LG_Param", "LG_Param", "Thiết lập module vận chuyển")
            .WithGrid("LG_Param.g")
                .WithComboEditor("DFMaCPVC", "LookupChiPhiVanChuyenMacDinh")
            .WithComboEditor("DFMaCPTX", "LookupChiPhiTaiXeMacDinh")
            .WithComboEditor("DFMaCPPX", "LookupChiPhiPhuXeMacDinh")
            .WithComboEditor("DFMaCPXN", "LookupChiPhiXepNhanMacDinh")
            .WithComboEditor("DFLoaiDHVC", "LookupLoaiDVHC")
            ;
            // The item is named LG_LoaiDonHangVC but edits S00T_LoaiChungTu rows where DoiTuong is
            // 'LG_DonHangVC_INFO'. The DoiTuong default gives new rows that value, so they still
            // match the filter when reloaded.
            Of("LG_LoaiDonHangVC", "S00T_LoaiChungTu", "Loại đơn hàng VC")
                .WithGrid("LG_LoaiDonHangVC.g")
                .WithSQL("Select * from S00T_LoaiChungTu where DoiTuong = 'LG_DonHangVC_INFO'")
                .WithColID("MaLoai")
                .WithDfValue("DoiTuong", "LG_DonHangVC_INFO");
        }
        /// <summary>
        /// Fills a two-column combo with codes and names, and on selection copies the chosen code
        /// back into the grid being edited.
        /// </summary>
        public static void ComboGrid_CucHQ(SydaraComboBox cbo)
        {
            cbo.WithHeaderWidth("Mã Cục HQ|Tên Cục HQ", "");
            // Lists only rows with LoaiHQ 'HQ' whose Huy is 0 or NULL, because ISNULL maps NULL to
            // 0.
            cbo.AddSQL("SELECT Code = MaHQ,Name= TenHQ_V FROM dbo.S00T_CucHQ WHERE ISNULL(Huy,0) = 0 and LoaiHQ  = 'HQ'");
            cbo.OnSelectedItem = (dr) =>
            {
                AdaGrid gMd = ((cbo as SydaraComboBox).CurrentGrid);
                // Nothing is written back when the host grid is read-only or has no NhomHQ column.
                if (gMd.AllowEditing == false)
                {
                    return;
                }
                if (gMd.Cols.Contains("NhomHQ") == false)
                {
                    return;
                }
                // Redraw is switched off before the two writes and switched back on after them.
                gMd.Redraw = false;

                // The chosen Code is written both to the active editor's text and to the NhomHQ
                // cell of the current row.
                gMd.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                gMd[gMd.Row, "NhomHQ"] = CoreCols.GetString("Code", dr);
                gMd.Redraw = true;
            };
            // Lets the user open the DmChungLGLoader catalog from the combo.
            cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
        }

    }





}
