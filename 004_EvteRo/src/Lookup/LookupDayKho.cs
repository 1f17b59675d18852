/*
 * Lookup editor over the S00T_DMDayKho rows with Huy=0, with Ma and Ten_V aliased as Code and
 * Name. When a host grid exists, the chosen Code is written to the ViTriKho column.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using EvteRo;
using TalriRo;
using TalriRo;
using PrineVo;
using EvteRo;
using C1.Win.C1FlexGrid;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo;
using EvteRo;
using EvteRo;
using PrineVo.Controls;
using PrineVo.Core;
using static System.Windows.Forms.AxHost;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupDayKho : LookupEditor
    {
        public override void Setup()
        {
            cbo.AddSQL("select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMDayKho where Huy=0");
            // The binding needs the host grid g. Without one, only the SQL query is configured.
            if (this.g != null)
            {
                cbo.WithBindColToGrid(Cols.ViTriKho, "Code");
            }
        }
    }
}
