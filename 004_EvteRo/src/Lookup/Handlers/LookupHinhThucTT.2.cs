/*
 * Defines the payment-method lookup, which is filtered locally rather than by re-querying.
 * GetSource and GetSourceNH fetch method lists through a stored procedure, keyed by an optional
 * type code. ComboMaster_HTTT points a standalone combo at this lookup by its type.
 */
using System;
using System.Data;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Hình thức thanh toán.
    /// </summary>
    public sealed class LookupHinhThucTT : LookupDefinition
    {
        public LookupHinhThucTT()
        {
            Label = "Hình thức";
            MenuFormList = "lblS009_HinhThucTT";
            SQL = "SELECT Code=Ma,[Name]=Ten_V FROM dbo.S00T_HinhThucTT";
            LocalFilterOnly = true;
            ConfigureCombo = cbo =>
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }

        /// <summary>Nguồn NH.</summary>
        public static DataTable GetSourceNH() => GetSource("NH");

        public static DataTable GetSource(string hinhThuc = "")
        {
            // The type is upper-cased before it is sent, so "nh" and "NH" are treated the same.
            // Null or empty input sends an empty string.
            var t = string.IsNullOrEmpty(hinhThuc) ? "" : hinhThuc.ToUpper();
            return Db.FetchTable("S00S_GetCodeName_HinhThucTT @Lang, @Type",
                "@Lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@Type", SqlDbType.NVarChar, t);
        }
         
        public static void ComboMaster_HTTT(SydaraComboBox cbo)
        {
            cbo.LookupKey = typeof(LookupHinhThucTT);
        }
    }
}
