/*
 * Defines two sale-item lookups that differ only in the boolean passed to LookupHangHoaSetup. Each
 * sets its label, lets ProductMetadata fill in the lookup's metadata, and configures both form and
 * flat-grid combos through ConfigureProduct with LoaiBangGia.Ban.
 */
using Sydara.Lookups;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridHangHoaBan : LookupDefinition
    {
        public LookupGridHangHoaBan()
        {
            Label = "Hàng hóa bán";
            LookupHangHoaSetup.ProductMetadata(this, false);
            ConfigureForm = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, PrineVo.LoaiBangGia.Ban, false);
            ConfigureFlatGridCombo = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, PrineVo.LoaiBangGia.Ban, false);
        }
    }

    public sealed class LookupGridHangHoaBanRutGon : LookupDefinition
    {
        public LookupGridHangHoaBanRutGon()
        {
            Label = "Hàng hóa bán";
            // The same true flag goes to ProductMetadata and to both ConfigureProduct calls.
            LookupHangHoaSetup.ProductMetadata(this, true);
            ConfigureForm = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, PrineVo.LoaiBangGia.Ban, true);
            ConfigureFlatGridCombo = cbo => LookupHangHoaSetup.ConfigureProduct(cbo, PrineVo.LoaiBangGia.Ban, true);
        }
    }
}
