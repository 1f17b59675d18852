using PrineVo.Reports;
using Sydara.Lookups;
using System;
using System.Data;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// The lookup forms that report definitions call besides AddLookup(name, label, LookupType):
    /// the lookup given by its class (typeof) or by its registered key, with a start value and
    /// the parameter's SQL type. In namespace PrineVo so that report definitions without
    /// using PrineVo.Reports see them too.
    /// </summary>
    public static class ParameterBaseLookupForms
    {
        /// <summary>Lookup given by its class; value is the start value, dbType the parameter's SQL type.</summary>
        public static T AddLookup<T>(this ParameterBase<T> def, string paramName, string label, Type lookupKey,
            object value = null, SqlDbType dbType = SqlDbType.NVarChar) where T : ParameterBase<T>
        {
            def.AddLookupKey(paramName, label, lookupKey);
            var param = def.Parameters.LastOrDefault();
            if (param != null)
            {
                param.DbType = dbType;
                if (value != null) param.Value = value;
            }
            return (T)def;
        }

        /// <summary>Lookup given by the key it is registered under in LookupRegistry (its class name).</summary>
        public static T AddLookup<T>(this ParameterBase<T> def, string paramName, string label, string lookupKey,
            object value = null, SqlDbType dbType = SqlDbType.NVarChar) where T : ParameterBase<T>
        {
            return def.AddLookup(paramName, label, LookupRegistry.Resolve(lookupKey), value, dbType);
        }
    }
}
