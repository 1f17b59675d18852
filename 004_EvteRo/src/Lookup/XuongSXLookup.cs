/*
 * Loads rows of S06T_XuongSX whose huy is unset or 0 into a combo when the combo is configured. In
 * a grid, a pick copies the row's code into the editor and its name into TenXuong. The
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
    public class XuongSXLookup: SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }

        private DataTable GetCodeName_XuongSX()
        {
            // ISNULL makes a missing huy count as 0, so those rows are listed too.
            string sql = "SELECT Code = MaXuong, Name = TenXuong_V FROM S06T_XuongSX WHERE isnull(huy,0) = 0";
            return Db.QueryReturnTable(sql);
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
                    // The query runs here, once for each configuration, and its table is assigned
                    // to the combo directly.
                    cbo.DataSource = GetCodeName_XuongSX();
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.aaInsertRowNull = true;
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            // A null row leaves the grid untouched.
                            if (dr == null)
                                return;
                            grid.EditorText = CoreCols.GetString("Code", dr); 

                            CoreCols.SetValue("TenXuong", grid, CoreCols.GetString("Name", dr));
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
