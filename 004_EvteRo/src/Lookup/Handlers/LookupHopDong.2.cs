/*
 * Lists contracts with LoaiCT 'PHD' that are not cancelled, optionally limited to the customer in
 * cboMaKH. Each contract is joined to its project name. In a grid, a selection copies the
 * contract's name, project code and project name into the row.
 */
using System;
using System.Data;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHopDong : LookupDefinition
    {
        public LookupHopDong()
        {
            Label = "Hợp đồng";

            SQL = @"select Code=a.ID2, [Name]=a.TenHD, a.MaDA, TenDA=b.TenCT, a.TongTien, a.NgayLap, a.DcGiaoHang, a.MaKH
from dbo.S09T_HopDong_INFO a
left JOIN dbo.S00T_DMCongTrinh b ON a.MaDA = b.MaCT
WHERE ISNULL(Huy,0) = 0 AND a.LoaiCT=@LoaiCT
AND (MaKH = @MaKH or @MaKH = N'')
AND (@strFilter = '' or a.ID2 = REPLACE(@strFilter, '%', '') or a.ID2 like @strFilter or a.TenHD like @strFilter)";

            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cbo.FindCombo("cboMaKH"));
                cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, "PHD");

                cbo.AllowEdit = PosThietLap.QLHopDong;

                if (cbo.CurrentGrid != null)
                {
                    // The grid is captured once, when the combo is configured, and every later
                    // selection writes to that same grid.
                    var g = cbo.CurrentGrid;
                    cbo.OnSelectedItem = dr =>
                    {
                        if (dr != null)
                        {
                            var c = Convert.ToString(CoreCols.GetString("Code", dr));
                            g.EditorText = c;
                            g.SetValue("TenHD", CoreCols.GetString("Name", dr));
                            g.SetValue("MaDA", dr["MaDA"]);
                            // The LEFT JOIN yields a null TenDA when MaDA has no matching project,
                            // so the cell may receive DBNull.
                            g.SetValue("TenDA", dr["TenDA"]);
                        }
                    };
                }
            };
        }
    }
}
