/*
 * Loads the invoice header and item rows for Entity.ID1 from stored procedures into Entity.dtInfo
 * and Entity.dtItem.
 */
using System.Data;
using System.Windows.Forms;
using PrineVo;
using Newtonsoft.Json;
using NLog;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBanLe : MetroFramework.Forms.MetroForm, IFormAddTap, FormExtensions.IFormEdit
    {
        private void LoadInfo()
        {
            // Db.FetchTable takes parameters as flat triples of name, SQL type and value, so each
            // parameter adds three entries.
            Entity.dtInfo = Db.FetchTable("S04S_GetHoaDonBanLeInfo", new object[3]
            {
                "@ID1",
                SqlDbType.NVarChar,
                Entity.ID1
            });
        }

        private void LoadItems()
        {
            // Three triples give nine entries: the ID, the language lg, and @type fixed at 0.
            Entity.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", new object[9]
            {
                    "@ID1",
                    SqlDbType.NVarChar,
                    Entity.ID1,
                    "@lang",
                    SqlDbType.NVarChar,
                    lg,
                    "@type",
                    SqlDbType.Int,
                    0
            });
            // Logs the ID only after the fetch returns.
            log.Info("Load item {0}", Entity.ID1);
        }
    }
}
