/*
 * Configures the vehicle-number combo over S00S_GetCodeName_SoXe, using the current language and
 * @isMooc false, with an empty first choice. The static helper calls the same procedure directly
 * for whichever flag value is passed.
 */
using Sydara.Lookup;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using System;
using System.Data;

namespace EvteRo.Lookup
{
    class SoXeLookup : SydaraLookup
    {
        public static DataTable GetCodeName_SoXe(bool isMooc)
        {
            return Db.QueryReturnTable(string.Format("S00S_GetCodeName_SoXe {0},'{1}'", isMooc,lg));
        }
        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            cbo.AddStore("S00S_GetCodeName_SoXe");
            cbo.AddParams("@lang",SqlDbType.NVarChar, lg);
            cbo.AddParams("@isMooc",SqlDbType.Bit, false);
        };
    }
}
