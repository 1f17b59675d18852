/*
 * Reads and writes system parameters. Reads go through the key/value map in SyncConfig.Store, and
 * GetBool, GetString and GetInt add typed defaults on top. The many properties call these getters
 * on every access, so nothing is kept in this class. Writes upsert rows of dbo.S00T_HeThong; the
 * Update overloads then call SyncManager.InvalidateConfig, while UpdateDb and UpdateTSHT write
 * only. Other methods toggle grid columns, module controls, menus and parameters by name, check
 * modules and approval setup, and record login and logout events.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TalriRo;
using PrineVo.Sync;

namespace PrineVo
{
    public class ThamSoHeThong
    {
        public static void ClearCache()
        {
            SyncConfig.Self.ClearCache();
        }

        /// <summary>
        /// A missing key leaves val null. Null and empty both return def, so a parameter stored as
        /// an empty string reads the same as one that does not exist.
        /// </summary>
        public static string GetValue(string MaThamSo, string def = "")
        {
            SyncConfig.Store.TryGetValue(MaThamSo, out string val);
            return string.IsNullOrEmpty(val) ? def : val;
        }

        /// <summary>
        /// Every failure, including name lookup and both inserts, is swallowed, so logging never
        /// stops a login or logout. The notify row is written only when ThongBaoDangNhap is on
        /// (default true) and the user is not super.
        /// </summary>
        public static void GhiLog_LogIn(bool login = true)
        {
            try
            {
                string hostName = Dns.GetHostName();
                IPHostEntry ipHostEntry = Dns.GetHostEntry(hostName);
                IPAddress[] addressList = ipHostEntry.AddressList;
                string ipAddress = "";
                IPAddress[] array = addressList;
                foreach (IPAddress iPAddress in array)
                {
                    // Each IPv4 address overwrites the previous one, so the last one in the list
                    // is logged, or an empty string if the host has none.
                    if (iPAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddress = iPAddress.ToString();
                    }
                }

                string sql = @"INSERT INTO dbo.SYS_NhatKyHT(MaLoai, ID1, ID2, UserID, NgayHuy, GhiChu)
                        VALUES(@MaLoai, @ID1, @ID2, @UserID, @NgayHuy,  @GhiChu)";
                string maLoai = login ? "LogIn" : "LogOut";
                // Db.ExecNonQuery takes its parameters as repeating name, SQL type and value
                // triples.
                Db.ExecNonQuery(sql, "@MaLoai", SqlDbType.NVarChar, maLoai, "@ID1", SqlDbType.NVarChar, hostName, "@ID2", SqlDbType.NVarChar, ipAddress, "@UserID", SqlDbType.NVarChar, CurrentUser.User, "@NgayHuy", SqlDbType.DateTime, DateTime.Now, "@GhiChu", SqlDbType.NVarChar, "Lich sử đăng nhập");
                if (ThongBaoDangNhap && !CurrentUser.IsSuper)
                {
                    sql = @"INSERT INTO dbo.sys_Notify(Topic, ActionType, Title, CreatedUser, CreatedTime)
                        VALUES(@Topic, @ActionType, @Title, @CreatedUser, @CreatedTime)";
                    // ActionType is 0 for login and 1 for logout, under the fixed topic "1001".
                    int type = login ? 0 : 1;
                    string msg = login ? " Đã đăng nhập vào phần mềm lúc " : " Đã đăng xuất khỏi phần mềm lúc: ";
                    string title = CurrentUser.User + msg + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                    Db.ExecNonQuery(sql, "@Topic", SqlDbType.NVarChar, "1001", "@ActionType", SqlDbType.Int, type, "@Title", SqlDbType.NVarChar, title, "@CreatedUser", SqlDbType.NVarChar, CurrentUser.User, "@CreatedTime", SqlDbType.DateTime, DateTime.Now);
                }
            }
            catch
            {
            }
        }

        public static bool GetBool(string key, bool def = false)
        {
            // The value is lowercased first, and only "1" or "true" count as true. For example
            // "TRUE" gives true, "yes" gives false, and a missing key gives def.
            string strVal = GetValue(key, "")?.ToLower();
            bool val = string.IsNullOrEmpty(strVal) ? def : "1".Equals(strVal) || "true".Equals(strVal);
            return val;
        }

        public static string GetString(string key, string def = "")
        {
            string strVal = GetValue(key, "");
            string val = string.IsNullOrEmpty(strVal) ? def : strVal;
            return val;
        }

        public static int GetInt(string key, int def = 0)
        {
            string strVal = GetValue(key, "");
            // Only non-empty text reaches ToInt, so a missing key returns def rather than going
            // through the conversion.
            int val = string.IsNullOrEmpty(strVal) ? def : strVal.ToInt();
            return val;
        }

        /// <summary>
        /// Reads straight from the table and skips the cached store, so it sees values not yet
        /// reloaded. ISNULL turns a NULL GiaTri into "". That means an existing row returns ""
        /// instead of def, and def is used only when no row matches.
        /// </summary>
        public static string GetValueDb(string MaThamSo, string def = "")
        {
            var item = Db.QueryFirstOrDefault<CodeNameItem>("SELECT TOP(1) Code=ISNULL(GiaTri,'') FROM dbo.S00T_HeThong WITH(NOLOCK) WHERE MaTS = @MaTS", "@MaTS", SqlDbType.NVarChar, MaThamSo ?? "");
            return item == null ? def : item.Code;
        }

        /// <summary>
        /// Writes through UpdateDb and then invalidates the synced config. Calling UpdateDb
        /// directly skips that step.
        /// </summary>
        public static void Update(string maThamSo, object val)
        {
            UpdateDb(maThamSo, val);
            SyncManager.InvalidateConfig();
        }

        /// <summary>
        /// Upsert by MaTS. A new row uses the code as its TenTS too, and an existing row has only
        /// GiaTri changed.
        /// </summary>
        public static void UpdateDb(string maThamSo, object val)
        {
            const string sql = @"
                if not exists (select * from S00T_HeThong where MaTS = @MaTS)
                    begin
                        insert into S00T_HeThong(MaTS, TenTS, GiaTri) values(@MaTS, @MaTS, @GiaTri);
                    end
                else
                    begin 
                        update S00T_HeThong set GiaTri = @GiaTri where MaTS=@MaTS
                    end";
            object newVal = val;
            // Booleans are stored as "1" or "0", which GetBool reads back as true and false.
            if (newVal is bool)
            {
                newVal = Fields.ToBool(newVal) ? "1" : "0";
            }
            Db.ExecNonQuery(sql, "@MaTS", SqlDbType.NVarChar, maThamSo, "@GiaTri", SqlDbType.NVarChar, newVal);
        }

        public static void Update(string maThamSo, string tenThamSo, object giaTri)
        {
            UpdateTSHT(maThamSo, tenThamSo, giaTri);
            SyncManager.InvalidateConfig();
        }

        /// <summary>
        /// The name falls back to the code when empty. On update, TenTS and Field1 are overwritten
        /// as well, so omitting field1 writes "" over any existing Field1.
        /// </summary>
        public static void UpdateTSHT(string maThamSo, string tenThamSo, object giaTri, string field1 = "")
        {
            string tenTS = string.IsNullOrEmpty(tenThamSo) ? maThamSo : tenThamSo;
            if (giaTri is bool)
            {
                giaTri = Fields.ToBool(giaTri) ? "1" : "0";
            }
            string sql = @"
                if not exists (select * from S00T_HeThong where MaTS = @MaTS)
                    begin
                        insert into S00T_HeThong(MaTS, TenTS, GiaTri,Field1) values(@MaTS, @TenTS, @GiaTri,@Field1);
                    end
                else
                    begin 
                        update S00T_HeThong set GiaTri = @GiaTri, TenTS = @TenTS,Field1 = @Field1 where MaTS=@MaTS
                    end";
            Db.ExecNonQuery(sql, "@MaTS", SqlDbType.NVarChar, maThamSo, "@TenTS", SqlDbType.NVarChar, tenTS, "@GiaTri", SqlDbType.NVarChar, giaTri, "@Field1", SqlDbType.NVarChar, field1);
        }

        public static void UpdateGv(string fName, bool visible, string gvName = "")
        {
            // Visible and AllowEdit are set together to 0 or 1. Without gvName, the column is
            // changed in every grid that has it. @GridViewName is passed in both cases but is only
            // used by the second statement.
            int vi = visible ? 1 : 0;
            string sql = string.IsNullOrEmpty(gvName) ? $@"UPDATE dbo.sys_GridView
SET Visible = {vi}, AllowEdit = {vi}
WHERE ColName = @ColName" : $@"UPDATE dbo.sys_GridView
SET Visible = {vi}, AllowEdit = {vi}
WHERE ColName = @ColName and GridViewName = @GridViewName";
            Db.ExecNonQuery(sql, "@ColName", SqlDbType.NVarChar, fName ?? "", "@GridViewName", SqlDbType.NVarChar, gvName ?? "");
        }

        /// <summary>
        /// The LIKE '%' + name + '%' match is by substring, so one name updates every grid column,
        /// control and menu whose name contains it. Mask is set to 3 when visible and 0 when
        /// hidden.
        /// </summary>
        public static void UpdateSysModule(string fName, bool visible)
        {
            int vi = visible ? 1 : 0;
            int maskVal = visible ? 3 : 0;
            string sql = $"UPDATE dbo.sys_ModuleGrid SET Mask = {maskVal} WHERE ColName like N'%' + @Name + N'%'";
            string sqlcontrol = $"UPDATE dbo.sys_ModuleControl SET [Enabled] = {vi},HasAcl = {vi}  WHERE ControlName like N'%' + @Name + N'%'";
            string sqlmenu = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {vi} WHERE MenuName like N'%' + @Name + N'%'";
            Db.ExecNonQuery(sql, "@Name", SqlDbType.NVarChar, fName ?? "");
            Db.ExecNonQuery(sqlcontrol, "@Name", SqlDbType.NVarChar, fName ?? "");
            Db.ExecNonQuery(sqlmenu, "@Name", SqlDbType.NVarChar, fName ?? "");
        }

        /// <summary>
        /// Does the same updates as UpdateSysModule for each name and also sets sys_Param.ShowMode,
        /// 0 when visible and 1 when hidden. An empty name list changes nothing.
        /// </summary>
        public static void SettingControl(bool visible, params string[] sfName)
        {
            foreach (string fName in sfName)
            {
                int vi = visible ? 1 : 0;
                int maskVal = visible ? 3 : 0;
                int showMode = visible ? 0 : 1;
                string sql = $"UPDATE dbo.sys_ModuleGrid SET Mask = {maskVal} WHERE ColName like N'%' + @Name + N'%'";
                string sqlcontrol = $"UPDATE dbo.sys_ModuleControl SET [Enabled] = {vi},HasAcl = {vi}  WHERE ControlName like N'%' + @Name + N'%'";
                string sqlmenu = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {vi} WHERE MenuName like N'%' + @Name + N'%'";
                // Only parameters that already have a ShowMode value are changed. Rows with NULL
                // or empty ShowMode are left alone.
                string sqlparam = $"UPDATE dbo.sys_Param SET ShowMode = {showMode} WHERE ISNULL(ShowMode,'') <> '' AND ParamName LIKE N'%' + @Name + N'%'";
                Db.ExecNonQuery(sql, "@Name", SqlDbType.NVarChar, fName ?? "");
                Db.ExecNonQuery(sqlcontrol, "@Name", SqlDbType.NVarChar, fName ?? "");
                Db.ExecNonQuery(sqlmenu, "@Name", SqlDbType.NVarChar, fName ?? "");
                Db.ExecNonQuery(sqlparam, "@Name", SqlDbType.NVarChar, fName ?? "");
            }
        }

        /// <summary>
        /// Toggles only menus. Grid columns, controls and parameters whose names match are left
        /// unchanged.
        /// </summary>
        public static void UpdateModuleMenu(bool visible, params string[] sfName)
        {
            foreach (string fName in sfName)
            {
                int vi = visible ? 1 : 0;
                string sqlmenu = $"UPDATE dbo.sys_ModuleMenu SET [Enabled] = {vi} WHERE MenuName like N'%' + @Name + N'%'";
                Db.ExecNonQuery(sqlmenu, "@Name", SqlDbType.NVarChar, fName ?? "");
            }
        }

        /// <summary>
        /// Every property below goes through the getters on each access, so a changed store value
        /// shows up the next time it is read.
        /// </summary>
        public static string CultureInfo => GetString("CultureInfo", "en-US");
        public static string FormatDate => GetValue("FormatDate", "dd/MM/yyyy");
        public static string FormatNumExcel => GetValue("FormatNumExcel", "#,##0");
        public static string FormatNumReport => GetValue("FormatNumReport", "#,##0");
        public static string FormatDinhDangThapPhan => GetString("NumberDecimalSeparator", ".");
        public static string FormatDinhDangHangNgan => GetString("DinhDangHangNgan", ",");
        /// <summary>
        /// The stored value or the default is lowercased before it is returned.
        /// </summary>
        public static string QuyTacNhapMa => GetString("QuyTacNhapMa", "ăâáàảãạắằẳẵặấầẩẫậáàảãạăắằẳẵặâấầẩẫậêếềểễệóòỏõọôốồổỗộơớờởỡợúùủũụưứừửữựđ~@#$%^&*+=\\[]{}‘'\";?íìỉĩịýỳỷỹỵ\r\n ").ToLower();
        /// <summary>
        /// Header and width lists are pipe-separated and match by position. Each default pair has
        /// the same count, 7 here and 10 for the stock-location pair.
        /// </summary>
        public static string GridCboLotDateHeaders => GetString("GridCboLotDateHeaders", "Mã hàng|Số lot|Hạn dùng|SLN|SLX|SLCLai|Đơn giá");
        public static string GridCboLotDateWidths => GetString("GridCboLotDateWidths", "200|250|120|100|100|100|130");
        public static string GridCboViTriKhoTonHeaders => GetString("GridCboViTriKhoTonHeaders", "Mã hàng|ĐVT|Vị trí kho|S.Lượng Tồn|Số lô|Tiền tồn|ĐVT CW|SLCW tồn|Kho|Tên hàng");
        public static string GridCboViTriKhoTonWidths => GetString("GridCboViTriKhoTonWidths", "200|150|100|100|100|100|100|100|100|200");

        /// <summary>
        /// True when an approval declaration row exists for the document type. Query errors return
        /// false.
        /// </summary>
        public static bool DuyetCT(string LoaiCT)
        {
            try
            {
                object scalar = Db.QueryScalar("SELECT TOP(1)1 FROM dbo.S00T_KhaiBaoDuyet WHERE LoaiCT = @LoaiCT", "@LoaiCT", SqlDbType.NVarChar, LoaiCT ?? "");
                return Fields.ToBool(scalar);
            }
            catch
            {
                return false;
            }
        }

        public static string SyncDataVersion
        {
            get
            {
                return GetString("SyncDataVersion", "2");
            }
            set
            {
                // Uses Update, so setting the version also invalidates the synced config.
                Update("SyncDataVersion", value);
            }
        }

        public static bool CacheEnabled => GetBool("CacheEnabled");
        public static bool QLColorItem => GetBool("ColorItem"); // Quản lý màu hàng
        public static bool QLSizeItem => GetBool("SizeItem"); // Quản lý size hàng
        public static bool NotifyEnabled => GetBool("NotifyEnabled");
        public static bool ShowFormInTab => GetBool("ShowFormInTab", true);
        public static bool VisibleMaPhu => GetBool("VisibleMaPhu");
        public static bool AuditHistory => GetBool("AuditHistory");
        public static bool SendZaloTheoSoHoaDon => GetBool("SendZaloTheoSoHoaDon");
        public static bool QLTaiChinh => GetBool("QLTaiChinh");
        public static bool AutoKhoaSo => GetBool("AutoKhoaSo");
        public static bool QLTuoiNo => GetBool("QLTuoiNo");
        public static bool PQDataKho => GetBool("PQDataKho");
        public static bool GhiSoStore => GetBool("GhiSoStore");
        public static bool IsPhanQuyenGrid => GetBool("IsPhanQuyenGrid");
        public static bool SuDungNhieuMay => GetBool("SuDungNhieuMay");
        public static bool IsTrackReportPrint => GetBool("IsTrackReportPrint");
        public static string DongTienNguyenTe => GetString("DongTienNguyenTe","VND");
        /// <summary>
        /// When no shared path is configured, falls back to a folder under the application path.
        /// </summary>
        public static string SharedBaoCaoRoot => GetString("SharedBaoCaoRoot", LocalBaoCaoRoot);
        public static string LocalBaoCaoRoot => Path.Combine(TypeLoader.AppPath, "BaoCao");
        public static string SharedImageRoot => GetString("SharedImageRoot", LocalImageRoot);
        public static string LocalImageRoot => Path.Combine(TypeLoader.AppPath, "Picture");
        public static bool HasChiNhanh => GetBool("HasChiNhanh");
        public static bool QLXetDuyet => GetBool("QLXetDuyet");

        public static bool CheckXetDuyet(string vctype, string macounter)
        {
            // Approval applies only when the global QLXetDuyet switch is on and a declaration row
            // matches either the document type or the counter code.
            bool IsSDXD = Fields.ToBool(Db.QueryScalar("SELECT TOP(1) 1 FROM dbo.S00T_KhaiBaoDuyet WHERE LoaiCT = @LoaiCT OR LoaiCT = @MaCounter", "@LoaiCT", SqlDbType.NVarChar, vctype, "@MaCounter", SqlDbType.NVarChar, macounter));
            return QLXetDuyet & IsSDXD;
        }

        public static bool CheckModule(int moduleid)
        {
            // A NULL Enabled column is read as 0, so such a module counts as disabled.
            string sql = $"SELECT TOP(1) isnull(Enabled,0) FROM dbo.sys_Module WHERE ModuleID = @ModuleID";
            object scalar = Db.QueryScalar(sql, "@ModuleID", SqlDbType.NVarChar, moduleid);
            return Fields.ToBool(scalar);
        }

        /// <summary>
        /// Unlike the switches around it, this runs a database query on every access.
        /// </summary>
        public static bool QLBanHang => CheckModule(ModuleType.lblCN5BanHang.ToInt());
        public static bool IsQLGiaCong => GetBool("ModGiaCong");
        /// <summary>
        /// Always true for the logistics application type, whatever the setting says.
        /// </summary>
        public static bool IsQLVanChuyen => AppTypes.IsLogis || GetBool("QLVanChuyen");
        public static bool IsQLCamDo => GetBool("QLCamDo");
        public static bool IsQLSanXuat => GetBool("QuanLySanXuat");
        public static bool QuanLyTheVip => GetBool("QuanLyTheVip");
        public static bool QuanLyCTKM => GetBool("QuanLyCTKM");
        public static bool TinhGiaVonFiFo => GetBool("TinhGiaVonFiFo");
        public static bool IsTinhTienGio => GetBool("TinhTienGio");
        public static bool BillQLTheVip => GetBool("BillQLTheVip");
        public static bool BillTraMon => GetBool("BillTraMon");
        public static bool BillTinhDinhLuongNhapKho => GetBool("TinhDinhLuongNhapKho");
        public static bool BilllblCN8QuanTri => GetBool("lblCN8QuanTri");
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
        public static string MaDVCS => GetString("MaDVCS", "");
        public static int RoundNumber
        {
            get
            {
                int num = GetInt("RoundNumber", 2);
                return num;
            }
        }

        /// <summary>
        /// Counts the characters after the first six of the ThanhTien format, read as the "#,##0."
        /// prefix, to get decimal places. "#,##0.####" has length 10 and gives 4; "#,##0" has
        /// length 5, gives -1 and is clamped to 0.
        /// </summary>
        public static int RoundThanhTien
        {
            get
            {
                string strl = FormatNumThanhTien.ToString();
                return (strl.Length - 6) < 0 ? 0 : strl.Length - 6;
            }
        }

        /// <summary>
        /// Any non-empty X_Db_Key turns remote file mode on.
        /// </summary>
        public static bool IsRemoteFile => !string.IsNullOrEmpty(X_Db_Key);

        public static string X_Db_Key => GetString("X_Db_Key", "");

        public static bool CallApiVietQR => GetBool("CallApiVietQR");

        /// <summary>
        /// Default is true; GhiLog_LogIn checks it before writing a notify row.
        /// </summary>
        public static bool ThongBaoDangNhap => GetBool("ThongBaoDangNhap", true);
    }
}
