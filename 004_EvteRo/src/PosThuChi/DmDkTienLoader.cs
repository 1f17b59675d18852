/*
 * Provides a single-table editor for S00T_DKTien, keyed on ID, with MaHTTToan required and edited
 * through the LookupHinhThucTT combo.
 */
using TalriRo;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Core;
using PrineVo.Views.DanhMucControls;
using System;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblSoDuTien", "S00F_DKTien")]
    public class DmDkTienLoader:DmSingleLoader
    {
        /// <summary>
        /// New rows default Nam to the current year and NgayNhap to today's date as yyyy-MM-dd,
        /// both taken from the client clock.
        /// </summary>
        protected override ActionDMItem Item => Single("S00F_DKTien", "S00T_DKTien", "Đầu kỳ tiền")
                .WithSQL("SELECT  * FROM dbo.S00T_DKTien")
                .WithColID("ID")
                .WithColNotNull("MaHTTToan")
                .WithDfValue("Nam", DateTime.Now.Year.ToString(), "NgayNhap",DateTime.Now.ToString("yyyy-MM-dd"))
                .WithGrid("S00F_DKTien.g")
                .WithComboEditor("MaHTTToan","LookupHinhThucTT");
     
    }
}
