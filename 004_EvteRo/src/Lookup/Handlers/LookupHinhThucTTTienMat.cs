/*
 * Same S00T_HinhThucTT lookup as LookupHinhThucTT, except the query keeps only rows whose Ma is
 * 'TM'. Both combo types share the ConfigureGridOrNull setup.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHinhThucTTTienMat : LookupDefinition
    {
        public LookupHinhThucTTTienMat() {
            Label = "Hình thức";
            MenuFormList = "lblS009_HinhThucTT";
            SQL = "SELECT Code=Ma,[Name]=Ten_V FROM dbo.S00T_HinhThucTT where Ma='TM'";
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                BanHangLookupDefinitions.ConfigureGridOrNull(cbo);
            };
        }
    }
}
