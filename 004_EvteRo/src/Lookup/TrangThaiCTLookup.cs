/*
 * Fills a combo from the cboTrangThaiCT system value list, visible only when
 * PosThietLap.AR_QuanLyTinhTrang_HDS is set. In a grid, a pick writes the Code into the editor;
 * outside a grid, a blank row is added. When UseStatus is set, the data is loaded at once and the
 * row marked MacDinh is selected as the default.
 */
using Sydara.Lookup;
using PrineVo.Core.DataFuncs;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    class TrangThaiCTLookup : PrineVo.SydaraLookup
    {
        public override Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (PrineVo.SydaraComboBox cbo)
                {
                    cbo.WithFetchTable(() =>
                    {
                        return SysList.GetValueList("cboTrangThaiCT");
                    });
                    cbo.Visible = PosThietLap.AR_QuanLyTinhTrang_HDS;
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            cbo.CurrentGrid.EditorText = TalriRo.CoreCols.GetString("Code", dr);
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = true;
                    }
                    if (cbo.UseStatus)
                    {
                        // Loading here, during configuration, fills DataSource so that the default
                        // can be chosen before the list is opened.
                        cbo.LoadData(false);
                        // The column check keeps the filter from running on a table without
                        // MacDinh.
                        if (cbo.DataSource != null && cbo.DataSource.Columns.Contains("MacDinh"))
                        {
                            // Selects the Code of the row whose MacDinh is True; for example, if
                            // the row with Code A has MacDinh True, SelectedValue becomes A.
                            string macDinh = PrineVo.DataUtil.SelectOneReturnString(cbo.DataSource, "MacDinh='True'", "Code");
                            cbo.SelectedValue = macDinh;
                        }
                    }
                };
            }
        }
    }
}
