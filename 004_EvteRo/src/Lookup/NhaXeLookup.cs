/*
 * Fills a combo, with a blank row, from the S00T_KhachHang rows whose SuDung and isNhaXe are both
 * 1; no selection handler is set.
 */
using PrineVo.Core;
using PrineVo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    class NhaXeLookup : SydaraLookup
    {
        public static DataTable GetCodeName_NhaXe()
        {
            // ISNULL treats a missing flag as 0, so a row with either flag unset is left out.
            string sql = "SELECT Code = MaKH,Name= TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0) = 1 and isnull(isNhaXe,0) = 1";
            return Db.QueryReturnTable(sql);
        }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    cbo.aaInsertRowNull = true;
                    // GetCodeName_NhaXe is passed as the fetch function, so the query runs when
                    // the combo asks for data.
                    cbo.WithFetchTable(GetCodeName_NhaXe);
                };
            }
        }
    }
}
