/*
 * Fills a combo box with Code/Name pairs from S00T_KhachHang rows whose SuDung and isTaiXe both
 * equal 1.
 */
using System.Data;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using PrineVo;

namespace EvteRo.Lookup
{
    [Lookup]
    class TaiXeLookup : PrineVo.SydaraComboBox
    {
        /// <summary>
        /// ISNULL makes a null SuDung count as 0, so rows with no SuDung value are left out.
        /// </summary>
        public static DataTable GetCodeName_TaiXe() => Db.QueryReturnTable("SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isTaiXe = 1");
        public override void Setup()
        {
            WithFetchTable(() => GetCodeName_TaiXe());
            aaInsertRowNull = true;
        }
    }
}
