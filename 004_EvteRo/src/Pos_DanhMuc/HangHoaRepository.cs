using System;
using System.Collections.Generic;
using System.Data;
using PrineVo;

namespace EvteRo.Pos_DanhMuc
{
    // Truy vấn dữ liệu khu Hàng hóa, tách SQL khỏi form.
    internal static class HangHoaRepository
    {
        // Thông tin Hàng hóa: giá mặc định (sỉ/lẻ/mua) và mã bảng giá qua 2 CTE PIVOT, cờ DaPhatSinh
        // (đã có trong sổ hàng hóa) và toàn bộ cột của S00T_HangHoa.
        public const string SqlThongTin = @"WITH giaItem AS (
	SELECT MaHang,GiaBanSi,GiaBanLe,GiaMua
	FROM (SELECT m.MaHang,m.Gia1,LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'GiaBanSi'
				WHEN i.LoaiBG = 1 THEN 'GiaBanLe' ELSE 'GiaMua' end
		FROM S00T_DMGiaBan_Info i INNER JOIN S00T_DMGiaBan_Item m ON i.MaBG =m.MaBG
			AND i.MaBGMacDinh = 1 AND ISNULL(i.Huy,0) =0 AND i.SuDung = 1
		WHERE m.MaHang = @MaHang
	) Gias
	PIVOT (
	  max(Gia1) FOR LoaiBG
	  IN ([GiaBanSi],[GiaBanLe],[GiaMua])
	) AS PivotGias
), giaInfo AS (
	SELECT MaHang,MaBGSi,MaBGLe,MaBGMua
	FROM (SELECT m.MaHang,LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'MaBGSi'
			WHEN i.LoaiBG = 1 THEN 'MaBGLe' ELSE 'MaBGMua' end ,m.MaBG
		FROM S00T_DMGiaBan_Info i INNER JOIN S00T_DMGiaBan_Item m ON i.MaBG =m.MaBG
			AND i.MaBGMacDinh =1 AND ISNULL(i.Huy,0) =0 AND i.SuDung = 1
		WHERE m.MaHang = @MaHang
	) Gias
	PIVOT (max(MaBG) FOR LoaiBG
	  IN ([MaBGSi],[MaBGLe],[MaBGMua])
	) AS PivotBG
)
SELECT giaItem.GiaBanSi,giaItem.GiaBanLe,giaItem.GiaMua,giaInfo.MaBGLe,giaInfo.MaBGSi,giaInfo.MaBGMua,
	DaPhatSinh = CAST(CASE WHEN EXISTS (SELECT 1 FROM dbo.S10T_SoHangHoa s WITH (NOLOCK) WHERE s.MaHang = a.MaHang) THEN 1 ELSE 0 END AS bit),
	a.*
FROM dbo.S00T_HangHoa a WITH (NOLOCK)
	LEFT JOIN giaInfo ON a.MaHang = giaInfo.MaHang
	LEFT JOIN giaItem ON a.MaHang = giaItem.MaHang
WHERE a.MaHang = @MaHang";

        /// <summary>
        /// One row per item. Price and price-list columns stay null when no active default list of
        /// that type exists. LoaiBG 0 maps to wholesale, 1 to retail and any other value to
        /// purchase, and max picks one value if several such lists share a type.
        /// </summary>
        public static DataTable LoadThongTin(string maHang) => Db.QueryReturnTable(SqlThongTin,
            "@MaHang", SqlDbType.NVarChar, maHang);

        // Bảng Màu / Size của mã hàng, lấy qua thủ tục lưu trữ.
        public static DataTable LoadMauSize(string maHang) => Db.FetchTable(
            "S00_LayChiTietHangHoa",
            "@MaHang", SqlDbType.NVarChar, maHang ?? "");

        // Grid mã bó: các mã con theo MaHangCha, kèm tên và mã vạch của hàng cấu thành.
        public static DataTable LoadMaBo(string maHang) => Db.QueryReturnTable(
@"select a.*, b.TenHang_V as TenHang,BarCode = isnull(b.MaHang2,'')
from [dbo].[S00T_HangHoa_MaBo] a left outer join S00T_HangHoa b on a.MaHang=b.MaHang
where a.MaHangCha=@MaHang",
            "@MaHang", SqlDbType.NVarChar, maHang);

        // Grid ĐVT quy đổi (không gồm ĐVT cơ bản), kèm TenDVT.
        public static DataTable LoadDvtQuyDoi(string maHang) => Db.QueryReturnTable(
@"SELECT d.*,dvt.TenDVT FROM S00T_HangHoa_DVT d
LEFT OUTER JOIN S00T_DonViTinh dvt ON d.MaDVT=dvt.MaDVT
WHERE d.MaHang=@MaHang and isnull(d.CoBan,0) = 0 ORDER BY d.ID",
            "@MaHang", SqlDbType.NVarChar, maHang);

