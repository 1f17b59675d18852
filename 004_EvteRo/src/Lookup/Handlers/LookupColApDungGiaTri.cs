/*
 * Defines the promotion value-type lookup: rows come from GetColApDungGT and show as two columns,
 * and a pick in a flat grid writes the row's Code into the editor text.
 */
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Loại giá trị (column của chương trình khuyến mãi).</summary>
    public sealed class LookupColApDungGiaTri : LookupDefinition
    {
        public LookupColApDungGiaTri()
        {
            Label = "Loại giá trị";
            ColumnHeaders = "Code|Loại giá trị";
            // Widths pair with the headers by position: Code gets 200 and the label column gets
            // 400.
            ColumnWidths = "200|400";

            FetchTable = () => Pos_KhuyenMai.PosKhuyenMais.GetColApDungGT();

            OnFlatGridSelect = (cbo, row) =>
            {
                // With no current grid data the selection is dropped and nothing is written.
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                }
            };
        }
    }
}
