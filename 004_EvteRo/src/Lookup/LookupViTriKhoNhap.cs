/*
 * Lookup editor over S00T_DMViTriKho, usable only when PosThietLap.QLViTriKho is set.
 * GridStartEdit picks the warehouse for @MaKho before each edit, and the chosen Code is written to
 * the grid's ViTriKho column.
 */
using TalriRo;
using TalriRo;
using PrineVo.Core;
using PrineVo;
using C1.Win.C1FlexGrid;
using System.Linq;
using System.Text;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using PrineVo.Controls;
using System.Windows.Forms;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS009_DMViTriKho")]
    public class LookupViTriKhoNhap : LookupEditor
    {
        public override void GridStartEdit()
        {
            // The value starts from the row's MaKhoN. If the form has a cboKhoNhap SydaraComboBox,
            // its selection overrides the row value.
            var maKho = Cols.GetString(Cols.MaKhoN, g);
            
            if (cbo.FindCombo("cboKhoNhap") is SydaraComboBox cbKho)
                maKho = cbKho.SelectedValue;

            cbo.UpdateParam("@MaKho", maKho);
        }

        public override bool AllowUse => PosThietLap.QLViTriKho;

        public override void Setup()
        {
            // When @MaKho is '', the OR branch matches every row, so with no warehouse all
            // positions are listed. Otherwise only that warehouse's positions appear.
            cbo.AddSQL(@"SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho = @MaKho OR @MaKho = ''");
            cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");

            cbo.WithBindColToGrid(Cols.ViTriKho, "Code");
        }
    }
}
