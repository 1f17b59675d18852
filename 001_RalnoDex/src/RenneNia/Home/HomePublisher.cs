/*
 * Binds three home-report socket events to an IHomeLoader through BasePublisher.Register<T>, which
 * deserializes each payload into a HomeRequest. The lambdas read the baoCaoLoader field per event,
 * so reassigning it redirects them.
 */
using PrineVo;
using RenneNia.Events;
using RenneNia.Publishers;
using NLog;
using Quobject.SocketIoClientDotNet.Client;
using System;

namespace RenneNia.Home
{
    class HomePublisher : BasePublisher
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        public IHomeLoader baoCaoLoader;
        public HomePublisher(Socket client, InsightsConfig config, IHomeLoader loader) : base(client, config)
        {
            baoCaoLoader = loader;
            Register<HomeRequest>("home:doanhsonhom", request => baoCaoLoader.DoanhSoNhom(request));
            Register<HomeRequest>("home:hangbantheonhom", request => baoCaoLoader.HangBanTheoNhomHang(request));
            Register<HomeRequest>("home:ketquakinhdoanh", request => baoCaoLoader.KetQuaKinhDoanh(request));

        }
    }


    public class HomeRequest : Events.ReportRequest
    {

        /// <summary>
        /// Empty defaults survive when the JSON omits a field, so loaders receive an empty code
        /// rather than null.
        /// </summary>
        public string MaKhachHang = "";
        public string MaKho = "";
        public string MaHang = "";
        public string MaNhomKhachHang = "";
        public int Type = 0;
    }
}
