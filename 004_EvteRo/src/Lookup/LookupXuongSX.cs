/*
 * Lookup editor listing MaXuong and TenXuong_V from S06T_XuongSX, skipping rows whose huy is set
 * (a null huy counts as 0). In grid use it adds a blank row and binds Name to TenXuong.
 */
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;
using System.Data;
using PrineVo.Core;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupXuongSX : LookupEditor
    {
        DataTable GetCodeName_XuongSX()
        {
            return Db.QueryReturnTable("SELECT Code = MaXuong, Name = TenXuong_V FROM S06T_XuongSX WHERE isnull(huy,0) = 0");
        }
        public override void Setup()
        {
            // The method is passed as a method group, so the query runs when the delegate is
            // invoked, not during Setup as in LookupChuyenSX.
            cbo.WithFetchTable(GetCodeName_XuongSX);
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                cbo.WithBindColToGrid("TenXuong", "Name");
            }
        }

    }
}
