/*
 * Defines combo-box lookups for region, district, ward, delivery route, truck-head, warehouse and
 * stock-document lists, each as a LookupDefinition subclass. Each constructor sets a label, a data
 * source (SQL text, stored procedure or FetchTable delegate) and column headers, then stores
 * delegates for configuring the combo, starting an edit and creating an item. Most selection
 * handlers write the chosen row's Code into the grid's editor text and copy related fields into
 * the current grid row. Query parameters are registered with defaults when the combo is
 * configured; some are overwritten from form controls whenever editing starts.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;

using Sydara.Lookups;
using EvteRo.DataSync;

using PrineVo.Sync;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lists rows whose Huy is null or 0; picking one writes its Code to both the editor text and
    /// the MaTinh column, so the cell and the field match.
    /// </summary>
    public sealed class LookupTinhThanh : LookupDefinition
    {
        public LookupTinhThanh()
        {
            Label = "Tỉnh thành";
            SQL = "SELECT Code=MaTinh,Name=TenTinh_V FROM dbo.S00T_TinhThanh WHERE ISNULL(Huy,0)=0";
            ColumnHeaders = "Mã Tỉnh|Tên Tỉnh";
            ColumnWidths = "";
            ConfigureCombo = cbo =>
            {
                cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
                cbo.OnSelectedItem = row =>
                {
                    AdaGrid g = cbo.CurrentGrid;
                    g.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("MaTinh",  g, g.EditorText);
                };
            };
        }
        /// <summary>
        /// Configures an externally supplied combo without setting a data source; a null row
        /// returns early and leaves the cell and KhuVuc unchanged.
        /// </summary>
        public static void ComboGrid_VungMien(SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            cbo.WithHeaderWidth("Mã Tỉnh|Tên Tỉnh", "");
            cbo.OnSelectedItem =dr=> {
                AdaGrid g = cbo.CurrentGrid;
                if (dr == null) return;
                g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                CoreCols.SetValue("KhuVuc", g, CoreCols.GetString("Code", dr));
            };
        }
        public static void ComboGrid_QuanHuyen(SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            // @lang equal to 'v' picks TenHuyen_V; any other language value, including null, falls
            // to the else branch and picks TenHuyen_E.
            string sql = @"SELECT Code = MaHuyen,Name= case when @lang = 'v' then TenHuyen_V else TenHuyen_E end
FROM dbo.S00T_QuanHuyen WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '')";
            cbo.AddSQL(sql);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@MaTinh",SqlDbType.NVarChar,"");
            cbo.WithHeaderWidth("Mã Huyện|Tên Huyện","");
            cbo.OnSelectedItem = dr => {
                AdaGrid g = cbo.CurrentGrid;
                g.EditorText = CoreCols.GetString("Code", dr);
                CoreCols.SetValue("MaHuyen", g, g.EditorText);
            };
            cbo.WithOpenDanhMuc(typeof(VanChuyen.DmChungLGLoader));
        }
        public static void ComboGrid_XaPhuong(SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            string sql = @"SELECT Code = MaXaPhuong,Name= case when @lang = 'v' then TenXaPhuong_V else TenXaPhuong_E end
FROM dbo.S00T_XaPhuong WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '') and (MaHuyen = @MaHuyen or @MaHuyen = '')";
            cbo.AddSQL(sql);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@MaTinh", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHuyen", SqlDbType.NVarChar, "");
            cbo.OnSelectedItem = dr => {
                AdaGrid g = cbo.CurrentGrid;
                g.EditorText = CoreCols.GetString("Code", dr);
                CoreCols.SetValue("MaXaPhuong", g, g.EditorText);
            };
            cbo.WithOpenDanhMuc(typeof(VanChuyen.DmChungLGLoader));
        }
    }
    
    /// <summary>
    /// Route lookup priced by transport rates: Configure registers the stored-procedure parameters
    /// with defaults, Start refills them from the host form when editing begins, and Select copies
    /// the chosen route's unit prices into the grid row.
    /// </summary>
    public sealed class LookupGridTuyenGiaoHangGiaVC : LookupDefinition
    {
        public LookupGridTuyenGiaoHangGiaVC()
        {
            Label = "Tuyến giao hàng theo giá vận chuyển";
            MenuFormList = "lblGL_TuyenGH";
            ColumnHeaders = "Mã Tuyến GH|Tên Tuyến GH";
            ColumnWidths = "";
            ConfigureCombo = cbo => Configure(cbo);
            OnStartEdit = cbo => Start(cbo);
        }
        /// <summary>
        /// The selection handler is attached only when the combo sits in a grid; a standalone combo
        /// gets the blank row but no handler.
        /// </summary>
        private static void Configure(SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            cbo.AddStore("LG_GetTuyenGH_GiaVC");
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, false);
            cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, "");
            cbo.AddParams("@LoaiXe", SqlDbType.NVarChar, "");
            if (cbo.CurrentGrid != null)
                cbo.OnSelectedItem = row => Select( cbo,row);
        }
        /// <summary>
        /// Runs only on the three listed form types; on any other form the parameters keep whatever
        /// values they last had.
        /// </summary>
        private static void Start(SydaraComboBox cbo)
        {
            AdaGrid g = cbo.CurrentGrid;
            Form f = g.FindForm();
            if (!(f is Pos_VanChuyen.LG_DonHangVC || f is Pos_VanChuyen.LG_LenhDieuXe || f is Pos_VanChuyen.LG_QuyetToanVC))
                return;
            // The ?? falls back to the BangGiaVC column only when the combo is missing or its
            // value is null; an empty selection is passed on as it is.
            string bg = g.FindFormCombo("cboMaBGVC")?.SelectedValue ?? CoreCols.GetString("BangGiaVC", g);
            string kh = g.FindFormCombo("cboMaKH")?.SelectedValue;
            // Unlike the price list above, the customer falls back to the MaKH column on both a
            // null and an empty value.
            if (String.IsNullOrEmpty(kh))
                kh = CoreCols.GetString("MaKH", g);

            // If the checkbox is not found, the null-conditional yields null rather than false.
            cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, ((CheckBox)g.FindFormCheckbox("chkApGiaDHVC"))?.Checked);
            cbo.AddParams("@MaBG", SqlDbType.NVarChar, bg);
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, kh);
            // The order-type value comes from cboLoaiDHVC on the first two form types and from
            // cboLoaiCT on LG_QuyetToanVC.
            cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, f is Pos_VanChuyen.LG_DonHangVC || f is Pos_VanChuyen.LG_LenhDieuXe ? g.FindFormCombo("cboLoaiDHVC")?.SelectedValue : g.FindFormCombo("cboLoaiCT")?.SelectedValue);
            cbo.AddParams("@LoaiXe", SqlDbType.NVarChar, g.FindFormCombo("cboLoaiXe")?.SelectedValue);
        }
        /// <summary>
        /// Fills the row from the picked route; each amount is the quantity times its unit price,
        /// rounded by RoundSoTien, for example quantity 3 and DonGiaXN 20000 give ThanhTienXN 60000
        /// before rounding.
        /// </summary>
        private static void Select(SydaraComboBox cbo,DataRow row)
        {
            if (row == null) return;
            AdaGrid g = cbo.CurrentGrid;
            g.EditorText = CoreCols.GetString("Code", row);
            CoreCols.SetValue("Field1", g, CoreCols.GetString("Name", row));
            double dgvc = CoreCols.GetDouble("DonGiaVC", row);
            double dgxn = CoreCols.GetDouble("DonGiaXN", row);
            double dgtx = CoreCols.GetDouble("DonGiaTX", row);
            double sl = CoreCols.GetDouble(Cols.SoLuong, g);
            // An empty or zero quantity becomes 1 and is written back, so the amounts equal the
            // unit prices; for example DonGiaVC 150000 gives ThanhTienVC 150000.
            if (sl == 0) sl = 1;
            CoreCols.SetValue(Cols.SoLuong, g, sl);
            CoreCols.SetValue(Cols.DonGiaVC, g, dgvc);
            CoreCols.SetValue(Cols.ThanhTienVC, g, (sl * dgvc).RoundSoTien());
            CoreCols.SetValue("DonGiaXN", g, dgxn);
            CoreCols.SetValue("ThanhTienXN", g, (sl * dgxn).RoundSoTien());
            CheckBox chkXeNgoai = (CheckBox)g.FindFormCheckbox("chkXeNgoai");
            // When chkXeNgoai is checked, the TX price and amount already in the row are left as
            // they are; a missing checkbox counts as unchecked.
            if (chkXeNgoai?.Checked != true)
            {
                CoreCols.SetValue("DonGiaTX", g, dgtx);
                CoreCols.SetValue("ThanhTienTX", g, (sl * dgtx).RoundSoTien());
            }
            Form f = g.FindForm();
            // Pickup place, delivery place and distance are copied only on these two form types.
            if(f is Pos_VanChuyen.LG_LenhDieuXe || f is Pos_VanChuyen.LG_QuyetToanVC)
            {
                CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan",row));
                CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", row));
                CoreCols.SetValue("SoKM", g, CoreCols.GetString("SoKM", row));
            }

        }
    }
    /// <summary>
    /// Plain route lookup read through FetchTable; besides Code and Name it returns NoiNhan and
    /// NoiGiao, which the selection handler copies into the row.
    /// </summary>
    public sealed class LookupGridTuyenGiaoHang : LookupDefinition
    {
        public LookupGridTuyenGiaoHang()
        {
            Label = "Tuyến giao hàng";
            MenuFormList = "lblGL_TuyenGH";
            ColumnHeaders = "Mã Tuyến GH|Tên Tuyến GH";
            ColumnWidths = "";
            FetchTable = () => Db.QueryReturnTable(@"SELECT Code=MaTuyenGH,Name=TenTuyenGH_V,NoiNhan,NoiGiao FROM dbo.LG_TuyenGH_INFO WHERE ISNULL(Huy,0)=0");
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = row => {
                        if (row == null) return;
                        AdaGrid g = cbo.CurrentGrid;
                        g.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("TennTuyenGH", g, CoreCols.GetString("Name", row));
                        CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan", row));
                        CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", row));
                    };
            };
        }
    }
    public sealed class LookupGridDauXe : LookupDefinition
    {
        /// <summary>
        /// Binds the MaXe column to this lookup when IsQLDauXePos is true, otherwise to
        /// LookupGridPallet, so the same column can edit either kind of record.
        /// </summary>
        public static void ComboGrid_DauXe(AdaGrid g)
        {
            if (PosThietLap.IsQLDauXePos)
            {
                g.RegisterComboEditor("MaXe", "LookupGridDauXe");
            }
            else
            {
                g.RegisterComboEditor("MaXe", "LookupGridPallet");
            }
        }

        public LookupGridDauXe()
        {
            Label = "Đầu xe";
            MenuFormList = "lblLG_DMDauXe";
            FetchTable = () => Db.QueryReturnTable(@"SELECT Code=MaXe,Name=TenXe_V,TaiTrong,isnull(bindingQty,0) as bindingQty FROM dbo.S00T_DauXe WHERE ISNULL(Huy,0)=0");
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = row => {
                        if (row == null) return;
                        AdaGrid g = cbo.CurrentGrid;
                        g.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("MaXe", g, CoreCols.GetString("Code", row));
                        // Both spellings are checked, each defaulting to false when absent; when
                        // either is true the quantity becomes the load capacity, for example
                        // TaiTrong 15 gives SoLuong 15.
                        if (CoreCols.GetBool("bindingQty", row,false) || CoreCols.GetBool("BindingQty", row,false))
                            CoreCols.SetValue("SoLuong", g,CoreCols.GetDouble("TaiTrong", row));
                    };
            };
        }
    }
    /// <summary>
    /// Shared setup for the stock lookups: a grid combo copies the picked Code into the editor
    /// text, while a standalone combo instead gets the blank row.
    /// </summary>
    static class KhoLookupDefinitions
    {
        internal static void ConfigureGridOrNull(SydaraComboBox cbo)
        {
            if (cbo.CurrentGrid != null)
                cbo.OnSelectedItem = row => cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
            else
                cbo.aaInsertRowNull = true;
        }
    }

    public sealed class LookupKho : LookupDefinition
    {
        public LookupKho()
        {
            Label = "Kho hàng";
            MenuFormList = "lblS007_DMKho";
            // The join keeps only warehouses returned by S00F_GetListPQKho for the current user
            // and type 0, and the WHERE drops cancelled and stopped ones.
            SQL = @"select Code=MaKho,[Name]=TenKho_V from dbo.S00T_DMKho a WITH(NOLOCK) " +
                "INNER JOIN S00F_GetListPQKho(@User,@Type) b ON a.MaKho=b.Item " +
                "WHERE (Huy IS NULL OR Huy=0) AND ISNULL(a.Stop,0)=0";
            ColumnHeaders = "Mã kho|Tên kho";
            ColumnWidths = "160|400";
            ConfigureCombo = cbo =>
            {
                // With sync adapters allowed, the combo is bound to the SyncKho adapter.
                if (SyncManager.AllowSyncAdapter)
                {
                    cbo.BindAdapter( SyncKho.Self);
                }
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                cbo.AddParams("@User", SqlDbType.NVarChar, CurrentUser.User);
                cbo.AddParams("@Type", SqlDbType.SmallInt, 0);
                if (cbo.CurrentGrid == null)
                    cbo.aaInsertRowNull = true;
                else
                    cbo.OnSelectedItem = row =>
                    {
                        AdaGrid g = cbo.CurrentGrid;
                        // Ignores the pick when the grid is read-only, the row is null or the
                        // grid's current row index is 0 or below.
                        if (!g.AllowEditing || row == null || g.Row <= 0)
                            return;
                        g.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue(Cols.TenKho, g, CoreCols.GetString("Name", row));
                    };
            };
            // Refreshes @lang on every edit so a language change made after configuration is
            // picked up.
            OnStartEdit = cbo => cbo.UpdateParam("@lang", CurrentUser.Language);
            OnNewItem = (cbo, e) =>
            {
                // Only an empty combo gets the default warehouse; when no default exists, the
                // value set is null.
                if (cbo.IsEmpty) cbo.SelectedValue = 
                    SyncKho.Self.DefaultValue?.MaKho
                    ;
            };
        }
        public static void ComboGrid_MaKho(AdaGrid g)
        {
            g.RegisterComboEditor("MaKho", "LookupKho");
        }
        /// <summary>
        /// Order of precedence: the item's own warehouse from SyncHangHoa overwrites the cell;
        /// otherwise an empty cell takes the combo's value and name, and failing that the default
        /// warehouse. A non-empty MaKho is kept unless the item has a warehouse, and grids without
        /// a MaKho column are left alone.
        /// </summary>
        public static void SetMaKho(AdaGrid g, string maBienThe, SydaraComboBox cbo = null)
        {
            if (g.Cols.Contains("MaKho"))
            {
                var rd = SyncHangHoa.Self.FindById(maBienThe);
                if (rd != null && rd.WarehouseID.NotEmpty())
                {
                    g.SetValue("MaKho",  rd.WarehouseID);
                }
                else if (String.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g)) && cbo != null)
                {
                    g.SetValue("MaKho",  cbo.SelectedValue);
                    g.SetValue("TenKho",  cbo.SelectedName);
                }
                else if (String.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g ) ))
                {
                    EvteRo.DataSync.RowKho k = EvteRo.DataSync.SyncKho.Self.DefaultValue;
                    if (k != null)
                    {
                        g.SetValue("MaKho",  k.MaKho);
                        g.SetValue("TenKho",  k.TenKho_V);
                    }
                }
            }
        }
        /// <summary>
        /// DataRow counterpart of the grid overload with the same first two steps but no
        /// default-warehouse fallback, so with no item warehouse and no combo an empty MaKho stays
        /// empty.
        /// </summary>
        public static void SetMaKho(DataRow dr, string maBienThe, SydaraComboBox cbo = null)
        {
            var rd = SyncHangHoa.Self.FindById(maBienThe);
            if (rd != null && rd.WarehouseID.NotEmpty())
            {
                Fields.SetValue(dr, "MaKho", rd.WarehouseID);
            }
            else if (String.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) && cbo != null)
            {
                Fields.SetValue(dr, "MaKho", cbo.SelectedValue);
                Fields.SetValue(dr, "TenKho", cbo.SelectedName);
            }
        }
    }

    public sealed class LookupLoaiCTNhapKho : LookupDefinition
    {
        public LookupLoaiCTNhapKho()
        {
            Label = "Loại chứng từ nhập kho";
            FetchTable = PrineVo.Core.DataFuncs.SysList.CboLoaiCT_NhapKho;
            ConfigureCombo = KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }
    /// <summary>
    /// Whether the combo can be edited follows IV_QuanLyTinhTrang_NK; a new item starts at the
    /// default value that GetMacDinh returns for cboTrangThaiNK.
    /// </summary>
    public sealed class LookupTrangThaiNK : LookupDefinition
    {
        public LookupTrangThaiNK()
        {
            Label = "Trạng thái nhập kho";
            FetchTable = () => PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiNK");
            ConfigureCombo = cbo =>
            {
                cbo.AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            OnNewItem = (cbo, e) => cbo.SelectedValue = PrineVo.Core.DataFuncs.SysList.GetMacDinh("cboTrangThaiNK");
        }
    }
    /// <summary>
    /// Same setup as the import-status lookup, reading the cboTrangThaiXK list and its default
    /// value, with editing gated by the same IV_QuanLyTinhTrang_NK setting.
    /// </summary>
    public sealed class LookupTrangThaiXK : LookupDefinition
    {
        public LookupTrangThaiXK()
        {
            Label = "Trạng thái xuất kho";
            FetchTable = () => PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiXK");
            ConfigureCombo = cbo =>
            {
                cbo.AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            OnNewItem = (cbo, e) => cbo.SelectedValue = PrineVo.Core.DataFuncs.SysList.GetMacDinh("cboTrangThaiXK");
        }
    }
}
