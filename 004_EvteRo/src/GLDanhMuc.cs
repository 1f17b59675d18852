/*
 * Fetches the account list for the current request language by running a stored procedure call
 * that is built as a text command.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;

namespace EvteRo
{
    public class GLDanhMuc
    {
        #region Khai báo
        private static string lg
        {
            get { return GlobalRequest.Request.Language; }
        }
        private static string user
        {
            get { return GlobalRequest.Request.User; }
        }

        private static string GetKey(string key)
        {
            return "PosDanhMuc_" + key;
        }
        #endregion
        #region Khởi tạo Dữ liệu
        public static DataTable Get_TaiKhoan(int type = 0, int detail = 1)
        {
            // A null language becomes an empty string, and each quote is doubled so that it stays
            // inside the quoted SQL literal.
            var lang = (lg ?? "").Replace("'", "''");
            return Db.FetchTable($"GL_Get_TaiKhoan '{lang}','{type}',{detail}''");
        }
        #endregion
    }
}
