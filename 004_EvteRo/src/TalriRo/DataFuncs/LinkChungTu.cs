/*
 * Stores links between documents in S00T_LinkChungTu, where each row ties a parent (TLoai, TID1,
 * TID2) to a child (FLoai, FID1, FID2). Save loads the parent's rows, adds rows for new children
 * or revives ones cancelled by Delete, and writes the table back only when something changed.
 * Delete is a soft cancel that sets Huy on all of the parent's rows, so the rows survive and a
 * later Save can reactivate them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;

namespace TalriRo.DataFuncs
{
    public class LinkChungTu
    {
         
        /// <summary>
        /// A có chứng từ gốc B
        /// B có chứng từ chitet C
        /// parentID B có chứng từ gốc A
        /// </summary>
        public static DataTable Load(string parentType, string parentID1)
        {
            // Filters by type and ID but not by Huy, so cancelled links are returned too.
            return Db.QueryReturnTable("select * from S00T_LinkChungTu where TLoai=@TLoai and TID1=@TID1",
                "@TLoai", SqlDbType.NVarChar, parentType,
                "@TID1", SqlDbType.NVarChar, parentID1);
        }

        public static bool Save(DbExecutor db, string parentType, string parentID1, string parentID2, string childType,
            string childID1, string childID2)
        {
            return Save(db, parentType, parentID1, parentID2, childType,
                new List<IDRefItem>() {new IDRefItem() {FromID1 = childID1, FromID2 = childID2, FromLoai = childType}});
        }

        /// <param name="parentType">Loại của TID1</param>
        /// <param name="childType">Loại của FID1</param>
        public static bool Save(DbExecutor db, string parentType, string parentID1, string parentID2,
            string childType, List<IDRefItem> childrenIDs)
        {
            // Unlike Load, this fetches rows by TID1 alone, so a child is matched against the
            // parent's links of any type.
            var table = db.ExecQuery_ReturnTable("select * from S00T_LinkChungTu where TID1=@TID1", "@TID1",
                SqlDbType.NVarChar, parentID1);
            bool hasNewLink = false;
            foreach (var childrenId in childrenIDs)
            {
                // Matching uses FID1 only, with quotes doubled for the DataTable filter. New rows
                // are added to the table at once, so a repeated FID1 in childrenIDs finds that
                // live row and is skipped.
                var row = table.SelectOne("FID1='" + childrenId.FromID1?.Replace("'", "''") + "'");
                if (row != null)
                {
                    // A live link is skipped; one cancelled by Delete is made live again.
                    if (!Equals(row["Huy"], true)) continue;
                    hasNewLink = true;
                    row["Huy"] = false;
                    continue;
                }

                hasNewLink = true;
                row = table.NewRow();
                table.Rows.Add(row);
                row["FID1"] = childrenId.FromID1;
                row["FID2"] = childrenId.FromID2;
                // The item's own type wins, and childType is the fallback.
                row["FLoai"] = string.IsNullOrEmpty(childrenId.FromLoai) ? childType : childrenId.FromLoai;
                row["TID1"] = parentID1;
                row["TID2"] = parentID2;
                row["TLoai"] = parentType;
                row["GhiChu"] = childrenId.GhiChu;
                row["Huy"] = false;
                // Reactivated rows keep their original NgayHT.
                row["NgayHT"] = DateTime.Now;
            }

            if (!hasNewLink) return hasNewLink;

            var sql = "select * from S00T_LinkChungTu";
            db.UpdateTable(sql, table);
            return true;
        }

        public static bool Delete(DbExecutor db, string parentID1)
        {
            db.ExecNonQuery("UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@TID1", "@TID1", SqlDbType.NVarChar,
                parentID1);
            return true;
        }

        public static void ShowAddLink(LinkContext ctx)
        {
            var tbl = Load(ctx.ParentType, ctx.ParentID1);
        }
    }

    public class LinkContext
    {
        public string ParentID1 { get; set; }
        public string ParentID2 { get; set; }
        public DataTable SourceTable { get; set; }
        public string ParentType { get; set; }
    }

}
