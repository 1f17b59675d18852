/*
 * Declares an empty internal class with no fields or methods in the MuaHang namespace.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using EvteRo.PosBanHang;
using FastReport;
using System.Windows.Forms;
using System.Windows.Media.Converters;

namespace EvteRo.MuaHang
{
    internal class AllBaoCaoMuaHangLoaders
    {
        


    }

}
