using System.Data;

namespace EvteRo.PosSanXuat
{
    /// <summary>
    /// Production lists as the module's listings call them (PosSanXuats.Cbo_LoaiSX); the lists
    /// themselves are kept in PosSanXuat.
    /// </summary>
    public static class PosSanXuats
    {
        public static DataTable Cbo_LoaiSX() => PosSanXuat.Cbo_LoaiSX();
    }
}
