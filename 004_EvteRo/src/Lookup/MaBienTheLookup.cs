/*
 * Fills a combo from the S00S_GetList_MaBienThe procedure, called with the current language as
 * @lang. In a grid, a pick copies the MaBienThe value into the editor and the MaHang, TenHang,
 * MaDVT and MaKho values into the row. The aaInsertRowNull property decides the blank row only
 * outside a grid.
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
    public class MaBienTheLookup: SydaraLookup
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
                    cbo.AddStore("S00S_GetList_MaBienThe");
                    // lg is the inherited language value and is passed as it is.
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;
                            // The editor gets MaBienThe, not a Code column, while the item's own
                            // code goes into MaHang.
                            grid.EditorText =CoreCols.GetString("MaBienThe", dr);
                            CoreCols.SetValue("MaHang", grid, CoreCols.GetString("MaHang", dr));
                            CoreCols.SetValue("TenHang", grid, CoreCols.GetString("TenHang", dr));
                            CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", dr));
                            CoreCols.SetValue("MaKho", grid, CoreCols.GetString("MaKho", dr));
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
