/*
 * Defines a single-list lookup of invoices still owing, shown with another report's grid layout
 * and filled by the SQL given at construction; the parameterless constructor leaves that SQL null.
 */
using PrineVo;
using PrineVo.Controls;

namespace EvteRo.CongNo
{
    public class DmDsHoaDonConNoLoader : DmSingleLoader
    {
        private readonly string SQL;
        public DmDsHoaDonConNoLoader() { }
        public DmDsHoaDonConNoLoader(string sql)
        {
            SQL = sql;
        }
        protected override ActionDMItem Item => Single("S00S_DSHoaDonConNo", "S00S_DSHoaDonConNo", "Danh sách hóa đơn còn nợ").HideControl(false).WithGrid("S10F_BC_CongNoPhaiThuTheoChungTu.g").WithSQL(SQL);
    }
}
