/*
 * Downloads exchange rates as XML from the address in a system parameter, or from a cached local
 * copy if the download fails, and adds them as new rows to S00T_TyGia. UpdateTyGia calls LoadVCB,
 * indexes the parsed rates by currency code, keeps only the currencies the lookup returns, and
 * saves everything in one transaction that reports through the caller's callbacks. When LoadVCB
 * fails, it logs the error and returns whatever it parsed so far, possibly nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.Lookup.Handlers;
using NLog;
using ToolDatabase;

namespace EvteRo.Pos_DanhMuc
{
    public static class Exrates
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cập nhật tỷ giá VCB lên database đối với các loại tiền tương ứng
        /// </summary>
        public static void UpdateTyGia(Action<Exception> onError, Action onSuccess)
        {
            // Lấy về danh sách tỷ giá hiện tại
            var dtInfo = Db.QueryReturnTable("select * from S00T_TyGia");
            var vcbList = LoadVCB();
            // Keyed by currency code; if the feed repeats a code, the later entry replaces the
            // earlier one.
            var dict = new Dictionary<string, TyGia>();
            foreach (var cur in vcbList)
            {
                dict[cur.LoaiTienTe] = cur;
            }
            var loaitiens = LoaiTienTeLookup.GetLoaiTienTes();
            foreach (var name in loaitiens)
            {
                // kiểm tra tiền đó có tỷ giá trên Vietcombank hay không
                if (!dict.ContainsKey(name)) continue;
                // Rows come from the queried table, so they share its column schema; the existing
                // rows are not changed here.
                DataRow row = dtInfo.NewRow();
                var info = dict[name];
                CoreCols.SetValue("LoaiTienTe", row, info.LoaiTienTe);
                CoreCols.SetValue("NgayTyGia", row, info.NgayTyGia);
                CoreCols.SetValue("TyGiaMua", row, info.TyGiaMua);
                CoreCols.SetValue("TyGiaChuyen", row, info.TyGiaChuyen);
                CoreCols.SetValue("TyGiaBan", row, info.TyGiaBan);
                CoreCols.SetValue("TuDongCapNhat", row, info.TuDongCapNhat);
                // LoadVCB never sets LoaiTyGia, MacDinh or Huy, so these columns get the type
                // defaults 0 and false.
                CoreCols.SetValue("LoaiTyGia", row, info.LoaiTyGia);
                CoreCols.SetValue("MacDinh", row, info.MacDinh);
                CoreCols.SetValue("Huy", row, info.Huy);
                CoreCols.SetValue("GhiChu", row, info.GhiChu);
                CoreCols.SetValue("NgayHT", row, info.NgayHT);
                CoreCols.SetValue("MaNVLap", row, info.MaNVLap);
                dtInfo.Rows.Add(row);
            }
            // The write runs through ExecTran, which receives the onError and onSuccess callbacks
            // given to UpdateTyGia.
            Db.ExecTran(db => {
                db.UpdateTable("select * from S00T_TyGia", dtInfo);
            }, onError, onSuccess);
        }

        public static List<TyGia> LoadVCB()
        {
            DbManager.SetTls();
            List<TyGia> list = new List<TyGia>();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Local cache of the most recently downloaded feed, under the application's conf
                // folder.
                string path = Path.Combine(TypeLoader.AppPath, "conf", ".exchangerate.xml");
                // Lưu lại file gần nhất đã tải
                string url = null;
                try
                {
                    url = ThamSoHeThong.GetString("URL_TYGIA_VCB", "https://portal.vietcombank.com.vn/Usercontrols/TVPortal.TyGia/pXML.aspx?b=1");
                    xmlDoc.Load(url);
                    // Each successful download overwrites the cache, so the fallback always reads
                    // the newest copy.
                    xmlDoc.Save(path);
                } catch (Exception error)
                {
                    log.Error("Failed to load exchange rate from url {0}, {1}", url, error);
                    // If the cache file does not exist either, this throws, and the outer catch
                    // returns an empty list.
                    xmlDoc.Load(path);
                }
                XmlNodeList nodes = xmlDoc.GetElementsByTagName("Exrate");
                if (nodes != null && nodes.Count > 0)
                {
                    // All rates in one batch share a single timestamp for both NgayTyGia and
                    // NgayHT.
                    DateTime ngay = DateTime.Now;
                    foreach (XmlNode node in nodes)
                    {
                        TyGia tg = new TyGia();
                        // A node without one of the attributes read here throws, which ends
                        // parsing; rates parsed before that node are still returned.
                        string ma = node.Attributes["CurrencyCode"].InnerText;
                        tg.LoaiTienTe = ma;
                        tg.NgayTyGia = ngay;
                        tg.NgayHT = ngay;
                        tg.TuDongCapNhat = true;
                        tg.GhiChu = "Tỷ giá được lấy tự động từ Vietcombank";
                        // 0 is passed as the fallback value for a rate that cannot be read as a
                        // number.
                        tg.TyGiaMua = Fields.ToDouble(node.Attributes["Buy"].InnerText, 0d);
                        tg.TyGiaChuyen = Fields.ToDouble(node.Attributes["Transfer"].InnerText, 0d);
                        tg.TyGiaBan = Fields.ToDouble(node.Attributes["Sell"].InnerText, 0d);
                        tg.MaNVLap = CurrentUser.EmpID;
                        list.Add(tg);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to load exchange rate", ex);
            }
            return list;
        }
    }

    /// <summary>
    /// Holds one currency's rate record; its properties match the S00T_TyGia columns that
    /// UpdateTyGia fills.
    /// </summary>
    public class TyGia
    {
        public string LoaiTienTe { get; set; }
        public DateTime NgayTyGia { get; set; }
        public double TyGiaMua { get; set; }
        public double TyGiaChuyen { get; set; }
        public double TyGiaBan { get; set; }
        public bool TuDongCapNhat { get; set; }
        public short LoaiTyGia { get; set; }
        public bool MacDinh { get; set; }
        public bool Huy { get; set; }
        public string GhiChu { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNVLap { get; set; }
    }
}
