/*
 * Lookup defined only by attributes. It declares five columns with captions and widths: IdLot,
 * SoLot, DoDay, DoRong and DoDai. It overrides nothing from LookupEditor.
 */
using System.Linq;
using PrineVo;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using TalriRo;
using EvteRo;
using PrineVo;
using PrineVo.Sync;
using EvteRo.Pos_Kho;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    [LookupColumn("IdLot", "Mã", 120)]
    [LookupColumn("SoLot", "Tên", 300)]
    [LookupColumn("DoDay", "Dày", 120)]
    [LookupColumn("DoRong", "Rộng", 120)]
    [LookupColumn("DoDai", "Dài", 120)]
    [LookupAttribute]
    public class LookupLotDate : LookupEditor
    {
    }
}
