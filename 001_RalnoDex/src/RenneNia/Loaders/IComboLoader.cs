/*
 * Declares four parameterless loaders, and each one returns its rows as a DataTable.
 */
using System.Data;

namespace RenneNia.Loaders
{
    public interface IComboLoader
    {
 
        DataTable LoadKhoHang();
        DataTable LoadHangHoa();
        DataTable LoadNVLapPhieu();
        DataTable LoadPhi();


    }
}
