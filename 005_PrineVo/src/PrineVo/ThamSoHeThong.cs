/*
 * Reads and writes system settings keyed by parameter code. The typed getters read
 * SyncConfig.Store and fall back to a default when a key is missing or empty. The Update methods
 * upsert rows of dbo.S00T_HeThong directly and leave the store untouched. Other helpers switch
 * visibility and enable flags in the sys_ module tables by name. GhiLog_LogIn appends a sign-in or
 * sign-out row to dbo.sys_Notify. A few properties query the database on every read instead of
 * using the store.
 */
using System;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Sync;
using Newtonsoft.Json;

namespace PrineVo
{
    public class ThamSoHeThong
    {
        /// <summary>
        /// These keys are shared by the BanLeHTTTThe and BanLeHTTTViDienTu getters at the end of
        /// the class, so callers can write the same keys through Update.
        /// </summary>
        public const string KeyBanLeHTTTThe = "BanLeHTTT_The";
        public const string KeyBanLeHTTTViDienTu = "BanLeHTTT_ViDienTu";

        public static void ClearCache()
        {
            SyncConfig.Self.ClearCache();
        }

        /// <summary>
        /// A missing key leaves value null, and null and empty both return def. The typed getters
        /// below call this without a default and then apply their own.
        /// </summary>
        public static string GetValue(string MaThamSo, string def = "")
        {
            SyncConfig.Store.TryGetValue(MaThamSo, out var value);
            return string.IsNullOrEmpty(value) ? def : value;
        }

        public static void GhiLog_LogIn(bool login = true)
        {
            // Nothing is logged for the super user, or when ThongBaoDangNhap is off. That setting
            // defaults to true when it is unset.
            if (CurrentUser.IsSuper || !ThongBaoDangNhap) return;
            try
            {
                string sql = @"INSERT INTO dbo.sys_Notify(Topic, ActionType, Title, CreatedUser, CreatedTime)
                    VALUES(@Topic, @ActionType, @Title, @CreatedUser, @CreatedTime)";
                // ActionType is 0 for a sign-in and 1 for a sign-out; Topic is always the fixed
                // string "1001".
                int actionType = login ? 0 : 1;
                string action = login == true ? " đăng nhập phần mềm lúc: " : " đăng xuất phần mềm lúc: ";
                // Example title: the user name, then the action text, then local time, as in "...
                // lúc: 05/03/2024 08:15:00".
                string noidung_p_ = CurrentUser.User + action + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

                Db.ExecNonQuery(sql, new object[] {
                    "@Topic", SqlDbType.NVarChar, "1001",
                    "@ActionType", SqlDbType.Int, actionType,
                    "@Title", SqlDbType.NVarChar, noidung_p_,
                    "@CreatedUser", SqlDbType.NVarChar, CurrentUser.User,
                    "@CreatedTime", SqlDbType.DateTime, DateTime.Now,
                });
            }
            catch { }
        }

        public static bool GetBool(string key, bool def = false)
        {
            // Only "1" or "true" (any case) count as true. Any other non-empty value, such as
            // "yes", returns false rather than def.
            string value = GetValue(key)?.ToLower();
            return string.IsNullOrEmpty(value) ? def : value == "1" || value == "true";
        }

        public static string GetString(string key, string def = "")
        {
            string value = GetValue(key);
            return string.IsNullOrEmpty(value) ? def : value;
        }

        public static int GetInt(string key, int def = 0)
        {
            string value = GetValue(key);
            return string.IsNullOrEmpty(value) ? def : value.ToInt();
        }

        public static string GetValueDb(string MaThamSo, string def = "")
        {
            // Reads the table directly and bypasses the store. Single quotes are doubled so the
            // key stays inside the N'...' literal, and a null key becomes empty. def is returned
            // only when no row exists; a NULL GiaTri comes back as "" because of ISNULL.
            string sql = "SELECT TOP(1) Code=ISNULL(GiaTri,'') FROM dbo.S00T_HeThong WITH(NOLOCK) WHERE MaTS = N'" + (MaThamSo ?? "").Replace("'", "''") + "'";
            var data = Db.QueryFirstOrDefault<CodeNameItem>(sql);
            return data == null ? def : data.Code;
        }

