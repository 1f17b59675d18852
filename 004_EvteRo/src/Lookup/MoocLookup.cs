/*
 * Configures a vehicle-number combo over stored procedure S00S_GetCodeName_SoXe, using the current
 * language and @isMooc set to true, with an empty first choice. A static helper runs the same
 * procedure directly and returns its table.
 */
using System;
using System.Data;
using System.Linq;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using PrineVo;

namespace EvteRo.Lookup
{
    class MoocLookup : SydaraLookup
    {
        public static DataTable GetCodeName_SoXe(bool isMooc)
        {
            return Db.QueryReturnTable(string.Format("S00S_GetCodeName_SoXe {0},'{1}'", isMooc,lg));
        }
        public bool IsMooc { get; set; }
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            cbo.AddStore("S00S_GetCodeName_SoXe");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, lg);
            cbo.AddParams("@isMooc", System.Data.SqlDbType.Bit, true);
        };
    }
}
