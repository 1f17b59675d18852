/*
 * Lookup editor that is usable only when PosThietLap.YTPTBanHang is set. Its list comes from the
 * DanhMucs.GetCodeName_SalesOrigin method group, which is passed to WithFetchTable.
 */
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using PrineVo.Core;
using System.Windows.Forms;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupSalesOriginID : LookupEditor
    {
        public override bool AllowUse
        {
            get
            {
                return PosThietLap.YTPTBanHang;
            }
        }
        public override void Setup()
        {
            cbo.WithFetchTable(DanhMucs.GetCodeName_SalesOrigin);
        }
    }
}
