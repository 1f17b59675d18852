/*
 * Declares one operation, DoanhThuNgay, which turns a BanHangRequest into a DataTable.
 */
namespace RenneNia.BanHang
{
    public interface IBanHangLoader
    {
        System.Data.DataTable DoanhThuNgay(BanHangRequest request);
    }
}
