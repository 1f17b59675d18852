/*
 * Fills a combo from the S06S_GetCodeName_DinhMucSX procedure, filtered by @MaHang, which is the
 * value selected in the form's cboMaTP combo. ConfigureCombo registers the procedure and gives
 * @MaHang its first value. OnStartEdit then reloads @MaHang from cboMaTP each time editing starts,
 * so the filter follows later changes to that combo. In a grid, a pick writes the row's Code into
 * the editor.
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
    public class DinhMucSXLookup: SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }

        public override Action<SydaraComboBox> OnStartEdit
        {
            get
            {
                return delegate (PrineVo.SydaraComboBox cbo)
                {
                    var grid = cbo.CurrentGrid;
                    var form = cbo.FindForm();
                    var cboMaHang = FindCombo(form, "cboMaTP");
                    // Replaces the @MaHang value that was registered in ConfigureCombo with the
                    // one selected now.
                    cbo.UpdateParam("@MaHang", cboMaHang.SelectedValue);
                };
            }
        }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    // This value is set first and then overwritten by one of the two branches
                    // below.
                    cbo.aaInsertRowNull = aaInsertRowNull;
                    cbo.AddStore("S06S_GetCodeName_DinhMucSX");
                    // The null-conditional passes null for @MaHang when the form has no cboMaTP
                    // combo.
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, FindCombo(cbo.FindForm(), "cboMaTP")?.SelectedValue);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            // A null row leaves the editor unchanged.
                            if (dr == null)
                                return;
                            grid.EditorText = TalriRo.CoreCols.GetString("Code", dr); 
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = aaInsertRowNull;
                    }
                };
            }
        }
    }
}
