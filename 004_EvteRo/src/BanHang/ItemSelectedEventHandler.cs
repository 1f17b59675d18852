/*
 * A delegate type whose handlers take an array of DataRow and return nothing.
 */
using System.Data;

namespace EvteRo.BanHang
{
    public delegate void ItemSelectedEventHandler(DataRow[] rows);
}
