/*
 * Defines the pickers for production data (type, workshop, line, stage, process, norm and order)
 * and for approval setup. Each class's constructor only sets properties: a label, a data source
 * and callbacks for form, flat-grid and search combos. The data source is an inline query, a
 * stored procedure name whose parameters the callbacks add, or a list function. When a row is
 * picked in a grid, the code goes into the cell editor, and sometimes a name is copied into a
 * sibling column. The process and norm lookups narrow their list by the value of a separate
 * cboMaTP combo, and the approval lookups share LookupApproverGroup.SetGridCode.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;

using Sydara.Lookups;
using TalriRo;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using EvteRo;
using EvteRo.BanHang;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiSX : LookupDefinition
    {
        public LookupLoaiSX()
        {
            Label = "Loại sản xuất";
            // DtCodeName takes code and name pairs, so this builds four fixed rows (SX, KH, BG,
            // SO) without querying the database.
            FetchTable = () => DbFuncs.DtCodeName("SX", "Sản xuất", "KH", "Kế hoạch", "BG", "Báo giá", "SO", "Đơn hàng bán");
        }
    }

    public sealed class XuongSXLookup : LookupDefinition
    {
        public XuongSXLookup()
        {
            Label = "Xưởng sản xuất";
            VisibleAddNew = true;

            // Rows with huy NULL or 0 are listed. The columns are aliased to Code and Name,
            // because the select handler below reads those two names.
            FetchTable = () => Db.QueryReturnTable("SELECT Code=MaXuong,Name=TenXuong_V FROM S06T_XuongSX WHERE isnull(huy,0)=0");
            ConfigureForm = cbo =>
            {
                cbo.aaInsertRowNull = true;
            };
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
            };
            OnFlatGridSelect = (cbo, row) =>
            {
                // Exits when nothing was picked or no grid row is current. Otherwise the code goes
                // to the editor and Name goes into the TenXuong column of the current row.
                if (row == null) return;
                var cGrid = cbo.CurrentGridData;
                if (cGrid == null) return;
                cGrid.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenXuong", cGrid, CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class ChuyenSXLookup : LookupDefinition
    {
        public ChuyenSXLookup()
        {
            Label = "Chuyền sản xuất";
            VisibleAddNew = true;

            // Same pattern as the workshop lookup, but it sets no ConfigureForm, so form combos
            // get no setup here.
            FetchTable = () => Db.QueryReturnTable("SELECT Code=MaChuyen,Name=TenChuyen_V FROM S06T_ChuyenSX WHERE isnull(huy,0)=0");
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
            };

            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var cGrid = cbo.CurrentGridData;
                if (cGrid == null) return;
                cGrid.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenChuyen", cGrid, CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class LookupCongDoanSX : LookupDefinition
    {
        public LookupCongDoanSX()
        {
            Label = "Công đoạn sản xuất";
            VisibleAddNew = true;

            // Picking a row fills the editor with Code and the TenCD column with Name.
            FetchTable = () => Db.QueryReturnTable("SELECT Code=MaCD,Name=TenCD_V FROM S06T_CongDoanSX WHERE isnull(huy,0)=0");
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
            };

            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var cGrid = cbo.CurrentGridData;
                if (cGrid == null) return;
                cGrid.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenCD", cGrid, CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class LookupQuyTrinhSX : LookupDefinition
    {
        public LookupQuyTrinhSX()
        {
            Label = "Quy trình sản xuất";
            VisibleAddNew = true;
            // The list comes from this stored procedure. Each combo kind below supplies @MaTP so
            // the procedure always gets the parameter.
            StoreName = "S06S_GetCodeName_QuyTrinhSX";
            ConfigureForm = cbo =>
            {
                // On a form, @MaTP is bound to the cboMaTP combo control itself when it exists,
                // and to an empty string when it does not.
                SydaraComboBox tp = cbo.FindCombo("cboMaTP");
                if (tp != null)
                    cbo.AddParams("@MaTP", SqlDbType.NVarChar, tp);
                else
                    cbo.AddParams("@MaTP", SqlDbType.NVarChar, "");
            };
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                // Grid combos start with an empty @MaTP. The start-edit hook on the next lines
                // replaces it at each edit with cboMaTP's SelectedValue, or "" when that combo is
                // missing or has no selection.
                cbo.AddParams("@MaTP", SqlDbType.NVarChar, "");
            };
            ConfigureSearchCombo = cbo =>
            {
                cbo.AddParams("@MaTP", SqlDbType.NVarChar, "");
            };
            OnFlatGridStartEdit = cbo => cbo.UpdateParam("@MaTP", (cbo.FindCombo("cboMaTP")?.SelectedValue) ?? "");
            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var cGrid = cbo.CurrentGridData;
                if (cGrid == null) return;
                cGrid.EditorText = CoreCols.GetString("Code", row);
                // Copies the TenQuyTrinh column of the picked row, not Name, so the procedure's
                // result must contain that column.
                CoreCols.SetValue("TenQuyTrinh", cGrid, CoreCols.GetString("TenQuyTrinh", row));
            };
        }
    }

    public sealed class LookupDinhMucSX : LookupDefinition
    {
        public LookupDinhMucSX()
        {
            Label = "Định mức sản xuất";
            VisibleAddNew = true;
            StoreName = "S06S_GetCodeName_DinhMucSX";
            ConfigureForm = cbo =>
            {
                // Reads the same cboMaTP combo as the process lookup but binds it to @MaHang.
                SydaraComboBox tp = cbo.FindCombo("cboMaTP");
                if (tp != null)
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, tp);
                else
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            };
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            };
            ConfigureSearchCombo = cbo =>
            {
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            };
            OnFlatGridStartEdit = cbo => cbo.UpdateParam("@MaHang", (cbo.FindCombo("cboMaTP")?.SelectedValue) ?? "");
            OnFlatGridSelect = (cbo, row) =>
            {
                // Only the code is written back; no name column is filled.
                if (row != null && cbo.CurrentGridData != null)
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LenhSXLookup : LookupDefinition
    {
        public LenhSXLookup()
        {
            Label = "Lệnh sản xuất";
            VisibleAddNew = true;
            StoreName = "S06S_GetCodeName_LenhSX";
            ConfigureForm = cbo =>
            {
                // @type is fixed at 0 for form, grid and search combos alike.
                cbo.AddParams("@type", SqlDbType.Int, 0);
                cbo.OnSelectedItem = r =>
                {
                    var dynForm = cbo.FindForm();
                    // The follow-up fill runs only when the hosting form's Name contains
                    // "DynamicView".
                    if (dynForm == null || !dynForm.Name.Contains("DynamicView")) return;
                    var tp = cbo.FindCombo("cboMaHang");
                    if (tp != null)
                        tp.SelectedValue = CoreCols.GetString("MaTP", r);
                    // Controls.Find with true also searches nested containers. The pattern match
                    // skips the quantity fill when no SydaraNumber with that name exists.
                    if (dynForm.Controls.Find("txtSLSanXuat", true).FirstOrDefault() is SydaraNumber soLo)
                        soLo.NumValue = CoreCols.GetDouble("SoLuong", r);
                };
            };
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@type", SqlDbType.Int, 0);
            };
            ConfigureSearchCombo = cbo => { cbo.AddParams("@type", SqlDbType.Int, 0); };
            OnFlatGridSelect = (cbo, row) =>
            {
                if (row != null && cbo.CurrentGridData != null)
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            };
        }
    }
    public sealed class LookupApprovalObjectType : LookupDefinition
    {
        public LookupApprovalObjectType()
        {
            Label = "Loại đối tượng";
            // Headers and widths are pipe-separated, one entry per column: Code is 200 wide and
            // the description is 400.
            ColumnHeaders = "Code|Loại đối tượng";
            ColumnWidths = "200|400";
            FetchTable = SysList.GetListLoaiDoiTuong;
            OnFlatGridSelect = LookupApproverGroup.SetGridCode;
        }
    }
    public sealed class LookupAppRuleVoucher : LookupDefinition
    {
        public LookupAppRuleVoucher()
        {
            Label = "Quy tắc xét duyệt";
            FetchTable = SysList.GetListAppRuleVoucher;
            ConfigureForm = cbo =>
            {
                cbo.aaInsertRowNull = false;
                // The combo is shown only when approval management is switched on in the system
                // parameters.
                cbo.Visible = ThamSoHeThong.QLXetDuyet;
                // Only the sales-order form S04F_DonDatHangBan gets a voucher type. Every other
                // form passes an empty string, which yields an empty default.
                var query = cbo.FindForm() is S04F_DonDatHangBan ? VCTypes.DonHangBan : string.Empty;
                cbo.SelectedValue = GetDefaultRule(query);
            };
        }

        /// <summary>
        /// Returns "0" when approval management is off and "" when voucherType is empty. Otherwise
        /// it returns the QLXetDuyet flag of the first non-cancelled S00T_NghiepVu row for that
        /// type, or "" when no row matches or any exception occurs. Example: feature on and a
        /// sales-order row with QLXetDuyet NULL gives ISNULL to 0, which returns "0".
        /// </summary>
        private static string GetDefaultRule(string voucherType)
        {
            try
            {
                if (!ThamSoHeThong.QLXetDuyet)
                {
                    return "0";
                }
                if (string.IsNullOrEmpty(voucherType))
                {
                    return string.Empty;
                }
                const string sql = @"SELECT TOP (1) CONVERT(SMALLINT, ISNULL(QLXetDuyet, 0)) AS QLXetDuyet
                       FROM dbo.S00T_NghiepVu
                       WHERE MaNVu = @MaNVu AND ISNULL(Huy, 0) = 0";
                var tbl = Db.FetchTable(sql, "@MaNVu", SqlDbType.NVarChar, voucherType);
                // The flag is converted to SMALLINT in SQL, so the returned string is a number
                // such as "0" or "1".
                return tbl.Rows.Count == 0 ? string.Empty : tbl.Rows[0]["QLXetDuyet"].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
    public sealed class LookupApproverGroup : LookupDefinition
    {
        public LookupApproverGroup()
        {
            Label = "Nhóm xét duyệt";
            // The user's language goes in as @lang. 'v' selects Description, and any other value
            // selects Description2.
            FetchTable = () => Db.FetchTable(@"SELECT Code = ApproverGroupID,
                          Name = CASE WHEN @lang = 'v' THEN Description ELSE Description2 END
                   FROM dbo.sys_ApproverGroups
                   WHERE ISNULL(Huy, 0) = 0", "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            OnFlatGridSelect = SetGridCode;
        }

        /// <summary>
        /// Writes the picked row's Code into the grid editor when a grid row is current. The object
        /// type, table name, business-operation and policy-subject lookups reuse it.
        /// </summary>
        internal static void SetGridCode(FlatGridComboEditor cbo, DataRow row)
        {
            if (cbo.CurrentGridData != null)
                cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
        }
    }
    public sealed class LookupApprovalTableName : LookupDefinition
    {
        public LookupApprovalTableName()
        {
            Label = "Tên bảng";
            FetchTable = DanhMucs.GetCodeName_TableName;
            OnFlatGridSelect = LookupApproverGroup.SetGridCode;
        }
    }
    public sealed class LookupApprovalNghiepVu : LookupDefinition
    {
        public LookupApprovalNghiepVu()
        {
            Label = "Nghiệp vụ";
            // Besides Code and the localized Name, * returns every column of S00T_NghiepVu, which
            // is what lets the select handler read TableInfo. Unlike GetDefaultRule's query, this
            // one has no Huy filter.
            FetchTable = () => Db.FetchTable( @"SELECT Code = MaNVu,
                          Name = CASE WHEN @lang = 'v' THEN Ten_V ELSE Ten_E END,
                          *
                   FROM dbo.S00T_NghiepVu", "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            OnFlatGridSelect = (cbo, row) =>
            {
                LookupApproverGroup.SetGridCode(cbo, row);
                if (cbo.CurrentGridData != null)
                {
                    // Copies the operation's TableInfo into the tblInfo column of the current grid
                    // row.
                    CoreCols.SetValue("tblInfo", cbo.CurrentGridData, CoreCols.GetString("TableInfo", row));
                }
            };
        }
    }
    public sealed class LookupDoiTuongPolicies : LookupDefinition
    {
        public LookupDoiTuongPolicies()
        {
            Label = "Đối tượng áp dụng";
            StoreName = "S00S_GetCodeName_DoiTuong_Policies";
            ConfigureFlatGridCombo = cbo =>
            {
                // Only grid combos are configured: @type is empty and @lang is the current user's
                // language.
                cbo.AddParams("@type", SqlDbType.NVarChar, "");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            };
            OnFlatGridSelect = (cbo, row) =>
            {
                LookupApproverGroup.SetGridCode(cbo, row);
                // ResetSelected is called right after the code has been written to the editor.
                cbo.ResetSelected();
            };
        }
    }
}
