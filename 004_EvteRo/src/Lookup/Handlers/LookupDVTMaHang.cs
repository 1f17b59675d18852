/*
 * Lists the units available for one item. The query returns the unit code as Code and its name as
 * Name from S00T_HangHoa_DVT, joined to S00T_DonViTinh. When a grid cell starts editing, the row's
 * MaHang, or its MaBienThe if MaHang is empty, is sent as @MaHang. Both Configure overloads attach
 * the same selection handler. It writes the picked unit into the current grid row. If the form has
 * a cboMaBG combo, it also looks up a new price and recomputes the row's amounts. ComboGrid_DVT
 * attaches this lookup to a grid column.
 */
using Sydara.Lookups;
using TalriRo;
using System;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup DVT theo MaHang hoặc MaBienThe

    /// </summary>
    public sealed class LookupDVTMaHang : LookupDefinition
    {
        public LookupDVTMaHang()
        {
            Label = "Đơn vị tính hàng hóa";
            MenuFormList = "lblS010_DVT";
            // ISNULL picks the item code. If @MaHang matches a MaBienThe in S00T_HangHoa_Detail,
            // the first matching MaHang is used. Otherwise the subquery yields NULL and @MaHang
            // itself is used. So variant V1 with detail row MaHang H1 lists H1's units, and a
            // plain H1 lists H1's units. The LEFT join keeps units that have no S00T_DonViTinh
            // row, with a null Name.
            SQL = @"SELECT h.MaDVT as Code,TenDVT as [Name] FROM S00T_HangHoa_DVT h
LEFT OUTER join S00T_DonViTinh d ON h.MaDVT=d.MaDVT WHERE h.MaHang=ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe=@MaHang),@MaHang)";
            LocalFilterOnly = true;
            ColumnHeaders = "Mã ĐVT|Tên ĐVT";
            ColumnWidths = "150|150";

            // One method name serves both properties, because the compiler picks the Configure
            // overload whose parameter type matches each delegate.
            ConfigureForm = Configure;
            ConfigureFlatGridCombo = Configure;

            OnFlatGridStartEdit = cbo =>
            {
                string maHang = cbo.GetGridValueString("MaHang");
                // Either code works, because the SQL maps a MaBienThe back to its MaHang.
                if (string.IsNullOrEmpty(maHang)) maHang = cbo.GetGridValueString("MaBienThe");
                cbo.UpdateParam("@MaHang", maHang);
            };
        }

        public static void ComboGrid_DVT(PrineVo.AdaGrid g, string colName = "TenDVT")
        {
            // When DMQuanLyMultiDVT is off, no combo editor is registered for the column.
            if (PosThietLap.DMQuanLyMultiDVT)
                g.RegisterComboEditor(colName, "LookupDVTMaHang");
        }

        public static void ComboGrid_DVT(PrineVo.FlatGrid g, string colName = "TenDVT")
        {
            if (PosThietLap.DMQuanLyMultiDVT)
                g.RegisterComboEditor(colName, "LookupDVTMaHang");
        }

        private static void Configure(PrineVo.SydaraComboBox cbo)
        {
            // The parameter starts empty here and gets its real value from OnFlatGridStartEdit.
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, "");
            // Without grid data, no OnSelectedItem handler is attached.
            if (cbo.CurrentGridData == null) return;

            cbo.OnSelectedItem = new Action<DataRow>(row =>
            {
                if (row == null) return;

                PrineVo.IGridData gd = cbo.CurrentGridData;
                System.Windows.Forms.Form frm = gd.FindForm();
                PrineVo.SydaraComboBox cboBangGiaComboForm = cbo.FindCombo("cboMaBG");

                // The lookup's Code column is the unit code that goes into MaDVT.
                string newDVT = CoreCols.GetString("Code", row);

                gd.EditorText = CoreCols.GetString("Name", row);
                CoreCols.SetValue("MaDVT", gd, newDVT);
                // Hệ số quy đổi của ĐVT mới.
                CoreCols.SetValue("HSDVTCB", gd, CoreCols.GetDouble("HSDVTCB", row));

                // With no cboMaBG combo on the form, only the unit, its name and HSDVTCB change.
                // Prices and totals keep their old values.
                if (cboBangGiaComboForm == null)
                {
                    cbo.ResetSelected();
                    return;
                }

                // Giá theo bảng giá của form.
                double gia = Pos_BanHang.PosBanHangs.LayDonGia_TheoBG(
                    CoreCols.GetString(Cols.MaHang, gd), newDVT, cboBangGiaComboForm.SelectedValue);

                // The price goes to a column chosen by form type. DonGia is used for the five
                // listed forms, GiaVon for S01F_PhieuNhapKho, and GiaBan for every other form.
                if (frm is Pos_MuaHang.S03F_HoaDonMuaHang || frm is BanHang.S04F_DonDatHangBan ||
                    frm is Pos_MuaHang.S03F_DonDatHangMua || frm is Pos_MuaHang.S03F_YeuCauMuaHang ||
                    frm is Pos_VanChuyen.LG_PhieuSuaChua)
                    CoreCols.SetValue("DonGia", gd, gia);
                else if (frm is Pos_Kho.S01F_PhieuNhapKho)
                    CoreCols.SetValue("GiaVon", gd, gia);
                else
                    CoreCols.SetValue("GiaBan", gd, gia);

                // Tính lại tiền các cột phụ thuộc giá/đvt
                double sl = CoreCols.GetDouble("SoLuong", gd);
                double ck = CoreCols.GetDouble("CK", gd);
                // CK is a percentage. For example, sl 3, gia 100000 and ck 10 give TienCK =
                // RoundSoTien(30000). ThanhTien is then 300000 − TienCK, without its own rounding,
                // and TienHang is RoundSoTien(300000).
                double tienCK = NumUtils.RoundSoTien(sl * gia * ck / 100);
                CoreCols.SetValue("TienCK", gd, tienCK);
                CoreCols.SetValue("ThanhTien", gd, sl * gia - tienCK);
                CoreCols.SetValue("TienHang", gd, NumUtils.RoundSoTien(sl * gia));

                // The selection is cleared only after every cell write is done.
                cbo.ResetSelected();
            });
        }

        /// <summary>
        /// This mirrors the SydaraComboBox overload for the flat grid editor, so keep the two
        /// bodies in step.
        /// </summary>
        private static void Configure(PrineVo.FlatGridComboEditor cbo)
        {
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, "");
            if (cbo.CurrentGridData == null) return;

            cbo.OnSelectedItem = new Action<DataRow>(row =>
            {
                if (row == null) return;

                PrineVo.IGridData gd = cbo.CurrentGridData;
                System.Windows.Forms.Form frm = gd.FindForm();
                PrineVo.SydaraComboBox cboBangGiaComboForm = cbo.FindCombo("cboMaBG");

                string newDVT = CoreCols.GetString("Code", row);

                gd.EditorText = CoreCols.GetString("Name", row);
                CoreCols.SetValue("MaDVT", gd, newDVT);
                CoreCols.SetValue("HSDVTCB", gd, CoreCols.GetDouble("HSDVTCB", row));

                if (cboBangGiaComboForm == null)
                {
                    cbo.ResetSelected();
                    return;
                }

                // The item code comes from the grid row through Cols.MaHang, not from the lookup
                // row.
                double gia = Pos_BanHang.PosBanHangs.LayDonGia_TheoBG(
                    CoreCols.GetString(Cols.MaHang, gd), newDVT, cboBangGiaComboForm.SelectedValue);

                if (frm is Pos_MuaHang.S03F_HoaDonMuaHang || frm is BanHang.S04F_DonDatHangBan ||
                    frm is Pos_MuaHang.S03F_DonDatHangMua || frm is Pos_MuaHang.S03F_YeuCauMuaHang ||
                    frm is Pos_VanChuyen.LG_PhieuSuaChua)
                    CoreCols.SetValue("DonGia", gd, gia);
                else if (frm is Pos_Kho.S01F_PhieuNhapKho)
                    CoreCols.SetValue("GiaVon", gd, gia);
                else
                    CoreCols.SetValue("GiaBan", gd, gia);

                double sl = CoreCols.GetDouble("SoLuong", gd);
                double ck = CoreCols.GetDouble("CK", gd);
                double tienCK = NumUtils.RoundSoTien(sl * gia * ck / 100);
                CoreCols.SetValue("TienCK", gd, tienCK);
                CoreCols.SetValue("ThanhTien", gd, sl * gia - tienCK);
                CoreCols.SetValue("TienHang", gd, NumUtils.RoundSoTien(sl * gia));

                cbo.ResetSelected();
            });
        }
    }
}
