/*
 * Holds the language value for the S04F_HoaDonBan form as one static field shared by every
 * instance.
 */
using FastReport;
using System.Windows.Forms;
using Newtonsoft.Json;
using FontAwesome.Sharp;
using PrineVo;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        /// <summary>
        /// Set once when the type initializes, so later changes to CurrentUser.Language do not
        /// reach it.
        /// </summary>
        private static readonly string lg = CurrentUser.Language;
    }
}
