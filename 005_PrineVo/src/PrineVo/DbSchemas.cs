/*
 * Reports whether any sysobjects row has the given name, so views or procedures with that name
 * also match.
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
            return Fields.ToInt(Db.QueryScalar(sql, "@Table", SqlDbType.NVarChar, table ?? string.Empty), 0) > 0;
        }
    }
}