        // Các ĐVT trong danh sách đã phát sinh giao dịch cho mã hàng (sổ hàng hóa và các bảng chi tiết phiếu).
        public static HashSet<string> DvtDaPhatSinh(string maHang, IList<string> maDvts)
        {
            // Case-insensitive, so a caller's lookup matches the codes whatever case the database
            // returns them in.
            var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Return early on empty input, because a VALUES list with no rows would be invalid
            // SQL.
            if (string.IsNullOrEmpty(maHang) || maDvts == null || maDvts.Count == 0) return set;
            var args = new List<object>{"@MaHang", SqlDbType.NVarChar, maHang};
            var vals = new List<string>();
            // One parameter per unit keeps the codes out of the SQL text. Two units give VALUES
            // (@d0),(@d1).
            for (int i = 0; i < maDvts.Count; i++)
            {
                vals.Add(string.Format("(@d{0})", i));
                args.Add(string.Format("@d{0}", i));
                args.Add(SqlDbType.NVarChar);
                args.Add(maDvts[i]);
            }
            var sql = @"SELECT d.MaDVT FROM (VALUES " + string.Join(",", vals) + @") d(MaDVT)
WHERE EXISTS (SELECT 1 FROM S10V_SoHangHoa h WHERE h.MaHang=@MaHang AND h.DVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S01T_PhieuNXCKho_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S03T_HoaDonMua_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S03T_PhieuTraHangNCC_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S03T_DonDatHangMua_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S04T_PhieuTraHangKH_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S04T_DonDatHangBan_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)
	OR EXISTS (SELECT 1 FROM S04T_HOADONBAN_ITEM i WHERE i.MaHang=@MaHang AND i.MaDVT=d.MaDVT)";
            // Duplicate codes in the input collapse into one entry of the set.
            foreach (DataRow r in Db.QueryReturnTable(sql, args.ToArray()).Rows)
                set.Add(Convert.ToString(r[0]));
            return set;
        }

        public static DataTable LoadDanhMucMau() => Db.QueryReturnTable(
            "SELECT MaMau, TenMau FROM S00T_MauSac ORDER BY MaMau");

        public static DataTable LoadDanhMucSize() => Db.QueryReturnTable(
            "SELECT MaSize, TenSize FROM S00T_Size ORDER BY MaSize");

        /// <summary>
        /// Only the item code and language vary. Color, size and unit are always sent empty.
        /// </summary>
        public static DataTable TaoMauSize(string maHang, string lang) => Db.FetchTable(
            "S00S_Tao_MauSize",
            "@MaHang", SqlDbType.NVarChar, maHang,
            "@MaMau", SqlDbType.NVarChar, "",
            "@MaSize", SqlDbType.NVarChar, "",
            "@MaDVT", SqlDbType.NVarChar, "",
            "@lang", SqlDbType.NVarChar, lang);

        // Tìm hàng hóa không phải mã bó để thêm vào bó: khác mã cha, lọc theo nhóm hàng (nếu có)
        // và theo từ khóa trên mã, tên, mã vạch.
        public static DataTable TimHangHoaKhongMaBo(string tuKhoa, string maHangCha, string nhomHang)
        {
            // A null keyword counts as empty, and an empty keyword turns the text filter off.
            // Otherwise "ao" becomes the pattern "%ao%" on code, name and barcode.
            var f = (tuKhoa ?? "").Trim();
            // Items flagged MaBo and the parent itself are excluded, and an empty group means all
            // groups. At most 200 rows come back, in code order.
            return Db.QueryReturnTable(
@"SELECT TOP (200) MaHang = a.MaHang, TenHang = a.TenHang_V, MaDVT = a.DVT, BarCode = ISNULL(a.MaHang2,'')
FROM S00T_HangHoa a WITH (NOLOCK)
WHERE ISNULL(a.MaBo,0) = 0 AND a.MaHang <> @MaHangCha
	AND (@NhomHang = '' OR a.NhomHang = @NhomHang)
	AND (@Filter = '' OR a.MaHang LIKE @Like OR a.TenHang_V LIKE @Like OR a.MaHang2 LIKE @Like)
ORDER BY a.MaHang",
                "@MaHangCha", SqlDbType.NVarChar, maHangCha ?? "",
                "@NhomHang", SqlDbType.NVarChar, nhomHang ?? "",
                "@Filter", SqlDbType.NVarChar, f,
                "@Like", SqlDbType.NVarChar, "%" + f + "%");
        }
    }
}
