/*
 * Keeps parent-child links between vouchers in S00T_LinkChungTu: a parent is TLoai/TID1/TID2 and
 * each child is FLoai/FID1/FID2. Rows are not removed here: Delete sets Huy on all of a parent's
 * links, and Save inserts new children and clears Huy on cancelled ones. Deleting and then saving
 * the same children therefore restores the same rows.
 */
using WelteRex;
using PrineVo.FormExtensions;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo
{
    public class LinkVoucher
    {
        /// <summary>
        /// Filters on both type and ID1, while Save and Delete match TID1 alone.
        /// </summary>
        public static DataTable Load(string parentType, string parentID1)
        {
            return Db.QueryReturnTable("select * from S00T_LinkChungTu where TLoai=@TLoai and TID1=@TID1", "@TLoai", SqlDbType.NVarChar, parentType, "@TID1", SqlDbType.NVarChar, parentID1);
        }
        public static bool Save(string parentType,
            string parentID1,
            string parentID2,
            string childType,
            string childID1,
            string childID2)
        {
            return Save(parentType,
                 parentID1,
                parentID2,
                childType,
                new List<IDRefItem> { new IDRefItem { FromID1 = childID1, FromID2 = childID2, FromLoai = childType } });
        }

        /// <summary>
        /// Returns false without writing when every child already has a live link, checked by FID1
        /// only, so a second child with a known FID1 is skipped.
        /// </summary>
        public static bool Save(string parentType,
            string parentID1,
            string parentID2,
            string childType,
            List<IDRefItem> childrenIDs)
        {
            // All of the parent's rows are loaded whatever their TLoai, both to find existing
            // children and to hold the new rows.
            var t = Db.FetchTable("select * from S00T_LinkChungTu where TID1=@TID1", "@TID1", SqlDbType.NVarChar, parentID1);
            var has = false;

            foreach (var it in childrenIDs)
            {
                // Doubling single quotes keeps an ID such as O'Neil from breaking the DataTable
                // filter; a null FromID1 becomes FID1=''.
                var exists = DataUtil.SelectOne(t, "FID1='" + it.FromID1?.Replace("'", "''") + "'");
                if (exists != null)
                {
                    // A live link is skipped; one cancelled by Delete is made live again.
                    if (!Equals(exists["Huy"], true)) continue;
                    has = true;
                    exists["Huy"] = false;
                    continue;
                }

                has = true;
                var nr = t.NewRow();

                t.Rows.Add(nr);

                nr["FID1"] = it.FromID1;
                nr["FID2"] = it.FromID2;
                // A child with no FromLoai of its own takes the overload's childType.
                nr["FLoai"] = string.IsNullOrEmpty(it.FromLoai) ? childType : it.FromLoai;
                nr["TID1"] = parentID1;
                nr["TID2"] = parentID2;
                nr["TLoai"] = parentType;
                nr["GhiChu"] = it.GhiChu;
                nr["Huy"] = false;
                nr["NgayHT"] = DateTime.Now;
            }

            // Nothing new or revived means no database write and a false result.
            if (!has)
            {
                return has;
            }

            var q = "select * from S00T_LinkChungTu";
            // Only new and reactivated rows are written back through the adapter built from this
            // select.
            Db.QueryUpdateTable(q, t);
            return true;
        }

        /// <summary>
        /// Cancels every link of the parent, whatever its type, through the caller's executor; the
        /// result is always true.
        /// </summary>
        public static bool Delete(DbExecutor db, string parentID1)
        {
            db.ExecQuery_ReturnTable("UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@TID1", "@TID1", SqlDbType.NVarChar, parentID1);
            return true;
        }

        public static void ShowAddLink(LinkContext ctx)
        {
            var pieces = Load(ctx.ParentType, ctx.ParentID1);
            if (pieces.Rows.Count > 0)
            { }
        }
    }

    public class LinkContext
    {
        public string ParentID1 { get; set; }
        public string ParentID2 { get; set; }
        public System.Data.DataTable SourceTable { get; set; }
        public string ParentType { get; set; }
    }
}
