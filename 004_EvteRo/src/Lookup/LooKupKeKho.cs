/*
 * Lookup editor that fills its combo with an inline SQL query over S00T_DMKeKho, and binds the
 * chosen Code to the grid's ViTriKho column.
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
internal class LooKupKeKho : LookupEditor
    {
        public override void Setup()
        {
            // Only rows with Huy=0 are listed. Ma and Ten_V are aliased to Code and Name, and
            // GhiChu, Loai and Nhom come along as extra columns.
            cbo.AddSQL("select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMKeKho where Huy=0");
            cbo.WithBindColToGrid(Cols.ViTriKho, "Code");
        }
    }
}
