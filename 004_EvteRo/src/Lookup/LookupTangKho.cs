/*
 * Lookup editor over the S00T_DMTangKho rows with Huy=0, usable only when PosThietLap.QLViTriKho
 * is set. The chosen Code is written to the grid's ViTriKho column.
 */
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;

using TalriRo;
using EvteRo;
using EvteRo;
using EvteRo.Pos_DanhMuc;
using PrineVo.Sync;
using EvteRo.DataSync;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupTangKho : LookupEditor
    {
        public override bool AllowUse
            => PosThietLap.QLViTriKho;
        public override void Setup()
        {
            // Ma and Ten_V become Code and Name. GhiChu, Loai and Nhom are extra columns.
            cbo.AddSQL("select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMTangKho where Huy=0");
            cbo.WithBindColToGrid(Cols.ViTriKho, "Code");
        }
    }
}
