/*
 * Lists uncancelled contracts of type PHD, with their project name joined in. Form and flat-grid
 * setup are the same: insert an empty row, bind @MaKH to cboMaKH when present, fix @LoaiCT to PHD,
 * and allow editing only when QLHopDong is on. In grid mode they copy the contract code, name and
 * project into the row. The search combo sets no customer binding and no handler.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHopDong : LookupDefinition
    {
        public LookupHopDong() {
            Label = "Hợp đồng";
            // An empty @MaKH turns off the customer filter. The text filter matches ID2 exactly
            // after % signs are stripped, or matches ID2 or TenHD with LIKE. For example, '%HD01%'
            // matches ID2 'HD01' exactly, and also any code or name containing HD01. TenDA comes
            // from a left join, so it can be null.
            SQL = "select Code=a.ID2, [Name]=a.TenHD, a.MaDA, TenDA=b.TenCT, a.TongTien, a.NgayLap, a.DcGiaoHang, a.MaKH\nfrom dbo.S09T_HopDong_INFO a\nleft JOIN dbo.S00T_DMCongTrinh b ON a.MaDA = b.MaCT\nWHERE ISNULL(Huy,0) = 0 AND a.LoaiCT=@LoaiCT\nAND (MaKH = @MaKH or @MaKH = N'')\nAND (@strFilter = '' or a.ID2 = REPLACE(@strFilter, '%', '') or a.ID2 like @strFilter or a.TenHD like @strFilter)";
            ConfigureForm = delegate(SydaraComboBox cbo) {
                // An empty row is enabled, and the selection handler below also accepts a null
                // row.
                cbo.aaInsertRowNull = true;
                SydaraComboBox sydaraComboBox = cbo.FindCombo("cboMaKH");
                if (sydaraComboBox != null)
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)sydaraComboBox);
                }
                else
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)"");
                }
                // LoaiCT is fixed to PHD, so only contracts of that type appear in this combo.
                cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, (object)"PHD");
                ((BaseEditor)cbo).AllowEdit = PosThietLap.QLHopDong;
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = delegate(DataRow dr)
                    {
                        IGridData currentGridData = cbo.CurrentGridData;
                        // A non-null row fills the code, name and project fields; a null row
                        // blanks all four.
                        if (dr != null)
                        {
                            string editorText = Convert.ToString(CoreCols.GetString("Code", dr));
                            currentGridData.EditorText = editorText;
                            currentGridData.SetValue("TenHD", (object)CoreCols.GetString("Name", dr));
                            // MaDA and TenDA are copied as raw column values, so a DBNull from the
                            // left join passes through as-is, while the null-row branch writes
                            // empty strings.
                            currentGridData.SetValue("MaDA", dr["MaDA"]);
                            currentGridData.SetValue("TenDA", dr["TenDA"]);
                        }
                        else
                        {
                            currentGridData.EditorText = string.Empty;
                            currentGridData.SetValue("TenHD", (object)string.Empty);
                            currentGridData.SetValue("MaDA", (object)string.Empty);
                            currentGridData.SetValue("TenDA", (object)string.Empty);
                        }
                    };
                }
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = true;
                SydaraComboBox sydaraComboBox = cbo.FindCombo("cboMaKH");
                if (sydaraComboBox != null)
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)sydaraComboBox);
                }
                else
                {
                    cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)"");
                }
                cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, (object)"PHD");
                cbo.AllowEdit = PosThietLap.QLHopDong;
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = delegate(DataRow dr)
                    {
                        IGridData currentGridData = cbo.CurrentGridData;
                        if (dr != null)
                        {
                            string editorText = Convert.ToString(CoreCols.GetString("Code", dr));
                            currentGridData.EditorText = editorText;
                            currentGridData.SetValue("TenHD", (object)CoreCols.GetString("Name", dr));
                            currentGridData.SetValue("MaDA", dr["MaDA"]);
                            currentGridData.SetValue("TenDA", dr["TenDA"]);
                        }
                        else
                        {
                            currentGridData.EditorText = string.Empty;
                            currentGridData.SetValue("TenHD", (object)string.Empty);
                            currentGridData.SetValue("MaDA", (object)string.Empty);
                            currentGridData.SetValue("TenDA", (object)string.Empty);
                        }
                    };
                }
            };
            // Search mode passes an empty @MaKH, so PHD contracts of every customer are listed.
            ConfigureSearchCombo = delegate(SearchComboBox cbo)
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, (object)"");
                cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, (object)"PHD");
            };
        }
    }
}
