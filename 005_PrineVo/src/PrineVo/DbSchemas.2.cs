/*
 * Checks whether any object with the given name is listed in dbo.sysobjects, so a table, view or
 * procedure of that name all count.
 */
using System.Data;
using TalriRo;

namespace PrineVo
{
    public class DbSchemas
    {
        public static bool ExistsTable(string table)
        {
            var sql = "SELECT count(*) FROM dbo.sysobjects WITH(NOLOCK) WHERE name = @Table";
            var n = Db.QueryScalar(sql, "@Table", SqlDbType.NVarChar, table).ToInt();
            return n > 0;
        }
    }
}
