/*
 * Supplies a lookup editor whose combo lists four fixed production-type codes with their
 * Vietnamese names.
 */
using Sydara.Lookup;
using PrineVo;

namespace EvteRo.PosSanXuat
{
    [Sydara.Lookup.LookupAttribute]
    public class LookupLoaiSanXuat : LookupEditor
    {
        public override void Setup()
        {
            // The pairs are given inline as code then name, so adding a type means appending one
            // more pair.
            this.cbo.WithFetchTable(() =>
                DbFuncs.DtCodeName("SX", "Sản xuất",
                                    "KH", "Kế hoạch",
                                    "BG", "Báo giá",
                                    "SO", "Đơn hàng bán"
                ));
        }

    }
}
