/*
 * Price-model picker for grid rows. Choosing a model writes its code to the MoHinhGia column, then
 * reads the row's variant from the MaBienThe combo and sets the price column from that variant's
 * GiaDVTCB or GiaDVTCW. The derived amounts are then re-evaluated. Grid drawing is paused during
 * the update and resumed afterwards, even when an error is logged.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_MuaHang;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class MoHinhGiaLookup : SydaraLookup
    {
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.WithFetchTable(() => SysList.GetListMoHinhGia());
                    // Outside a grid only the list is configured.
                    if (cbo.CurrentGrid == null) return;
                    cbo.OnSelectedItem = dr =>
                    {
                        if (dr == null) return;
                        AdaGrid grd = cbo.CurrentGrid;
                        var colName = "MoHinhGia";
                        // Grids without a MoHinhGia column are left untouched.
                        if (!grd.Cols.Contains(colName))
                        {
                            return;
                        }
                        string colGia = "DonGia";
                        // Wholesale invoices keep the price in GiaBan; every other form uses
                        // DonGia.
                        if (grd.FindForm() is S04F_HoaDonBanSi) colGia = "GiaBan";

                        try
                        {
                            grd.Redraw = false;

                            grd.EditorText = CoreCols.GetString("Code", dr);
                            grd[grd.Row, colName] = CoreCols.GetString("Code", dr);
                            SydaraComboBox cboMaBienThe = grd.FindCombo("MaBienThe");
                            if (cboMaBienThe != null)
                            {
                                // The variant list is loaded on demand so the lookup below has
                                // rows to search.
                                if (cboMaBienThe.DataSource == null)
                                    cboMaBienThe.LoadData(false);
                                var drBT =
                                    DataUtil.SelectOne(cboMaBienThe.DataSource, $"Code='{grd[grd.Row, "MaBienThe"]}'");
                                if (!string.IsNullOrEmpty(colGia) || !string.IsNullOrWhiteSpace(colGia))
                                {
                                    var code = CoreCols.GetInt("Code", dr, 0);
                                    // A model code below 2 takes GiaDVTCB, anything else GiaDVTCW;
                                    // e.g. Code 1 → GiaDVTCB, Code 2 → GiaDVTCW. A non-numeric
                                    // code reads as 0 and also takes GiaDVTCB.
                                    grd[grd.Row, colGia] = code < 2 ? CoreCols.GetDouble("GiaDVTCB", drBT) : CoreCols.GetDouble("GiaDVTCW", drBT);
                                }

                            }
                        }
                        catch(Exception exc )
                        {
                            Msg.LogError(exc);
                        }
                        finally
                        {
                            // Runs even after an exception, recalculating TienCK2, TienVAT,
                            // TienHang and ThanhTien for the current row before redraw is turned
                            // back on.
                            grd.Eval(grd.Rows[grd.Row],"TienCK2");
                            grd.Eval(grd.Rows[grd.Row], "TienVAT");
                            grd.Eval(grd.Rows[grd.Row], "TienHang");
                            grd.Eval(grd.Rows[grd.Row], "ThanhTien");
                            grd.Redraw = true;
                        }
                    };
                };
            }
        }
    }
}
