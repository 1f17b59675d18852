/*
 * Binds thuchi:chiphidoanhnghiep to the loader's expense report, deserializing each payload into a
 * ThuChiRequest through BasePublisher.Register<T>; the lambda reads the baoCaoLoader field on each
 * event.
 */
using PrineVo;
using RenneNia.Events;
using RenneNia.Publishers;
using NLog;
using Quobject.SocketIoClientDotNet.Client;
using System;

namespace RenneNia.ThuChi
{
    class ThuChiPublisher : BasePublisher
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        public IThuChiLoader baoCaoLoader;
        public ThuChiPublisher(Socket client, InsightsConfig config, IThuChiLoader loader) : base(client, config)
        {
            baoCaoLoader = loader;
            Register<ThuChiRequest>("thuchi:chiphidoanhnghiep", request => baoCaoLoader.ChiPhiDoanhNghiep(request));

        }
    }


    /// <summary>
    /// Same shape as HomeRequest; its filter codes default to empty strings.
    /// </summary>
    public class ThuChiRequest : Events.ReportRequest
    {

        public string MaKhachHang = "";
        public string MaKho = "";
        public string MaHang = "";
        public string MaNhomKhachHang = "";
        public int Type = 0;
    }
}
