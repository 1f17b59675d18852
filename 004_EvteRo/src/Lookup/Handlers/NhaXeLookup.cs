/*
 * Lists customers flagged with both SuDung and isNhaXe as Code/Name rows, counting null flags as 0
 * so those rows are left out. The combo gets aaInsertRowNull set and fetches through this query.
 */
using System;
using System.Data;

using System.Linq;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    class NhaXeLookup : SydaraLookup
    {
        public static DataTable GetCodeName_NhaXe()
        {
            var result = Db.QueryReturnTable(
    "SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isnull(isNhaXe,0) = 1");

            return result;
        }
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(new Func<DataTable>(GetCodeName_NhaXe));
        };
    }
}
