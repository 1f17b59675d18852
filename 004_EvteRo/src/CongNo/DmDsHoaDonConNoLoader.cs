/*
 * Defines a single-grid list of invoices that still have an outstanding balance, using a fixed
 * grid layout and SQL text supplied through the constructor.
 */
using PrineVo;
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

        /// <summary>
        /// Builds a new definition on each read. With the parameterless constructor, SQL stays
        /// null.
        /// </summary>
        protected override ActionDMItem Item => Single("S00S_DSHoaDonConNo", "S00S_DSHoaDonConNo", "Danh sách hóa đơn còn nợ")
            .HideControl(false)
            .WithGrid("S10F_BC_CongNoPhaiThuTheoChungTu.g")
            .WithSQL(SQL);
    }
}
