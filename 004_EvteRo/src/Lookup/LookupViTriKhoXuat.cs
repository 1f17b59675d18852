/*
 * Lookup editor on the same stored procedure as LookupViTriKhoLot_Ton. Here, both Setup and
 * GridStartEdit return early when PosThietLap.QLViTriKho is off, instead of gating through
 * AllowUse. The warehouse is read from the row's MaKhoX column. GridSelectedRow copies the chosen
 * row's values into the grid by hand and then resets the selection.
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
    public class LookupViTriKhoXuat : LookupEditor
    {
        public override void GridStartEdit()
        {
            // This matches the guard in Setup: with the flag off no parameters were added, so none
            // are updated.
            if (!PosThietLap.QLViTriKho) return;

            // @MaHang comes from the row's MaBienThe column.
            cbo.UpdateParam("@MaHang", Cols.GetString(Cols.MaBienThe, g));

            var maKho = Cols.GetString("MaKhoX", g);
            if (string.IsNullOrEmpty(maKho))
            {
                string cboMaKho = "cboMaKho";
                // Here the form is found through the grid g, not through cbo. On
                // S01F_PhieuChuyenKho the fallback combo is cboKhoXuat, and on any other form it
                // is cboMaKho.
                if (g.FindForm() is Pos_Kho.S01F_PhieuChuyenKho)
                    cboMaKho = "cboKhoXuat";

                var cbKho = (cbo.FindCombo(cboMaKho) as SydaraComboBox);
                // A missing or non-SydaraComboBox combo leaves @MaKho as an empty string.
                maKho = cbKho != null ? cbKho.SelectedValue : "";
            }
            cbo.UpdateParam("@MaKho", maKho);

            // The date is refreshed to today plus one day at each edit, replacing the value set in
            // Setup.
            cbo.UpdateParam("@DenNgay", DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            cbo.UpdateParam("@SoLot", Cols.GetString("SoLot", g));
        }

        public override void Setup()
        {
            // With the flag off, Setup configures nothing: no stored procedure, no parameters and
            // no column names.
            if (!PosThietLap.QLViTriKho) return;
            cbo.AddStore("S10S_LayTonKhoDauKy_New");
            cbo.ValueColumnName = "ViTriKho";
            cbo.DisplayColumnName = "ViTriKho";
            cbo.aaInsertRowNull = true;
            // These initial values are replaced in GridStartEdit, except for @Type, which stays 0.
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            cbo.AddParams("@Type", System.Data.SqlDbType.Int, 0);
            cbo.AddParams("@SoLot", System.Data.SqlDbType.NVarChar, "");
            return;
        }

        public override void GridSelectedRow(DataRow dr)
        {
            // The row's ViTriKho is written both to the cell editor text and to the ViTriKhoX
            // column. IdLot and SoLot are copied as strings, and HanDung as a DateTime.
            g.EditorText = Cols.GetString(Cols.ViTriKho, dr);
            Cols.SetValue("ViTriKhoX", g, (Cols.GetString(Cols.ViTriKho, dr)));
            Cols.SetValue(Cols.IdLot, g, (Cols.GetString(Cols.IdLot, dr)));
            Cols.SetValue(Cols.SoLot, g, (Cols.GetString(Cols.SoLot, dr)));
            Cols.SetValue(Cols.HanDung, g, (Cols.GetDateTime(Cols.HanDung, dr)));

            // The selection is reset last, after every value has been read from dr.
            cbo.ResetSelected();
        }
    }
}
