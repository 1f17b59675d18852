/*
 * Defines a purchase-barcode lookup. It takes its product metadata from LookupHangHoaSetup and
 * gives the form combo and the flat-grid editor the same purchase setup.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core;

namespace EvteRo.Lookup.Handlers
{
    internal class ProductLookupDefinitions
    {
    }

    public sealed class LookupBarcodeMua : Sydara.Lookups.LookupDefinition
    {
        public LookupBarcodeMua()
        {
            Label = "Barcode hàng mua";
            LookupHangHoaSetup.ProductMetadata(this, false);
            // Both combo kinds get the same ConfigurePurchase call, so a change for one kind
            // should be made for the other too.
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                LookupHangHoaSetup.ConfigurePurchase(cbo);
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                LookupHangHoaSetup.ConfigurePurchase(cbo);
            };
        }
    }
}
