using EvteRo.PosKho;
using PrineVo;

namespace EvteRo.PosGiaCong
{
    /// <summary>
    /// Listing of processing code-change transfers (GCCM), registered under
    /// S01F_BKPhieuCKhoCMa_GCCM by BKGiaCong.
    /// </summary>
    [MenuForm("lblS1002_BKPhieuCKhoCMa", "S01F_BKPhieuCKhoCMa_GCCM")]
    public class BkCKhoGiaCongLoader : BangKeMenuLoader { }
}
