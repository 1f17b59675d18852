/*
 * Declares one query, BCTonKho, which returns a DataTable for a given TonKhoRequest.
 */
using System.Data;
namespace RenneNia.TonKho
{
    public interface ITonKhoLoader
    {
        DataTable BCTonKho(TonKhoRequest request);
    }
}
