/*
 * Status lookup whose rows come from the system list cboTrangThaiMH through a public static method
 * that other code can call. The form combo always has editing turned off, and no flat-grid
 * configuration is set.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupTrangThaiMH : LookupDefinition
    {
        public LookupTrangThaiMH() {
            FetchTable = new Func<DataTable>(GetListTrangThaiMH);
            ConfigureForm = delegate (SydaraComboBox cbo)
            {
                ((BaseEditor)cbo).AllowEdit = false;
            };
        }

        /// <summary>
        /// Purchase statuses of a sales order, from the system list cboTrangThaiMH.
        /// </summary>
        public static DataTable GetListTrangThaiMH()
        {
            return PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiMH");
        }
    }
}
