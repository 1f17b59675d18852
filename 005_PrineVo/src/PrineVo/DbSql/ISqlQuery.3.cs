/*
 * Contract that pairs SQL text with its named parameter values.
 */
using Dapper;
using System.Collections.Generic;

namespace PrineVo.DbSql
{
    public interface ISqlQuery
    {
        string Query { get; set; }
        IDictionary<string, object> Params { get; set; }
    }

}
