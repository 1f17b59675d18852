/*
 * Builds the stock report from S10S_BC_TonKho as of dDenNgay alone, so TuNgay has no effect, and
 * an unset or unconvertible DenNgay means as of now. MaKho and MaHang pass through as sent, empty
 * by default.
 */
using WelteRex;
using RenneNia.Loaders;
using System.Data;
using NLog;
using TalriRo;

namespace RenneNia.TonKho
{
    class TonKhoLoader : AbstractLoader, ITonKhoLoader
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        
        public DataTable BCTonKho(TonKhoRequest request)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BC_TonKho",
                    new object[] { "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(request.dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, request.MaKho,
                 "@MaHang", SqlDbType.NVarChar, request.MaHang,
                 "@lang", SqlDbType.NVarChar, lg
                    });
                return dt;
            }
        }    
    }
}
