/*
 * Lookup definitions for price lists, units and formulas. Price lists of one type come from a
 * shared factory. Its list query shows only lists in use, its by-value query finds a code whether
 * or not it is in use, and a new item starts on that type's default list. Three subclasses copy
 * the factory's result into themselves. The unit lookups share one query that resolves a variant
 * item to its base item, and they differ only in where @MaHang comes from. The formula lookup is
 * registered on grids only under a setting, and it writes the picked code back into the cell.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using EvteRo.DataSync;
using EvteRo;
using System.Data;
using System.Dynamic;

namespace EvteRo.Lookup.Handlers
{
    internal static class DvtGiaLookupDefinitions
    {
        internal const string UnitSql =
            "SELECT h.MaDVT as Code,TenDVT as [Name] FROM S00T_HangHoa_DVT h\r\n" +
            "LEFT OUTER join S00T_DonViTinh d ON h.MaDVT=d.MaDVT WHERE h.MaHang=ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe=@MaHang),@MaHang)";

        internal static void ConfigurePrice(PrineVo.SydaraComboBox cbo, LoaiBangGia type)
        {
            cbo.aaInsertRowNull = false;
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)type);
        }

        /// <summary>
        /// A new item starts on the type's default list from SyncGiaInfo. If that leaves the box
        /// empty, the first item is selected.
        /// </summary>
        private static void SetDefaultPrice(PrineVo.SydaraComboBox cbo, LoaiBangGia type)
        {
            cbo.SelectedValue = SyncGiaInfo.GetBangGiaMacDinh(type);
            if (cbo.IsEmpty)
                cbo.SelectFirstItem();
        }

        /// <summary>
        /// Resolves a stored code to its name without the SuDung filter, so a list no longer in use
        /// still shows its name. The LoiaBG condition keeps a code of another type from matching.
        /// </summary>
        private static DataTable FetchPriceByValue(string value, LoaiBangGia type) =>
            Db.ReadTable(
                "SELECT Code=MaBG,[Name]=TenBG_V\r\n" +
                "                           FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK)\r\n" +
                "                           WHERE MaBG=@MaBG AND LoaiBG=@LoaiBG",
                new { MaBG = value, LoaiBG = (int)type });

        /// <summary>
        /// Builds the shared definition that the typed subclasses copy field by field. Any field
        /// set here must also be copied in each subclass, or it is lost.
        /// </summary>
        internal static LookupDefinition Price(string label, string menu, LoaiBangGia type) => new LookupDefinition
        {
            Label = label,
            FetchTable = () =>
            {
                var sql = "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where isnull(SuDung,0) = 1 and LoaiBG=@LoaiBG";
                // The combo lists only price lists of this type whose SuDung is 1; a null SuDung
                // counts as 0.
                return Db.FetchTable(sql, "@LoaiBG", SqlDbType.Int, type);
            },
            MenuFormList = menu,
            LocalFilterOnly = true,
            ConfigureForm = cbo => ConfigurePrice(cbo, type),
            OnNewItem = (cbo, e) => SetDefaultPrice(cbo, type),
            FetchByValue = (cbo, value, e) => FetchPriceByValue(value, type)
        };
    }

    public sealed class LookupBangGiaSi : LookupDefinition
    {
        public LookupBangGiaSi() => Copy(DvtGiaLookupDefinitions.Price("Bảng giá sỉ", "lblS209_DSBangGiaSi", LoaiBangGia.GiaSi));
        /// <summary>
        /// Copies eight fields, including SQL, which Price does not set.
        /// </summary>
        private void Copy(LookupDefinition d) { Label = d.Label; SQL = d.SQL; FetchTable = d.FetchTable; LocalFilterOnly = d.LocalFilterOnly; MenuFormList = d.MenuFormList; ConfigureForm = d.ConfigureForm; OnNewItem = d.OnNewItem; FetchByValue = d.FetchByValue; }
    }

    public sealed class LookupBangGiaLe : LookupDefinition
    {
        public LookupBangGiaLe()
        {
            var d = DvtGiaLookupDefinitions.Price("Bảng giá lẻ", "lblS209_DSBangGiaLe", LoaiBangGia.GiaLe);
            // The same field copy as in LookupBangGiaSi, written inline.
            Label = d.Label; SQL = d.SQL; FetchTable = d.FetchTable; LocalFilterOnly = d.LocalFilterOnly; MenuFormList = d.MenuFormList; ConfigureForm = d.ConfigureForm; OnNewItem = d.OnNewItem; FetchByValue = d.FetchByValue;
        }
    }

    /// <summary>
    /// The sale price list box of the quote, the contract and the two settlements
    /// (PosEditor.ComboMaster_BangGiaBan): the lists in use of both sale types, wholesale (0) and
    /// retail (1). The screens set it when their customer is picked: the customer's own list (a
    /// wholesale list on the customer card), else the screen's default (the wholesale one on the
    /// quote, the contract and the retail settlement, the retail one on the contract settlement),
    /// so every one of these is offered and named. The box sets no list of its own on a new voucher:
    /// the quote and the contract fill it only while it is empty (a default set beforehand would
    /// stand in for the customer's own list), the settlements start on their default (NewMode).
    /// </summary>
    public sealed class LookupBangGiaBan : LookupDefinition
    {
        /// <summary>
        /// Shared by the list query and the by-value query, so both accept the same two types.
        /// </summary>
        private const string SaleTypes = "LoaiBG IN (@Si, @Le)";

        public LookupBangGiaBan()
        {
            Label = "Bảng giá bán";
            MenuFormList = "lblS209_DSBangGiaLe";
            LocalFilterOnly = true;
            FetchTable = () => Db.FetchTable(
                "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where isnull(SuDung,0) = 1 and " + SaleTypes,
                "@Si", SqlDbType.Int, (int)LoaiBangGia.BGSi, "@Le", SqlDbType.Int, (int)LoaiBangGia.BGLe);
            // Only @lang is added here, because both types are bound inside each query rather than
            // passed as @LoaiBG.
            ConfigureForm = cbo =>
            {
                cbo.aaInsertRowNull = false;
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            };
            // Like the typed lookups' name look-up: no SuDung filter, so a stored code keeps its name.
            FetchByValue = (cbo, value, e) => Db.ReadTable(
                "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE MaBG=@MaBG AND " + SaleTypes,
                new { MaBG = value, Si = (int)LoaiBangGia.BGSi, Le = (int)LoaiBangGia.BGLe });
        }
    }

    public sealed class LookupBangGiaMua : LookupDefinition
    {
        public LookupBangGiaMua()
        {
            var d = DvtGiaLookupDefinitions.Price("Bảng giá mua", "lblS305_DSBangGiaMua", LoaiBangGia.GiaMua);
            Label = d.Label; SQL = d.SQL; FetchTable = d.FetchTable; LocalFilterOnly = d.LocalFilterOnly; MenuFormList = d.MenuFormList; ConfigureForm = d.ConfigureForm; OnNewItem = d.OnNewItem; FetchByValue = d.FetchByValue;
        }
    }

    public sealed class LookupBangGiaImport : LookupDefinition
    {
        public LookupBangGiaImport()
        {
            Label = "Bảng giá";
            // A fixed query over lists in use of every type, with no parameters, menu or
            // callbacks.
            SQL = "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where SuDung=1";
        }
    }

    public sealed class LookupDVT : LookupDefinition
    {
        public LookupDVT()
        {
            Label = "Đơn vị tính";
            MenuFormList = "lblS010_DVT";
            // Units come from the S00S_GetCodeName_DVT procedure with no parameters. LoadTable is
            // public and static, so other code can load the same table.
            FetchTable = LoadTable;
        }

        public static DataTable LoadTable() =>
            Db.FetchTable("S00S_GetCodeName_DVT");
    }

    public sealed class LookupDVTMaHangInfo : LookupDefinition
    {
        public LookupDVTMaHangInfo()
        {
            Label = "Đơn vị tính hàng hóa";
            MenuFormList = "lblS010_DVT";
            LocalFilterOnly = true;
            SQL = DvtGiaLookupDefinitions.UnitSql;
            ColumnHeaders = "Mã ĐVT|Tên ĐVT";
            ColumnWidths = "150|150";
            ConfigureForm = cbo =>
            {
                // Binds @MaHang to the form's cboMaHang combo, then selects the first unit.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, cbo.FindCombo("cboMaHang"));
                cbo.SelectFirstItem();
            };
        }
    }

    public sealed class LookupGridDVTTheoMaHang : LookupDefinition
    {
        public LookupGridDVTTheoMaHang()
        {
            Label = "Đơn vị tính hàng hóa";
            MenuFormList = "lblS010_DVT";
            LocalFilterOnly = true;
            SQL = DvtGiaLookupDefinitions.UnitSql;
            ColumnHeaders = "Mã ĐVT|Tên ĐVT";
            ColumnWidths = "150|150";
            // In a flat grid, @MaHang starts as an empty string and no combo is bound.
            ConfigureFlatGridCombo = cbo => cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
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
            ConfigureForm = cbo =>
            {
                // As in LookupDVTMaHangInfo, but @MaHang is bound to the cboMaTP combo.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, cbo.FindCombo("cboMaTP"));
                cbo.SelectFirstItem();
            };
        }
    }

    public sealed class LookupCongThuc : LookupDefinition
    {
        /// <summary>
        /// Registers this lookup as the CongThuc column's editor only when PosThietLap.IsQLM2 is
        /// set. The overload below does the same for a FlatGrid.
        /// </summary>
        public static void ComboGrid_CongThuc(PrineVo.AdaGrid g)
        {
            if (PosThietLap.IsQLM2)
                g.RegisterComboEditor("CongThuc", "LookupCongThuc");
        }

        public static void ComboGrid_CongThuc(PrineVo.FlatGrid g)
        {
            if (PosThietLap.IsQLM2)
                g.RegisterComboEditor("CongThuc", "LookupCongThuc");
        }
        public LookupCongThuc()
        {
            Label = "Công thức";
            ColumnHeaders = "Code|Công thức";
            ColumnWidths = "500|200";
            FetchTable = () => PosCongThuc.GetCboCongThuc(true);
            // Unlike the price lists, both the form combo and the grid combo are set to insert a
            // null row.
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                // Nothing happens when there is no current grid data or no row was picked.
                if (g == null || row == null)
                    return;
                // The picked Code becomes the editor text first, and then EvalCell runs on the
                // SoLuong column of the current row.
                g.EditorText = CoreCols.GetString("Code", row);
                g.EvalCell(g.Row, "SoLuong");
            };
        }
    }
}
