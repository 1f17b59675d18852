// Members of DanhMucs that callers use and only the older copy 004_EvteRo/src/PosDanhMuc.cs
// (class PosDanhMuc, left out of the build as list (b)) defines; copied from that file unchanged.
using TalriRo;
using WelteRex;
using PrineVo;
using System.Data;

namespace EvteRo
{
    public partial class DanhMucs
    {
        /// <summary>
        /// Read fresh from the current request on each access; the queries below put it straight
        /// into their SQL text, where 'v' selects the Vietnamese name columns and any other value
        /// the English ones.
        /// </summary>
        private static string lg => GlobalRequest.Request.Language;

        public static DataTable GetCodeName_DVT()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_DVT");
        }

        /// <summary>
        /// Unlike the cached lists around it, this runs the procedure on every call, through a
        /// DbExecutor that the using block disposes.
        /// </summary>
        public static DataTable GetCodeName_KyTaiChinh()
        {
            using (var db = new DbExecutor())
            {
                return db.ExecQuery_ReturnTable("S00S_GetCodeName_KyTaiChinh");
            }
        }

        public static DataTable GetCodeName_LoaiPhieuTC()
        {
            return CacheFactory.FetchTable(Topic.Documents, "S00S_GetCodeName_LoaiPhieuTC '" + lg + "'");
        }

        public static DataTable GetCodeName_NhomHang()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_NhomHang '" + lg + "'");
        }

        public static DataTable GetCodeName_SalesOrigin()
        {
            // Name is Ten_V when the language is 'v', else Ten_E.
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name] =case when '" + lg + "' = 'v' then Ten_V else Ten_E end\r\n"
              + "from dbo.S00T_SalesOrigins");
        }

        public static DataTable GetData_CucHQ()
        {
            using (var db = new DbExecutor())
            {
                // Keeps only customs offices that are not cancelled (Huy null or 0) and have
                // LoaiHQ 'HQ'; the name is always the Vietnamese one.
                return db.ExecQuery_ReturnTable("SELECT Code = MaHQ,Name= TenHQ_V FROM dbo.S00T_CucHQ WHERE ISNULL(Huy,0) = 0 and LoaiHQ  = 'HQ'"
                       );
            }
        }

        public static DataTable GetData_LoaiTienTe()
        {
            return Db.QueryReturnTable("SELECT Code = LoaiTienTe,Name= case when '" + lg + "' = 'v' then TenTienTe_V else TenTienTe_E end FROM dbo.S00T_LoaiTienTe WHERE ISNULL(Huy,0) = 0");
        }

        public static string GetMaDaFromHopDong(string MaHopDong)
        {
            string strDa = "";
            // Any exception from the query makes the result "", so callers cannot tell a failed
            // lookup from an empty project code.
            try
            {
                string strSQL = "SELECT TOP(1) MaDA FROM dbo.S09T_HopDong_INFO WHERE ID2 = @ID2";
                // TOP(1) returns a single MaDA even when several contract rows share the same ID2.
                strDa = Db.QueryScalar<string>(strSQL, "@ID2", SqlDbType.NVarChar, MaHopDong);
            }
            catch
            {
                strDa = "";
            }
            return strDa;
        }
    }
}