        public static void Update(string maThamSo, object val)
        {
            UpdateDb(maThamSo, val);
        }

        public static void UpdateDb(string maThamSo, object val)
        {
            // Upsert on MaTS. A new row uses the key as its TenTS as well, while an existing row
            // only has GiaTri replaced.
            string sql = @"
                if not exists (select * from S00T_HeThong where MaTS = @MaTS)
                    begin
                        insert into S00T_HeThong(MaTS, TenTS, GiaTri) values(@MaTS, @MaTS, @GiaTri);
                    end
                else
                    begin 
                        update S00T_HeThong set GiaTri = @GiaTri where MaTS=@MaTS
                    end";
            // Booleans are stored as "1" or "0", which GetBool reads back as true or false.
            if (val is bool)
                val = val.ToBool() ? "1" : "0";
            Db.ExecNonQuery(sql, new object[] {
                    "@MaTS", SqlDbType.NVarChar, maThamSo,
                    "@GiaTri", SqlDbType.NVarChar, val,
                });
        }

        public static void Update(string maThamSo, string tenThamSo, object giaTri)
        {
            UpdateTSHT(maThamSo, tenThamSo, giaTri);
        }

        public static void UpdateTSHT(string maThamSo, string tenThamSo, object giaTri, string field1 = "")
        {
            // An empty display name falls back to the key itself.
            string tenTS = string.IsNullOrEmpty(tenThamSo) ? maThamSo : tenThamSo;
            if (giaTri is bool)
                giaTri = giaTri.ToBool() ? "1" : "0";
            // Unlike UpdateDb, the update branch also overwrites TenTS and Field1. Calling with
            // the default field1 therefore resets Field1 to an empty string.
            string sql = @"
                if not exists (select * from S00T_HeThong where MaTS = @MaTS)
                    begin
                        insert into S00T_HeThong(MaTS, TenTS, GiaTri,Field1) values(@MaTS, @TenTS, @GiaTri,@Field1);
                    end
                else
                    begin 
                        update S00T_HeThong set GiaTri = @GiaTri, TenTS = @TenTS,Field1 = @Field1 where MaTS=@MaTS
                    end";


            Db.ExecNonQuery(sql, new object[] {
                    "@MaTS", SqlDbType.NVarChar, maThamSo,
                    "@TenTS", SqlDbType.NVarChar, tenTS,
                    "@GiaTri", SqlDbType.NVarChar, giaTri,
                    "@Field1", SqlDbType.NVarChar, field1,
                });
        }

        public static void UpdateGv(string fName, bool visible, string gvName = "")
        {
            // The same 1 or 0 goes into both Visible and AllowEdit, so a hidden column also
            // becomes read-only.
            int mask = visible == true ? 1 : 0;
            // With no gvName, the column is changed in every grid view that has it. @GridViewName
            // is still sent but that SQL does not use it.
            string sql = string.IsNullOrEmpty(gvName)
                ? $@"UPDATE dbo.sys_GridView
SET Visible = {mask}, AllowEdit = {mask}
WHERE ColName = @ColName"
                : $@"UPDATE dbo.sys_GridView
SET Visible = {mask}, AllowEdit = {mask}
WHERE ColName = @ColName and GridViewName = @GridViewName";

            Db.ExecNonQuery(sql, new object[] {
                    "@ColName", SqlDbType.NVarChar, fName ?? "",
                    "@GridViewName", SqlDbType.NVarChar, gvName ?? "",
                });
        }

