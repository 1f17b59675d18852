/*
 * Fills a combo from the S06S_GetCodeName_LenhSX procedure called with @type 0. In a grid, a pick
 * only writes the row's Code into the editor. Outside a grid, on a form whose Name contains
 * DynamicView, a pick also copies the row's MaTP into the cboMaHang combo and its SoLuong into the
 * SLSanXuat number box. Either control is skipped if the form does not have it.
 */
using EvteRo.DanhMuc;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using TalriRo;
using PrineVo;
using Sydara;
using Sydara;
using Sydara.Lookup;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;

namespace EvteRo.Lookup
{
    public class LenhSXLookup: SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    // This value is set first and then overwritten by one of the two branches
                    // below.
                    cbo.aaInsertRowNull = aaInsertRowNull;
                    cbo.AddStore("S06S_GetCodeName_LenhSX");
                    // @type is 0 for every combo that this lookup configures.
                    cbo.AddParams("@type", SqlDbType.Int, 0);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;
                            grid.EditorText = TalriRo.CoreCols.GetString("Code", dr); 
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = aaInsertRowNull;
                        cbo.OnSelectedItem = dr =>
                        {
                            var frm = cbo.FindForm();
                            // On forms whose names do not contain DynamicView, a pick outside a
                            // grid copies nothing.
                            if(frm.Name.Contains("DynamicView"))
                            {
                                var cboMaHang = base.FindCombo(frm, "cboMaHang");
                                if(cboMaHang != null)
                                {
                                    cboMaHang.SelectedValue = TalriRo.CoreCols.GetString("MaTP", dr); 
                                }
                                // The two controls are looked up and filled independently, so a
                                // missing cboMaHang does not stop SLSanXuat from being set.
                                var num = base.FindNumber(frm, "SLSanXuat"); 
                                if(num != null)
                                {
                                    num.NumValue = TalriRo.CoreCols.GetDouble("SoLuong", dr);
                                } 
                            }
                        };
                    }
                };
            }
        }
    }
}
