/*
 * Stores a key/value pair on the innermost exception, found through GetBaseException, so the
 * context travels with the root cause.
 */
using System;


namespace PrineVo.DbSql
{
    public static class ExceptionExtensions
    {
        public static void SetData(this Exception exception, string property, object value)
        {
            exception.GetBaseException().Data[property] = value;
        }
    }
}
