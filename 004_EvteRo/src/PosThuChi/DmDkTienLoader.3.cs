/*
 * Registers a single-table editor for S00T_DKTien. It loads every row, keys rows by ID, requires
 * MaHTTToan, and edits that column through the LookupHinhThucTT combo.
 */
using System;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.Lookup.Handlers;
using FastReport;
using PrineVo.Core;
using PrineVo.Controls;


namespace EvteRo.PosThuChi
{
    [MenuForm("lblSoDuTien", "S00F_DKTien")]
    public class DmDkTienLoader : DmSingleLoader
    {
        /// <summary>
        /// The property is expression-bodied, so each read builds a new item, and the Nam and
        /// NgayNhap defaults take the year and date at that moment.
        /// </summary>
        protected override ActionDMItem Item =>
            Single("S00F_DKTien", "S00T_DKTien", "Đầu kỳ tiền")
                .WithSQL("SELECT  * FROM dbo.S00T_DKTien")
            .WithColID("ID")
            .WithColNotNull("MaHTTToan")
            .WithDfValue("Nam", DateTime.Now.Year.ToString(), "NgayNhap", DateTime.Now.ToString("yyyy-MM-dd"))
            .WithGrid("S00F_DKTien.g")
            .WithComboEditor("MaHTTToan", "LookupHinhThucTT");
    }
}
