/*
 * Callback type that hands a listener an array of data rows.
 */
using System.Data;

namespace EvteRo.BanHang
{
    public delegate void ItemSelectedEventHandler(DataRow[] rows);
}