        /// <summary>
        /// 
        /// Hiển thị ẩn các pop-menu chức năng trong hệ thống
        /// </summary>
        /// <param name="fName">tên chức năng</param>
        /// <param name="visible">ẩn / hiện</param>
        public static void UpdateSysModule(string fName, bool visible)
        {
            // num drives the Enabled and HasAcl flags, while the grid Mask gets 3 when visible and
            // 0 when hidden.
            int num = visible == true ? 1 : 0;
            int mask = visible == true ? 3 : 0;

            // LIKE with % on both sides matches substrings, so a short name can change many rows.
            // A null name becomes "", giving '%%', which matches every row with a non-null name.
            string sqlModuleGrid = $"UPDATE dbo.sys_ModuleGrid SET Mask = {mask} WHERE ColName like N'%' + @Name + N'%'";
            string sqlModuleControl = $"UPDATE dbo.sys_ModuleControl SET [Enabled] = {num},HasAcl = {num}  WHERE ControlName like N'%' + @Name + N'%'";
            string sqlModuleMenu = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {num} WHERE MenuName like N'%' + @Name + N'%'";

            Db.ExecNonQuery(sqlModuleGrid, new object[] { "@Name", SqlDbType.NVarChar, fName ?? "" });
            Db.ExecNonQuery(sqlModuleControl, new object[] { "@Name", SqlDbType.NVarChar, fName ?? "" });
            Db.ExecNonQuery(sqlModuleMenu, new object[] { "@Name", SqlDbType.NVarChar, fName ?? "" });
        }

        /// <summary>
        /// SettingControl: Ẩn hiển một Control, menu pop-up và ẩn hiển một cột trong grid
        /// </summary>
        /// <param name="sfName">tên control cần ẩn hiện</param>
        /// <param name="visible">ẩn hay hiển</param>
        public static void SettingControl(bool visible, params string[] sfName)
        {
            // Runs the same three updates as UpdateSysModule for each name, plus a sys_Param
            // update. An empty array changes nothing.
            foreach (var x in sfName)
            {
                int num = visible == true ? 1 : 0;
                int mask = visible == true ? 3 : 0;
                // ShowMode uses the opposite convention from the other flags: 0 shows and 1 hides.
                int showMode = visible == true ? 0 : 1; // 0 Hiện - 1 Ẩn

                string sqlModuleGrid = $"UPDATE dbo.sys_ModuleGrid SET Mask = {mask} WHERE ColName like N'%' + @Name + N'%'";
                string sqlModuleControl = $"UPDATE dbo.sys_ModuleControl SET [Enabled] = {num},HasAcl = {num}  WHERE ControlName like N'%' + @Name + N'%'";
                string sqlModuleMenu = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {num} WHERE MenuName like N'%' + @Name + N'%'";
                // Only parameters whose ShowMode is already set are changed; rows with NULL or
                // empty ShowMode are left alone.
                string sqlParam = $"UPDATE dbo.sys_Param SET ShowMode = {showMode} WHERE ISNULL(ShowMode,'') <> '' AND ParamName LIKE N'%' + @Name + N'%'";

                Db.ExecNonQuery(sqlModuleGrid, new object[] { "@Name", SqlDbType.NVarChar, x ?? "" });
                Db.ExecNonQuery(sqlModuleControl, new object[] { "@Name", SqlDbType.NVarChar, x ?? "" });
                Db.ExecNonQuery(sqlModuleMenu, new object[] { "@Name", SqlDbType.NVarChar, x ?? "" });
                Db.ExecNonQuery(sqlParam, new object[] { "@Name", SqlDbType.NVarChar, x ?? "" });
            }
        }

        /// <summary>
        /// 
        /// Hiển ẩn pop-menu chức năng
        /// </summary>
        /// <param name="visible">1:Hiển - 0:Ẩn</param>
        /// <param name="sfName">tên chức năng cần hiển thị</param>
        public static void UpdateModuleMenu(bool visible, params string[] sfName)
        {
            // Touches only sys_ModuleMenu, so grid columns and controls with the same name keep
            // their state.
            foreach (var x in sfName)
            {
                int num = visible == true ? 1 : 0;
                string sql = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {num} WHERE MenuName like N'%' + @Name + N'%'";

                Db.ExecNonQuery(sql, new object[] { "@Name", SqlDbType.NVarChar, x ?? "" });
            }
        }

