/*
 * Reads and soft-deletes records in S09T_HopDong_INFO and S09T_HopDong_ITEM through static helpers
 * over Db. Lookups return DataTables or a comma-joined list of ID2 values. Each delete method
 * first calls one of those lookups to find dependent records and stops with a warning if the list
 * is non-empty. It then asks Msg.ConfirmDelete and, inside one Db.ExecTran call, sets Huy=1 on the
 * INFO row and its ITEM rows instead of removing them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WelteRex;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_GiaCong
{
    public class PosHopDong
    {
        public static readonly string SqlGetHopDongInfo = "select * from dbo.S09T_HopDong_INFO where ID1=@ID1";
        /// <summary>
        /// The left join keeps items whose MaDVT has no match in S00T_DonViTinh, leaving TenDVT
        /// null. Rows are sorted by Group1 through Group5.
        /// </summary>
        public static readonly string SqlGetHopDongItem = "select a.*,b.TenDVT \nfrom dbo.S09T_HopDong_ITEM a\n    left join S00T_DonViTinh b on a.MaDVT = b.MaDVT \nwhere a.ID1=@ID1 ORDER BY a.Group1,a.Group2, a.Group3, a.Group4, a.Group5";

        public static DataTable GetHopDongInfo(string ID1)
        {
            return Db.QueryReturnTable(SqlGetHopDongInfo, "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static DataTable GetHopDongItem(string ID1)
        {
            return Db.QueryReturnTable(SqlGetHopDongItem, "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static DataTable GetHopDongItems(params string[] ID1s)
        {
            // Gives each ID its own parameter and flattens args into name, type, value triples.
            // For {"A","B"} the query ends "in (@ID0,@ID1)" and args is @ID0, NVarChar, "A", @ID1,
            // NVarChar, "B". Unlike GetHopDongItem, this query has no ORDER BY.
            var names = new List<string>();
            var args = new List<object>();
            for (int i = 0; i < ID1s.Length; i++)
            {
                var name = "@ID" + i;
                names.Add(name);
                args.Add(name);
                args.Add(SqlDbType.NVarChar);
                args.Add(ID1s[i]);
            }

            return Db.QueryReturnTable("select a.*,b.TenDVT \nfrom dbo.S09T_HopDong_ITEM a\n    left join S00T_DonViTinh b on a.MaDVT = b.MaDVT \nwhere a.ID1 in ("+string.Join(",",names)+")", args.ToArray());
        }

        public static string GetID2OfHD(string ID2)
        {
            // The value passed as @ID2 is matched against MaHopDong. GROUP BY returns each ID2
            // once. With no rows, the method returns an empty string.
            var t = Db.QueryReturnTable("SELECT ID2 FROM dbo.S10T_SoTongHop WHERE MaHopDong = @ID2   GROUP BY ID2", "@ID2", SqlDbType.NVarChar, ID2);
            var ls = new List<string>();
            foreach (DataRow row in t.Rows)
            {
                ls.Add(row["ID2"]?.ToString()??"");
            }

            return string.Join(", ", ls);
        }

        public static void DeleteHopDong(string ID1, string ID2, Action onOk = null)
        {
            // The dependency check uses ID2, while both updates below are keyed by ID1.
            var prids = GetID2OfHD(ID2);
            if (!string.IsNullOrEmpty(prids))
            {
                Msg.Warning($"Đã phát sinh chứng từ cho hợp đồng này, không được phép xóa.\nChứng từ: {prids}");
                return;
            }

            if (Msg.ConfirmDelete(ID2) == System.Windows.Forms.DialogResult.No)
                return;
            Db.ExecTran(db =>
            {
                // Only INFO rows with LoaiCT='PHD' are marked. The ITEM update has no type filter.
                db.ExecNonQuery("Update S09T_HopDong_INFO set Huy=1 where ID1=@ID1 and LoaiCT='PHD'",
                                    "@ID1", SqlDbType.NVarChar, ID1);

                db.ExecNonQuery("Update S09T_HopDong_ITEM set Huy = 1 where ID1=@ID1",
                                    "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex),
                () =>
                {
                    Msg.DeleteOk();
                    // The caller's callback runs only from the third ExecTran delegate, after
                    // Msg.DeleteOk.
                    onOk?.Invoke();
                });
        }

        public static string GetHDOfBG(string ID1)
        {
            // Rows with Huy null count as not cancelled, so only live records block deletion of
            // the source ID1.
            var t = Db.QueryReturnTable("SELECT ID2 FROM S09T_HopDong_INFO WHERE ID1Ref = @ID1 AND ISNULL(Huy,0) = 0 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
            var ls = new List<string>();
            foreach (DataRow row in t.Rows)
            {
                ls.Add(row["ID2"]?.ToString() ?? "");
            }

            return string.Join(", ", ls);
        }

        public static void DeleteBaoGia(string ID1, string ID2, Action onOk = null)
        {
            // Unlike DeleteHopDong, this check is keyed by ID1, which is the value other rows
            // store in ID1Ref.
            var prids = GetHDOfBG(ID1);
            if (!string.IsNullOrEmpty(prids))
            {
                Msg.Warning($"Đã tạo hợp đồng cho báo giá này, không được phép xóa.\nChứng từ: {prids}");
                return;
            }

            if (Msg.ConfirmDelete(ID2) == System.Windows.Forms.DialogResult.No)
                return;
            Db.ExecTran(db =>
            {
                // Marks only INFO rows with LoaiCT='PBG'. ITEM rows for the same ID1 are marked
                // regardless of type.
                db.ExecNonQuery("Update S09T_HopDong_INFO set Huy=1 where ID1=@ID1 and LoaiCT='PBG'",
                                    "@ID1", SqlDbType.NVarChar, ID1);

                db.ExecNonQuery("Update S09T_HopDong_ITEM set Huy = 1 where ID1=@ID1",
                                    "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex),
                () =>
                {
                    Msg.DeleteOk();
                    onOk?.Invoke();
                });
        }
        public static string GetID1HopDongOfBaoGia(string ID1BaoGia)
        {
            // There is no Huy filter and no ORDER BY, so any matching row, including a cancelled
            // one, may be the one returned.
            return (string)Db.QueryScalar("select top 1 ID1 from S09T_HopDong_INFO where ID1Ref = @ID1", "@ID1", SqlDbType.NVarChar, ID1BaoGia);
        }

        public static DataTable GetDKThanhToan(string ID1)
        {
            return Db.QueryReturnTable("select * from S00T_KeHoacTT where ID=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
        }
    }
}
