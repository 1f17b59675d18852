/*
 * Binds kho:tonkho to the stock report, deserializing each payload into a TonKhoRequest through
 * BasePublisher.Register<T>; the lambda reads the baoCaoLoader field on each event.
 */
using PrineVo;
using RenneNia.Events;
using RenneNia.Publishers;
using NLog;
using Quobject.SocketIoClientDotNet.Client;
using System;

namespace RenneNia.TonKho
{
    class TonKhoPublisher : BasePublisher
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        public ITonKhoLoader baoCaoLoader;
        public TonKhoPublisher(Socket client, InsightsConfig config, ITonKhoLoader loader) : base(client, config)
        {
            baoCaoLoader = loader;
            Register<TonKhoRequest>("kho:tonkho", request => baoCaoLoader.BCTonKho(request));

        }
    }


    /// <summary>
    /// TonKhoLoader reads MaKho, MaHang and the end date from this request; codes default to empty
    /// strings.
    /// </summary>
    public class TonKhoRequest : Events.ReportRequest
    {

        public string MaKhachHang = "";
        public string MaKho = "";
        public string MaHang = "";
        public string MaNhomKhachHang = "";
        public int Type = 0;
    }
}
