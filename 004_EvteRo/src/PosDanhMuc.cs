/*
 * Static helpers for the POS module that read and change catalog data: code/name lists for
 * selection controls, reference counts that are checked before a record is removed, and the delete
 * and save routines for items, customers and cards. Most queries embed the current language from
 * GlobalRequest, and in the inline SQL a value of 'v' picks the _V name columns while any other
 * value picks the _E columns. Lookup reads mostly go through CacheFactory.FetchTable under a Topic
 * (Items, People, Costs, Tables, Warehouses, Documents). The rest run directly through Db or a
 * short-lived DbExecutor. HangHoaDelete calls CacheFactory.Invalidate(Topic.Items) after it
 * changes item rows, so later item lookups can see the change.
 */
using SydaraBase;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo
{
    public class PosDanhMuc
    {
        /// <summary>
        /// Read from GlobalRequest on every access, not stored, so each query uses the language of
        /// the current request.
        /// </summary>
        private static string lg => GlobalRequest.Request.Language;
        private static string user => GlobalRequest.Request.User;

        /// <summary>
        /// TOP 1 limits the result to zero or one row, so the result is 1 when any S10T_SoHangHoa
        /// row uses the code and 0 otherwise. NOLOCK lets the check read without waiting on locks
        /// held by other writers.
        /// </summary>
        public static int CountRefHangHoa(string maHang)
        {
            return Db.QueryReturnTable("select TOP 1 MaHang from dbo.S10T_SoHangHoa WITH (NOLOCK)  WHERE MaHang =@MaHang"
                         , "@MaHang", SqlDbType.NVarChar, maHang).Rows.Count;
        }

        public static DataTable GetCodeName_NhomHang()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_NhomHang '" + lg + "'");
        }

        public static DataTable GetCodeName_PPTinhGiaVon()
        {
            return CacheFactory.FetchTable(Topic.Items, "SYS_GetCodeName_PPTinhGiaVon '" + lg + "'");
        }

        public static DataTable GetCodeName_NhomKH()
        {
            return CacheFactory.FetchTable(Topic.People, "S00S_GetCodeNhame_NhomKH '" + lg + " '");
        }

        /// <summary>
        /// LoaiCP is passed through as the second procedure argument, so callers that omit it send
        /// the ten-zero string.
        /// </summary>
        public static DataTable GetCodeName_LGChiPhi(string LoaiCP = "0000000000")
        {
            return CacheFactory.FetchTable(Topic.Costs, "S00S_GetCodeName_LGChiPhi '" + lg + "','" + LoaiCP + "'");
        }

        /// <summary>
        /// Lists user tables (sys.objects type 'U'). The table name fills both Code and Name, so no
        /// language switch applies here.
        /// </summary>
        public static DataTable GetCodeName_TableName()
        {
            return CacheFactory.FetchTable(Topic.Tables, "SELECT Code = name, name FROM sys.objects WHERE type = 'U' ");
        }

        public static DataTable GetCodeName_SalesChannel()
        {
            // The CASE compares the embedded language with 'v'. For example, lg = "v" returns
            // Ten_V and lg = "e" returns Ten_E.
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name] =case when '" + lg + "' = 'v' then Ten_V else Ten_E end\r\n"
              + "from dbo.S00T_SalesChannels");
        }

        public static DataTable GetCodeName_SalesSegment()
        {
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name] =case when '" + lg + "' = 'v' then Ten_V else Ten_E end\r\n"
              + "from dbo.S00T_SalesSegments");
        }

        public static DataTable GetCodeName_SalesOrigin()
        {
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name] =case when '" + lg + "' = 'v' then Ten_V else Ten_E end\r\n"
              + "from dbo.S00T_SalesOrigins");
        }

        public static DataTable GetCodeName_Salesperson()
        {
            // Only active customers for which dbo.f_ktThuocTinh(LoaiKH,1) returns 1 are listed.
            // Their SalespersonID is returned under the alias SalesSupervisorID.
            return CacheFactory.FetchTable(Topic.People, "select Code=MaKH, [Name] =case when '" + lg + "' = 'v' then TenKH_V else TenKH_E end,SalespersonID as SalesSupervisorID\r\n"
              + "from dbo.S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1");
        }

        public static DataTable GetCodeName_PaymentMethod()
        {
            return CacheFactory.FetchTable(Topic.People, "select Code=Ma,[Name] =case when '" + lg + "' = 'v' then Ten_V else Ten_E end\r\n"
              + "from dbo.S00T_PaymentMethods");
        }

        public static DataTable GetData_CucHQ()
        {
            // Uses its own DbExecutor rather than CacheFactory, so every call queries the
            // database. The using block disposes the executor once the table has been returned.
            // Rows with a NULL Huy count as not cancelled.
            using (var db = new DbExecutor())
            {
                return db.ExecQuery_ReturnTable("SELECT Code = MaHQ,Name= TenHQ_V FROM dbo.S00T_CucHQ WHERE ISNULL(Huy,0) = 0 and LoaiHQ  = 'HQ'"
                       );
            }
        }

        public static DataTable GetData_ChiCucHQ()
        {
            using (var db = new DbExecutor())
            {
                // Same table as GetData_CucHQ, separated only by LoaiHQ: 'HQ' there and 'CHQ'
                // here.
                return db.ExecQuery_ReturnTable("SELECT Code = MaHQ,Name=TenHQ_V FROM dbo.S00T_CucHQ WHERE ISNULL(Huy,0) = 0 and LoaiHQ  = 'CHQ'");
            }
        }

        public static DataTable GetCodeName_NoiGN()
        {
            using (var db = new DbExecutor())
            {
                // Returns LoaiGN and GhiChu besides Code/Name and always uses the _V name,
                // whatever the language.
                return db.ExecQuery_ReturnTable("SELECT Code = MaGN,Name=TenGN_V,LoaiGN,GhiChu FROM dbo.S00T_NoiGiaoNhan WHERE ISNULL(Huy,0) = 0");
            }
        }

        public static DataTable GetCodeName_LoaiTheVip()
        {
            using (var db = new DbExecutor())
            {
                return db.ExecQuery_ReturnTable("GetCodeName_LoaiTheVip '" + lg + " '");
            }
        }

        public static DataTable GetCodeName_KyTaiChinh()
        {
            using (var db = new DbExecutor())
            {
                return db.ExecQuery_ReturnTable("S00S_GetCodeName_KyTaiChinh");
            }
        }

        public static DataTable GetData_LoaiTienTe()
        {
            // Runs directly through Db, not CacheFactory. NULL Huy counts as active.
            return Db.QueryReturnTable("SELECT Code = LoaiTienTe,Name= case when '" + lg + "' = 'v' then TenTienTe_V else TenTienTe_E end FROM dbo.S00T_LoaiTienTe WHERE ISNULL(Huy,0) = 0");
        }

        public static DataTable GetCodeName_MaCNBP()
        {
            // Name joins branch and department names with an underscore, for example branch "HN"
            // and department "KT" give "HN_KT". The inner join leaves out departments whose
            // BranchID has no S00T_ChiNhanh row.
            return CacheFactory.FetchTable(Topic.People, "select Code=MaCNBP,\r\n"
            + "                    [Name] =case when '" + lg + "' = 'v' then b.BranchName_V+'_'+a.TenBoPhan_V else b.BranchName_E+'_'+a.TenBoPhan_E end,a.BranchID,a.MaBoPhan\r\n"
            + "                         FROM dbo.S00T_BoPhan a INNER JOIN dbo.S00T_ChiNhanh b ON a.BranchID = b.BranchID");
        }

        public static DataTable GetCodeName_KhoHang(int type = 0)
        {
            // Language, user and type are formatted into the call text, for example type 0 by user
            // "u1" gives S00S_GetCodeName_KhoHang 'v','u1','0'. The list can therefore differ per
            // user.
            return CacheFactory.FetchTable(Topic.Warehouses, string.Format("S00S_GetCodeName_KhoHang '{0}','{1}','{2}'", lg, user, type));
        }

        public static DataTable GetCodeName_HangHoa()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeNhame_HangHoa '" + lg + "'");
        }

        public static DataTable GetCodeName_HangHoaMaVo()
        {
            // Only items with LoaiHH = 4 are listed.
            return CacheFactory.FetchTable(Topic.Items, "select Code=MaHang,\r\n"
                        + "                    [Name] =case when '" + lg + "' = 'v' then TenHang_V else TenHang_E end\r\n"
                        + "                         FROM dbo.S00T_HangHoa where LoaiHH = 4 ");
        }

        public static DataTable GetCodeName_HangHoaQLVo()
        {
            // Only items flagged CheckMaVo = 1 are listed, which is a different filter from
            // GetCodeName_HangHoaMaVo.
            return CacheFactory.FetchTable(Topic.Items, "select Code=MaHang,\r\n"
                        + "                    [Name] =case when '" + lg + "' = 'v' then TenHang_V else TenHang_E end\r\n"
                        + "                         FROM dbo.S00T_HangHoa where CheckMaVo = 1 ");
        }

        public static DataTable GetCodeName_HangHoa_KhongMaBo()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_HangHoa_KhongMaBo '" + lg + "'");
        }

        public static DataTable GetCodeName_ThanhPham()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_ThanhPham '" + lg + "'");
        }

        public static DataTable GetCodeName_KhachHang()
        {
            return CacheFactory.FetchTable(Topic.People, "S00S_GetCodeNhame_KhachHang '" + lg + "'");
        }

        public static DataTable GetNguoiNop()
        {
            // Lists active customers with the _V name only, whatever the language.
            string strSQL = "select Code=MaKH, Name=TenKH_V from S00T_KhachHang where SuDung=1";
            return CacheFactory.FetchTable(Topic.People, strSQL);
        }
        /// <summary>
        /// Builds a list of distinct active-customer names, keeping the order in which they first
        /// appear. Two customers both named "X" give a single "X" entry. List.Contains scans the
        /// list for every row, so the cost grows with the square of the row count.
        /// </summary>
        public static List<string> GetTenNguoiNop()
        {
            DataTable dt = CacheFactory.FetchTable(Topic.People, "select Name=TenKH_V from dbo.S00T_KhachHang where SuDung=1");
            List<string> lst = new List<string>();
            foreach (DataRow item in dt.Rows)
            {
                string s = Fields.ToText(item["Name"]);
                if (!lst.Contains(s))
                {
                    lst.Add(s);
                }
            }
            return lst;
        }

        /// <summary>
        /// With GetAll the procedure is bypassed and every non-cancelled price list is returned
        /// with its _V name. Otherwise the language-aware procedure decides which rows come back.
        /// </summary>
        public static DataTable GetCodeName_BangGia(bool GetAll = false)
        {
            if (GetAll) return CacheFactory.FetchTable(Topic.Items, "SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where isnull(Huy,0) = 0");

            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_BangGia '" + lg + "'");
        }

        public static DataTable GetCodeName_BangGiaLoai(int LoaiBG = 0)
        {
            // LoaiBG is an int, so it is formatted as a bare number, for example LoaiBG = 2 gives
            // "LoaiBG = 2".
            return CacheFactory.FetchTable(Topic.Items, string.Format("SELECT Code=MaBG,[Name]=TenBG_V FROM dbo.S00T_DMGiaBan_Info where isnull(Huy,0) = 0 and LoaiBG = {0}", LoaiBG));
        }

        /// <summary>
        /// Returns the customer's row together with its default address, default contact and
        /// default price list (MaBGVC). Wherever the customer's own value is NULL, the value of its
        /// group in S00T_NhomKH is used instead. For example, a NULL DebtLimitAmt with a group
        /// limit of 5,000,000 returns 5,000,000. With the default empty MaKH, only a customer whose
        /// code is empty would match. More than one IsDefault row per customer in a joined table
        /// yields more than one result row.
        /// </summary>
        public static DataTable GetDataInfo_KhachHang(string MaKH = "")
        {
            return CacheFactory.FetchTable(Topic.People, "select Code = a.MaKH,Name = a.TenKH_V, TenKH=a.TenKH_V,a.MaKH\r\n"
           + "           , a.DiaChi, a.DienThoai, a.MST, a.Email, a.Fax, a.LoaiKH\r\n"
            + "            ,b.AdressName AS DiaChiGiaoHang\r\n"
            + "            , c.ContactName AS NguoiLienHe,ISNULL(c.Mobile,c.Phone) AS SDTNguoiLienHe,c.FullAddress AS DiaChiNguoiLienHe\r\n"
            + "            ,a.NhomKH, a.MaBoPhan, a.MoTa, a.SinhNhat, a.ChiTieuDoanhSo, a.Field1, a.Field2, a.Field3, a.Field4, a.Field5,\r\n"
            + "            a.Field6, a.Field7, a.MaBG, ISNULL(a.CheckDebtLimit,d.CheckDebtLimit) AS CheckDebtLimit,\r\n"
            + "            ISNULL(a.DebtLimitAmt,d.DebtLimitAmt) AS DebtLimitAmt, ISNULL(a.DebtLimitDay,d.DebtLimitDay) AS DebtLimitDay,\r\n"
            + "            ISNULL(a.OrderDeadline,d.OrderDeadline) AS OrderDeadline, a.Note, a.SalespersonID, a.WebPage, a.Mobile, a.ContactID,\r\n"
            + "            a.ContactName, a.PhoneContact, a.JobTitleContact, a.Text1, a.Text2, a.Text3, a.Num1, a.Num2, a.Num3, a.Date1, a.Date2, a.Date3,\r\n"
            + "            isnull(a.MaKHTT,d.MaKHTT) as MaKHTT,isnull(a.SalesChannelID,d.SalesChannelID) as SalesChannelID\r\n"
            + "            ,isnull(a.SalesSegmentID,d.SalesSegmentID) as SalesSegmentID\r\n"
            + "            ,isnull(a.SalesOriginID,d.SalesOriginID) as SalesOriginID\r\n"
            + "            ,isnull(a.SalesSupervisorID,d.SalesSupervisorID) as SalesSupervisorID\r\n"
            + "            ,isnull(a.PmtMethodID,d.PmtMethodID) as PmtMethodID\r\n"
            + "            ,gvc.MaBG as MaBGVC\r\n"
            + "            ,isnull(a.MaTien,d.MaTien) as MaTien\r\n"
            + "from S00T_KhachHang a \r\n"
            + "LEFT JOIN dbo.S00T_DSDiaChi  b  ON (a.MaKH = b.ObjectID AND b.IsDefault = 1) \r\n"
            + "LEFT JOIN dbo.S00T_DSLienHe c ON (a.MaKH = c.ObjectID AND c.IsDefault = 1) \r\n"
            + "LEFT JOIN dbo.S00T_NhomKH d ON  a.NhomKH = d.MaNhom\r\n"
            + "LEFT JOIN dbo.S00T_KhachHang_BG gvc ON  (a.MaKH = gvc.MaKH and gvc.MacDinh = 1)\r\n"
            + "WHERE a.MaKH= @MaKH", "@MaKH", SqlDbType.NVarChar, MaKH);
        }

        public static DataTable GetCodeName_LoaiPhieuTC()
        {
            // Called with the language only. GetCodeName_LoaiPhieuThu and GetCodeName_LoaiPhieuChi
            // call the same procedure with 'Thu' or 'Chi' as a second argument.
            return CacheFactory.FetchTable(Topic.Documents, "S00S_GetCodeName_LoaiPhieuTC '" + lg + "'");
        }

        public static DataTable GetCodeName_LoaiPhieuThu()
        {
            return CacheFactory.FetchTable(Topic.Documents, "S00S_GetCodeName_LoaiPhieuTC '" + lg + "','Thu'");
        }

        public static DataTable GetCodeName_LoaiPhieuChi()
        {
            return CacheFactory.FetchTable(Topic.Documents, "S00S_GetCodeName_LoaiPhieuTC '" + lg + " ','Chi'");
        }

        public static DataTable GetCodeName_LoaiCN()
        {
            return CacheFactory.FetchTable(Topic.Documents, "S00S_GetCodeName_LoaiCN '" + lg + "'");
        }

        public static DataTable GetCodeName_ListName(string ListType)
        {
            // Both values are passed as named parameters rather than concatenated into the text.
            return CacheFactory.FetchTable(Topic.Documents, "sys_GetCodeName_ListName"
                        , "@ListType", SqlDbType.NVarChar, ListType
                        , "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// Counts only price lists of the given type that are active (SuDung = 1) and not
        /// cancelled. Any exception returns 0, so a failed query cannot be told apart from an empty
        /// result.
        /// </summary>
        public static int CountBG(int LoaiBG)
        {
            try
            {
                object obj = Db.QueryScalar(string.Format("SELECT COUNT(MaBG) FROM dbo.S00T_DMGiaBan_Info WITH (NOLOCK) WHERE LoaiBG = {0} AND ISNULL(Huy,0) = 0 AND SuDung = 1", LoaiBG));
                return Fields.ToInt(obj);
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// Returns 1 only when the item exists and the unit matches either an S00T_HangHoa_DVT row
        /// or the item's own DVT column, otherwise 0. Example: the item exists with no DVT row but
        /// DVT = MaDVT, so n1 &gt; 0, n2 = 0 and n3 &gt; 0, giving 1. When n1 is 0 the flag stays
        /// 0, even though the unit checks still run afterwards.
        /// </summary>
        public static int KiemTraHangHoaDaTonTaiTrongCT(string MaHang, string MaDVT)
        {
            using (var db = new DbExecutor())
            {
                int flag = 1;
                long n1 = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang));
                if (n1 <= 0)
                {
                    flag = 0;
                }
                long n2 = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa_DVT where MaHang=@MaHang and MaDVT=@MaDVT", "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT));
                if (n2 <= 0)
                {
                    // Fallback for items whose unit is stored only in the DVT column of
                    // S00T_HangHoa and has no row in the unit table.
                    long n3 = Fields.ToLong(db.ExecQuery_Scalar("select count(MaHang) from dbo.S00T_HangHoa where MaHang=@MaHang and DVT=@MaDVT", "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT));
                    if (n3 <= 0)
                    {
                        flag = 0;
                    }
                }
                return flag;
            }
        }

        public static DataTable GetCodeName_DVT()
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_GetCodeName_DVT");
        }

        public static DataTable GetCodeName_DVTTheoMaHang(string MaHang)
        {
            // Single quotes in MaHang are doubled so the value stays inside the SQL string
            // literal, and a null code is sent as an empty string.
            return CacheFactory.FetchTable(Topic.Items, "exec S00S_GetCodeName_DVTTheoMaHang '"+ (MaHang ?? "").Replace("'", "''") +"'");
        }

        /// <summary>
        /// The lg parameter hides the static language property, so the caller decides the language
        /// for this call.
        /// </summary>
        public static DataTable LayDS_HangHoa_Detail(string lg, int Type, int LoaiDVT, string strFilter)
        {
            return CacheFactory.FetchTable(Topic.Items, "S00S_LayDS_HangHoa_Detail"
                                  , "@lang", SqlDbType.NVarChar, lg
                                  , "@LoaiDVT", SqlDbType.Int, LoaiDVT
                                  , "@Type", SqlDbType.Int, Type
                                  , "@strFilter", SqlDbType.NVarChar, strFilter);

        }

        /// <summary>
        /// Runs the procedure for its side effects and discards the returned table. The date is
        /// sent as text produced by DateUtils.SqlValue.
        /// </summary>
        public static void UpdateHSQDCW(string mahang, DateTime ngay, string loaict, int type, string id1ct = "")
        {
            Db.ProcReturnTable("S00S_UpdateHSQDCW"
                       , "@MaHang", SqlDbType.NVarChar, mahang
                       , "@user", SqlDbType.NVarChar, user
                       , "@lang", SqlDbType.NVarChar, lg
                       , "@LoaiCT", SqlDbType.NVarChar, loaict
                       , "@ID1CT", SqlDbType.NVarChar, id1ct
                       , "@Type", SqlDbType.SmallInt, type
                       , "@Ngay ", SqlDbType.NVarChar, DateUtils.SqlValue(ngay));
        }

        public static DataTable GetAllDataHangHoa()
        {
            // For each item the unit is the one flagged CoBan = 1, otherwise the first unit row
            // found. TOP 1 has no ORDER BY, so which non-basic unit wins is not fixed. Example:
            // units CAI (CoBan 0) and HOP (CoBan 1) give HOP. Items with no unit rows get a NULL
            // DVT, and the inner join then drops them. Codes are trimmed on both sides.
            return CacheFactory.FetchTable(Topic.Items, @"select t.Code,t.Name,DVT=ISNULL(d.MaDVT, t.DVT), d.TenDVT 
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
            // Not cached, so each call reaches the procedure. DenNgay goes as text produced by
            // DateUtils.SqlValue, and type is sent as smallint.
            return Db.ProcReturnTable("S00S_GetGiaVonTamTinh"
                       , "@MaHang", SqlDbType.NVarChar, MaHang
                       , "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay)
                       , "@type", SqlDbType.SmallInt, type
                   );
        }

        /// <summary>
        /// Collects the delivery addresses of ObjectType 1 for the customer and skips empty names.
        /// Unlike GetTenNguoiNop, duplicates are kept. Any exception returns an empty list instead
        /// of propagating.
        /// </summary>
        public static List<string> GetListDCGiaoHang(string maKH)
        {
            try
            {
                DataTable dt = CacheFactory.FetchTable(Topic.People, "select AdressName AS Name from S00T_DSDiaChi where ObjectID = @MaKH and ObjectType = 1"
                        , "@MaKH", SqlDbType.NVarChar, maKH);
                List<string> lst = new List<string>();
                foreach (DataRow item in dt.Rows)
                {
                    string s = Fields.ToText(item["Name"]);
                    if (string.IsNullOrEmpty(s) == false)
                    {
                        lst.Add(s);
                    }
                }
                return lst;
            }
            catch
            {
                return new List<string>();
            }
        }

        public static List<string> GetListNguoiLienHe(string maKH)
        {
            try
            {
                // Same pattern as GetListDCGiaoHang, applied to contact names in S00T_DSLienHe.
                DataTable dt = CacheFactory.FetchTable(Topic.People, "select ContactName AS Name from S00T_DSLienHe where ObjectID = @MaKH and ObjectType = 1"
                        , "@MaKH", SqlDbType.NVarChar, maKH);
                List<string> lst = new List<string>();
                foreach (DataRow item in dt.Rows)
                {
                    string s = Fields.ToText(item["Name"]);
                    if (string.IsNullOrEmpty(s) == false)
                    {
                        lst.Add(s);
                    }
                }
                return lst;
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Adds every column of GetDsHangHoa to dtItem, then fills each row whose Cols.MaBienThe
        /// value matches an active item's MaHang. Only the columns in colCopy are copied, so
        /// MaHang2 and TrongLuong are added but not filled by this loop. Rows with no matching item
        /// are left unchanged.
        /// </summary>
        public static void FillHangHoaExtra(DataTable dtItem)
        {
            var dtHH = GetDsHangHoa();
            List<string> colCopy = Lists.Of("KichThuoc", "MauSac", "ChieuDai", "ChieuRong", "MoTa", "Model", "Origin", "Label", "NamSX", "QuiCach"
                , "Sales", "Purchase", "WarehouseID", "CheckWarehouse");

            foreach (DataColumn col in dtHH.Columns)
            {
                DataUtil.AddColumn(dtItem, col.ColumnName, col.DataType);
            }
            foreach (DataRow row in dtItem.Rows)
            {
                string ma = CoreCols.GetString(Cols.MaBienThe, row);
                // The code is placed inside quotes in a DataTable filter expression, and SelectOne
                // takes the matching row.
                DataRow rowHH = DataUtil.SelectOne(dtHH, "MaHang='" + ma + "'");
                if (rowHH != null)
                {
                    DataUtil.CopyRow(rowHH, row, colCopy);
                }
            }
        }

        public static DataTable GetDsHangHoa()
        {
            // Only items with SuDung = 1 are returned, so deactivated items never match in
            // FillHangHoaExtra.
            return CacheFactory.FetchTable(Topic.Items, "select MaHang,MaHang2,KichThuoc,TrongLuong,MauSac,ChieuDai,ChieuRong,MoTa,\r\n"
            + "Model,Origin,Label,NamSX,QuiCach,Sales,Purchase,WarehouseID,CheckWarehouse\r\n"
            + "from S00T_HangHoa\r\n"
            + "where SuDung = 1");

        }

        /// <summary>
        /// Deactivates the customer instead of deleting it, setting SuDung = 0 with the time and
        /// the user. The guard counts all active customers, so when one or none remain it warns and
        /// changes nothing. Example: n = 1 shows the warning and returns.
        /// </summary>
        public static void KhachHangDelete(string MaKH)
        {
            int n = Fields.ToInt(Db.QueryScalar("select count(*) from S00T_KhachHang where SuDung = 1"));
            if (n <= 1)
            {
                Msg.Warning("Không được xóa hết khách hàng.");
                return;
            }

            Db.ExecTran(
                db => {
                    db.ExecNonQuery("update S00T_KhachHang set SuDung = 0,NgayHuy = @NgayHuy,UserHuy = @UserHuy where MaKH=@MaKH",
                            "@MaKH", SqlDbType.NVarChar, MaKH
                            , "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                            , "@UserHuy", SqlDbType.NVarChar, user
                        );
                });
        }

        /// <summary>
        /// Tries a physical delete first and falls back to deactivating the item when any delete
        /// fails.
        /// </summary>
        public static void HangHoaDelete(string MaHang)
        {
            using (var db = new DbExecutor())
            {
                try
                {
                    db.BeginTransaction();
                    // Rows in units, bundle components and price lists that refer to the code are
                    // removed before the S00T_HangHoa row itself.
                    db.ExecNonQuery("delete S00T_HangHoa_Detail where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                    db.ExecNonQuery("delete S00T_HangHoa_DVT where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                    db.ExecNonQuery("delete S00T_HangHoa_MaBo where MaHangCha=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                    db.ExecNonQuery("delete S00T_DMGiaBan_Item where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                    db.ExecNonQuery("delete S00T_HangHoa where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang);
                    db.Commit();
                    // The item cache is refreshed after a successful commit.
                    CacheFactory.Invalidate(Topic.Items);
                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                    // Rolling back undoes any deletes that had already succeeded before the
                    // deactivating update runs on the same executor.
                    db.Rollback();
                    try
                    {
                        // The fallback also clears TinhTonKho besides SuDung and records when and
                        // by whom the item was deactivated. An error here is logged and rethrown
                        // to the caller.
                        db.ExecNonQuery("update S00T_HangHoa set SuDung = 0\r\n"
                        + "                                            ,TinhTonKho = 0\r\n"
                        + "                                            ,NgayHuy = @NgayHuy\r\n"
                        + "                                            ,UserHuy = @UserHuy\r\n"
                        + "                                    where MaHang=@MaHang", "@MaHang", SqlDbType.NVarChar, MaHang
                        , "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                        , "@UserHuy", SqlDbType.NVarChar, user
                        );
                        CacheFactory.Invalidate(Topic.Items);
                    }
                    catch (Exception e1)
                    {
                        Msg.LogError(e1);
                        throw e1;
                    }
                }
            }
        }

        /// <summary>
        /// Adds up the number of child groups and the number of customers in the group. Any nonzero
        /// value means the group is still in use, for example 2 subgroups and 3 customers give 5.
        /// </summary>
        public static long CountNhomKH(string MaNhom)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_NhomKH WHERE MaNhomCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_KhachHang WHERE NhomKH = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaNhom);
            return CountNhom(dt);
        }


        public static long CountNhomBoPhan(string MaBP)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_BoPhan WHERE BPCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_KhachHang WHERE MaBoPhan = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaBP);
            return CountNhom(dt);
        }

        /// <summary>
        /// The second count uses S10T_SoHangHoa rows that name the warehouse, not a master table.
        /// </summary>
        public static long CountNhomKho(string MaKho)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_DMKho WHERE MaKhoCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S10T_SoHangHoa WHERE MaKho = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaKho);
            return CountNhom(dt);
        }

        public static long CountNhomPhi(string MaPhi)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_ChiPhi WHERE NhomPhi=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S05T_ThuChiTien_TM WHERE MaPhi = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaPhi);
            return CountNhom(dt);
        }

        /// <summary>
        /// Returns the MaDA of the first S09T_HopDong_INFO row whose ID2 matches. Any exception
        /// yields an empty string.
        /// </summary>
        public static string GetMaDaFromHopDong(string MaHopDong)
        {
            string strDa = "";
            try
            {
                string strSQL = "SELECT TOP(1) MaDA FROM dbo.S09T_HopDong_INFO WHERE ID2 = @ID2";
                strDa = Db.QueryScalar<string>(strSQL, "@ID2", SqlDbType.NVarChar, MaHopDong);
            }
            catch
            {
                strDa = "";
            }
            return strDa;
        }

        /// <summary>
        /// The second count uses S10T_SoHangHoa rows whose MaDA equals the given code.
        /// </summary>
        public static long CountNhomCT(string MaCT)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_DMCongTrinh WHERE NhomCT=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S10T_SoHangHoa WHERE MaDA = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaCT);
            return CountNhom(dt);
        }

        public static long CountNhomHang(string MaNhom)
        {
            var strSQL = @"SELECT Count1 = (select count(*)  FROM dbo.S00T_NhomHang WHERE MaNhomCha=@MaNhom),
                        Count2 = (SELECT count(*) FROM dbo.S00T_HangHoa WHERE NhomHang = @MaNhom)";
            DataTable dt = Db.QueryReturnTable(strSQL, "@MaNhom", SqlDbType.NVarChar, MaNhom);
            return CountNhom(dt);
        }

        /// <summary>
        /// Expects columns Count1 and Count2 in the first row and adds them together. An empty
        /// table gives 0.
        /// </summary>
        private static long CountNhom(DataTable table)
        {
            long counts = 0;
            if (table.Rows.Count > 0)
            {
                counts += Fields.ToLong(table.Rows[0]["Count1"]);
                counts += Fields.ToLong(table.Rows[0]["Count2"]);
            }
            return counts;
        }

        /// <summary>
        /// Removes the card row outright, with no reference check and no cache invalidation.
        /// </summary>
        public static void TheVipDelete(string MaThe)
        {
            Db.QueryNonQuery("delete S00T_TheVip where MaThe=@MaThe", "@MaThe", SqlDbType.NVarChar, MaThe);
        }

        /// <summary>
        /// Keys are item codes and values are (name, unit). Items already present are left
        /// unchanged, but each still gets the row of its main unit if that is missing.
        /// </summary>
        public static void SaveHangHoa(IDictionary<string, Tuple<string,string>> items)
        {
            // The default group code is read from ThamSoHeThong with "MD" as the second argument.
            // When no group has that code, one is inserted and saved at once, before any item is
            // processed.
            DataTable dtNhom = Db.QueryReturnTable("select * from S00T_NhomHang");
            string nhomMD = ThamSoHeThong.GetString("NhomMacDinh", "MD");
            DataRow nhom = DataUtil.SelectOne(dtNhom, "MaNhom='" + nhomMD + "'");
            if (nhom == null)
            {
                DataRow row = dtNhom.NewRow();
                row["MaNhom"] = nhomMD;
                row["TenNhom_V"] = "Nhóm mặc định";
                dtNhom.Rows.Add(row);
                Db.QueryUpdateTable("select * from S00T_NhomHang", dtNhom);

            }

            //Them hang hoa vao CSDL
            DataTable dtHangHoa = Db.QueryReturnTable("select * from S00T_HangHoa");
            DataTable dtHangHoa_DVT = Db.QueryReturnTable("SELECT * FROM dbo.S00T_HangHoa_DVT");
            // Every item created in this call gets FIFO or TB as its costing method, depending on
            // PosThietLap.TinhGiaVonFiFo.
            string cachGV = PosThietLap.TinhGiaVonFiFo ? "FIFO" : "TB";
            DateTime now = DateTime.Now;
            foreach (var item in items)
            {
                string ma = item.Key.Trim();
                // The filter trims MaHang, so a stored code with padding still matches the trimmed
                // key. New rows are stored with the trimmed code.
                DataRow hh = DataUtil.SelectOne(dtHangHoa, "trim(MaHang)='" + ma + "'");
                // A null unit defaults to "M2".
                string dvt = item.Value.Item2 ?? "M2";
                if (hh == null)
                {
                    hh = dtHangHoa.NewRow();
                    hh["MaHang"] = ma;
                    hh["MaHang2"] = ma;
                    hh["TenHang_V"] = item.Value.Item1;
                    hh["TenHang_E"] = item.Value.Item1;
                    hh["NhomHang"] = nhomMD;
                    hh["DVT"] = dvt;
                    hh["SuDung"] = 1;
                    hh["TinhTonKho"] = 1;
                    hh["CachTinhGiaVon"] = cachGV;

                    hh["NgayTao"] = now;

                    dtHangHoa.Rows.Add(hh);
                }
                DataRow dvt1 = DataUtil.SelectOne(dtHangHoa_DVT, "MaHang='" + ma + "' and MaDVT='" + dvt + "'");
                // A unit row is added only when none exists for the code and unit, and the unit
                // equals the item's DVT. For example, an existing item with DVT "CAI" and an input
                // unit "M2" gets no row. A new item always gets its unit row because its DVT was
                // just set to that unit.
                if (dvt1 == null && dvt.Equals(Fields.ToText(hh["DVT"], dvt)))
                {
                    dvt1 = dtHangHoa_DVT.NewRow();
                    dvt1["MaHang"] = ma;
                    dvt1["MaDVT"] = dvt;
                    dvt1["DienGiai"] = "";
                    dvt1["HeSoQD"] = 1;
                    dvt1["CoBan"] = 1;
                    dvt1["Mua"] = 0;
                    dvt1["Ban"] = 0;
                    dtHangHoa_DVT.Rows.Add(dvt1);
                }
            }
            // The item table is saved before the unit table, both inside the ExecTran callback.
            // The default group was already written earlier, outside that callback.
            Db.ExecTran(
                   db =>
                   {
                       db.UpdateTable("select * from S00T_HangHoa", dtHangHoa);
                       db.UpdateTable("SELECT * FROM dbo.S00T_HangHoa_DVT", dtHangHoa_DVT);
                   });
        }
    }
}