        /// <summary>
        /// Each property below calls into the store on every access and does no local caching, so
        /// values change as soon as the store does.
        /// </summary>
        public static string CultureInfo => GetString("CultureInfo", "en-US");

        public static string FormatDate => GetValue("FormatDate", "dd/MM/yyyy");

        public static string FormatNumExcel => GetValue("FormatNumExcel", "#,##0");

        public static string FormatNumReport => GetValue("FormatNumReport", "#,##0");
        public static string FormatDinhDangThapPhan => GetString("NumberDecimalSeparator", ".");
        public static string FormatDinhDangHangNgan => GetString("DinhDangHangNgan", ",");
        /// <summary>
        /// The whole string is lower-cased, including a configured value. The default is a set of
        /// accented letters, symbols and whitespace.
        /// </summary>
        public static string QuyTacNhapMa => GetString("QuyTacNhapMa", "ăâáàảãạắằẳẵặấầẩẫậáàảãạăắằẳẵặâấầẩẫậêếềểễệóòỏõọôốồổỗộơớờởỡợúùủũụưứừửữựđ~@#$%^&*+=\\[]{}‘'\";?íìỉĩịýỳỷỹỵ\r\n ").ToLower();
        /// <summary>
        /// Headers and widths are pipe-separated and paired by position; the header default has
        /// seven entries and so does the width default.
        /// </summary>
        public static string GridCboLotDateHeaders => GetString("GridCboLotDateHeaders", "Mã hàng|Số lot|Hạn dùng|SLN|SLX|SLCLai|Đơn giá");
        public static string GridCboLotDateWidths => GetString("GridCboLotDateWidths", "200|250|120|100|100|100|130");
        public static string GridCboViTriKhoTonHeaders => GetString("GridCboViTriKhoTonHeaders", "Mã hàng|ĐVT|Vị trí kho|S.Lượng Tồn|Số lô|Tiền tồn|ĐVT CW|SLCW tồn|Kho|Tên hàng");

        public static string GridCboViTriKhoTonWidths => GetString("GridCboViTriKhoTonWidths", "200|150|100|100|100|100|100|100|100|200");

