/*
 * Payment-plan picker read straight from S00T_KeHoacTT rows with LoaiKHTT 'DM'. In a grid,
 * choosing a plan writes its code to the cell and its SoNgayTT day count into DebtLimitDay.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class KHTTLookup : SydaraLookup
    {
        private static DataTable GetCodeName_KeHoachTT()
        {
            // Name is TenKHTT_V when lg equals 'v' and TenKHTT_E for any other value, null
            // included; quotes in lg are doubled before being placed in the text.
            return Db.QueryReturnTable("select Code=MaKHTT,[Name]=case when '" + (lg ?? "").Replace("'", "''") + @"' = 'v' then TenKHTT_V else TenKHTT_E end,SoNgayTT
from dbo.S00T_KeHoacTT where LoaiKHTT = 'DM'");
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.WithFetchTable(GetCodeName_KeHoachTT);
                    if (cbo.CurrentGrid != null)
                    {
                        cbo.OnSelectedItem = dr => {
                            AdaGrid grd = cbo.CurrentGrid;
                            grd.EditorText = CoreCols.GetString("Code", dr);
                            if(dr != null)
                            {
                                // GetInt with default 0, so a missing or empty SoNgayTT sets the
                                // limit to 0 days.
                                CoreCols.SetValue("DebtLimitDay", grd, CoreCols.GetInt("SoNgayTT", dr,0));
                            }
                        };
                    }
                };
            }
        }
    }
}
