/*
 * Declares an internal class that has no members or behaviour.
 */
namespace EvteRo.MuaHang
{
    class AllBaoCaoMuaHangLoaders
    {
    }
}
