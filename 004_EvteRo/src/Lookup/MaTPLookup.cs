/*
 * Fills a combo from the S00S_GetCodeName_ThanhPham procedure, called with the current language as
 * @lang. In a grid, a pick copies the row's code, name, unit and MaKho into the row. The
 * aaInsertRowNull property decides the blank row only outside a grid; inside a grid the blank row
 * is always turned on.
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
    public class MaTPLookup: SydaraLookup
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
                    cbo.AddStore("S00S_GetCodeName_ThanhPham");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;
                            // Code goes both into the editor and into MaHang, so the cell text and
                            // the row's item code match.
                            grid.EditorText =CoreCols.GetString("Code",dr); 
                            CoreCols.SetValue("MaHang", grid, CoreCols.GetString("Code", dr));
                            CoreCols.SetValue("TenHang", grid, CoreCols.GetString("Name", dr));
                            CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", dr));
                            // MaKho is copied from the picked row and replaces any value the grid
                            // row already had.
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
