/*
 * Two lookups share the stored procedure S00S_GetCodeName_SoXe and differ only in the @isMooc bit:
 * MoocLookup passes true and SoXeLookup passes false. Each class also has a static
 * GetCodeName_SoXe that runs the same procedure as a text command. That method formats the bool
 * and the language code, and doubles any single quote in lg so it stays inside the quoted literal.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Sydara.Lookup;
using PrineVo;
using TalriRo;
using EvteRo;

namespace EvteRo.Lookup.Handlers
{
    class MoocLookup : SydaraLookup
    {
        public bool IsMooc { get; set; }
        public static DataTable GetCodeName_SoXe(bool isMooc)
        {
            // string.Format writes the bool as True or False, and a null lg becomes an empty
            // string. For example, isMooc false with lg v yields S00S_GetCodeName_SoXe False,'v'.
            return Db.QueryReturnTable(string.Format(@"S00S_GetCodeName_SoXe {0},'{1}'", isMooc, (lg ?? "").Replace("'", "''")));
        }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // The parameters are fixed when the delegate runs, so the IsMooc property does
                    // not change what this combo loads.
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_SoXe");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);
                    cbo.AddParams("@isMooc", SqlDbType.Bit, true);

                };
            }
        }
    }

    class SoXeLookup : SydaraLookup
    {
        public static DataTable GetCodeName_SoXe(bool isMooc)
        {
            return Db.QueryReturnTable(string.Format(@"S00S_GetCodeName_SoXe {0},'{1}'", isMooc, (lg ?? "").Replace("'", "''")));
        }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.AddStore("S00S_GetCodeName_SoXe");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, SydaraLookup.lg);
                    cbo.AddParams("@isMooc", SqlDbType.Bit, false);

                };
            }
        }
    }

}
