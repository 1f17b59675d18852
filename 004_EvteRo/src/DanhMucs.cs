/*
 * Static helpers run SQL through Db, DbExecutor and CacheFactory and return DataTables, string
 * lists, counts or nothing, mostly for code/name lists and S00T_HangHoa and S00T_KhachHang
 * records. FillHangHoaExtra and FillLoaiGC enrich a caller's DataTable in place: they collect
 * distinct codes, fetch matching rows through parameter lists built one name per code, then copy
 * chosen columns row by row. The overload GetDsHangHoa(IEnumerable) splits codes into chunks of
 * 1000 and merges the results. The Count* methods each sum two subquery counts through CountNhom.
 * The delete methods set SuDung = 0 instead of removing the row, then call
 * FormEntity.DispatchDelete. SaveHangHoa loads whole tables, adds missing rows in memory and saves
 * both tables in one ExecTran call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TalriRo;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using PrineVo;

namespace EvteRo
{
    public partial class DanhMucs
    {
        /// <summary>
        /// Returns whatever result set S00S_GetCodeName_LGChiPhi produces for the current user and
        /// LoaiCP; when the caller omits LoaiCP, the ten-zero default text is sent unchanged.
        /// </summary>
        public static DataTable GetCodeName_LGChiPhi(string LoaiCP = "0000000000")
        {
            return Db.QueryReturnTable("exec S00S_GetCodeName_LGChiPhi @User, @LoaiCP"
                , "@User", SqlDbType.NVarChar, CurrentUser.User
                , "@LoaiCP", SqlDbType.NVarChar, LoaiCP);
        }
        public static DataTable GetCodeName_TableName()
        {
            // Lists user tables (type 'U' in sys.objects), with the object name serving as both
            // the Code and the name column.
            return Db.QueryReturnTable("SELECT Code = name, name FROM sys.objects WHERE type = 'U' ");
        }

        /// <summary>
        /// Returns SQL text rather than data, so the caller runs it; only rows with SuDung = 1 are
        /// included, aliased to the Code/Name pair used by the other lookups.
        /// </summary>
        public static string SQLCodeNameNguoiNop
        {
            get
            {
                return "select Code=MaKH, Name=TenKH_V from S00T_KhachHang where SuDung=1";
            }
        }

        public static List<string> GetTenNguoiNop()
        {
            // DISTINCT collapses equal TenKH_V values from different MaKH rows into one entry;
            // with no ORDER BY, the order of the list is not fixed.
            string sql = "select distinct TenKH_V from S00T_KhachHang where SuDung=1";
            return Db.Query<string>(sql);
        }
        public static DataTable GetDataInfo_KhachHang(string MaKH = "")
        {
            // LEFT JOINs keep a row even with no default address (IsDefault = 1), default contact
            // or default price row (MacDinh = 1); those columns are then null. The ISNULL columns
            // fall back to the S00T_NhomKH group: a.DebtLimitAmt null with d.DebtLimitAmt 5000000
            // yields 5000000. Several rows flagged default for one MaKH would each produce a
            // result row.
            return Db.QueryReturnTable(@"select Code = a.MaKH,Name = a.TenKH_V, TenKH=a.TenKH_V,a.MaKH
           , a.DiaChi, a.DienThoai, a.MST, a.Email, a.Fax, a.LoaiKH
            ,b.AdressName AS DiaChiGiaoHang
            , c.ContactName AS NguoiLienHe,ISNULL(c.Mobile,c.Phone) AS SDTNguoiLienHe,c.FullAddress AS DiaChiNguoiLienHe
            ,a.NhomKH, a.MaBoPhan, a.MoTa, a.SinhNhat, a.ChiTieuDoanhSo, a.Field1, a.Field2, a.Field3, a.Field4, a.Field5,
            a.Field6, a.Field7, a.MaBG, ISNULL(a.CheckDebtLimit,d.CheckDebtLimit) AS CheckDebtLimit,
            ISNULL(a.DebtLimitAmt,d.DebtLimitAmt) AS DebtLimitAmt, ISNULL(a.DebtLimitDay,d.DebtLimitDay) AS DebtLimitDay,
            ISNULL(a.OrderDeadline,d.OrderDeadline) AS OrderDeadline, a.Note, a.SalespersonID, a.WebPage, a.Mobile, a.ContactID,
            a.ContactName, a.PhoneContact, a.JobTitleContact, a.Text1, a.Text2, a.Text3, a.Num1, a.Num2, a.Num3, a.Date1, a.Date2, a.Date3,
            isnull(a.MaKHTT,d.MaKHTT) as MaKHTT,isnull(a.SalesChannelID,d.SalesChannelID) as SalesChannelID
            ,isnull(a.SalesSegmentID,d.SalesSegmentID) as SalesSegmentID
            ,isnull(a.SalesOriginID,d.SalesOriginID) as SalesOriginID
            ,isnull(a.SalesSupervisorID,d.SalesSupervisorID) as SalesSupervisorID
            ,isnull(a.PmtMethodID,d.PmtMethodID) as PmtMethodID
            ,gvc.MaBG as MaBGVC
            ,isnull(a.MaTien,d.MaTien) as MaTien
from S00T_KhachHang a 
LEFT JOIN dbo.S00T_DSDiaChi  b  ON (a.MaKH = b.ObjectID AND b.IsDefault = 1) 
LEFT JOIN dbo.S00T_DSLienHe c ON (a.MaKH = c.ObjectID AND c.IsDefault = 1) 
LEFT JOIN dbo.S00T_NhomKH d ON  a.NhomKH = d.MaNhom
LEFT JOIN dbo.S00T_KhachHang_BG gvc ON  (a.MaKH = gvc.MaKH and gvc.MacDinh = 1)
WHERE a.MaKH= @MaKH", new object[] { "@MaKH", SqlDbType.NVarChar, MaKH});
        }
        public static DataTable GetCodeName_LoaiPhieuThu()
        {
            // Calls S00S_GetCodeName_LoaiPhieuTC with the user's language and the literal 'Thu',
            // both inlined as text in the command.
            return Db.FetchTable("S00S_GetCodeName_LoaiPhieuTC '" + CurrentUser.Language + "','Thu'");
        }
        public static DataTable GetCodeName_LoaiPhieuChi()
        {
            // Same procedure as GetCodeName_LoaiPhieuThu, with 'Chi' as the second argument.
            return Db.FetchTable("S00S_GetCodeName_LoaiPhieuTC '" + CurrentUser.Language + " ','Chi'");
        }

        public static DataTable GetCodeName_ListName(string ListType)
        {
            // Unlike the two methods above, ListType and the language are passed as typed
            // parameters rather than concatenated.
            return Db.FetchTable("sys_GetCodeName_ListName"
                , new object[] { "@ListType", SqlDbType.NVarChar, ListType 
                                , "@lang", SqlDbType.NVarChar, CurrentUser.Language });
        }

        public static int CountBG(int LoaiBG)
        {
            // LoaiBG is formatted straight into the SQL; ISNULL(Huy,0) = 0 counts a null Huy as
            // not cancelled. NOLOCK reads without shared locks, so the count can include
            // uncommitted rows.
            var value = Db.QueryScalar(string.Format(@"SELECT COUNT(MaBG) FROM dbo.S00T_DMGiaBan_Info WITH (NOLOCK) WHERE LoaiBG = {0} AND ISNULL(Huy,0) = 0 AND SuDung = 1",LoaiBG));
            // A null or non-numeric scalar becomes 0.
            return Fields.ToInt(value, 0);
        }

        /// <summary>
        /// Returns 1 only when MaHang exists in S00T_HangHoa and MaDVT is valid for it; otherwise
        /// 0.
        /// </summary>
        public static int KiemTraHangHoaDaTonTaiTrongCT(string MaHang, string MaDVT)
        {
            // One DbExecutor serves all three queries and is disposed on return.
            using (var db = new DbExecutor())
            {
                int result = 1;
                //Kiểm tra mã hàng
                var itemCount = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa where MaHang=@MaHang"
                        , new object[] { "@MaHang", SqlDbType.NVarChar, MaHang }), 0);
                // A missing item sets 0, but the unit checks still run; they can only lower the
                // result, never raise it back to 1.
                if (itemCount <= 0)
                {
                    result = 0;

                }
                var unitCount = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa_DVT where MaHang=@MaHang and MaDVT=@MaDVT"
                       , new object[] { "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT}), 0);
                // A unit counts as valid either through a S00T_HangHoa_DVT row or by matching the
                // DVT column on S00T_HangHoa itself. For example, an item whose only unit is
                // stored in DVT still yields 1.
                if (unitCount <= 0)
                {
                    var count = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa where MaHang=@MaHang and DVT=@MaDVT"
                            , new object[] { "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT }), 0);
                    if (count <= 0)
                    {
                       
                        result = 0;
                    }
                }
                return result;
            }
        }

        public static DataTable GetCodeName_DVTTheoMaHang(string MaHang)
        {

            // Returns the procedure's result set for the given MaHang.
            return Db.QueryReturnTable("exec S00S_GetCodeName_DVTTheoMaHang @MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);

        }

        public static DataTable LayDS_HangHoa_Detail(string lg, int Type, int LoaiDVT, string strFilter)
        {
            // The language sent is taken from CurrentUser, not from the lg argument; strFilter is
            // passed as a parameter value to the procedure.
            return Db.FetchTable("S00S_LayDS_HangHoa_Detail"
                , new object[] { "@lang", SqlDbType.NVarChar, CurrentUser.Language
                                , "@LoaiDVT", SqlDbType.Int, LoaiDVT
                                , "@Type", SqlDbType.Int, Type
                                , "@strFilter", SqlDbType.NVarChar, strFilter});
        }

        public static void UpdateHSQDCW(string mahang, DateTime ngay,string loaict, int type, string id1ct = "")
        {
            // FetchTable is used to run the procedure, and its returned table is discarded. The
            // date is sent as text produced by DateUtils.SqlValue, and id1ct defaults to an empty
            // string.
            Db.FetchTable("S00S_UpdateHSQDCW",
            new object[] { 
                                 "@MaHang", SqlDbType.NVarChar, mahang
                                , "@user", SqlDbType.NVarChar, CurrentUser.User
                                , "@lang", SqlDbType.NVarChar, CurrentUser.Language
                                , "@LoaiCT", SqlDbType.NVarChar, loaict
                                , "@ID1CT", SqlDbType.NVarChar, id1ct
                                , "@Type", SqlDbType.SmallInt, type
                                , "@Ngay ", SqlDbType.NVarChar, DateUtils.SqlValue(ngay)
            });
        }

        public static DataTable GetAllDataHangHoa()
        {
            // Each S00T_HangHoa row takes its unit from the first S00T_HangHoa_DVT row with CoBan
            // = 1, otherwise any unit row (TOP 1 without ORDER BY, so not fixed). The inner join
            // to S00T_DonViTinh drops items with no unit or an unknown unit. Code is trimmed, and
            // SuDung is not filtered.
            return Db.QueryReturnTable(@"select t.Code,t.Name,DVT=ISNULL(d.MaDVT, t.DVT), d.TenDVT 
FROM (
		SELECT  Code=RTRIM(LTRIM(MaHang)),
		[Name]=TenHang_V,
		DVT = ISNULL((SELECT TOP 1 d.MaDVT
					FROM S00T_HangHoa_DVT d where h.MaHang=d.MaHang AND d.CoBan=1),
					(SELECT TOP 1 d.MaDVT
					FROM S00T_HangHoa_DVT d where h.MaHang=d.MaHang))
		from dbo.S00T_HangHoa h
	) t 
join S00T_DonViTinh d on t.DVT = d.MaDVT");
        }

        public static DataTable GetGiaVonTamTinh(string MaHang, DateTime DenNgay, int type = 0)
        {
            // DenNgay travels as text from DateUtils.SqlValue; type defaults to 0.
            return Db.FetchTable("S00S_GetGiaVonTamTinh","@MaHang", SqlDbType.NVarChar, MaHang, "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),"@type", SqlDbType.SmallInt, type);
        }

        public static List<string> GetListDCGiaoHang(string maKH)
        {
            // Any exception yields an empty list, so a caller cannot tell a failed query from a
            // customer with no addresses.
            try
            {
                var dt = Db.QueryReturnTable(@"select AdressName AS Name from S00T_DSDiaChi where ObjectID = @MaKH and ObjectType = 1", "@MaKH", SqlDbType.NVarChar, maKH);
                var closingItems = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    string value = Fields.ToText(dr["Name"], "");
                    // Null or empty AdressName values are skipped, which means the list can be
                    // shorter than the row count.
                    if (!string.IsNullOrEmpty(value))
                    {
                        closingItems.Add(value);
                    }
                }
                return closingItems;
            }
            catch
            {
                return new List<string>();
            }
        }

        public static List<string> GetListNguoiLienHe(string maKH)
        {
            // Same pattern as GetListDCGiaoHang, reading ContactName from S00T_DSLienHe for
            // ObjectType = 1.
            try
            {
                var dt = Db.QueryReturnTable(@"select ContactName AS Name from S00T_DSLienHe where ObjectID = @MaKH and ObjectType = 1", "@MaKH", SqlDbType.NVarChar, maKH);
                var closingItems = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    string value = Fields.ToText(dr["Name"], "");
                    if (!string.IsNullOrEmpty(value))
                    {
                        closingItems.Add(value);
                    }
                }
                return closingItems;
            }
            catch
            {
                return new List<string>();
            }
        }

        public static void FillHangHoaExtra(DataTable dtItem)
        {
            // A null or empty table is left untouched, and no query runs.
            if (dtItem == null || dtItem.Rows.Count == 0)
            {
                return;
            }

            // Distinct MaBienThe values, compared case-insensitively, become the lookup keys;
            // these are matched against MaHang in S00T_HangHoa.
            List<string> itemCodes = dtItem.AsEnumerable()
                .Select(row => CoreCols.GetString(Cols.MaBienThe, row))
                .Where(code => !string.IsNullOrEmpty(code))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            var dtHangHoa = GetDsHangHoa(itemCodes);
            // Only these columns are copied into dtItem. Other fetched columns, such as MaHang2 or
            // TrongLuong, are added by the loop below but not filled here.
            var cols = Lists.Of("KichThuoc", "MauSac", "ChieuDai", "ChieuRong", "MoTa", "Model", "Origin", "Label", "NamSX", "QuiCach", "Sales", "Purchase", "WarehouseID", "CheckWarehouse", "NhomHang");
            foreach (DataColumn c in dtHangHoa.Columns)
            {
                DataUtil.AddColumn(dtItem, c.ColumnName, c.DataType);
            }

            // Grouping before ToDictionary keeps the first row per MaHang, so duplicate codes
            // differing only in case do not throw.
            var dictItems = dtHangHoa.AsEnumerable()
                .GroupBy(row => CoreCols.GetString(Cols.MaHang, row), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dtItem.Rows)
            {
                string code = CoreCols.GetString(Cols.MaBienThe, row);
                DataRow source;
                // Rows with an empty or unmatched MaBienThe keep whatever values they already had.
                if (!string.IsNullOrEmpty(code) && dictItems.TryGetValue(code, out source))
                {
                    DataUtil.CopyRow(source, row, cols);
                }
            }
        }

        public static void FillLoaiGC(DataTable dtItem)
        {
            // A null or empty table is left unchanged.
            if (dtItem == null || dtItem.Rows.Count == 0)
            {
                return;
            }

            var categoryCodes = dtItem.AsEnumerable()
                .Select(row => CoreCols.GetString("LoaiGC", row))
                .Where(code => !string.IsNullOrEmpty(code))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            var parameters = new List<object>();
            var paramNames = new List<string>();
            // Parameters are flattened as name, type, value triples. For example, codes A and B
            // give "MaGC in (@MaGC0,@MaGC1)" with [@MaGC0, NVarChar, A, @MaGC1, NVarChar, B].
            for (int i = 0; i < categoryCodes.Count; i++)
            {
                string name = "@MaGC" + i.ToString();
                paramNames.Add(name);
                parameters.Add(name);
                parameters.Add(SqlDbType.NVarChar);
                parameters.Add(categoryCodes[i]);
            }

            // With no codes, "1 = 0" returns an empty table that still has its columns, since "in
            // ()" would not be valid SQL.
            string where = categoryCodes.Count == 0
                ? "1 = 0"
                : "MaGC in (" + string.Join(",", paramNames) + ")";
            var dtGC = Db.QueryReturnTable("select MaGC, TenGC_V from S00T_LoaiGC where " + where, parameters.ToArray());
            var cols = Lists.Of("TenGC_V");
            foreach (DataColumn c in dtGC.Columns)
            {
                // Only TenGC_V is added to dtItem; MaGC is used solely as the lookup key.
                if (c.ColumnName.Equals("TenGC_V"))
                {
                    DataUtil.AddColumn(dtItem, c.ColumnName, c.DataType);
                }
            }

            // First row per MaGC wins, compared case-insensitively, matching how the codes were
            // collected.
            var dictItems = dtGC.AsEnumerable()
                .GroupBy(row => CoreCols.GetString("MaGC", row), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dtItem.Rows)
            {
                string code = CoreCols.GetString("LoaiGC", row);
                DataRow source;
                if (!string.IsNullOrEmpty(code) && dictItems.TryGetValue(code, out source))
                {
                    DataUtil.CopyRow(source, row, cols);
                }
            }
        }

        public static DataTable GetDsHangHoa()
        {
            // Returns every S00T_HangHoa row in use, read with NOLOCK.
            return Db.QueryReturnTable(@"select MaHang,MaHang2,KichThuoc,TrongLuong,MauSac,ChieuDai,ChieuRong,MoTa,
Model,Origin,Label,NamSX,QuiCach,Sales,Purchase,WarehouseID,CheckWarehouse,NhomHang
from S00T_HangHoa WITH(NOLOCK)
where SuDung = 1");
        }

        public static DataTable GetDsHangHoa(IEnumerable<string> itemCodes)
        {
            // A null input is treated like an empty one; empty codes are dropped and duplicates
            // removed case-insensitively.
            var codes = itemCodes == null
                ? new List<string>()
                : itemCodes.Where(code => !string.IsNullOrEmpty(code)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (codes.Count == 0)
            {
                // Even with no codes, the query runs with "1 = 0", so callers such as
                // FillHangHoaExtra still receive the column schema.
                return GetDsHangHoaByCodes(new List<string>());
            }

            DataTable dt = null;
            // Chunks of 1000 keep each query under SQL Server's limit of 2100 parameters per
            // request. For example, 2500 codes give chunks 0–999, 1000–1999 and 2000–2499, which
            // means three queries.
            for (int startIndex = 0; startIndex < codes.Count; startIndex += 1000)
            {
                var chunk = codes.Skip(startIndex).Take(1000).ToList();
                var currentDt = GetDsHangHoaByCodes(chunk);
                if (dt == null)
                {
                    // The first chunk's schema is cloned once; every chunk, including the first,
                    // is then merged into the clone.
                    dt = currentDt.Clone();
                }
                dt.Merge(currentDt, false, MissingSchemaAction.Add);
            }
            return dt;
        }

        private static DataTable GetDsHangHoaByCodes(IList<string> codes)
        {
            var parameters = new List<object>();
            var paramNames = new List<string>();
            for (int i = 0; i < codes.Count; i++)
            {
                // Parameter names run @MaHang0, @MaHang1 and so on, one per code, in the same
                // triple layout as FillLoaiGC.
                string name = "@MaHang" + i.ToString();
                paramNames.Add(name);
                parameters.Add(name);
                parameters.Add(SqlDbType.NVarChar);
                parameters.Add(codes[i]);
            }

            string where = codes.Count == 0
                ? "1 = 0"
                : "MaHang in (" + string.Join(",", paramNames) + ")";
            return Db.QueryReturnTable(@"select MaHang,MaHang2,KichThuoc,TrongLuong,MauSac,ChieuDai,ChieuRong,MoTa,
Model,Origin,Label,NamSX,QuiCach,Sales,Purchase,WarehouseID,CheckWarehouse,NhomHang
from S00T_HangHoa WITH(NOLOCK)
where SuDung = 1 and " + where, parameters.ToArray());
        }

        public static void KhachHangDelete(string MaKH)
        {
            // The guard counts all S00T_KhachHang rows in use, not whether MaKH is among them;
            // with one or none left, it only warns and returns.
            int count = Fields.ToInt(Db.QueryScalar(@"select count(*) from S00T_KhachHang where SuDung = 1"), 0);
            if (count <= 1)
            {
                Msg.Warning("Không được xóa hết khách hàng.");
                return;
            }
            Db.ExecTran(db =>
            {
                // This is a soft delete: SuDung becomes 0 and the cancel time and user are
                // recorded, with the time sent as text from DateUtils.SqlValueTime.
                db.ExecNonQuery(@"update S00T_KhachHang set SuDung = 0,NgayHuy = @NgayHuy,UserHuy = @UserHuy where MaKH=@MaKH", "@MaKH", SqlDbType.NVarChar, MaKH,"@NgayHuy",SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now),"@UserHuy",SqlDbType.NVarChar, CurrentUser.User);
                // DispatchDelete runs inside the ExecTran callback, so it is called before
                // ExecTran returns.
                PrineVo.FormExtensions.FormEntity.DispatchDelete(EntityTableType.S00T_KhachHang, MaKH);
            });
        }

        public static void HangHoaDelete(string MaHang)
        {
            using (var db = new DbExecutor())
            {
                // The S00T_HangHoa update and the removal of S00T_DMGiaBan_Item rows share one
                // transaction.
                db.BeginTransaction();
                // Setting TinhTonKho = 0 alongside SuDung = 0 marks the item as cancelled and not
                // stock-tracked.
                db.ExecNonQuery(@"update S00T_HangHoa set SuDung = 0
                                            ,TinhTonKho = 0
                                            ,NgayHuy = @NgayHuy
                                            ,UserHuy = @UserHuy
                                    where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang
                                    , "@NgayHuy",SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                                    , "@UserHuy",SqlDbType.NVarChar, CurrentUser.User);
                db.ExecNonQuery(@"delete S00T_DMGiaBan_Item where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                db.Commit();
                // DispatchDelete is called only after Commit, unlike KhachHangDelete, where it
                // runs inside the transaction callback.
                PrineVo.FormExtensions.FormEntity.DispatchDelete(EntityTableType.S00T_HangHoa, MaHang);
            }
        }

        public static long CountNhomKH(string MaNhom)
        {
            // Count1 counts child groups and Count2 counts customers assigned to the group; a
            // nonzero total means the group is still referenced. For example, 2 children and 5
            // customers give 7.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_NhomKH WHERE MaNhomCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_KhachHang WHERE NhomKH = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaNhom);
            return CountNhom(dt);
        }
        public static long CountNhomBoPhan(string MaBP)
        {
            // Children are found through BPCha and references through S00T_KhachHang.MaBoPhan.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_BoPhan WHERE BPCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_KhachHang WHERE MaBoPhan = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaBP);
            return CountNhom(dt);
        }
        public static long CountNhomKho(string MaKho)
        {
            // Children are found through MaKhoCha and references through S10T_SoHangHoa.MaKho.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_DMKho WHERE MaKhoCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S10T_SoHangHoa WHERE MaKho = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaKho);
            return CountNhom(dt);
        }

        public static long CountNhomPhi(string MaPhi)
        {
            // Count1 counts S00T_ChiPhi rows whose NhomPhi equals MaPhi; Count2 counts
            // S05T_ThuChiTien_TM rows using it.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_ChiPhi WHERE NhomPhi=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S05T_ThuChiTien_TM WHERE MaPhi = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaPhi);
            return CountNhom(dt);
        }
        public static long CountNhomCT(string MaCT)
        {
            // S00T_DMCongTrinh rows in group NhomCT plus S10T_SoHangHoa rows with that MaDA.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_DMCongTrinh WHERE NhomCT=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S10T_SoHangHoa WHERE MaDA = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaCT);
            return CountNhom(dt);
        }

        public static long CountNhomHang(string  MaNhom)
        {
            // Child groups through MaNhomCha plus S00T_HangHoa rows whose NhomHang is this group.
            var sql = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_NhomHang WHERE MaNhomCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_HangHoa WHERE NhomHang = @MaNhom)";
            var dt = Db.QueryReturnTable(sql, "@MaNhom", SqlDbType.NVarChar, MaNhom);
            return CountNhom(dt);
        }

        /// <summary>
        /// Shared by every Count* method; it reads only the first row.
        /// </summary>
        private static long CountNhom(DataTable table)
        {
            long count = 0;
            // An empty table gives 0, and null cells add 0 through the ToLong fallback.
            if (table.Rows.Count > 0)
            {
                count += Fields.ToLong(table.Rows[0]["Count1"], 0);
                count += Fields.ToLong(table.Rows[0]["Count2"], 0);
            }
            return count;
        }

        /// <summary>
        /// Creates any missing products, together with their unit rows, from a map of code to a
        /// (name, unit) pair. Products that already exist keep their details, but a missing row
        /// for their main unit is still added for them.
        /// </summary>
        public static void SaveHangHoa(IDictionary<string, Tuple<string,string>> items)
        {
            var dt = Db.QueryReturnTable("select * from S00T_NhomHang");
            // The group code comes from the NhomMacDinh system parameter, falling back to "MD".
            string manhom = ThamSoHeThong.GetString("NhomMacDinh", "MD");
            if (DataUtil.SelectOne(dt, "MaNhom='"+ manhom + "'")==null)
            {
                var dr = dt.NewRow();
                dr["MaNhom"] = manhom;
                dr["TenNhom_V"] = "Nhóm mặc định";
                dt.Rows.Add(dr);
                // The default group is saved at once, outside the transaction used for the items
                // at the end.
                Db.QueryUpdateTable("select * from S00T_NhomHang", dt);
            }
            
            // Both tables are loaded whole, and lookups run in memory; a row added earlier in the
            // loop is therefore found by a later key with the same trimmed code.
            var hangHoa = Db.QueryReturnTable("select * from S00T_HangHoa");
            var hangHoaDVT = Db.QueryReturnTable(@"SELECT * FROM dbo.S00T_HangHoa_DVT");
            // New items get FIFO or TB according to PosThietLap.TinhGiaVonFiFo.
            var cachTinhGiaVon = PosThietLap.TinhGiaVonFiFo ? "FIFO" : "TB";
            var now = DateTime.Now;
            foreach (var item in items)
            {
                string maHang = item.Key.Trim();
                // Both sides are trimmed, so a key " A1" matches a stored "A1 ".
                var dRow = DataUtil.SelectOne(hangHoa, "trim(MaHang)='" + maHang + "'");
                // A null unit becomes "M2".
                string maDVT = item.Value.Item2 ?? "M2";
                if (dRow == null)
                {
                    dRow = hangHoa.NewRow();
                    dRow["MaHang"] = maHang;
                    dRow["MaHang2"] = maHang;
                    dRow["TenHang_V"] = item.Value.Item1;
                    dRow["TenHang_E"] = item.Value.Item1;
                    dRow["NhomHang"] = manhom;
                    dRow["DVT"] = maDVT;
                    dRow["SuDung"] = 1;
                    dRow["TinhTonKho"] = 1;
                    dRow["CachTinhGiaVon"] = cachTinhGiaVon;
                    dRow["NgayTao"] = now;
                    hangHoa.Rows.Add(dRow);
                }
                var dVtRow = DataUtil.SelectOne(hangHoaDVT, "MaHang='" + maHang + "' and MaDVT='" + maDVT + "'");
                // A unit row is added only when the requested unit equals the item's DVT; a null
                // DVT falls back to maDVT and so counts as equal. For example, an existing item
                // with DVT "CAI" given unit "M2" gets no new unit row.
                if (dVtRow == null && maDVT.Equals(Fields.ToText(dRow["DVT"], maDVT)))
                {
                    dVtRow = hangHoaDVT.NewRow();
                    dVtRow["MaHang"] = maHang;
                    dVtRow["MaDVT"] = maDVT;
                    dVtRow["DienGiai"] = "";
                    // HeSoQD 1 and CoBan 1 make this the row that GetAllDataHangHoa prefers when
                    // choosing an item's unit.
                    dVtRow["HeSoQD"] = 1;
                    dVtRow["CoBan"] = 1;
                    dVtRow["Mua"] = 0;
                    dVtRow["Ban"] = 0;
                    hangHoaDVT.Rows.Add(dVtRow);
                }
            }
            // Items are saved before their unit rows, and both are saved within one ExecTran call.
            Db.ExecTran(db =>
            {
                db.UpdateTable("select * from S00T_HangHoa", hangHoa);
                db.UpdateTable("SELECT * FROM dbo.S00T_HangHoa_DVT", hangHoaDVT);
            });
        }

        /// <summary>Sales channels (S00T_SalesChannels), named in the user's language.</summary>
        public static DataTable GetCodeName_SalesChannel()
        {
            // The language comes from GlobalRequest.Request.Language rather than CurrentUser. 'v'
            // selects Ten_V, and any other value selects Ten_E.
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name]=case when @lang = 'v' then Ten_V else Ten_E end from dbo.S00T_SalesChannels",
                "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
        }

        /// <summary>Sales segments (S00T_SalesSegments), named in the user's language.</summary>
        public static DataTable GetCodeName_SalesSegment()
        {
            // Same caching topic and language switch as GetCodeName_SalesChannel.
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name]=case when @lang = 'v' then Ten_V else Ten_E end from dbo.S00T_SalesSegments",
                "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
        }

        /// <summary>
        /// Salespeople: the staff records of S00T_KhachHang in use, each with the supervisor that a
        /// pick copies into SalesSupervisorID (the list LookupSalesPerson shows).
        /// </summary>
        public static DataTable GetCodeName_Salesperson()
        {
            // Names always come from TenKH_V, whatever the language; rows are filtered through
            // dbo.f_ktThuocTinh(LoaiKH,1) and SuDung = 1.
            return CacheFactory.FetchTable(Topic.People, @"select Code=MaKH, [Name]=TenKH_V,SalespersonID as SalesSupervisorID
from dbo.S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1");
        }


    }

}
