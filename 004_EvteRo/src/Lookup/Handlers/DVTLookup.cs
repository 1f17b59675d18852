/*
 * Supplies two unit-of-measure lookups for combo boxes. DVTMaHangLookup limits the units to the
 * item on the current grid row, and writes the chosen unit's code and HSDVTCB back to that row. If
 * the form also has a cboMaBG combo, it fetches a price for the item, unit and cboMaBG value, then
 * recomputes the row's discount and totals. DVTLookup loads the full unit list with no per-row
 * filter.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using EvteRo;
using EvteRo.BanHang;
using EvteRo.Lookup;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_VanChuyen;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    internal class DVTMaHangLookup : SydaraLookup
    {
        protected override string MenuFormList => "lblS010_DVT";

        public override Action<SydaraComboBox> OnStartEdit => (cbo) =>
        {
            // Runs at every edit start, so the stored procedure gets the current row's item in
            // place of the empty default set in ConfigureCombo.
            cbo.UpdateParam("@MaHang", CoreCols.GetString("MaHang", cbo.CurrentGrid));
        };
        public override Action<SydaraComboBox> ConfigureCombo => (SydaraComboBox cbo) =>
        {
            cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.WithHeaderWidth("Mã ĐVT|Tên ĐVT", "150|150");

            // The selection handler is attached only when the combo sits in a grid; otherwise
            // picking a unit writes nothing back.
            if (cbo.CurrentGrid != null)
            {
                cbo.OnSelectedItem = (DataRow dr) =>
                {

                    AdaGrid g = cbo.CurrentGrid;

                    Form f = g.FindForm();

                    SydaraComboBox cboBG = this.FindCombo(f, "cboMaBG");

                    // Without a cboMaBG combo on the form, only the unit fields change and no
                    // price is looked up.
                    if (cboBG == null)
                    {
                        cbo.CurrentGrid.EditorText = CoreCols.GetString("Name", dr);


                        CoreCols.SetValue("MaDVT", cbo.CurrentGrid, CoreCols.GetString("Code", dr));
                        CoreCols.SetValue("HSDVTCB", g, CoreCols.GetDouble("HSDVTCB", dr));

                        cbo.ResetSelected();
                    }
                    else
                    {
                        g.EditorText = CoreCols.GetString("Name", dr);
                        string code = CoreCols.GetString("Code", dr);


                        CoreCols.SetValue("MaDVT", g, code);
                        CoreCols.SetValue("HSDVTCB", g, CoreCols.GetDouble("HSDVTCB", dr));

                        double donGia = PosBanHangs.LayDonGia_TheoBG(CoreCols.GetString(TalriRo.Cols.MaHang, g), code, cboBG.SelectedValue);

                        // Purchase, order and repair forms take the price in DonGia, the stock
                        // receipt form in GiaVon, and any other form in GiaBan.
                        if (f is S03F_HoaDonMuaHang
                            || f is S04F_DonDatHangBan
                            || f is S03F_DonDatHangMua
                            || f is S03F_YeuCauMuaHang
                            || f is LG_PhieuSuaChua)
                        {
                            CoreCols.SetValue("DonGia", g, donGia);
                        }
                        else if (f is S01F_PhieuNhapKho)
                        {
                            CoreCols.SetValue("GiaVon", g, donGia);
                        }
                        else
                        {
                            CoreCols.SetValue("GiaBan", g, donGia);
                        }

                        double sl = CoreCols.GetDouble("SoLuong", g);
                        double ck = CoreCols.GetDouble("CK", g);

                        // Example: sl=10, donGia=5000, ck=10 gives TienCK 5000, ThanhTien
                        // 50000-5000=45000 and TienHang 50000; ThanhTien takes the rounded
                        // discount from the unrounded gross.
                        CoreCols.SetValue("TienCK", g, NumUtils.RoundSoTien(sl * donGia * ck / 100));
                        CoreCols.SetValue("ThanhTien", g, sl * donGia - NumUtils.RoundSoTien(sl * donGia * ck / 100));
                        CoreCols.SetValue("TienHang", g, NumUtils.RoundSoTien(sl * donGia));

                        cbo.ResetSelected();
                    }
                };
            }
        };
    }
    internal class DVTLookup : SydaraLookup
    {
        protected override string MenuFormList => "lblS010_DVT";

        public override Action<SydaraComboBox> ConfigureCombo => (SydaraComboBox cbo) =>
        {
            cbo.WithFetchTable(() => DanhMucs.GetCodeName_DVT());
        };
    }
}
