/*
 * Reads and writes rows of S00T_LinkChungTu, each linking a parent record (TLoai, TID1, TID2) to a
 * child record (FLoai, FID1, FID2). Load returns every row for one parent type and ID1. Save
 * merges a list of children into the parent's existing rows and writes them back with one table
 * update. Delete never removes rows: it sets Huy on all links of a parent ID1, and a later Save of
 * the same child clears Huy again.
 */
using WelteRex;
using PrineVo.FormExtensions;
using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.Forms
{
    public class LinkVoucher
    {
        public static DataTable Load(string parentType, string parentID1)
        {
            // There is no filter on Huy, so links cancelled by Delete are returned along with live
            // ones.
            return Db.QueryReturnTable("select * from S00T_LinkChungTu where TLoai=@TLoai and TID1=@TID1",
                "@TLoai", SqlDbType.NVarChar, parentType, "@TID1", SqlDbType.NVarChar, parentID1);
        }

        public static bool Save(string parentType, string parentID1,
            string parentID2, string childType, string childID1, string childID2)
        {
            // Wraps the single child as a one-item list. FromLoai is set to childType, so a newly
            // created row gets FLoai = childType.
            return Save(parentType, parentID1, parentID2, childType, new List<IDRefItem>()
            {
                new IDRefItem()
                {
                    FromID1 = childID1,
                    FromID2 = childID2,
                    FromLoai = childType
                }
            });
        }

        public static bool Save(string parentType, string parentID1,
            string parentID2, string childType, List<IDRefItem> childrenIDs)
        {
            // Existing links are fetched by parent ID1 only. A child already linked under any
            // parent type is skipped below, or its link made live again if it was cancelled.
            var dt = Db.FetchTable("select * from S00T_LinkChungTu where TID1=@TID1",
                "@TID1", SqlDbType.NVarChar, parentID1);
            var any = false;
            foreach (var item in childrenIDs)
            {
                // Matches on FID1 alone. Single quotes are doubled so an ID such as A'B becomes
                // 'A''B' inside the quoted filter. A null FromID1 gives the filter FID1=''.
                var row = DataUtil.SelectOne(dt, "FID1='" + item.FromID1?.Replace("'", "''") + "'");
                if (row != null)
                {
                    // A live link is skipped; one cancelled by Delete is made live again.
                    if (!Equals(row["Huy"], true)) continue;
                    // A revived link counts as a change, so the update below still runs for it.
                    any = true;
                    row["Huy"] = false;
                    continue;
                }

                // create
                any = true;
                row = dt.NewRow();
                dt.Rows.Add(row);

                row["FID1"] = item.FromID1;
                row["FID2"] = item.FromID2;
                // A child's own FromLoai wins. childType is used only when FromLoai is null or
                // empty.
                row["FLoai"] = string.IsNullOrEmpty(item.FromLoai) ? childType : item.FromLoai;
                row["TID1"] = parentID1;
                row["TID2"] = parentID2;
                row["TLoai"] = parentType;
                row["GhiChu"] = item.GhiChu;
                row["Huy"] = false;
                // NgayHT takes the local clock time at the moment the row is built.
                row["NgayHT"] = DateTime.Now;
            }
            // Returns false without writing when every child already had a live link.
            if (!any) return any;
            var sqlSelect = "select * from S00T_LinkChungTu";
            // The select text names the table that dt's new rows and cleared Huy flags are written
            // back to.
            Db.QueryUpdateTable(sqlSelect, dt);
            return true;
        }

        /// <summary>
        /// Runs on the caller's executor rather than Db and always returns true. It cancels the
        /// parent ID1's links whatever their TLoai.
        /// </summary>
        public static bool Delete(DbExecutor db, string parentID1)
        {

            db.ExecQuery_ReturnTable("UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@TID1",
                 "@TID1", SqlDbType.NVarChar, parentID1);
            return true;
        }

        public static void ShowAddLink(LinkContext ctx)
        {
            var tableLinks = Load(ctx.ParentType, ctx.ParentID1);
            if (tableLinks.Rows.Count > 0)
            {
            }
        }
    }

    /// <summary>
    /// Of these values, the shown code reads only ParentType and ParentID1, both through
    /// ShowAddLink.
    /// </summary>
    public class LinkContext
    {
        public string ParentID1 { get; set; }
        public string ParentID2 { get; set; }
        public DataTable SourceTable { get; set; }
        public string ParentType { get; set; }
    }
}
