/*
 * Fills a flat grid combo from the stored procedure LG_GetTuyenGH_GiaVC, which takes six
 * parameters. Configure declares them with defaults. Start refreshes them from the host form's
 * controls just before editing, and UpdateParam depends on those declarations already existing.
 * Select copies the chosen row's unit prices into the grid and computes rounded amounts.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core;
using Sydara.Lookups;
using EvteRo.Pos_VanChuyen;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridTuyenGiaoHangGiaVC : LookupDefinition
    {
        public LookupGridTuyenGiaoHangGiaVC()
        {
            Label = "Tuyến giao hàng theo giá vận chuyển";
            MenuFormList = "lblGL_TuyenGH";
            ColumnHeaders = "Mã Tuyến GH|Tên Tuyến GH";
            ColumnWidths = "";
            StoreName = "LG_GetTuyenGH_GiaVC";

            ConfigureFlatGridCombo = Configure;
            OnFlatGridStartEdit = Start;
            OnFlatGridSelect = Select;
        }

        private static void Configure(FlatGridComboEditor cbo)
        {
            cbo.aaInsertRowNull = true;
            cbo.AddParams("@MaBG", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
            // @ApGiaDHVC is declared NVarChar but starts as the boolean false; Start replaces it
            // with the checkbox state.
            cbo.AddParams("@ApGiaDHVC", System.Data.SqlDbType.NVarChar, false);
            cbo.AddParams("@LoaiDHVC", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@LoaiXe", System.Data.SqlDbType.NVarChar, "");
        }

        private static void Start(FlatGridComboEditor cbo)
        {
            var g = cbo.CurrentGridData;
            var f = g?.FindForm();
            // On any other host form Start returns early, so the parameters keep their defaults or
            // the last values set.
            if (!(f is LG_DonHangVC) && !(f is LG_LenhDieuXe) && !(f is LG_QuyetToanVC)) return;

            // The combo value is used when the combo exists and has a non-null value; otherwise
            // the row's BangGiaVC is used.
            var maBG = g.FindFormCombo("cboMaBGVC")?.SelectedValue ?? CoreCols.GetString("BangGiaVC", g);
            var maKH = g.FindFormCombo("cboMaKH")?.SelectedValue;
            // An empty string from the combo also falls back to the row's MaKH.
            if (string.IsNullOrEmpty(maKH)) maKH = CoreCols.GetString("MaKH", g);

            cbo.UpdateParam("@ApGiaDHVC", (g.FindFormCheckbox("chkApGiaDHVC") as CheckBox)?.Checked ?? false);
            cbo.UpdateParam("@MaBG", maBG);
            cbo.UpdateParam("@MaKH", maKH);
            // LG_DonHangVC and LG_LenhDieuXe take the type from cboLoaiDHVC; LG_QuyetToanVC reads
            // cboLoaiCT.
            cbo.UpdateParam("@LoaiDHVC", (f is LG_DonHangVC || f is LG_LenhDieuXe) ? g.FindFormCombo("cboLoaiDHVC")?.SelectedValue : g.FindFormCombo("cboLoaiCT")?.SelectedValue);
            cbo.UpdateParam("@LoaiXe", g.FindFormCombo("cboLoaiXe")?.SelectedValue);
        }

        private static void Select(FlatGridComboEditor cbo, DataRow row)
        {
            if (row == null) return;
            var g = cbo.CurrentGridData;
            if (g == null) return;

            g.EditorText = CoreCols.GetString("Code", row);
            // The route name goes into the generic Field1 column.
            CoreCols.SetValue("Field1", g, CoreCols.GetString("Name", row));

            double donGiaVC = CoreCols.GetDouble("DonGiaVC", row);
            double donGiaXN = CoreCols.GetDouble("DonGiaXN", row);
            double donGiaTX = CoreCols.GetDouble("DonGiaTX", row);

            double sl = CoreCols.GetDouble(Cols.SoLuong, g);
            // A zero quantity counts as 1 and is written back. For example, quantity 0 with
            // DonGiaVC 150000 gives SoLuong 1 and ThanhTienVC RoundSoTien(150000).
            if (sl == 0) sl = 1;
            CoreCols.SetValue(Cols.SoLuong, g, sl);
            CoreCols.SetValue(Cols.DonGiaVC, g, donGiaVC);
            CoreCols.SetValue(Cols.ThanhTienVC, g, NumUtils.RoundSoTien(sl * donGiaVC));
            CoreCols.SetValue("DonGiaXN", g, donGiaXN);
            CoreCols.SetValue("ThanhTienXN", g, NumUtils.RoundSoTien(sl * donGiaXN));

            bool isXeNgoai = (g.FindFormCheckbox("chkXeNgoai") as CheckBox)?.Checked == true;
            // When chkXeNgoai is checked, DonGiaTX and ThanhTienTX keep their previous values.
            if (!isXeNgoai)
            {
                CoreCols.SetValue("DonGiaTX", g, donGiaTX);
                CoreCols.SetValue("ThanhTienTX", g, NumUtils.RoundSoTien(sl * donGiaTX));
            }

            var f = g.FindForm();
            // NoiNhan, NoiGiao and SoKM are copied only on these two forms; on LG_DonHangVC they
            // stay as they were.
            if (f is LG_LenhDieuXe || f is LG_QuyetToanVC)
            {
                CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan", row));
                CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", row));
                CoreCols.SetValue("SoKM", g, CoreCols.GetString("SoKM", row));
            }
        }
    }
}
