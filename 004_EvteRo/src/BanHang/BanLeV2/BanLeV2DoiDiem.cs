/*
 * Records and reverses VIP-card point redemptions on S07T_TheVip and its transaction ledger.
 * GhiDoiDiem deducts points and writes a ledger row with negative SoDiemTang under a "DoiDiem"
 * tag. HoanDiem sums those rows per card, credits the points back and deletes them. GoDiemTichLuy
 * removes points earned on the same document. The string overload runs both steps in one
 * transaction.
 */
using System;
using System.Data;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.BanHang.BanLeV2
{
    internal static class BanLeV2DoiDiem
    {
        /// <summary>
        /// Tag that HoanDiem filters on, so only redemption rows for a document are reversed.
        /// </summary>
        public const string LoaiPhieu = "DoiDiem";
        public const string ThuocTinh = "Giam";

        public static void HoanDiem(DbExecutor db, string id1)
        {
            if (string.IsNullOrEmpty(id1))
            {
                return;
            }

            // SoDiemTang is stored negative for redemptions, so negating the sum gives the points
            // to restore. For example, a redemption of 50 points for 20000 stored as -50 adds 50
            // to DiemTichLuy and subtracts 50 from DiemDaSuDung and 20000 from TienDaSuDung. SET
            // expressions read pre-update values, so DiemConLai equals the new DiemTichLuy. The
            // DELETE means a second call finds no rows and changes nothing.
            db.ExecNonQuery(@"
UPDATE v SET
    DiemTichLuy = ISNULL(v.DiemTichLuy, 0) + d.SoDiem,
    DiemDaSuDung = ISNULL(v.DiemDaSuDung, 0) - d.SoDiem,
    TienDaSuDung = ISNULL(v.TienDaSuDung, 0) - d.SoTien,
    DiemConLai = ISNULL(v.DiemTichLuy, 0) + d.SoDiem
FROM dbo.S07T_TheVip v
    JOIN (SELECT MaThe, SoDiem = SUM(-ISNULL(SoDiemTang, 0)), SoTien = SUM(ISNULL(TongTien, 0))
          FROM dbo.S07T_TheVip_GiaoDich WHERE ID1 = @ID1 AND LoaiPhieu = @LoaiPhieu GROUP BY MaThe) d ON d.MaThe = v.MaThe;
DELETE dbo.S07T_TheVip_GiaoDich WHERE ID1 = @ID1 AND LoaiPhieu = @LoaiPhieu;",
                new object[]
                {
                    "@ID1", SqlDbType.NVarChar, id1,
                    "@LoaiPhieu", SqlDbType.NVarChar, LoaiPhieu
                });
        }

        /// <summary>
        /// Subtracts points and revenue earned on the document ('PhaiThu'/'Tang' rows) from each
        /// card. The ledger rows are left in place.
        /// </summary>
        public static void GoDiemTichLuy(DbExecutor db, string id1)
        {
            db.ExecNonQuery(@"
UPDATE v SET
    DiemTichLuy = ISNULL(v.DiemTichLuy, 0) - d.SoDiem,
    DiemConLai = ISNULL(v.DiemTichLuy, 0) - d.SoDiem,
    DoanhSoTichLuy = ISNULL(v.DoanhSoTichLuy, 0) - d.SoTien
FROM dbo.S07T_TheVip v
    JOIN (SELECT MaThe, SoDiem = SUM(ISNULL(SoDiemTang, 0)), SoTien = SUM(ISNULL(TongTien, 0))
          FROM dbo.S07T_TheVip_GiaoDich WHERE ID1 = @ID1 AND LoaiPhieu = 'PhaiThu' AND ThuocTinh = 'Tang' GROUP BY MaThe) d
        ON d.MaThe = v.MaThe;",
                new object[] { "@ID1", SqlDbType.NVarChar, id1 });
        }

        /// <summary>
        /// Runs the restore and the optional removal of earned points in one Db.ExecTran
        /// transaction, so either both apply or neither does.
        /// </summary>
        public static void HoanDiem(string id1, bool goDiemTichLuy = false)
        {
            Db.ExecTran(
                db =>
                {
                    HoanDiem(db, id1);
                    if (goDiemTichLuy)
                    {
                        GoDiemTichLuy(db, id1);
                    }
                },
                null,
                null);
        }

        public static void GhiDoiDiem(
            DbExecutor db,
            string id1,
            string id2,
            string loaiCT,
            string maThe,
            double soDiem,
            double soTien,
            DateTime ngayLap)
        {
            // An empty card code or a non-positive point count records nothing.
            if (string.IsNullOrEmpty(maThe) || soDiem <= 0)
            {
                return;
            }

            // The available balance includes SoDiemMacDinh. UPDLOCK holds the card row until the
            // caller's transaction ends, so concurrent redemptions on one card run one after
            // another and each sees the balance left by the other.
            double tonDiem = Fields.ToDouble(
                db.ExecQuery_Scalar(
                    "SELECT ISNULL(DiemTichLuy, 0) + ISNULL(SoDiemMacDinh, 0) FROM dbo.S07T_TheVip WITH (UPDLOCK) WHERE MaThe = @MaThe",
                    new object[] { "@MaThe", SqlDbType.NVarChar, maThe }),
                0);
            if (tonDiem < soDiem)
            {
                throw new InvalidOperationException(
                    string.Format("Thẻ VIP [{0}] chỉ còn {1:N0} điểm, không đủ đổi {2:N0} điểm. Mở lại Đổi điểm để cập nhật.",
                        maThe, tonDiem, soDiem));
            }

            // The INSERT runs after the UPDATE, so its DiemTichLuy column records the balance
            // after deduction. SoDiemTang is written negative, which is the sign HoanDiem negates
            // back.
            db.ExecNonQuery(@"
UPDATE dbo.S07T_TheVip SET
    DiemTichLuy = ISNULL(DiemTichLuy, 0) - @SoDiem,
    DiemDaSuDung = ISNULL(DiemDaSuDung, 0) + @SoDiem,
    TienDaSuDung = ISNULL(TienDaSuDung, 0) + @SoTien,
    DiemConLai = ISNULL(DiemTichLuy, 0) - @SoDiem
WHERE MaThe = @MaThe;
INSERT INTO dbo.S07T_TheVip_GiaoDich(LoaiCT, MaThe, ID1, ID2, NgayLap, NgayHT, TongTien, MucChietKhau, HeSoQuyDoiDiem,
    SoDiemTang, DiemTichLuy, SoTienTichLuy, LoaiPhieu, ThuocTinh)
SELECT @LoaiCT, v.MaThe, @ID1, @ID2, @NgayLap, GETDATE(), @SoTien, 0, v.HeSoQuyDoiDiem,
    -@SoDiem, ISNULL(v.DiemTichLuy, 0), ISNULL(v.DoanhSoTichLuy, 0), @LoaiPhieu, @ThuocTinh
FROM dbo.S07T_TheVip v WHERE v.MaThe = @MaThe;",
                new object[]
                {
                    "@MaThe", SqlDbType.NVarChar, maThe,
                    "@SoDiem", SqlDbType.Float, soDiem,
                    "@SoTien", SqlDbType.Float, soTien,
                    "@LoaiCT", SqlDbType.NVarChar, loaiCT,
                    "@ID1", SqlDbType.NVarChar, id1,
                    "@ID2", SqlDbType.NVarChar, id2 ?? string.Empty,
                    "@NgayLap", SqlDbType.DateTime, ngayLap,
                    "@LoaiPhieu", SqlDbType.NVarChar, LoaiPhieu,
                    "@ThuocTinh", SqlDbType.NVarChar, ThuocTinh
                });
        }
    }
}
