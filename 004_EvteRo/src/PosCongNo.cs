/*
 * Reads opening debt balances from stored procedures. One pair of methods covers payables and one
 * covers receivables, and each pair returns either the raw table or just the first row's DuDK.
 * GetNoCuHDS does the same for a single wholesale invoice.
 */
using PrineVo;
using System;
using System.Data;
using System.Data.SqlClient;


namespace EvteRo
{
    public class PosCongNo
    {
        /// <summary>
        /// No dau ky phai tra
        /// </summary>
        public static DataTable GetDtb_NoDauKy_PhaiTra(string DenNgay, string MaKH, int Type = 0, string MaBP = "")
        {
            // Type is sent as NVarChar even though it is an int. The current user name is always
            // added as @User.
            return Db.FetchTable("S10S_LayCongNoDK_PhaiTra",
                            "@DenNgay", SqlDbType.NVarChar, DenNgay
                            , "@MaKH", SqlDbType.NVarChar, MaKH
                            , "@Type", SqlDbType.NVarChar, Type
                            , "@MaBP", SqlDbType.NVarChar, MaBP
                            , "@User", SqlDbType.NVarChar, CurrentUser.User
                            );
        }

        /// <summary>
        /// Returns DuDK from the first row, with 0 as the fallback value. An empty result returns
        /// 0.
        /// </summary>
        public static double GetValueNoDK_PhaiTra(string DenNgay, string MaKH, int Type = 0, string MaBP = "")
        {
            DataTable dtb = GetDtb_NoDauKy_PhaiTra(DenNgay, MaKH, Type, MaBP);
            if (dtb.Rows.Count > 0)
            {
                return TalriRo.Fields.ToDouble(dtb.Rows[0]["DuDK"], 0d);
            }
            else return 0;
        }

        /// <summary>
        /// No dau ky phai thu
        /// </summary>
        public static DataTable GetDtb_NoDauKy_PhaiThu(string DenNgay, string MaKH, int Type = 0, string MaBP = "")
        {
            return Db.FetchTable("S10S_LayCongNoDK_PhaiThu",
                            "@DenNgay", SqlDbType.NVarChar, DenNgay
                            , "@MaKH", SqlDbType.NVarChar, MaKH
                            , "@Type", SqlDbType.NVarChar, Type
                            , "@MaBP", SqlDbType.NVarChar, MaBP
                            , "@User", SqlDbType.NVarChar, CurrentUser.User
                            );
        }

        /// <summary>
        /// Fixes Type at 1 and MaBP at an empty string, and adds the invoice ID1. The result is
        /// read the same way: the first row's DuDK, or 0 when no rows come back.
        /// </summary>
        public static double GetNoCuHDS(string DenNgay, string MaKH, string ID1)
        {
            var dtb = Db.FetchTable("S10S_LayCongNoDK_PhaiThu_HDS",
                            "@DenNgay", SqlDbType.NVarChar, DenNgay
                            , "@MaKH", SqlDbType.NVarChar, MaKH
                            , "@Type", SqlDbType.NVarChar, 1
                            , "@MaBP", SqlDbType.NVarChar, ""
                            , "@ID1", SqlDbType.NVarChar, ID1
                            , "@User", SqlDbType.NVarChar, CurrentUser.User
                            );
            if (dtb.Rows.Count > 0)
            {
                return TalriRo.Fields.ToDouble(dtb.Rows[0]["DuDK"], 0d);
            }
            else return 0;
        }

        /// <summary>
        /// Receivable counterpart of GetValueNoDK_PhaiTra: the first row's DuDK, or 0 when empty.
        /// </summary>
        public static double GetValueNoDK_PhaiThu(string DenNgay, string MaKH, int Type = 0, string MaBP = "")
        {
            DataTable dtb = GetDtb_NoDauKy_PhaiThu(DenNgay, MaKH, Type, MaBP);
            if (dtb.Rows.Count > 0)
            {
                return TalriRo.Fields.ToDouble(dtb.Rows[0]["DuDK"], 0d);
            }
            else return 0;
        }
    }
}
