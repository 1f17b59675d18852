/*
 * Configures a route combo backed by the stored procedure LG_GetTuyenGH_GiaVC. Its parameters get
 * default values in ConfigureCombo and are passed again from the hosting form each time editing
 * starts. OnStartEdit acts only on LG_DonHangVC, LG_LenhDieuXe and LG_QuyetToanVC forms, reading
 * values from form controls or falling back to the grid row. Picking a row writes its code and
 * name into the grid, ensures a quantity, and computes rounded VC and XN totals, plus TX totals
 * unless chkXeNgoai is checked. On LG_LenhDieuXe and LG_QuyetToanVC forms it also copies NoiNhan,
 * NoiGiao and SoKM.
 */
using TalriRo;
using PrineVo;
using EvteRo.Pos_VanChuyen;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    class TuyenGiaoHangGiaVCLookup : PrineVo.SydaraLookup
    {

        protected override string MenuFormList
        {
            get { return "lblGL_TuyenGH"; }
        }
        public override System.Action<PrineVo.SydaraComboBox> OnStartEdit
        {
            get {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {

                    var g = cbo.CurrentGrid;
                    var fr = g.FindForm();
                    // Any other form returns here, so this handler passes no form values for it.
                    if (!(fr is LG_DonHangVC || fr is LG_LenhDieuXe || fr is LG_QuyetToanVC))
                        return;

                    var MaBG = "";
                    // When the cboMaBGVC combo exists, its value wins even if it is empty. Only
                    // when the combo is absent is the grid row's BangGiaVC used.
                    var cboMaBG = g.FindFormCombo("cboMaBGVC");
                    if (cboMaBG != null)
                    {
                        MaBG = cboMaBG.SelectedValue;
                    }
                    else
                    {
                        MaBG = TalriRo.CoreCols.GetString("BangGiaVC", g);
                    }

                    // IsNullOrEmpty covers both a missing combo (null from ?.) and an empty
                    // selection, and either case falls back to the grid row's MaKH.
                    var MaKH = g.FindFormCombo("cboMaKH")?.SelectedValue;
                    if (string.IsNullOrEmpty(MaKH))
                        MaKH = TalriRo.CoreCols.GetString("MaKH", g);

                    // If chkApGiaDHVC is absent, the ?. operator yields null as the parameter
                    // value.
                    cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, g.FindFormCheckbox("chkApGiaDHVC")?.Checked);
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, MaBG);
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, MaKH);

                   var LoaiDHVC =  g.FindFormCombo("cboLoaiDHVC")?.SelectedValue;
                    var LoaiCT = g.FindFormCombo("cboLoaiCT")?.SelectedValue;
                    // LG_QuyetToanVC takes the order type from cboLoaiCT rather than cboLoaiDHVC.
                    // Both combos are read before this branch.
                    if (fr is LG_DonHangVC || fr is LG_LenhDieuXe)
                    {
                        cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, LoaiDHVC);
                    }
                    else
                    {
                        cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, LoaiCT);
                    }

                    // A missing cboLoaiXe combo yields null for @LoaiXe.
                    var LoaiXe = g.FindFormCombo("cboLoaiXe")?.SelectedValue;

                    cbo.AddParams("@LoaiXe", SqlDbType.NVarChar, LoaiXe);

                });
            }
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get
            {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.WithHeaderWidth("Mã Tuyến GH|Tên Tuyến GH", "");
                    // These are the starting parameter values used before any edit refills them.
                    // @lang is taken from CurrentUser.Language only here and is not refreshed in
                    // OnStartEdit.
                    cbo.AddStore("LG_GetTuyenGH_GiaVC");
                    cbo.AddParams("@MaBG", SqlDbType.NVarChar, "");
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                    cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, false);
                    cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, "");
                    cbo.AddParams("@LoaiXe", SqlDbType.NVarChar, "");
                   
                    // Without a grid only the list source is configured and no selection handler
                    // is set.
                    if (cbo.CurrentGrid == null)
                        return;
                    cbo.OnSelectedItem = new System.Action<System.Data.DataRow>((dr) => {
                        var g = cbo.CurrentGrid;  
                        if (dr is  null)
                            return;
                        g.EditorText = System.Convert.ToString(CoreCols.GetString("Code", dr));

                        // The picked route name is written to the grid column named Field1.
                        string Field1 = "Field1";

                        CoreCols.SetValue(Field1, g,CoreCols.GetString("Name", dr));

                        CoreCols.SetValue("DonGiaVC", g,    CoreCols.GetDouble("DonGiaVC", dr));
                        var DonGiaVC = TalriRo.CoreCols.GetDouble("DonGiaVC", dr);
                        var DonGiaXN = TalriRo.CoreCols.GetDouble("DonGiaXN", dr);
                        var DonGiaTX = TalriRo.CoreCols.GetDouble("DonGiaTX", dr);
                        var SL = TalriRo.CoreCols.GetDouble(Cols.SoLuong, g);

                        // A zero quantity is treated as 1 and written back. For example, SoLuong 0
                        // with DonGiaVC 50,000 becomes SoLuong 1 and ThanhTienVC
                        // RoundSoTien(50,000).
                        if (SL == 0)
                        {
                            SL = 1;
                        }


                        // thanh tien vc
                        CoreCols.SetValue(Cols.SoLuong, g, SL);
                        CoreCols.SetValue(Cols.DonGiaVC, g, DonGiaVC);
                        // Totals are passed through NumUtils.RoundSoTien. For example, SL 3 times
                        // 12,500 gives 37,500 before rounding.
                        CoreCols.SetValue(Cols.ThanhTienVC, g, NumUtils.RoundSoTien(SL * DonGiaVC));

                        // thanh tien xe ngoai
                        CoreCols.SetValue("DonGiaXN", g, DonGiaXN);
                        CoreCols.SetValue("ThanhTienXN", g, NumUtils.RoundSoTien(SL * DonGiaXN));

                        // A missing chkXeNgoai checkbox counts as unchecked, so the TX fields are
                        // still filled.
                        var chkXeNgoai = g.FindFormCheckbox("chkXeNgoai")?.Checked ?? false;
                        
                        var isQuyetToanVC = false;

                            var frm = g.FindForm();
                        // The flag becomes true for LG_LenhDieuXe as well as for LG_QuyetToanVC.
                        if (frm is LG_LenhDieuXe || frm is LG_QuyetToanVC)
                        {
                            isQuyetToanVC = true;

                        }

                        // When chkXeNgoai is checked, DonGiaTX and ThanhTienTX keep whatever
                        // values the row already had.
                        if (!chkXeNgoai)
                        {
                            CoreCols.SetValue("DonGiaTX", g, DonGiaTX);
                            // ThanhTienTX is quantity times the driver unit price, as for VC and XN.
                            CoreCols.SetValue("ThanhTienTX", g, NumUtils.RoundSoTien(SL * DonGiaTX));
                        }

                        if (isQuyetToanVC)
                        {
                            CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan", dr));
                            CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", dr));

                            // SoKM is copied as a string read from the picked row.
                            CoreCols.SetValue("SoKM", g, CoreCols.GetString("SoKM", dr));
                        }
                    });
                });
            }
        }
    }
}
