/*
 * Lists the rows of S00T_DauXe whose Huy is unset or 0, with TaiTrong and a bindingQty flag, for a
 * combo that always has a blank row. In a grid, a pick copies the code into the editor and the
 * MaXe column. If the flag is set, TaiTrong is also copied into SoLuong.
 */
using PrineVo.Core;
using PrineVo;
using TalriRo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class DauXeLookup : SydaraLookup
    {
        public static DataTable GetData_DauXe()
        {
            // ISNULL turns a missing bindingQty into 0, which reads as false when a row is picked.
            string sql = "SELECT Code = MaXe,Name=TenXe_V,TaiTrong,isnull(bindingQty,0) as bindingQty  FROM dbo.S00T_DauXe WHERE ISNULL(Huy,0) = 0";
            return Db.QueryReturnTable(sql);
        }
        protected override string MenuFormList
        {
            get
            {
                return "lblLG_DMDauXe";
            }
        }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    cbo.WithFetchTable(() => GetData_DauXe());
                    cbo.aaInsertRowNull = true;
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.OnSelectedItem = delegate (DataRow dr)
                        {
                            AdaGrid grid = cbo.CurrentGrid;
                            if (dr == null)
                                return;
                            // The code is written to both the editor and MaXe, so the two hold the
                            // same value.
                            grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                            CoreCols.SetValue("MaXe", grid, CoreCols.GetString("Code", dr));
                            // Both spellings of the column are checked and either one being true
                            // enables the copy; false is the default for each read.
                            bool bindingQty = CoreCols.GetBool("bindingQty", dr,false) || CoreCols.GetBool("BindingQty", dr,false);
                            // For example, bindingQty 1 and TaiTrong 5 set SoLuong to 5; with
                            // bindingQty 0, SoLuong keeps its old value.
                            if (bindingQty){
                                CoreCols.SetValue("SoLuong", grid, CoreCols.GetDouble("TaiTrong", dr));
                            }

                        };
                    }

                };
            }
        }
    }
}
