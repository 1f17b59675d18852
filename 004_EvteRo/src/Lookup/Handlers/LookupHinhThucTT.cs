/*
 * Lookup over S00T_HinhThucTT with a fixed query filtered on the client side. It also provides
 * static helpers: GetSource fetches code/name pairs through a stored procedure using the user's
 * language and an optional code, and ComboMaster_HTTT points a combo at this lookup.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHinhThucTT : LookupDefinition
    {
        public LookupHinhThucTT() {
            Label = "Hình thức";
            MenuFormList = "lblS009_HinhThucTT";
            SQL = "SELECT Code=Ma,[Name]=Ten_V FROM dbo.S00T_HinhThucTT";
            // The SQL takes no @strFilter, so filtering happens only on the rows already loaded.
            LocalFilterOnly = true;
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }
        public static DataTable GetSourceNH() {
            return GetSource("NH");
        }
        public static DataTable GetSource(string hinhThuc = "") {
            // The code is upper-cased, so "nh" and "NH" produce the same call; null or empty
            // becomes an empty string.
            string arg = string.IsNullOrEmpty(hinhThuc) ? "" : hinhThuc.ToUpper();
            return Db.FetchTable("S00S_GetCodeName_HinhThucTT", new object[]
            {
                "@lang",
                SqlDbType.NVarChar,
                CurrentUser.Language,
                "@ht",
                SqlDbType.NVarChar,
                arg
            });
        }
        /// <summary>
        /// Setting LookupKey to this type makes the combo use this definition.
        /// </summary>
        public static void ComboMaster_HTTT(SydaraComboBox cbo) {
            cbo.LookupKey = typeof(LookupHinhThucTT);
        }
    }
}
