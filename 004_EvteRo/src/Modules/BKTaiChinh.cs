/*
 * Registers the GLBK_TaiKhoan report. Load calls LoadTaiKhoan, which binds it to stored procedure
 * Get_GL_TaiKhoan with a hidden type of "2" and keys grid rows by MaTaiKhoan. On edit, it opens
 * the LG_TuyenGH_ITEM list filtered by the selected row's ID.
 */
using PrineVo;
using PrineVo.Reports;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using NLog;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static PrineVo.MenuForms;
using TalriRo;
using MetroFramework.Forms;
using PrineVo.Common;
using static FontAwesome.Sharp.IconChar;

namespace EvteRo.Modules
{
    public static class BKTaiChinh
    {

        public static void Load()
        {
            LoadTaiKhoan();

        }


        private static void LoadTaiKhoan()
        {


            MenuForms.Of("GLBK_TaiKhoan").Report(new ReportDef()
                .WithStore("Get_GL_TaiKhoan")
                .WithSystemParam(false, false, false, false)

                 .AddHidden("type", SqlDbType.NVarChar, "2")
                ).GridOptions(g =>
                {
                    g.Options.ColID = "MaTaiKhoan";
                    g.Options.ColID2 = "MaTaiKhoan";
                }

                ).OnEdit(ctx =>
                {
                    // Editing does nothing when no row ID is set.
                    if (string.IsNullOrEmpty(ctx.ID1)) return;
                    // Doubling each single quote keeps the ID inside the SQL literal, so O'B
                    // becomes O''B. If GetSingle returns null, the filter is skipped but the form
                    // still opens.
                    DMChung.GetSingle("LG_TuyenGH_ITEM")
                     ?.WithSQL($"select * from LG_TuyenGH_ITEM where MaTuyenGH='{$"{ctx.g.ID}".Replace("'", "''")}'");
                    ctx.ShowForm(DMChung.Show("LG_TuyenGH_ITEM"));




                }
                );
            ;
        }





    }
}
