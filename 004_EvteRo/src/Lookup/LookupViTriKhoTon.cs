/*
 * Stock-by-location lookup backed by the stored procedure S10S_BCTK_TheoViTriKho, with ViTriKho as
 * both value and display column. Setup declares the three parameters with defaults. GridStartEdit
 * refreshes them from the current row and form before each edit, and GridSelectedRow resets the
 * selection after a pick. The editor is offered only while PosThietLap.QLViTriKho is on.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using TalriRo;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_Kho;
using System;
using System.Data;
using System.Linq;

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
    public class LookupViTriKhoTon : LookupEditor
    {
        public override void GridStartEdit()
        {
            string mk = CoreCols.GetString("MaKho", g);
            cbo.UpdateParam("@MaHang", CoreCols.GetString("MaBienThe", g));
            // A row without a warehouse falls back to a form combo: cboKhoXuat on an
            // S01F_PhieuXuatKho form, cboMaKho otherwise. If the combo is not found, an empty
            // string is passed.
            if (string.IsNullOrEmpty(mk))
            {
                string cboName = "cboMaKho";
                if (g.FindForm() is S01F_PhieuXuatKho)
                    cboName = "cboKhoXuat";
                var cn = cbo.FindCombo(cboName);
                mk = cn != null ? cn.SelectedValue : "";
            }
            cbo.UpdateParam("@MaKho", mk);
            // The cut-off date is read from NgayLap on the entity's info row, not from the grid
            // row. It is passed in the same SqlValue form as today's default in Setup.
            cbo.UpdateParam("@DenNgay", CoreCols.GetDateTime("NgayLap", cbo.Entity.drInfo).SqlValue());
        }


        public override bool AllowUse => PosThietLap.QLViTriKho;

        public override void Setup()
        {
            cbo.AddStore("S10S_BCTK_TheoViTriKho");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
            cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateTime.Today.SqlValue());

            cbo.ValueColumnName = "ViTriKho";
            cbo.DisplayColumnName = "ViTriKho";
            cbo.aaInsertRowNull = true;
            cbo.WithBindColToGrid(Cols.ViTriKho, Cols.ViTriKho);
        }
        public override void GridSelectedRow(DataRow dr)
        {
            cbo.ResetSelected();
        }
    }
}
