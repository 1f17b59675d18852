/*
 * Grid lookups for variants, finished goods, raw materials, lots, colours and sizes. Each
 * constructor sets a label, a data source (SQL text, a stored procedure or a store name) and hooks
 * that run when a combo is set up, when editing starts or when a row is picked. ConfigureVariant
 * and ConfigureStoredProduct are shared across several lookups: each adds @lang and, when the
 * combo sits in a grid, installs a callback that copies the picked code into the editor and may
 * fill MaHang, TenHang, MaDVT and MaKho. The lot lookup refreshes its procedure parameters from
 * the current row and form before each edit.
 */
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Lookup mã biến thể + auto-fill MaHang/TenHang/MaDVT/MaKho.</summary>
    public sealed class LookupMaBienThe : LookupDefinition
    {
        internal const string VariantSql =
            "SELECT Code=MaBienThe,Name=TenHang,MaBienThe,MaHang,TenHang,MaDVT,MaKho FROM dbo.S00F_GetList_MaBienThe(@lang)\r\n"
            + "where (@strFilter='' or MaBienThe=REPLACE(@strFilter,'%','') or MaBienThe like @strFilter or TenHang like @strFilter)";

        public LookupMaBienThe()
        {
            Label = "Mã biến thể";
            SQL = VariantSql;
            VisibleAddNew = true;
            // Both hooks pass bindFields true, so a pick also fills the four item columns.
            // LookupGridMaHang reuses the same SQL with false.
            ConfigureForm = cbo => ConfigureVariant(cbo, true);
            ConfigureFlatGridCombo = cbo => ConfigureVariant(cbo, true);
        }

        internal static void ConfigureVariant(SydaraComboBox cbo, bool bindFields)
        {
            // @lang is added before the grid check, so a combo outside a grid still gets the
            // parameter VariantSql needs. Only the selection wiring depends on grid data.
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (cbo.CurrentGridData == null) return;

            cbo.aaInsertRowNull = true;
            // The callback reads CurrentGridData at pick time, not at setup time, so it writes
            // into whatever grid data the combo holds when a row is chosen.
            cbo.OnSelectedItem = row =>
            {
                // A null row leaves the editor text and all item columns unchanged.
                if (row == null) return;
                var g = cbo.CurrentGridData;
                g.EditorText = CoreCols.GetString("MaBienThe", row);
                // With bindFields false, only the editor text changes and the four item columns
                // keep their values.
                if (bindFields)
                {
                    CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", row));
                    CoreCols.SetValue("TenHang", g, CoreCols.GetString("TenHang", row));
                    CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
                    CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
                }
            };
        }

        /// <summary>
        /// Same steps as the SydaraComboBox overload. Change both together.
        /// </summary>
        internal static void ConfigureVariant(FlatGridComboEditor cbo, bool bindFields)
        {
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (cbo.CurrentGridData == null) return;

            cbo.aaInsertRowNull = true;
            cbo.OnSelectedItem = row =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                g.EditorText = CoreCols.GetString("MaBienThe", row);
                if (bindFields)
                {
                    CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", row));
                    CoreCols.SetValue("TenHang", g, CoreCols.GetString("TenHang", row));
                    CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
                    CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
                }
            };
        }

        /// <summary>
        /// Works like ConfigureVariant with bindFields true, but rows come from the named stored
        /// procedure. MaHang and TenHang are taken from the row's Code and Name, not from columns
        /// with those names.
        /// </summary>
        internal static void ConfigureStoredProduct(SydaraComboBox cbo, string store)
        {
            // The store is set even without grid data. Only aaInsertRowNull and the callback are
            // skipped in that case.
            cbo.AddStore(store);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (cbo.CurrentGridData == null) return;

            cbo.aaInsertRowNull = true;
            cbo.OnSelectedItem = row =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                // Code fills both the editor text and MaHang, so the cell and the item code show
                // the same value.
                g.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaHang", g, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", row));
                CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
                CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
            };
        }

        /// <summary>
        /// Same steps as the SydaraComboBox overload. Change both together.
        /// </summary>
        internal static void ConfigureStoredProduct(FlatGridComboEditor cbo, string store)
        {
            cbo.AddStore(store);
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (cbo.CurrentGridData == null) return;

            cbo.aaInsertRowNull = true;
            cbo.OnSelectedItem = row =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                g.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaHang", g, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", row));
                CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
                CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
            };
        }

        public static void ConfigureCodeName_HangHoa(SydaraComboBox cbo)
        {
            cbo.AddStore("S00S_GetCodeNhame_HangHoa");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }
    }

    /// <summary>Lookup thành phẩm trong grid.</summary>
    public sealed class LookupGridMaTP : LookupDefinition
    {
        public LookupGridMaTP()
        {
            Label = "Thành phẩm";
            VisibleAddNew = true;
            // Both hooks use the finished-goods store. LookupGridMaNVL differs only in its label
            // and store name.
            ConfigureForm = cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_ThanhPham");
            ConfigureFlatGridCombo = cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_ThanhPham");
        }
    }

    /// <summary>Lookup NVL trong grid.</summary>
    public sealed class LookupGridMaNVL : LookupDefinition
    {
        public LookupGridMaNVL()
        {
            Label = "Nguyên vật liệu";
            VisibleAddNew = true;
            ConfigureForm = cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_NVL");
            ConfigureFlatGridCombo = cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_NVL");
        }
    }

    /// <summary>Lookup mã hàng trong grid (biến thể).</summary>
    public sealed class LookupGridMaHang : LookupDefinition
    {
        public LookupGridMaHang()
        {
            Label = "Hàng hóa";
            // Shares VariantSql with LookupMaBienThe, but bindFields false means a pick only sets
            // the editor text from MaBienThe.
            SQL = LookupMaBienThe.VariantSql;
            VisibleAddNew = true;

            ConfigureForm = cbo => LookupMaBienThe.ConfigureVariant(cbo, false);
            ConfigureFlatGridCombo = cbo => LookupMaBienThe.ConfigureVariant(cbo, false);
        }
    }

    /// <summary>Lot theo hạn dùng (QL lot date).</summary>
    public sealed class LotDateLookup : LookupDefinition
    {
        /// <summary>Đăng ký cột lot editor trên AdaGrid khi bật IsQLLotDate.</summary>
        public static void ComboGrid_LotDate(AdaGrid g, string bindCol = "SoLot")
        {
            // When IsQLLotDate is off, this call registers nothing for the column. The editor is
            // keyed by the class name through nameof, so renaming the class changes the key.
            if (PosThietLap.IsQLLotDate)
                g.RegisterComboEditor(bindCol, nameof(LotDateLookup));
        }

        /// <summary>Đăng ký cột lot editor trên FlatGrid khi bật IsQLLotDate.</summary>
        public static void ComboGrid_LotDate(FlatGrid g, string bindCol = "SoLot")
        {
            if (PosThietLap.IsQLLotDate)
                g.RegisterComboEditor(bindCol, nameof(LotDateLookup));
        }

        public LotDateLookup()
        {
            Label = "Số lô";
            // The lot is identified by IdLot while SoLot is what is shown. The headers and widths
            // for the seven listed columns come from ThamSoHeThong rather than being fixed here.
            ValueField = "IdLot";
            DisplayField = "SoLot";
            ColumnNames = "MaBienThe|SoLot|HanDung|SLN|SLX|SLCLai|DonGia";
            ColumnHeaders = ThamSoHeThong.GridCboLotDateHeaders;
            ColumnWidths = ThamSoHeThong.GridCboLotDateWidths;
            StoreName = "S00S_GetLot_TheoMaHang";

            ConfigureFlatGridCombo = cbo =>
            {
                // These are placeholder values. Start replaces all four when editing begins. The
                // @DonViTinhXuat name carries a trailing space, and Start's UpdateParam uses the
                // same spelling, so the two must change together.
                cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
                cbo.AddParams("@SoLuongXuat", SqlDbType.Int, 1);
                cbo.AddParams("@DonViTinhXuat ", SqlDbType.NVarChar, "");
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                cbo.aaInsertRowNull = true;
            };

            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                if (g == null) return;
                // Clearing the selection empties the editor text but leaves SoLot, IdLot, HanDung
                // and the price columns as they were.
                if (row == null)
                {
                    g.EditorText = "";
                    return;
                }
                g.EditorText = CoreCols.GetString(Cols.SoLot, row);
                // These three are copied as the row's raw values, not as strings; only the editor
                // text uses the string form of SoLot.
                CoreCols.SetValue(Cols.SoLot, g, row[Cols.SoLot]);
                CoreCols.SetValue(Cols.IdLot, g, row[Cols.IdLot]);
                CoreCols.SetValue(Cols.HanDung, g, row[Cols.HanDung]);
                // DonGia goes into GiaVonN or GiaVonX when that column, or SoLotN or SoLotX, is the
                // current column, otherwise into GiaVon.
                var priceCol = "GiaVon";
                // For example, with SoLotX as the current column, DonGia goes to GiaVonX; with
                // TenHang current, it goes to GiaVon.
                var col = g.CurrentColName;
                if (CoreCols.Is("GiaVonN", col) || CoreCols.Is("SoLotN", col)) priceCol = "GiaVonN";
                else if (CoreCols.Is("GiaVonX", col) || CoreCols.Is("SoLotX", col)) priceCol = "GiaVonX";
                CoreCols.SetValue(priceCol, g, CoreCols.GetDouble("DonGia", row));
            };

            // The method group binds to whichever Start overload matches the delegate type of
            // OnFlatGridStartEdit. The two overloads below carry the same steps.
            OnFlatGridStartEdit = Start;
        }

        static void Start(SydaraComboBox cbo)
        {
            var g = cbo.CurrentGridData;
            if (g == null) return;
            // @MaHang is filled from the row's MaBienThe column, not its MaHang, so lots are
            // fetched per variant.
            cbo.UpdateParam("@MaHang", g.GetValueString("MaBienThe", ""));

            string maKho;
            // On the stock-transfer form the source warehouse combo always decides, even when the
            // row has its own MaKho.
            if (g.FindForm() is EvteRo.Pos_Kho.S01F_PhieuChuyenKho)
            {
                // If the combo is not found, ?. yields null, and that null is what @MaKho
                // receives.
                maKho = g.FindFormCombo("cboKhoXuat")?.SelectedValue;
            }
            else
            {
                // Elsewhere the fallback order is: the row's MaKho, then cboMaKho, then, based on
                // the current column, cboKhoNhap for SoLotN or cboKhoXuat for SoLotX. For example,
                // with an empty MaKho, no cboMaKho value and SoLotN current, the warehouse comes
                // from cboKhoNhap.
                maKho = g.GetValueString("MaKho", "");
                if (string.IsNullOrEmpty(maKho))
                {
                    maKho = g.FindFormCombo("cboMaKho")?.SelectedValue;
                    if (string.IsNullOrEmpty(maKho))
                    {
                        var col = g.CurrentColName;
                        if (CoreCols.Is("SoLotN", col))
                            maKho = g.FindFormCombo("cboKhoNhap")?.SelectedValue;
                        else if (CoreCols.Is("SoLotX", col))
                            maKho = g.FindFormCombo("cboKhoXuat")?.SelectedValue;
                    }
                }
            }

            // maKho can still be null or empty here when no source yields a value, and it is
            // passed on as it is.
            cbo.UpdateParam("@MaKho", maKho);
            // The quantity and unit come from the current row, so the lot list follows the row's
            // SoLuong and MaDVT at the moment editing starts.
            cbo.UpdateParam("@SoLuongXuat", CoreCols.GetInt(Cols.SoLuong, g));
            cbo.UpdateParam("@DonViTinhXuat ", CoreCols.GetString(Cols.MaDVT, g));
        }

        /// <summary>
        /// Same steps as the SydaraComboBox overload. Change both together.
        /// </summary>
        static void Start(FlatGridComboEditor cbo)
        {
            var g = cbo.CurrentGridData;
            if (g == null) return;
            cbo.UpdateParam("@MaHang", g.GetValueString("MaBienThe", ""));

            string maKho;
            if (g.FindForm() is EvteRo.Pos_Kho.S01F_PhieuChuyenKho)
            {
                maKho = g.FindFormCombo("cboKhoXuat")?.SelectedValue;
            }
            else
            {
                maKho = g.GetValueString("MaKho", "");
                if (string.IsNullOrEmpty(maKho))
                {
                    maKho = g.FindFormCombo("cboMaKho")?.SelectedValue;
                    if (string.IsNullOrEmpty(maKho))
                    {
                        var col = g.CurrentColName;
                        if (CoreCols.Is("SoLotN", col))
                            maKho = g.FindFormCombo("cboKhoNhap")?.SelectedValue;
                        else if (CoreCols.Is("SoLotX", col))
                            maKho = g.FindFormCombo("cboKhoXuat")?.SelectedValue;
                    }
                }
            }

            cbo.UpdateParam("@MaKho", maKho);
            cbo.UpdateParam("@SoLuongXuat", CoreCols.GetInt(Cols.SoLuong, g));
            cbo.UpdateParam("@DonViTinhXuat ", CoreCols.GetString(Cols.MaDVT, g));
        }
    }

    /// <summary>Màu sắc.</summary>
    public sealed class LookupMau : LookupDefinition
    {
        public LookupMau()
        {
            Label = "Màu sắc";
            // Code and Name aliases let the select handler read the colour's code and name under
            // the same names as the other lookups.
            SQL = "SELECT MaMau as Code, TenMau as [Name] FROM S00T_MauSac";
            ColumnHeaders = "Mã màu|Tên màu";
            ColumnWidths = "100|150";
            MenuFormList = "lblS009_DMIVChung";
            VisibleAddNew = true;
            // The add-new form is the shared inventory catalogue form that LookupSize also opens.
            FormAddNew = () => DmChungLoader.NewForm(typeof(EvteRo.DanhMuc.DmChungIVLoader));

            ConfigureFlatGridCombo = cbo =>
            {
                // No blank row is inserted, and whether the combo can be edited follows the
                // IsQLColorItem setting.
                cbo.aaInsertRowNull = false;
                cbo.AllowEdit = PosThietLap.IsQLColorItem;
            };

            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                if (g == null) return;
                g.EditorText = CoreCols.GetString("Code", row);
                // The colour name goes into TenMau, and StartEditCol is then called on that same
                // column.
                CoreCols.SetValue("TenMau", g, CoreCols.GetString("Name", row));
                g.StartEditCol("TenMau");
            };
        }
    }

    /// <summary>Kích thước.</summary>
    public sealed class LookupSize : LookupDefinition
    {
        /// <summary>
        /// Mirrors LookupMau, with the size table, IsQLSizeItem and TenSize in place of the colour
        /// ones.
        /// </summary>
        public LookupSize()
        {
            Label = "Kích thước";
            SQL = "SELECT MaSize as Code, TenSize as [Name] FROM S00T_Size";
            ColumnHeaders = "Mã size|Tên size";
            ColumnWidths = "100|150";
            MenuFormList = "lblS009_DMIVChung";
            VisibleAddNew = true;
            FormAddNew = () => DmChungLoader.NewForm(typeof(EvteRo.DanhMuc.DmChungIVLoader));

            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = false;
                // Editability follows IsQLSizeItem, which is separate from the colour setting, so
                // either combo can be locked on its own.
                cbo.AllowEdit = PosThietLap.IsQLSizeItem;
            };

            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                if (g == null) return;
                g.EditorText = CoreCols.GetString("Code", row);
                // The size name goes into TenSize, and StartEditCol is then called on that same
                // column.
                CoreCols.SetValue("TenSize", g, CoreCols.GetString("Name", row));
                g.StartEditCol("TenSize");
            };
        }
    }
}
