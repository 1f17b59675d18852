/*
 * Declares one query, ChiPhiDoanhNghiep, which maps a ThuChiRequest to a DataTable of results.
 */
using System.Data;

namespace RenneNia.ThuChi
{
    public interface IThuChiLoader
    {
        DataTable ChiPhiDoanhNghiep(ThuChiRequest request);


      
    }
}
