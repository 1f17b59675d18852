/*
 * Loads a single-list view of invoices with outstanding debt.
 */
using System;
using TalriRo;
using PrineVo;

namespace EvteRo.CongNo
{
    

    public class DmDsHoaDonConNoLoader : DmSingleLoader
    {
        private readonly string SQL;

        public DmDsHoaDonConNoLoader()
        {
        }

        public DmDsHoaDonConNoLoader(string sql)
        {
            SQL = sql;
        }

        /// <summary>
        /// The SQL is null when the parameterless constructor is used. The grid layout is taken
        /// from a report's grid key.
        /// </summary>
        protected override ActionDMItem Item => Single(
            "S00S_DSHoaDonConNo",
            "S00S_DSHoaDonConNo",
            "Danh sách hóa đơn còn nợ"
        )
            .HideControl()
            .WithGrid("S10F_BC_CongNoPhaiThuTheoChungTu.g")
            .WithSQL(SQL)
            ;
    }


}
