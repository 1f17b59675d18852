/*
 * Produces the expense report by running S10S_BC_THChiPhiCuaDN over the request's converted date
 * range, with @MaPhi fixed to an empty string and @lang from the current request; the request's
 * code fields are not sent.
 */
using TalriRo;
using WelteRex;
using RenneNia.BanHang;
using RenneNia.Loaders;
using System.Data;
using NLog;

namespace RenneNia.ThuChi
{
    class ThuChiLoader : AbstractLoader, IThuChiLoader
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        public DataTable ChiPhiDoanhNghiep(ThuChiRequest request)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BC_THChiPhiCuaDN",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(request.dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(request.dDenNgay),
                    "@MaPhi", SqlDbType.NVarChar, "",
                    "@lang", SqlDbType.NVarChar , lg
                    });
                return dt;
            }
        }    
    }
}
