/*
 * Feeds a combo from the SyncNhomHang adapter: the combo is bound to the adapter and fetches its
 * rows through LoadComboData with no filters. A blank row is added whether or not the combo is in
 * a grid. In a grid, a pick copies the code into the editor and MaNhom and the name into TenNhom.
 */
using Sydara.Lookup;
using EvteRo.DataSync;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    class NhomHangLookup : PrineVo.SydaraLookup
    {
        protected override string MenuFormList
        {
            get
            {
                return "lblS003_NhomHH";
            }
        }
        public override Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (PrineVo.SydaraComboBox cbo)
                {
                    // The combo is bound to the adapter before its fetch function is set.
                    cbo.BindAdapter(SyncNhomHang.Self);
                    cbo.WithFetchTable(() =>
                    {
                        // Both LoadComboData arguments are null, so no filter is passed.
                        return SyncNhomHang.Self.LoadComboData(null, null);
                    });
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            var grid = cbo.CurrentGrid;
                            // A null row leaves the grid row unchanged.
                            if (dr == null)
                                return;
                            // The code is written to both the editor and MaNhom, so the two hold
                            // the same value.
                            grid.EditorText = TalriRo.CoreCols.GetString("Code", dr);
                            TalriRo.CoreCols.SetValue("MaNhom", grid, TalriRo.CoreCols.GetString("Code", dr));
                            TalriRo.CoreCols.SetValue("TenNhom", grid, TalriRo.CoreCols.GetString("Name", dr));
                        };
                    }
                    else
                    {
                        cbo.aaInsertRowNull = true;
                    }
                };
            }
        }
    }
}
