/*
 * Defines lookup editors, each tagged with the Lookup attribute, that set up a drop-down combo
 * (`cbo`) for picking a code, mostly inside a grid (`g`). Column attributes give each list its
 * columns, captions and widths. `Setup` chooses the data source: a fetch delegate returning a
 * `DataTable`, SQL text with parameters, or a stored procedure with parameters. Some editors copy
 * columns of the picked row into grid columns. Some refresh query parameters from the current grid
 * row or form just before the list opens, which makes lists such as district and ward depend on
 * the values chosen before them.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using TalriRo;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo.Core;
using EvteRo;
using EvteRo.DanhMuc;
using EvteRo;
using EvteRo.DataSync;
using EvteRo.DataSync;
using EvteRo.Pos_KhuyenMai;
using EvteRo.VanChuyen;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using C1.Win.C1FlexGrid;
using DataFuncs = PrineVo.Core.DataFuncs;


namespace EvteRo.Lookup
{
    /// <summary>
    /// Declares no members, and nothing in this file refers to it.
    /// </summary>
    public class AllLookupType
    {

    }

    /// <summary>
    /// Product lookup that reads from the local sync store when it can and from the database
    /// otherwise.
    /// </summary>
    [Sydara.Lookup.Lookup]
    public class LookupHangHoa : LookupEditor
    {
        public override void Setup()
        {
            // The delegate is handed to the combo rather than run here, so the source is picked
            // each time the combo fetches its table.
            cbo.WithFetchTable(delegate
            {
                // The local collection is used only while the sync adapter is allowed; otherwise
                // control goes straight to the database query below.
                if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
                {
                    // Keeps only items whose `SuDung` is 1 and maps each to a Code/Name pair, with
                    // the name taken from `TenHang_V`.
                    var items = (from x in SyncHangHoa.Self.Collection.FindAll().Where((q) => q.SuDung == 1)
                                 select new CodeNameItem() { Code = x.MaHang, Name = x.TenHang_V })
                                .ToList();

                    // An empty local result is not returned, so an unfilled sync store falls back
                    // to the database instead of showing an empty list.
                    if (items.Count > 0)
                        return DataUtil.ToDataTable(items);
                }

                // A null language becomes an empty string, and each single quote is doubled so the
                // value stays inside the quoted argument; for example, `x'y` is sent as `'x''y'`.
                return Db.QueryReturnTable("S00S_GetCodeName_HangHoa '" + (CurrentUser.Language ?? "").Replace("'", "''") + "'");
            });

            cbo.aaInsertRowNull = true;
        }

        /// <summary>
        /// Runs when a row is picked and copies its values into the grid's current row.
        /// </summary>
        public override void GridSelectedRow(DataRow dr)
        {
            // The editor text gets the code, not the name.
            g.EditorText = CoreCols.GetString(nameof(Cols.Code), dr);

            CoreCols.SetValue(nameof(Cols.MaHang), g, CoreCols.GetString(nameof(Cols.Code), dr));
            CoreCols.SetValue(nameof(Cols.TenHang), g, CoreCols.GetString(nameof(Cols.Name), dr));
            CoreCols.SetValue(nameof(Cols.MaDVT), g, CoreCols.GetString(nameof(Cols.MaDVT), dr));
            CoreCols.SetValue(nameof(Cols.MaDVTCW), g, CoreCols.GetString(nameof(Cols.MaDVTCW), dr));
            // The base unit factor is set to 1 whatever the picked row holds; only `HSQDCW` is
            // read from the row.
            CoreCols.SetValue(nameof(Cols.HSDVTCB), g, 1);
            CoreCols.SetValue(nameof(Cols.HSQDCW), g, CoreCols.GetDouble(nameof(Cols.HSQDCW), dr));

        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã nhóm", 100)]
    [Sydara.Lookup.LookupColumnName("Trạng thái", 250)]
    public class LookupTrangThaiTask : LookupEditor
    {
        /// <summary>
        /// Task-status list from the system lists, showing only the status name.
        /// </summary>
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListTrangThaiCV());

            cbo.HideCode = true;
        }

    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã", 100)]
    [Sydara.Lookup.LookupColumnName("Công việc", 250)]
    public class LookupCongViec : LookupEditor
    {
        /// <summary>
        /// Work-type list; the code column is hidden, as in the status lookup above.
        /// </summary>
        public override void Setup()
        {
            cbo.HideCode = true;

            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiCongViec());
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumn("ID2", "ID", 150)]
    [Sydara.Lookup.LookupColumn("MaKH", "Khách", 250)]
    [Sydara.Lookup.LookupColumn("NgayLap", "Ngày lập", 150)]
    [Sydara.Lookup.LookupColumn("TongTien", "Tổng tiền", 350)]
    [Sydara.Lookup.LookupColumn("GhiChu", "Ghi chú", 150)]
    public class LookupTask : LookupEditor
    {
        /// <summary>
        /// Gives no data source here and only names its columns: the value is taken from `ID2` and
        /// the shown text from `MaKH`.
        /// </summary>
        public override void Setup()
        {
            cbo.ValueColumnName = "ID2";
            cbo.DisplayColumnName = "MaKH";
        }
    }

    /// <summary>
    /// Overrides nothing; only the two column attributes are declared, so the combo is left as the
    /// base class sets it up.
    /// </summary>
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã nhóm", 150)]
    [Sydara.Lookup.LookupColumnName("Tên nhóm", 350)]
    public class LookupNhom : LookupEditor
    {
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Phân loại", 200)]
    [Sydara.Lookup.LookupColumnName("Tên phân loại", 450)]
    public class LookupPhanLoai : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListPhanLoaiPT());
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Phân loại", 200)]
    [Sydara.Lookup.LookupColumnName("Tên phân loại", 450)]
    public class LookupLoaiPhi : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.cboPhanLoaiPhi());
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã QG", 200)]
    [Sydara.Lookup.LookupColumnName("Tên QG", 450)]
    public class LookupQuocGia : LookupEditor
    {
        /// <summary>
        /// Country list from the logistics catalogue, with `aaInsertRowNull` set before the fetch
        /// delegate is attached.
        /// </summary>
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(() => LogisDanhMuc.GetDMQuocGia());
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã khu vực", 200)]
    [Sydara.Lookup.LookupColumnName("Tên khu vực", 450)]
    public class LookupKhuVuc : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(() => LogisDanhMuc.GetDMKhuVuc());
        }
    }
    /// <summary>
    /// Province lookup read straight from the province table.
    /// </summary>
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã tỉnh", 200)]
    [Sydara.Lookup.LookupColumnName("Tên tỉnh", 450)]
    public class LookupTinhThanh : LookupEditor
    {
        /// <summary>
        /// Aliases the columns to Code and Name to match the code and name columns declared above.
        /// `ISNULL(Huy,0) = 0` keeps rows whose `Huy` is null or 0 and drops any other value.
        /// </summary>
        private DataTable GetData_TinhThanh()
        {
            var sql = "SELECT Code = MaTinh,Name=TenTinh_V FROM dbo.S00T_TinhThanh WHERE ISNULL(Huy,0) = 0";
            return Db.QueryReturnTable(sql);
        }

        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            cbo.WithFetchTable(GetData_TinhThanh);
            // Hooks the combo's catalogue query action to the general catalogue loader type.
            PosEditor.TruyVanDMClick(cbo, typeof(AllDmChungLoader));
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã", 200)]
    [Sydara.Lookup.LookupColumnName("Tên", 450)]
    public class LookupVungMien : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListVungMien());
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã huyện", 200)]
    [Sydara.Lookup.LookupColumnName("Tên huyện", 450)]
    public class LookupHuyen : LookupEditor
    {
        /// <summary>
        /// District lookup filtered by the province chosen in the same grid row.
        /// </summary>
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            // An empty `@MaTinh` makes the second test true, so all districts are listed; a
            // province code such as `01` limits the list to that province.
            string sql = @"SELECT Code = MaHuyen,Name=TenHuyen_V   
FROM dbo.S00T_QuanHuyen WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '')";
            cbo.AddSQL(sql);
            // Starts with an empty province, so before any grid value is pushed in, the combo
            // lists every district.
            cbo.AddParams("@MaTinh", SqlDbType.NVarChar, "");
            PosEditor.TruyVanDMClick(cbo, typeof(DmChungLGLoader));

            // The start action is registered only when the editor is attached to a grid; a
            // stand-alone combo keeps the empty filter.
            if (g != null)
            {
                // Before the `MaHuyen` cell's combo opens, the current row's `MaTinh` is copied
                // into the parameter, so the list follows the row's province.
                g.Lookups.WithStartAction("MaHuyen", (cb) =>
                {
                    cb.UpdateParam("@MaTinh", CoreCols.GetString("MaTinh", g));
                });
            }
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã huyện", 200)]
    [Sydara.Lookup.LookupColumnName("Tên huyện", 450)]
    public class LookupXaPhuong : LookupEditor
    {
        /// <summary>
        /// Ward lookup filtered by both the province and the district of the current grid row.
        /// </summary>
        public override void Setup()
        {
            // Each filter is skipped when its parameter is empty: with only `MaTinh` set, every
            // ward of that province is listed; with both empty, every ward is listed.
            string sql = @"SELECT Code = MaXaPhuong,Name=TenXaPhuong_V   
FROM dbo.S00T_XaPhuong WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '') and (MaHuyen = @MaHuyen or @MaHuyen = '')";
            cbo.AddSQL(sql);
            cbo.AddParams("@MaTinh", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHuyen", SqlDbType.NVarChar, "");
            PosEditor.TruyVanDMClick(cbo, typeof(DmChungLGLoader));

            if (g != null)
            {
                // Both parameters are refreshed from the current row each time the `MaXaPhuong`
                // combo opens, so changing the province or district in a row changes the wards
                // offered.
                g.Lookups.WithStartAction("MaXaPhuong", (cb) =>
                {
                    cb.UpdateParam("@MaTinh", CoreCols.GetString("MaTinh", g));
                    cb.UpdateParam("@MaHuyen", CoreCols.GetString("MaHuyen", g));
                });
            }
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã Cục HQ", 200)]
    [Sydara.Lookup.LookupColumnName("Tên Cục HQ", 450)]
    public class LookupCucHaiQuan : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DanhMucs.GetData_CucHQ());
            PosEditor.TruyVanDMClick(cbo, typeof(DmChungLGLoader));
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Loại", 200)]
    [Sydara.Lookup.LookupColumnName("Công nợ", 450)]
    public class LookupCongNo : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiCongNo());
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Loại nhiên liệu", 200)]
    [Sydara.Lookup.LookupColumnName("Tên nhiên liệu", 450)]
    public class LookupNhienLieu : LookupEditor
    {
        /// <summary>
        /// Fuel-type list; `Field1` in the grid is paired with the list's `Name` column.
        /// </summary>
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiNhienLieu());
            cbo.WithBindColToGrid(nameof(Cols.Field1), nameof(Cols.Name));
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Loại giấy tờ", 200)]
    [Sydara.Lookup.LookupColumnName("Tên giấy tờ", 450)]
    public class LookupGiayTo : LookupEditor
    {
        /// <summary>
        /// Document-type list; `NoiDungGiayTo` in the grid is paired with the list's `Name` column.
        /// </summary>
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiGiayTo());
            cbo.WithBindColToGrid(nameof(Cols.NoiDungGiayTo), nameof(Cols.Name));
        }
    }

    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Loại đường đi", 200)]
    [Sydara.Lookup.LookupColumnName("Tên đường đi", 450)]
    public class LookupDuongDi : LookupEditor
    {
        /// <summary>
        /// Route-type list; `Field2` in the grid is paired with the list's `Name` column.
        /// </summary>
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiDuongDi());
            cbo.WithBindColToGrid(nameof(Cols.Field2), nameof(Cols.Name));
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Loại DVHC", 200)]
    [Sydara.Lookup.LookupColumnName("Tên DVHC", 450)]
    public class LookupDVHC : LookupEditor
    {
        public override void Setup()
        {
            // The list comes from the document-type list for module `LG` and table
            // `LG_DonHangVC_INFO`.
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiChungTu("LG", nameof(DbTable.LG_DonHangVC_INFO)));
            PosEditor.TruyVanDMClick(cbo, typeof(DmChungLGLoader));
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã", 200)]
    [Sydara.Lookup.LookupColumnName("Loại giá trị", 450)]
    public class LookupLoaiGiaTri : LookupEditor
    {
        public override void Setup()
        {
            // The value types come from the promotion module rather than the system lists.
            cbo.WithFetchTable(() => PosKhuyenMais.GetColApDungGT());
        }
    }
    [Sydara.Lookup.Lookup]
    [Sydara.Lookup.LookupColumnCode("Mã", 200)]
    [Sydara.Lookup.LookupColumnName("Loại đối tượng", 450)]
    public class LookupLoaiDoiTuong : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => DataFuncs.SysList.GetListLoaiDoiTuong());
        }
    }

    /// <summary>
    /// Project lookup; the attribute arguments pass `MaDA` and the caption `Công trình`.
    /// </summary>
    [Sydara.Lookup.Lookup("MaDA", "Công trình")]
    [Sydara.Lookup.LookupColumnCode("Mã dự án", 200)]
    [Sydara.Lookup.LookupColumnName("Tên dự án", 450)]
    public class LookupDuAn : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = true;
            // Filled from a stored procedure that takes no parameters.
            cbo.AddStore("S00S_GetCodeName_CongTrinh");
        }

        /// <summary>
        /// Expression-bodied, so the setting is re-read each time `AllowUse` is read.
        /// </summary>
        public override bool AllowUse => PosThietLap.IsQLDuAn;
    }

    /// <summary>
    /// Shows the discount history of a product; the `ID1` column has width 0.
    /// </summary>
    [Sydara.Lookup.Lookup]
    [LookupColumn("MaHang", "Mã hàng", 100)]
    [LookupColumn("TenHang", "Tên hàng hóa", 180)]
    [LookupColumn("CK", "Chiết khấu", 80)]
    [LookupColumn("ID2", "Hóa đơn", 140)]
    [LookupColumn("ID1", "Mã phiếu", 0)]
    [LookupColumn("NgayLap", "Ngày lập", 100)]
    [LookupColumn("ID", "ID", 50)]
    public class LookupLichSuCk : LookupEditor
    {
        /// <summary>
        /// The four properties are read only once, when `Setup` adds the parameters; to take
        /// effect, a change must come before `Setup`.
        /// </summary>
        public string Table { get; set; } = "S10T_SoHangHoa";
        /// <summary>
        /// Two document-type codes joined by a semicolon, passed to the procedure as one string.
        /// </summary>
        public string LoaiCT { get; set; } = "HDBH;HDBLe";
        public string FieldGet { get; set; } = nameof(Cols.CK);
        public string FieldsSelect { get; set; } = "a.MaHang,TenHang_V as TenHang,CK,ID2,ID1, ID";

        public override void Setup()
        {
            cbo.ValueColumnName = nameof(Cols.MaHang);
            cbo.DisplayColumnName = nameof(Cols.TenHang);
            // `CK` of the picked row is the value bound to the editor, while `MaHang` and
            // `TenHang` are the value and display columns.
            cbo.ColNameBindToEditor = nameof(Cols.CK);

            cbo.AddStore("S10S_GetHistoryValField");
            // `@MaKH` and `@MaHang` start empty and are filled in `GridStartEdit` before each
            // edit.
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "")
            .AddParams("@MaHang", SqlDbType.NVarChar, "")
            .AddParams("@Table", SqlDbType.NVarChar, Table)
            .AddParams("@Field", SqlDbType.NVarChar, FieldsSelect)
            .AddParams("@LoaiCT", SqlDbType.NVarChar, LoaiCT)
            .AddParams("@FieldGet", SqlDbType.NVarChar, FieldGet)
            .AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language) ;
        }

        /// <summary>
        /// Runs when a grid cell edit starts: clears the previous pick, then points the query at
        /// the current customer and product.
        /// </summary>
        public override void GridStartEdit()
        {
            cbo.ResetSelected();

            // The customer comes from a combo named `cboMaKH` found through this combo; if none is
            // found, `?.` passes null.
            cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue);
            // `@MaHang` is filled from the row's `MaBienThe` column, not from `MaHang`.
            cbo.UpdateParam("@MaHang", g.GetString(nameof(Cols.MaBienThe)));
        }
    }
    [Sydara.Lookup.Lookup]
    [LookupColumn("MaHang", "Mã hàng", 50)]
    [LookupColumn("Name", "Tên hàng hóa", 100)]
    [LookupColumn("GiaBan", "Giá bán", 80)]
    [LookupColumn("MaHoaDon", "Hóa đơn", 120)]
    [LookupColumn("MaPhieu", "Mã phiếu", 180)]
    [LookupColumn("NgayCT", "Ngày lập", 100)]
    [LookupColumn("ID", "ID", 50)]
    public class LookupLichSuGiaBan : LookupEditor
    {
        /// <summary>
        /// Sale-price history; `GiaBan` of the picked row is bound to the editor.
        /// </summary>
        public override void Setup()
        {
            cbo.ColNameBindToEditor = nameof(Cols.GiaBan);
            cbo.ValueColumnName = nameof(Cols.MaHang);
            cbo.DisplayColumnName = nameof(Cols.TenHang);

            cbo.AddStore("S04S_GetDonGiaBanFormHDBan");
            // This class has no `GridStartEdit` override, so both filters stay empty unless set
            // elsewhere.
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
        }
    }
    [Sydara.Lookup.Lookup]
    [LookupColumn("MaHang", "Mã hàng", 100)]
    [LookupColumn("TenHang", "Tên hàng hóa", 180)]
    [LookupColumn("GiaBan", "Đơn giá", 80)]
    [LookupColumn("ID2", "Mã phiếu", 140)]
    [LookupColumn("ID1", "Số phiếu", 180)]
    [LookupColumn("NgayLap", "Ngày lập", 100)]
    [LookupColumn("ID", "ID", 50)]
    public class LookupLichSuGiaHoaDonMua : LookupEditor
    {
        /// <summary>
        /// Purchase-invoice price history; `DonGia` is the column bound to the editor.
        /// </summary>
        public override void Setup()
        {
            cbo.ColNameBindToEditor = nameof(Cols.DonGia);

            cbo.ValueColumnName = nameof(Cols.MaHang);
            cbo.DisplayColumnName = nameof(Cols.TenHang);

            cbo.AddStore("S03S_GetDonGiaFormHoaDonMua");
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
        }
    }

    [Sydara.Lookup.Lookup]
    [LookupColumn("DonGia", "Đơn giá", 80)]
    [LookupColumn("SoPhieu", "Số phiếu", 150)]
    [LookupColumn("TenKH", "Tên NCC", 200)]
    [LookupColumn("NgayLap", "Ngày lập", 90)]
    public class LookupLichSuGiaNhap : LookupEditor
    {
        /// <summary>
        /// Purchase-price history from `S03S_GetDonGiaNhap`, bound to `DonGia`.
        /// </summary>
        public override void Setup()
        {
            cbo.ColNameBindToEditor = nameof(Cols.DonGia);

            cbo.ValueColumnName = nameof(Cols.MaHang);
            cbo.DisplayColumnName = nameof(Cols.TenHang);
            cbo.AddStore("S03S_GetDonGiaNhap");

            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
            cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            // The end date is taken from the clock once in `Setup` and passed as text, so it stays
            // at that moment and is not refreshed on later opens.
            cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now));
        }
    }

    [Sydara.Lookup.Lookup]
    [LookupColumnCode("Mã hàng", 160)]
    [LookupColumnName("Tên hàng", 300)]
    [LookupColumn("DVT", "DVT", 50)]
    public class LookupDataHangHoa : LookupEditor
    {
        /// <summary>
        /// Product data by warehouse; the warehouse and filter start empty and the type starts at
        /// 0.
        /// </summary>
        public override void Setup()
        {
            cbo.AddStore("S00S_GetDataHangHoa");
            cbo.AddParams("@KhoHang", SqlDbType.NVarChar, "")
            .AddParams("@Type", SqlDbType.Int, 0)
            .AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language)
            .AddParams("@strFilter", SqlDbType.NVarChar, "");
        }
    }

    [Sydara.Lookup.Lookup]
    [LookupColumnCode("Mã hàng", 160)]
    [LookupColumn("Barcode", "BarCode", 150)]
    [Sydara.Lookup.LookupColumnName("Tên hàng", 350)]
    [LookupColumn("DVT", "ĐVT", 50)]
    public class LookupGridMaBo : LookupEditor
    {
        /// <summary>
        /// Products from a procedure whose name marks it as excluding bundle codes.
        /// </summary>
        public override void Setup()
        {
            cbo.AddStore("S00S_GetCodeName_HangHoa_KhongMaBo");
            // The language parameter is added as `lang`, with no `@` prefix, unlike the other
            // lookups.
            cbo.AddParams("lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
        }
    }
    /// <summary>
    /// Invoice list whose `MaPhieu` column has width 0 and whose value is taken from `MaPhieu2`.
    /// </summary>
    [Sydara.Lookup.Lookup]
    [LookupColumn("MaPhieu2", "Mã phiếu", 120)]
    [LookupColumn("LoaiCT", "Loại CT", 80)]
    [LookupColumn("SoSeri", "Số seri", 100)]
    [LookupColumn("SoHoaDon", "Số hoá đơn", 50)]
    [LookupColumn("NgayHoaDon", "Ngày hoá đơn", 160)]
    [LookupColumn("TienHD", "Tiền hoá đơn", 100)]
    [LookupColumn("TienCL", "Tiền nợ", 100)]
    [LookupColumn("MaPhieu", "Mã phiếu", 0)]
    public class LookupDSHoaDon : LookupEditor
    {
        /// <summary>
        /// Sets only the value column; no data source is given here.
        /// </summary>
        public override void Setup()
        {
            cbo.ValueColumnName = nameof(Cols.MaPhieu2);
        }
    }
    [Sydara.Lookup.Lookup]
    [LookupColumnCode("Mã phiếu", 150)]
    [LookupColumnName("Ngày lập", 60)]
    [LookupColumn("MaNVLap", "N.Viên lập", 100)]
    [LookupColumn("MaNVKD", "N.Viên K.Doanh", 100)]
    [LookupColumn("TongTien", "Tổng tiền", 100)]
    [LookupColumn("SoSeri", "Số Seri", 100)]
    [LookupColumn("SoHoaDon", "Số HD", 100)]
    public class LookupHDSi : LookupEditor
    {
        public override void Setup()
        {
            cbo.AddStore("S00S_GetCodeName_HDSi");
            cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
        }
    }

    [Sydara.Lookup.Lookup]
    [LookupColumn("SoLot", "Số lot", 180)]
    [LookupColumn(nameof(Cols.SLN), nameof(Cols.SLN), 100)]
    [LookupColumn(nameof(Cols.SLX), nameof(Cols.SLX), 100)]
    [LookupColumn(nameof(Cols.LSCLai), "SL còn lại", 100)]
    [LookupColumn("DonGia", "Đơn giá", 100)]
    [LookupColumn(nameof(Cols.DoDai), "Dài", 100)]
    [LookupColumn(nameof(Cols.DoRong), "Rộng", 100)]
    [LookupColumn(nameof(Cols.DoDay), "Cao", 100)]
    [LookupColumn(nameof(Cols.IdLot), "Số lốt", 100)]
    public class LookupGridLotDateFromLenh : LookupEditor
    {
        /// <summary>
        /// Lot lookup for a product in the warehouse named by the `GC_KHONL` setting; the warehouse
        /// is read once, when `Setup` runs.
        /// </summary>
        public override void Setup()
        {
            cbo.AddStore("S08S_GetLotDateMaHang");
            cbo.AddParams("@MaKho", SqlDbType.NVarChar, PosThietLap.GC_KHONL)
            .AddParams("@MaHang", SqlDbType.NVarChar, "");

            // The stored value is the lot id, while the user sees the lot number.
            cbo.ValueColumnName = nameof(Cols.IdLot);
            cbo.DisplayColumnName = nameof(Cols.SoLot);
            cbo.aaInsertRowNull = true;


            // Pairs each grid column with a list column; only the pair on the cost line below has
            // different names.
            cbo.WithBindColToGrid(Cols.HanDung, Cols.HanDung);
            cbo.WithBindColToGrid(Cols.IdLot, Cols.IdLot);
            // The grid's `GiaVon` is paired with the list's `DonGia` column, the only unit price
            // among the declared columns.
            cbo.WithBindColToGrid(Cols.GiaVon, Cols.DonGia);

            cbo.WithBindColToGrid(Cols.DoDai, Cols.DoDai);
            cbo.WithBindColToGrid(Cols.DoDay, Cols.DoDay);
            cbo.WithBindColToGrid(Cols.DoRong, Cols.DoRong);
        }
    }
}
