/*
 * Declares an empty class with no members or behavior.
 */
namespace EvteRo.MuaHang
{
    class AllBaoCaoMuaHangLoaders
    {
    }
}
