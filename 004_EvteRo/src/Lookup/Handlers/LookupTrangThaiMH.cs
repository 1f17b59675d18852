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
            FetchTable = new Func<DataTable>(PrineVo.Core.DataFuncs.SysList.GetListTrangThaiMH);
            // The field is always read-only on forms. Flat grids have no configurer here.
            ConfigureForm = delegate (SydaraComboBox cbo)
            {
                ((BaseEditor)cbo).AllowEdit = false;
            };
        }
    }
}
