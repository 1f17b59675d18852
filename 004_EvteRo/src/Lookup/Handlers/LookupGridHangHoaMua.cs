/*
 * Defines a purchase-item lookup that takes its metadata from ProductMetadata with the flag false
 * and uses ConfigurePurchase for both combo kinds. The two static overloads register it on the
 * Cols.MaBienThe column of an AdaGrid or a FlatGrid. They pass the caller's row callback as
 * onSelect.
 */
using Sydara.Lookups;
using TalriRo;
using EvteRo.Lookup.Handlers;
using System.Data;
using System.Linq;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup Grid Generic cho Giá mua

    /// </summary>
    public sealed class LookupGridHangHoaMua : LookupDefinition
    {
        public LookupGridHangHoaMua()
        {
            Label = "Hàng hóa mua";
            LookupHangHoaSetup.ProductMetadata(this, false);
            ConfigureForm = LookupHangHoaSetup.ConfigurePurchase;
            ConfigureFlatGridCombo = LookupHangHoaSetup.ConfigurePurchase;
        }

        public static void ComboGrid_MaHangGiaMua(PrineVo.AdaGrid grid, System.Action<DataRow> onSelectedRow)
        {
            // Registration here is unconditional, unlike the multi-unit check in ComboGrid_DVT.
            grid.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaMua", onSelect: onSelectedRow);
        }

        public static void ComboGrid_MaHangGiaMua(PrineVo.FlatGrid grid, System.Action<DataRow> onSelectedRow)
        {
            grid.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaMua", onSelect: onSelectedRow);
        }
    }
}
