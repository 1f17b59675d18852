/*
 * A variant of the payment-method lookup whose SQL returns only the row with code 'TM'. It shares
 * the grid setup and form list of LookupHinhThucTT.
 */
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHinhThucTTTienMat : LookupDefinition
    {
        public LookupHinhThucTTTienMat()
        {
            Label = "Hình thức";
            MenuFormList = "lblS009_HinhThucTT";
            SQL = "SELECT Code=Ma,[Name]=Ten_V FROM dbo.S00T_HinhThucTT where Ma='TM'";
            ConfigureCombo = cbo =>
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }
    }
}
