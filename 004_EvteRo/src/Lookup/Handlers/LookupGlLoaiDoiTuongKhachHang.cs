/*
 * Defines a lookup whose rows come from SysList.GL_LoaiDoiTuong_KH, with no other settings.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGlLoaiDoiTuongKhachHang : LookupDefinition
    {
        public LookupGlLoaiDoiTuongKhachHang()
        {
            FetchTable = SysList.GL_LoaiDoiTuong_KH;
        }
    }
}
