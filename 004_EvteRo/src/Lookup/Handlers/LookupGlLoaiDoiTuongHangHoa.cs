/*
 * Defines a lookup whose rows come from SysList.GL_LoaiDoiTuong_HH, with no other settings.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGlLoaiDoiTuongHangHoa : LookupDefinition
    {
        public LookupGlLoaiDoiTuongHangHoa()
        {
            FetchTable = SysList.GL_LoaiDoiTuong_HH;
        }
    }
}
