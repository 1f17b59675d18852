/*
 * Exposes lookup lists over the socket: combo:kho ignores its payload and returns the warehouse
 * table, while combo:baocao returns the lists flagged in a ComboRequest. Both lambdas use the
 * constructor's loader parameter, which hides the field.
 */
using System.Collections.Generic;
using Quobject.SocketIoClientDotNet.Client;
using NLog;
using Newtonsoft.Json;
using RenneNia.BanHang;
using RenneNia.Loaders;
using RenneNia.TonKho;

namespace RenneNia.Publishers
{
    class ComboPublisher : BasePublisher
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        public IComboLoader loader;
        public ComboPublisher(Socket client, InsightsConfig config, IComboLoader loader) 
            : base(client, config)
        {
            this.loader = loader;

            Register("combo:kho", request => loader.LoadKhoHang());
            // Kho and Phi set yields keys Kho and Phi; these tables skip DataUtil.TableToList,
            // because Register<T> converts only a top-level DataTable.
            Register<ComboRequest>("combo:baocao", request => {
                
                Dictionary<string, object> dic = new Dictionary<string, object>();

                if (request.Kho)
                {
                    dic["Kho"] = loader.LoadKhoHang();
                }

                if (request.HangHoa)
                {
                    dic["HangHoa"] = loader.LoadHangHoa();
                }

                if (request.NhanVien)
                {
                    dic["NhanVien"] = loader.LoadNVLapPhieu();
                }

                if (request.Phi)
                {
                    dic["Phi"] = loader.LoadPhi();
                }

                return dic;
            });
        }
    }

}
