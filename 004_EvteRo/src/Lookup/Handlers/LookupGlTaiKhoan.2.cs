/*
 * Defines an account lookup whose combo is set up entirely by GLEditor.GLComboG_TaiKhoan for the
 * MaTaiKhoan column.
 */
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGlTaiKhoan : LookupDefinition
    {
        public LookupGlTaiKhoan()
        {
            ConfigureCombo = cbo =>
                GLEditor.GLComboG_TaiKhoan(cbo, "MaTaiKhoan", "", 0, 1);
        }
    }
}
