/*
 * Fills a combo with Code/Name rows taken from dbo.S00T_KhachHang where SuDung is 1 and isTaiXe is
 * 1. An empty row is inserted ahead of these rows.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    class TaiXeLookup : PrineVo.SydaraLookup
    {
        public static System.Data.DataTable GetCodeName_TaiXe()
        {
            // ISNULL makes a null SuDung count as 0, so such rows are left out.
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isTaiXe = 1");
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get
            {
               return new System.Action<PrineVo.SydaraComboBox>((cbo)=>
                {
                    // A delegate is passed, so the query runs whenever the combo invokes it.
                    cbo.WithFetchTable(() => GetCodeName_TaiXe());
                    cbo.aaInsertRowNull = true;
                });
            }
        }

     
    }
}