        /// <summary>
        /// Returns true when at least one S00T_KhaiBaoDuyet row exists for the document type. Any
        /// query error yields false, and a null type is sent as "".
        /// </summary>
        public static bool DuyetCT(string LoaiCT)
        {
            try
            {
                var result = Db.QueryScalar("SELECT TOP(1)1 FROM dbo.S00T_KhaiBaoDuyet WHERE LoaiCT = @LoaiCT",
                    "@LoaiCT", SqlDbType.NVarChar, LoaiCT ?? "").ToBool();
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Version sync dữ liệu Db
        /// </summary>
        public static string SyncDataVersion
        {
            // The getter reads the store with default "2", while the setter writes the table
            // through Update.
            get { return GetString("SyncDataVersion", "2"); }
            set { Update("SyncDataVersion", value); }
        }
        public static bool CacheEnabled => GetBool("CacheEnabled", false);
        public static bool QLColorItem => GetBool("ColorItem", false);
        public static bool UpdateGiaGanNhat => GetBool("UpdateGiaGanNhat",false);
        public static bool QLSizeItem => GetBool("SizeItem", false);
        public static bool NotifyEnabled => GetBool("NotifyEnabled", false);
        public static bool ShowFormInTab => GetBool("ShowFormInTab", true);
        public static bool VisibleMaPhu => GetBool("VisibleMaPhu", false);
        public static bool AuditHistory => GetBool("AuditHistory", false);
        public static bool SendZaloTheoSoHoaDon => GetBool("SendZaloTheoSoHoaDon", false);
        public static bool QLTaiChinh => GetBool("QLTaiChinh", false);
        public static bool AutoKhoaSo => GetBool("AutoKhoaSo", false);
        public static bool QLTuoiNo => GetBool("QLTuoiNo", false);
        public static bool PQDataKho => GetBool("PQDataKho", false);
        public static bool GhiSoStore => GetBool("GhiSoStore", false);
        public static bool IsPhanQuyenGrid => GetBool("IsPhanQuyenGrid", false);
        public static bool SuDungNhieuMay => GetBool("SuDungNhieuMay", false);
        public static bool IsTrackReportPrint => GetBool("IsTrackReportPrint", false);
        public static bool IsTrackReportExportItem => GetBool("IsTrackReportExportItem", false);
        public static string DongTienNguyenTe => GetString("DongTienNguyenTe", "VND");
        /// <summary>
        /// Falls back to the BaoCao folder under the application path when no shared root is
        /// configured; SharedImageRoot does the same with Picture.
        /// </summary>
        public static string SharedBaoCaoRoot => GetString("SharedBaoCaoRoot", LocalBaoCaoRoot);
        /// <summary>
        /// Thư mục máy: {TypeLoader.AppPath}\BaoCao
        /// </summary>
        public static string LocalBaoCaoRoot => System.IO.Path.Combine(TypeLoader.AppPath, "BaoCao");
        public static string SharedImageRoot => GetString("SharedImageRoot", LocalImageRoot);
        /// <summary>
        /// Thư mục máy: {TypeLoader.AppPath}\Picture
        /// </summary>
        public static string LocalImageRoot => System.IO.Path.Combine(TypeLoader.AppPath, "Picture");
        public static bool HasChiNhanh => GetBool("HasChiNhanh", false);
        public static bool QLXetDuyet => GetBool("QLXetDuyet", false);
        public static bool CheckXetDuyet(string vctype, string macounter)
        {
            // The query runs even when QLXetDuyet is off, because & does not short-circuit. The
            // result is true only when both are true.
            bool checkVCType = Db.QueryScalar(@"SELECT TOP(1) 1 FROM dbo.S00T_KhaiBaoDuyet WHERE LoaiCT = @LoaiCT OR LoaiCT = @MaCounter",
                "@LoaiCT", SqlDbType.NVarChar, vctype,
                "@MaCounter", SqlDbType.NVarChar, macounter).ToBool();
            return QLXetDuyet & checkVCType;
        }
        public static bool CheckModule(int moduleid)
        {
            // A NULL Enabled is read as 0, so the module counts as off.
            return Db.QueryScalar(@"SELECT TOP(1) isnull(Enabled,0) FROM dbo.sys_Module WHERE ModuleID = @ModuleID",
                "@ModuleID", SqlDbType.NVarChar, moduleid).ToBool();
        }
        /// <summary>
        /// This goes to the database on every read, unlike the store-backed flags around it.
        /// </summary>
        public static bool QLBanHang => CheckModule(((int)ModuleType.lblCN5BanHang).ToInt());
        public static bool IsQLGiaCong => GetBool("ModGiaCong", false);
        /// <summary>
        /// Always true for the AppTypes.IsLogis build, whatever the QLVanChuyen setting holds.
        /// </summary>
        public static bool IsQLVanChuyen => AppTypes.IsLogis || GetBool("QLVanChuyen", false);
        public static bool IsQLCamDo => GetBool("QLCamDo", false);
        public static bool IsQLSanXuat => GetBool("QuanLySanXuat", false);
        public static bool QuanLyTheVip => GetBool("QuanLyTheVip", false);
        public static bool QuanLyCTKM => GetBool("QuanLyCTKM", false);
        public static bool TinhGiaVonFiFo => GetBool("TinhGiaVonFiFo", false);
        public static bool IsTinhTienGio => GetBool("TinhTienGio", false);
        public static bool BillQLTheVip => GetBool("BillQLTheVip", false);
        public static bool BillTraMon => GetBool("BillTraMon", false);
        public static bool BillTinhDinhLuongNhapKho => GetBool("TinhDinhLuongNhapKho", false);
        public static bool BilllblCN8QuanTri => GetBool("lblCN8QuanTri", false);

        public static string FormatNumSoLuong => GetString("FormatNumSoLuong", "#,##0.####");
        public static string DefaulTimeBK => GetString("DefaulTimeBK", "DHT");
        public static string FormatNumSoLuongCW => GetString("FormatNumSoLuongCW", "#,##0.####");
        public static string LgCboNhomKH => GetString("lgCboNhomKH", "Nhóm KH");
        public static string FormatNumSoLuongM => GetString("FormatNumSoLuongM", "#,##0.####");
        public static string FormatNumSoLuongM3 => GetString("FormatNumSoLuongM3", "#,##0.####");
        public static string FormatNumDoDai => GetString("FormatNumDoDai", "#,##0.####");
        public static string FormatNumDoRong => GetString("FormatNumDoRong", "#,##0.####");
        public static string FormatNumDoDay => GetString("FormatNumDoDay", "#,##0.####");
        public static string FormatNumDonGia => GetString("FormatNumDonGia", "#,##0");
        public static string FormatNumThanhTien => GetString("FormatNumThanhTien", "#,##0.####");
        public static string FormatNumHSQD => GetString("FormatNumHSQD", "#,##0.####");
        public static string FormatNumTyLe => GetString("FormatNumTyLe", "#,##0.####");
        public static string BangKeSortAsc => GetString("BangKeSortAsc", "");
        public static string BangKeSortAscTheoUser
        {
            get
            {
                // Priority order: a non-blank user setting, then the system BangKeSortAsc value,
                // then "DESC".
                string cfg = BangKeSortAscNguoiDung;
                if (!string.IsNullOrEmpty(cfg)) return cfg;
                string s = GetString("BangKeSortAsc", "").Trim();
                return string.IsNullOrEmpty(s) ? "DESC" : s;
            }
        }
        /// <summary>Giá trị BangKeSortAsc trong cài đặt người dùng. Rỗng nếu null hoặc có lỗi.</summary>
        public static string BangKeSortAscNguoiDung
        {
            get
            {
                // A null UserSetting.Instance, a blank value or any exception all give "", which
                // lets BangKeSortAscTheoUser fall back to the system value.
                try
                {
                    string s = UserSetting.Instance?.BangKeSortAsc;
                    return string.IsNullOrWhiteSpace(s) ? "" : s.Trim();
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        public static string MaDVCS => GetString("MaDVCS", "");
        /// <summary>
        /// Số chữ số thập phân làm tròn đơn giá, thành tiền
        /// 0: không làm tròn, 1: làm tròn 1 số, 2: làm tròn 2 số
        /// </summary>
        public static int RoundNumber
        {
            get
            {
                // Defaults to 2 decimal places when the key is unset.
                return GetInt("RoundNumber", 2);
            }
        }
        /// <summary>
        /// Tỷ lệ làm tròn thành tiền
        /// </summary>
        public static int RoundThanhTien
        {
            get
            {
                // VND amounts are always rounded to whole numbers, whatever the format says.
                if (MoneyFormat.IsVnd)
                {
                    return 0;
                }
                var format = FormatNumThanhTien.ToString();
                // Subtracts the length of the prefix "#,##0." to count the decimal places.
                // "#,##0.####" (10 chars) gives 4, "#,##0.00" gives 2, and "#,##0" gives -1, which
                // is clamped to 0.
                return format.Length - 6 < 0 ? 0 : format.Length - 6;
            }
        }
        /// <summary>
        /// Remote file handling is on whenever X_Db_Key has any non-empty value.
        /// </summary>
        public static bool IsRemoteFile => !string.IsNullOrEmpty(X_Db_Key);
        public static string X_Db_Key => GetString("X_Db_Key", "");

        // Sử dụng API từ việt qr để gen QR CODE Thanh toán
        public static bool CallApiVietQR => GetBool("CallApiVietQR", false);

        public static string BanLeHTTTThe => GetString(KeyBanLeHTTTThe, "");
        public static string BanLeHTTTViDienTu => GetString(KeyBanLeHTTTViDienTu, "");
        /// <summary>
        /// Defaults to true, so GhiLog_LogIn writes notify rows unless this is explicitly set to a
        /// non-true value.
        /// </summary>
        public static bool ThongBaoDangNhap => GetBool("ThongBaoDangNhap", true);
    }
}
