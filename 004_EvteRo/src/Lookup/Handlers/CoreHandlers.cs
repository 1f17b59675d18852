/*
 * Defines the combo-box lookups for production, approval, price-list, unit and recipe fields. Each
 * class sets a label and one data source: a stored procedure with parameters, SQL text, or a
 * FetchTable delegate. Callbacks then copy values from the chosen row into the current grid editor
 * or into sibling controls. Several lookups read a sibling combo named cboMaTP or cboMaHang.
 * Price-list lookups are built by the shared DvtGiaLookupDefinitions.Price factory and copied into
 * sealed subclasses, and LookupApproverGroup.SetGridCode is reused wherever only the Code column
 * must reach the grid.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using EvteRo.BanHang;
using EvteRo.DataSync;
using EvteRo.Print;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
    #region 사업

    /// <summary>
    /// Lists production processes for the product chosen in the form's cboMaTP combo.
    /// </summary>
    public sealed class LookupQuyTrinhSX : LookupDefinition
    {
        public LookupQuyTrinhSX()
        {
            Label = "Quy trình sản xuất";
            VisibleAddNew = true;
            // The @MaTP parameter is bound to the cboMaTP combo object itself, not to a value read
            // from it at this point.
            ConfigureCombo = cbo =>
            {
                cbo.AddStore("S06S_GetCodeName_QuyTrinhSX");
                cbo.AddParams("@MaTP", SqlDbType.NVarChar, cbo.FindCombo("cboMaTP"));

                // Grid-only behaviour: a blank row is allowed, and picking a row writes Code into
                // the cell editor and TenQuyTrinh into the grid's TenQuyTrinh column.
                if (cbo.CurrentGrid != null)
                {
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = row =>
                    {
                        // A null row changes neither the editor nor the TenQuyTrinh column.
                        if (row == null)
                        {
                            return;
                        }

                        var grid = cbo.CurrentGrid;
                        grid.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("TenQuyTrinh", grid, CoreCols.GetString("TenQuyTrinh", row));
                    };
                }
            };
            // Before each edit the parameter is set again from cboMaTP's current selection. If the
            // combo is not found or has no selected value, an empty string is sent.
            OnStartEdit = cbo => cbo.UpdateParam("@MaTP", cbo.FindCombo("cboMaTP")?.SelectedValue ?? "");
        }
    }

    public sealed class LookupDinhMucSX : LookupDefinition
    {
        public LookupDinhMucSX()
        {
            Label = "Định mức sản xuất";
            VisibleAddNew = true;
            ConfigureCombo = cbo =>
            {
                cbo.AddStore("S06S_GetCodeName_DinhMucSX");
                // The parameter is named @MaHang, but its source is still the cboMaTP combo, as in
                // the process lookup above.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, cbo.FindCombo("cboMaTP"));

                if (cbo.CurrentGrid != null)
                {
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = row =>
                    {
                        if (row != null)
                        {
                            cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
                        }
                    };
                }
            };
            // Re-reads cboMaTP before each edit and falls back to an empty string, exactly like
            // LookupQuyTrinhSX.
            OnStartEdit = cbo => cbo.UpdateParam("@MaHang", cbo.FindCombo("cboMaTP")?.SelectedValue ?? "");
        }
    }

    public sealed class LenhSXLookup : LookupDefinition
    {
        public LenhSXLookup()
        {
            Label = "Lệnh sản xuất";
            VisibleAddNew = true;
            ConfigureCombo = cbo =>
            {
                cbo.AddStore("S06S_GetCodeName_LenhSX");
                // @type is fixed at 0 for every combo built from this definition.
                cbo.AddParams("@type", SqlDbType.Int, 0);

                if (cbo.CurrentGrid != null)
                {
                    cbo.aaInsertRowNull = true;
                    cbo.OnSelectedItem = row =>
                    {
                        if (row != null)
                        {
                            cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
                        }
                    };
                    // This return keeps grid mode and stand-alone mode apart, so the form-filling
                    // handler below is attached only when the combo is not inside a grid.
                    return;
                }

                // In stand-alone mode the handler acts only on forms whose Name contains
                // "DynamicView". It copies the row's MaTP into cboMaHang and its SoLuong into the
                // quantity box.
                cbo.OnSelectedItem = row =>
                {
                    var form = cbo.FindForm();
                    if (form == null || !form.Name.Contains("DynamicView"))
                    {
                        return;
                    }

                    var maHangCombo = cbo.FindCombo("cboMaHang");
                    if (maHangCombo != null)
                    {
                        maHangCombo.SelectedValue = CoreCols.GetString("MaTP", row);
                    }

                    // The quantity box is searched through all nested controls, and it is filled
                    // only when it exists and is a SydaraNumber.
                    if (form.Controls.Find("txtSLSanXuat", true).FirstOrDefault() is SydaraNumber txtNhap)
                    {
                        txtNhap.NumValue = CoreCols.GetDouble("SoLuong", row);
                    }
                };
            };
        }
    }

    #endregion 사업

    #region 관리

    public sealed class LookupApprovalObjectType : LookupDefinition
    {
        public LookupApprovalObjectType()
        {
            Label = "Loại đối tượng";
            ColumnHeaders = "Code|Loại đối tượng";
            ColumnWidths = "200|400";
            // Rows come from SysList.GetListLoaiDoiTuong, and the first item is preselected when
            // the combo is configured.
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListLoaiDoiTuong;
            ConfigureCombo = cbo => cbo.SelectFirstItem();
            OnSelect = LookupApproverGroup.SetGridCode;
        }
    }

    public sealed class LookupAppRuleVoucher : LookupDefinition
    {
        public LookupAppRuleVoucher()
        {
            Label = "Quy tắc xét duyệt";
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListAppRuleVoucher;
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = false;
                // The combo is shown only when the QLXetDuyet system setting is on.
                cbo.Visible = ThamSoHeThong.QLXetDuyet;

                // Only an S04F_DonDatHangBan host form supplies a voucher type, the sales-order
                // one. Any other form passes an empty string, so GetDefaultRule returns an empty
                // default.
                var voucherType = cbo.FindForm() is S04F_DonDatHangBan ? VCTypes.DonHangBan : string.Empty;
                cbo.SelectedValue = GetDefaultRule(voucherType);
            };
        }

        /// <summary>
        /// Returns "0" when approval management is off and an empty string when no voucher type is
        /// given. Otherwise it returns the QLXetDuyet flag of the first non-cancelled S00T_NghiepVu
        /// row with that MaNVu. Any exception also yields an empty string.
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

                var table = Db.ReadTable(@"SELECT TOP (1) CONVERT(SMALLINT, ISNULL(QLXetDuyet, 0)) AS QLXetDuyet
                       FROM dbo.S00T_NghiepVu
                       WHERE MaNVu = @MaNVu AND ISNULL(Huy, 0) = 0", new { MaNVu = voucherType });

                // Example: a matching row whose QLXetDuyet is NULL is turned into 0 by the ISNULL
                // and CONVERT, so "0" is returned. No matching row gives "".
                return table.Rows.Count == 0 ? string.Empty : table.Rows[0]["QLXetDuyet"].ToString();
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
            // Name is Description when the user's language is 'v', and Description2 for any other
            // language.
            FetchTable = () => Db.ReadTable(
                @"SELECT Code = ApproverGroupID,
                          Name = CASE WHEN @lang = 'v' THEN Description ELSE Description2 END
                   FROM dbo.sys_ApproverGroups
                   WHERE ISNULL(Huy, 0) = 0", new { lang = CurrentUser.Language });
            OnSelect = SetGridCode;
        }

        /// <summary>
        /// Shared OnSelect handler: outside a grid it does nothing, and inside one it writes the
        /// row's Code into the active cell editor.
        /// </summary>
        internal static void SetGridCode(SydaraComboBox cbo, DataRow row)
        {
            if (cbo.CurrentGrid != null)
            {
                cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
            }
        }
    }

    public sealed class LookupApprovalTableName : LookupDefinition
    {
        public LookupApprovalTableName()
        {
            Label = "Tên bảng";
            FetchTable = DanhMucs.GetCodeName_TableName;
            OnSelect = LookupApproverGroup.SetGridCode;
        }
    }

    public sealed class LookupApprovalNghiepVu : LookupDefinition
    {
        public LookupApprovalNghiepVu()
        {
            Label = "Nghiệp vụ";
            // The trailing * adds every S00T_NghiepVu column after Code and Name, so the TableInfo
            // column is present for OnSelect below.
            FetchTable = () => Db.ReadTable(
                @"SELECT Code = MaNVu,
                          Name = CASE WHEN @lang = 'v' THEN Ten_V ELSE Ten_E END,
                          *
                   FROM dbo.S00T_NghiepVu", new { lang = CurrentUser.Language });
            OnSelect = (cbo, row) =>
            {
                LookupApproverGroup.SetGridCode(cbo, row);
                if (cbo.CurrentGrid != null)
                {
                    // The business's TableInfo is copied into the grid's tblInfo column, next to
                    // the code written by SetGridCode.
                    CoreCols.SetValue("tblInfo", cbo.CurrentGrid, CoreCols.GetString("TableInfo", row));
                }
            };
        }
    }

    public sealed class LookupDoiTuongPolicies : LookupDefinition
    {
        public LookupDoiTuongPolicies()
        {
            Label = "Đối tượng áp dụng";
            ConfigureCombo = cbo =>
            {
                cbo.AddStore("S00S_GetCodeName_DoiTuong_Policies");
                cbo.AddParams("@type", SqlDbType.NVarChar, "");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            };
            OnSelect = (cbo, row) =>
            {
                LookupApproverGroup.SetGridCode(cbo, row);
                // After the code reaches the grid, the combo's own selection is reset.
                cbo.ResetSelected();
            };
        }
    }

    #endregion 관리

    #region 단위 가격

    internal static class DvtGiaLookupDefinitions
    {
        internal const string UnitSql =
            @"SELECT h.MaDVT as Code,TenDVT as [Name] FROM S00T_HangHoa_DVT h 
LEFT OUTER join S00T_DonViTinh d ON h.MaDVT=d.MaDVT WHERE h.MaHang=ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe=@MaHang),@MaHang)";

        /// <summary>
        /// Adds the language parameter and the price-list type (LoaiBangGia as int), and turns off
        /// the blank first row.
        /// </summary>
        internal static void ConfigurePrice(SydaraComboBox cbo, LoaiBangGia type)
        {
            cbo.aaInsertRowNull = false;
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)type);
        }

        /// <summary>
        /// Selects the default price list of this type from SyncGiaInfo. If that leaves the combo
        /// empty, the first item is chosen instead.
        /// </summary>
        private static void SetDefaultPrice(SydaraComboBox cbo, LoaiBangGia type)
        {
            cbo.SelectedValue = SyncGiaInfo.GetBangGiaMacDinh(type);
            if (cbo.IsEmpty)
            {
                cbo.SelectFirstItem();
            }
        }

        /// <summary>
        /// Resolves a single code of the given type without the SuDung filter used by the list
        /// query. A code already stored on a record can therefore still be found when its list is
        /// not marked as in use.
        /// </summary>
        private static DataTable FetchPriceByValue(string value, LoaiBangGia type)
        {
            const string sql = @"SELECT Code=MaBG,[Name]=TenBG_V
                           FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK)
                           WHERE MaBG=@MaBG AND LoaiBG=@LoaiBG";

            return Db.ReadTable(sql, new { MaBG = value, LoaiBG = (int)type });
        }

        /// <summary>
        /// Builds a complete definition for one price-list type. The list shows only lists with
        /// SuDung = 1 of that type and is filtered locally, and every delegate captures the same
        /// type.
        /// </summary>
        internal static LookupDefinition Price(string label, string menu, LoaiBangGia type) =>
            new LookupDefinition
            {
                Label = label,

                FetchTable = () =>
                {
                    const string sql =
                        @"SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where isnull(SuDung,0) = 1 and LoaiBG=@LoaiBG";
                    return Db.FetchTable(sql,
                        "@LoaiBG", SqlDbType.Int, type);
                },
                MenuFormList = menu,
                LocalFilterOnly = true,
                ConfigureCombo = cbo => ConfigurePrice(cbo, type),
                OnNewItem = (cbo, e) => SetDefaultPrice(cbo, type),
                FetchByValue = (cbo, value, e) => FetchPriceByValue(value, type)
            };
    }

    public sealed class LookupBangGiaSi : LookupDefinition
    {
        public LookupBangGiaSi()
        {
            // The factory returns a new LookupDefinition, so its settings are copied onto this
            // instance.
            Copy(DvtGiaLookupDefinitions.Price(
                "Bảng giá sỉ",
                "lblS209_DSBangGiaSi",
                LoaiBangGia.GiaBanSi));
        }

        /// <summary>
        /// Only these eight properties are copied. Anything else, such as OnSelect or
        /// ColumnHeaders, keeps this instance's own defaults.
        /// </summary>
        private void Copy(LookupDefinition d)
        {
            Label = d.Label;
            SQL = d.SQL;
            FetchTable = d.FetchTable;
            LocalFilterOnly = d.LocalFilterOnly;
            MenuFormList = d.MenuFormList;
            ConfigureCombo = d.ConfigureCombo;
            OnNewItem = d.OnNewItem;
            FetchByValue = d.FetchByValue;
        }
    }

    public sealed class LookupBangGiaLe : LookupDefinition
    {
        public LookupBangGiaLe()
        {
            // Same copying as LookupBangGiaSi, written inline, for retail price lists.
            LookupDefinition d = DvtGiaLookupDefinitions.Price(
                "Bảng giá lẻ",
                "lblS209_DSBangGiaLe",
                LoaiBangGia.GiaBanLe);

            Label = d.Label;
            SQL = d.SQL;
            FetchTable = d.FetchTable;
            LocalFilterOnly = d.LocalFilterOnly;
            MenuFormList = d.MenuFormList;
            ConfigureCombo = d.ConfigureCombo;
            OnNewItem = d.OnNewItem;
            FetchByValue = d.FetchByValue;
        }
    }

    public sealed class LookupBangGiaMua : LookupDefinition
    {
        public LookupBangGiaMua()
        {
            // Same copying for purchase price lists (LoaiBangGia.GiaMua).
            LookupDefinition d = DvtGiaLookupDefinitions.Price(
                "Bảng giá mua",
                "lblS305_DSBangGiaMua",
                LoaiBangGia.GiaMua);

            Label = d.Label;
            SQL = d.SQL;
            FetchTable = d.FetchTable;
            LocalFilterOnly = d.LocalFilterOnly;
            MenuFormList = d.MenuFormList;
            ConfigureCombo = d.ConfigureCombo;
            OnNewItem = d.OnNewItem;
            FetchByValue = d.FetchByValue;
        }
    }

    public sealed class LookupBangGiaImport : LookupDefinition
    {
        public LookupBangGiaImport()
        {
            Label = "Bảng giá";
            // Unlike the factory-built lookups, this one has no type filter. It needs SuDung = 1
            // exactly, so rows where SuDung is NULL are left out.
            SQL = "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where SuDung=1";
        }
    }

    public sealed class LookupDVT : LookupDefinition
    {
        public LookupDVT()
        {
            Label = "Đơn vị tính";
            MenuFormList = "lblS010_DVT";
            FetchTable = LoadTable;
        }

        /// <summary>
        /// Public so other code can load the full unit list from S00S_GetCodeName_DVT without
        /// building a combo.
        /// </summary>
        public static DataTable LoadTable() => Db.FetchTable("S00S_GetCodeName_DVT");
    }

    public sealed class LookupDVTMaHangInfo : LookupDefinition
    {
        public LookupDVTMaHangInfo()
        {
            Label = "Đơn vị tính hàng hóa";
            MenuFormList = "lblS010_DVT";
            LocalFilterOnly = true;
            // Uses the shared unit query, with @MaHang bound to the cboMaHang combo below.
            SQL = DvtGiaLookupDefinitions.UnitSql;
            ColumnHeaders = "Mã ĐVT|Tên ĐVT";
            ColumnWidths = "150|150";
            ConfigureCombo = cbo =>
            {
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, cbo.FindCombo("cboMaHang"));
                cbo.SelectFirstItem();
            };
        }
    }

    public sealed class LookupDVTMaTP : LookupDefinition
    {
        public LookupDVTMaTP()
        {
            Label = "Đơn vị tính thành phẩm";
            MenuFormList = "lblS010_DVT";
            SQL = DvtGiaLookupDefinitions.UnitSql;
            LocalFilterOnly = true;
            ColumnHeaders = "Mã ĐVT|Tên ĐVT";
            ColumnWidths = "150|150";
            ConfigureCombo = cbo =>
            {
                // Same unit query, but the item comes from the finished-product combo cboMaTP.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, cbo.FindCombo("cboMaTP"));
                cbo.SelectFirstItem();
            };
        }
    }

    #endregion 단위 가격

    #region 제조

    public sealed class LookupCongThuc : LookupDefinition
    {
        /// <summary>
        /// Registers this lookup as the combo editor of a grid's CongThuc column, but only when
        /// PosThietLap.IsQLM2 is true.
        /// </summary>
        public static void ComboGrid_CongThuc(AdaGrid g)
        {
            if (PosThietLap.IsQLM2)
            {
                g.RegisterComboEditor("CongThuc", "LookupCongThuc");
            }
        }

        public LookupCongThuc()
        {
            Label = "Công thức";
            ColumnHeaders = "Code|Công thức";
            ColumnWidths = "500|200";
            // Recipe rows come from PosCongThuc.GetCboCongThuc, called with true.
            FetchTable = () => PosCongThuc.GetCboCongThuc(true);
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
            OnSelect = (cbo, row) =>
            {
                var grid = cbo.CurrentGrid;
                if (null == grid || row == null)
                {
                    return;
                }

                grid.EditorText = CoreCols.GetString("Code", row);
                // After the code is written, the grid is asked to evaluate SoLuong on the current
                // row.
                grid.Eval(grid.Rows[grid.Row], "SoLuong");
            };
        }
    }

    #endregion 제조
}
