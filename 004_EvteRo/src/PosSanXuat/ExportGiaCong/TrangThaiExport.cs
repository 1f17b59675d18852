/*
 * A three-member enum with implicit values 0 to 2; TatCa is the default.
 */
namespace EvteRo.PosSanXuat.ExportGiaCong
{
    public enum TrangThaiExport
    {
        TatCa,

        ChuaExport,

        DaExport
    }
}
