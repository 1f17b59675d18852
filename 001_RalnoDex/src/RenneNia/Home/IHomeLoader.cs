/*
 * Declares three queries, each of which takes a HomeRequest and returns its rows as a DataTable.
 */
using System.Data;
namespace RenneNia.Home
{
    public interface IHomeLoader
    {
        DataTable DoanhSoNhom(HomeRequest request);
        DataTable HangBanTheoNhomHang(HomeRequest request);
        DataTable KetQuaKinhDoanh(HomeRequest request);
    }
}
