/*
 * Looks up delivery routes with their transport prices through the stored procedure
 * LG_GetTuyenGH_GiaVC. Setup declares six parameters. GridStartEdit refreshes five of them from
 * the hosting form's combos and checkbox, or from the current grid row, but only on LG_DonHangVC,
 * LG_LenhDieuXe and LG_QuyetToanVC forms. GridSelectedRow copies the chosen route's name and unit
 * prices into the grid row and computes line totals from the row's quantity.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using TalriRo;
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblGL_TuyenGH")]
    [LookupColumnCode("Mã tuyến GH", 200)]
    [LookupColumnName("Tên tuyến GH", 450)]

    public class TuyenGiaoHangGiaVCLookup : LookupEditor
    {
        public override void GridStartEdit()
        {            
            var f1 = this.cbo.FindForm();
            // On any other form none of the parameters is changed here.
            if (!(f1 is Pos_VanChuyen.LG_DonHangVC || f1 is Pos_VanChuyen.LG_LenhDieuXe || f1 is Pos_VanChuyen.LG_QuyetToanVC))
            {
                return;
            }
            // This local cbo shadows the field, so the lookup's own combo is reached through
            // this.cbo. The price list comes from the form's cboMaBGVC combo when it exists,
            // otherwise from the row's BangGiaVC cell.
            var cbo = this.cbo.FindCombo("cboMaBGVC");
            string maBG = "";
            if (cbo != null)
            {
                maBG = cbo.SelectedValue;
            }
            else
            {
                maBG = CoreCols.GetString("BangGiaVC", this.g);
            }
            
            var cbo1 = this.cbo.FindCombo("cboMaKH");
            // A missing customer combo, or one with an empty value, falls back to the row's MaKH
            // cell.
            string maKH = cbo1?.SelectedValue;
            if (string.IsNullOrEmpty(maKH)) {
                maKH = CoreCols.GetString("MaKH", this.g);
            }
            var chk = g.FindFormCheckbox("chkApGiaDHVC");
            // Without a chkApGiaDHVC checkbox on the form, null is passed instead of a boolean.
            this.cbo.UpdateParam("@ApGiaDHVC", chk?.Checked);
            this.cbo.UpdateParam("@MaBG", maBG);
            this.cbo.UpdateParam("@MaKH", maKH);
            // The same @LoaiDHVC parameter is read from cboLoaiDHVC on order and dispatch forms
            // and from cboLoaiCT on the settlement form. A missing combo gives null.
            if (f1 is Pos_VanChuyen.LG_DonHangVC || f1 is Pos_VanChuyen.LG_LenhDieuXe) {
                var cbo2 = this.cbo.FindCombo("cboLoaiDHVC");
                string loaiDHVC = cbo2?.SelectedValue;

                this.cbo.UpdateParam("@LoaiDHVC", loaiDHVC);
            } else {
                var cbo2 = this.cbo.FindCombo("cboLoaiCT");
                string loaiDHVC = cbo2?.SelectedValue;

                this.cbo.UpdateParam("@LoaiDHVC", loaiDHVC);
            }
            

            var cbo3 = this.cbo.FindCombo("cboLoaiXe");
            string loaiXe = cbo3?.SelectedValue;
            this.cbo.UpdateParam("@LoaiXe", loaiXe);
        }

        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.AddStore("LG_GetTuyenGH_GiaVC");
            cbo.AddParams("@MaBG", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, "");
            // The language is captured once at setup and is not refreshed in GridStartEdit.
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@ApGiaDHVC", System.Data.SqlDbType.NVarChar, false);
            cbo.AddParams("@LoaiDHVC", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@LoaiXe", System.Data.SqlDbType.NVarChar, "");
        }        

        public override void GridSelectedRow(System.Data.DataRow dr)
        {
            string TenTuyenGH = "Field1";
            CoreCols.SetValue(TenTuyenGH, g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("DonGiaVC", g, CoreCols.GetDouble("DonGiaVC", dr));
            double DonGiaVC = CoreCols.GetDouble("DonGiaVC", dr);
            double DonGiaXN = CoreCols.GetDouble("DonGiaXN", dr);
            double DonGiaTX = CoreCols.GetDouble("DonGiaTX", dr);
            double SoLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            
            // A zero quantity becomes 1 and is written back, so for example SoLuong 0 with
            // DonGiaVC 150000 gives ThanhTienVC 150000. Any other value, negative included, is
            // kept.
            if (SoLuong == 0) SoLuong = 1;
            CoreCols.SetValue(Cols.SoLuong, g, SoLuong);

            CoreCols.SetValue(Cols.DonGiaVC, g, DonGiaVC);
            // Totals are quantity times unit price passed through RoundSoTien; for example SoLuong
            // 2.5 and DonGiaVC 40000 give 100000.
            CoreCols.SetValue(Cols.ThanhTienVC, g, (SoLuong * DonGiaVC).RoundSoTien());

            CoreCols.SetValue("DonGiaXN", g, DonGiaXN);
            CoreCols.SetValue("ThanhTienXN", g, (SoLuong * DonGiaXN).RoundSoTien());

            // Driver (TX) price and total are left unchanged when chkXeNgoai is checked; a missing
            // checkbox counts as unchecked.
            var chk = g.FindFormCheckbox("chkXeNgoai");
            bool isXeNgoai = chk?.Checked ?? false;
                        
            bool isPhanNhanh = false;
            var f = g.FindForm();
            // Pickup place, delivery place and distance are copied only on LG_LenhDieuXe and
            // LG_QuyetToanVC forms, not on LG_DonHangVC.
            if (f is Pos_VanChuyen.LG_LenhDieuXe || f is Pos_VanChuyen.LG_QuyetToanVC)
            {
                isPhanNhanh = true;
            }
            if (!isXeNgoai)
            {
                CoreCols.SetValue("DonGiaTX", g, DonGiaTX);
                CoreCols.SetValue("ThanhTienTX", g, (SoLuong * DonGiaTX).RoundSoTien());
            }

            if (isPhanNhanh)
            {
                CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan", dr));
                CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", dr));
                CoreCols.SetValue("SoKM", g, CoreCols.GetString("SoKM", dr));
            }
        }
    }
}
