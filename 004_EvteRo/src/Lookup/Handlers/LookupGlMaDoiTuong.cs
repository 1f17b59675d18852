/*
 * Defines a lookup that sets up the combo through GLEditor.GLCombo_MaDoiTuong. It then registers a
 * MaDoiTuong start action that passes the grid's LoaiDoiTuong value as @LoaiDoiTuong.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGlMaDoiTuong : LookupDefinition
    {
        public LookupGlMaDoiTuong()
        {
            ConfigureCombo = cbo =>
            {
                GLEditor.GLCombo_MaDoiTuong(cbo);

                var grid = cbo.CurrentGrid;

                grid.WithStartAction("MaDoiTuong", editor =>
                    editor.UpdateParam("@LoaiDoiTuong",
                        CoreCols.GetInt("LoaiDoiTuong", grid)));
            };
        }
    }
}
