/*
 * Lookup editor backed by S06S_GetCodeName_LenhSX with @type 0. In grid use it adds a blank row.
 * When a row is chosen on a form whose Name contains "DynamicView", it pushes that row's MaTP into
 * cboMaHang and its SoLuong into SLSanXuat.
 */
using System;
using System.Linq;
using System.Text;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using EvteRo;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupLenhSX : LookupEditor
    {
        public override void Setup()
        {
            cbo.AddStore("S06S_GetCodeName_LenhSX");
            cbo.AddParams("@type", System.Data.SqlDbType.Int, 0);
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
            }
        }

        public override void GridSelectedRow(DataRow dr)
        {
            var frm = cbo.FindForm();
            // This is a name-based check. On any form whose Name lacks "DynamicView", selecting a
            // row triggers nothing extra here.
            if (frm.Name.Contains("DynamicView"))
            {
                var cbLenh = cbo.FindCombo("cboMaHang");
                // Each target control is optional. A missing cboMaHang or SLSanXuat is skipped,
                // and the other one is still filled.
                if (cbLenh != null)
                {
                    cbLenh.SelectedValue = Cols.GetString("MaTP", dr);
                }
                
                var soLuong = cbo.FindNumber("SLSanXuat");
                if (soLuong != null)
                {
                    // The quantity is read as a double through Cols.GetDouble and assigned to the
                    // number control's NumValue.
                    soLuong.NumValue = Cols.GetDouble("SoLuong", dr);
                }
            }
        }
    }
}
