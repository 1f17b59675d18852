/*
 * None is 0; the other 25 members take the values 1 to 25 by position.
 */
namespace TalriRo.DataFuncs.LoadRefs
{
	public enum LoaiCT
	{
		None = 0,
		HDMH,
		HDBH,
		HDBLe,
		PNK,
		PXK,
		PCK,
		XNVL,
		KHTraHang,
		TraHangNCC,
		CCN,
		CKH,
		CTK,
		CTH,
		TCN,
		TKH,
		TTK,
		TTH,
		NGC,
		XGC,
		PQT,
		PHD,
		PBG,
		LGC,
		DHM,
		DHB
	}
}
