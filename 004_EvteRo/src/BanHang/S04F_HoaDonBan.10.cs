using FastReport;
using System.Windows.Forms;
using Newtonsoft.Json;
using FontAwesome.Sharp;
using Adaline.Base;
using PrineVo;
using EvteRo.HeThong.DowloadHoaDon;
using EvteRo.Print;
using System.Data.SqlClient;
using System.Net.Http;
using System.Net.Http.Headers;
using EvteRo.MInvoices;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        private static readonly string lg = CurrentUser.Language;
    }
}
