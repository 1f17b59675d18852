/*
 * Code list where None is 0 and each later name counts up by one, ending at DHB = 25.
 */
namespace TalriRo.DataFuncs.LoadRefs
{
    public enum LoaiCT { None = 0,
        HDMH, HDBH, HDBLe, PNK, PXK,PCK, XNVL, KHTraHang,
        TraHangNCC, CCN, CKH, CTK, CTH, TCN, TKH,
        TTK, TTH, NGC, XGC,PQT,PHD, PBG, LGC, DHM, DHB }
}
