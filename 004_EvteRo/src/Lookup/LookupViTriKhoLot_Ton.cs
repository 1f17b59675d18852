/*
 * Lookup editor backed by S10S_LayTonKhoDauKy_New, usable only when PosThietLap.QLViTriKho is set.
 * Setup declares the five parameters and makes ViTriKho both the value and the display column.
 * GridStartEdit fills @MaHang, @MaKho, @DenNgay and @SoLot from the current row and the form
 * before each edit. In a grid, ViTriKho, IdLot, SoLot and HanDung are bound from the chosen row.
 */
using System;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using EvteRo;
using TalriRo;
using TalriRo;
using PrineVo;
using EvteRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using System.Data;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo;
using EvteRo;
using EvteRo;
using PrineVo.Controls;
using PrineVo.Core;
using static System.Windows.Forms.AxHost;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS009_DMViTriKho")]
    [LookupColumn("MaHang", "Mã hàng", 120)]
    [LookupColumn("TenHang", "Tên hàng", 250)]
    [LookupColumn("DVT", "ĐVT", 80)]
    [LookupColumn("ViTriKho", "Vị trí kho", 100)]
    [LookupColumn("TenViTri", "Tên vị trí", 100)]
    [LookupColumn("SLDK", "S.Lượng Tồn", 120)]
    [LookupColumn("TienDK", "Tiền tồn", 100)]
    [LookupColumn("MaDVTCW", "ĐVT CW", 100)]
    [LookupColumn("SoLuongCW", "SLCW tồn", 100)]
    [LookupColumn("MaKho", "Kho", 100)]
    [LookupColumn("MaDay", "Dãy", 100)]
    [LookupColumn("MaTang", "Tầng", 100)]
    [LookupColumn("MaKe", "Kệ", 100)]
    public class LookupViTriKhoLot_Ton : LookupEditor
    {
        public override bool AllowUse => PosThietLap.QLViTriKho;

        public override void GridStartEdit()
        {
            // @MaHang is taken from the row's MaBienThe column.
            cbo.UpdateParam("@MaHang", Cols.GetString(Cols.MaBienThe, g));

            // The warehouse comes from the row's MaKho first. Only when that is null or empty does
            // the code fall back to a header combo.
            var maKho = Cols.GetString("MaKho", g);
            if (string.IsNullOrEmpty(maKho))
            {
                string cboMaKho = "cboMaKho";
                // On S01F_PhieuXuatKho the header combo is cboKhoXuat. Every other form uses
                // cboMaKho.
                if (cbo.FindForm() is Pos_Kho.S01F_PhieuXuatKho)
                    cboMaKho = "cboKhoXuat";

                var cbKho = (cbo.FindCombo(cboMaKho) as SydaraComboBox);
                // If the combo is absent, or is not a SydaraComboBox, @MaKho becomes an empty
                // string.
                maKho = cbKho != null ? cbKho.SelectedValue : "";
            }
            cbo.UpdateParam("@MaKho", maKho);

            // This is refreshed at each edit to today plus one day, so an editor left open across
            // midnight still uses the current date.
            cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            cbo.UpdateParam("@SoLot", Cols.GetString("SoLot", g));
        }

        public override void Setup()
        {
            cbo.AddStore("S10S_LayTonKhoDauKy_New");
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");
            // The same expression as in GridStartEdit. This value holds only until the first edit
            // refreshes it.
            cbo.AddParams("@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            // GridStartEdit never updates @Type, so it stays 0.
            cbo.AddParams("@Type", System.Data.SqlDbType.Int, 0);
            cbo.AddParams("@SoLot", System.Data.SqlDbType.NVarChar, "");

            cbo.ValueColumnName = "ViTriKho";
            cbo.DisplayColumnName = "ViTriKho";
            cbo.aaInsertRowNull = true;

            // Without a grid the method ends here, so the four bindings below apply only to grid
            // use.
            if (cbo.CurrentGrid == null) return;

            cbo.WithBindColToGrid(Cols.ViTriKho, Cols.ViTriKho);
            cbo.WithBindColToGrid(Cols.IdLot, Cols.IdLot);
            cbo.WithBindColToGrid(Cols.SoLot, Cols.SoLot);
            cbo.WithBindColToGrid(Cols.HanDung, Cols.HanDung);
        }

        public override void GridSelectedRow(DataRow dr)
        {
            // This only resets the combo's selection. Unlike LookupViTriKhoXuat, no values from dr
            // are copied into the grid here.
            cbo.ResetSelected();
        }
    }
}
