/*
 * Loads four code and name lists, each by building SQL text that names an S00S_GetCodeNhame_
 * procedure followed by the quoted language code and running it through Db.QueryReturnTable.
 */
using PrineVo;
using RenneNia.ThuChi;
using RenneNia.TonKho;
using NLog;
using System;
using System.Data;

namespace RenneNia.Loaders
{
    class ComboLoader:AbstractLoader,IComboLoader
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps null to an empty string and doubles each single quote, so a'b becomes a''b inside
        /// the quoted literal.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        public DataTable LoadHangHoa()
        {
            string sql = "S00S_GetCodeNhame_HangHoa '" + SqlText(lg) + "'";
            return Db.QueryReturnTable(sql);
        }

        public DataTable LoadKhoHang()
        {
            string sql = "S00S_GetCodeNhame_KhoHang '" + SqlText(lg) + "'";
            return Db.QueryReturnTable(sql);
        }

        public DataTable LoadNVLapPhieu()
        {
            string sql = "S00S_GetCodeNhame_NhanVien '" + SqlText(lg) + "'";
            return Db.QueryReturnTable(sql);
        }

        public DataTable LoadPhi()
        {
            string sql = "S00S_GetCodeNhame_ChiPhi '" + SqlText(lg) + "'";
            return Db.QueryReturnTable(sql);
        }
    }
}
