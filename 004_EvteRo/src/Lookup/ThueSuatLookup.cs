/*
 * Offers tax codes from S00S_GetCodeNhame_ThueSuat for the current language. In a grid, a pick
 * copies the chosen code into ThueSuat and its Name into both TyleThue and TyLeVAT, then
 * recomputes the tax amount from the row's ThanhTienVC.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using PrineVo;
using TalriRo;

namespace EvteRo.Lookup
{
    [Lookup]
    class ThueSuatLookup : SydaraLookup
    {
        [LookupColumn("Mã thuế", 200)]
        public string Code { get; set; }

        [LookupColumn("Tỷ lệ", 450)]
        public string Name { get; set; }

        public static DataTable GetCodeName_ThueSuat()
        {
            return Db.FetchTable("S00S_GetCodeNhame_ThueSuat '" + lg + " '");
        }
        protected override string MenuFormList
        {
            get { return "lblS008_DMThueSuat"; }
        }

        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.WithFetchTable(() => GetCodeName_ThueSuat());
            if (cbo.CurrentGrid != null)
            {
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    var grid = cbo.CurrentGrid;
                    // A null pick leaves every tax field of the row as it was.
                    if (dr == null)
                    {
                    }
                    else
                    {
                        grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));

                        CoreCols.SetValue("ThueSuat",grid, CoreCols.GetString("Code", dr));
                        CoreCols.SetValue("TyleThue", grid, CoreCols.GetString("Name", dr));
                        CoreCols.SetValue("TyLeVAT", grid, CoreCols.GetString("Name", dr));

                        double ThanhTien = CoreCols.GetDouble(Cols.ThanhTienVC, grid);
                        // The code value itself is used as the multiplier: with ThanhTienVC
                        // 2,000,000 and Code 0.1, TienThue becomes 200,000.
                        double TienThue = ThanhTien * CoreCols.GetDouble( "Code", dr);

                        // The same amount goes to TienThue and TienVAT, so the two columns always
                        // match after a pick.
                        CoreCols.SetValue("TienThue", grid, TienThue);

                        CoreCols.SetValue("TienVAT", grid, TienThue);
                    }
                });
            }
        };
    }
}
