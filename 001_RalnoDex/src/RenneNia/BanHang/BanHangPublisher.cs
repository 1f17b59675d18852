/*
 * Ties the banhang:doanhthungay key to the loader: the constructor passes Register a lambda that
 * turns each BanHangRequest into the table returned by IBanHangLoader.DoanhThuNgay.
 */
using NLog;
using Quobject.SocketIoClientDotNet.Client;

namespace RenneNia.BanHang
{
    internal class BanHangPublisher : Publishers.BasePublisher
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public IBanHangLoader baoCaoLoader;
        public BanHangPublisher(Socket client, InsightsConfig config, IBanHangLoader loader) :
             base(client, config)
        {
            baoCaoLoader = loader;
            this.Register<BanHangRequest>("banhang:doanhthungay",
              (request => baoCaoLoader.DoanhThuNgay(request)));
        }

    }
}
