/*
 * SQL text paired with named parameter values keyed by name.
 */
using System.Collections.Generic;

namespace PrineVo.DbSql
{
    public interface ISqlQuery
    {
        string Query { get; set; }
        IDictionary<string, object> Params { get; set; }
    }
}
