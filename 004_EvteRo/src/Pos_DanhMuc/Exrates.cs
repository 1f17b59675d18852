using TalriRo;
using WelteRex;
using PrineVo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using ToolDatabase;

namespace EvteRo.Pos_DanhMuc
{
    public static class Exrates
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Cập nhật tỷ giá ngoại tệ từ Vietcombank vào CSDL
        /// </summary>
        public static void UpdateTyGia(Action<Exception> onError, Action onSuccess)
        {
            // Lấy danh sách hiện có trong CSDL
            DataTable tInfo = Db.QueryReturnTable("select * from S00T_TyGia");

            // Lấy dữ liệu từ Vietcombank
            List<TyGia> list = LoadVCB();
            // Keyed by currency code. If the feed repeats a code, the last entry wins.
            var dictVCB = new Dictionary<string, TyGia>();
            foreach (var item in list)
                dictVCB[item.LoaiTienTe] = item;

            // Lọc chỉ cập nhật các loại tiền tệ có trong danh sách quy định
            HashSet<string> allowedLoaiTien = EvteRo.Lookup.Handlers.LoaiTienTeLookup.GetLoaiTienTes();
            // Only currencies that are both in the permitted set and in the feed get a row. A
            // permitted currency the feed lacks is skipped, and an empty feed adds nothing.
            foreach (string maLT in allowedLoaiTien)
            {
                if (!dictVCB.ContainsKey(maLT)) continue;
                // The row is added to the table that already holds the existing rows, so it is in
                // the Added state and the loaded rows stay Unchanged.
                var row = tInfo.NewRow();
                var tg = dictVCB[maLT];
                CoreCols.SetValue("LoaiTienTe", row, tg.LoaiTienTe);
                CoreCols.SetValue("NgayTyGia", row, tg.NgayTyGia);
                CoreCols.SetValue("TyGiaMua", row, tg.TyGiaMua);
                CoreCols.SetValue("TyGiaChuyen", row, tg.TyGiaChuyen);
                CoreCols.SetValue("TyGiaBan", row, tg.TyGiaBan);
                CoreCols.SetValue("TuDongCapNhat", row, tg.TuDongCapNhat);
                // LoadVCB never sets LoaiTyGia, MacDinh or Huy, so these get the defaults 0, false
                // and false.
                CoreCols.SetValue("LoaiTyGia", row, tg.LoaiTyGia);
                CoreCols.SetValue("MacDinh", row, tg.MacDinh);
                CoreCols.SetValue("Huy", row, tg.Huy);
                CoreCols.SetValue("GhiChu", row, tg.GhiChu);
                CoreCols.SetValue("NgayHT", row, tg.NgayHT);
                CoreCols.SetValue("MaNVLap", row, tg.MaNVLap);
                tInfo.Rows.Add(row);
            }

            // Ghi dữ liệu vào CSDL
            Db.ExecTran(db =>
            {
                db.UpdateTable("select * from S00T_TyGia", tInfo);
            }, onError, onSuccess);
        }

        /// <summary>
        /// Lấy tỷ giá ngoại tệ từ Vietcombank, lưu xuống file .exchangerate.xml nếu tải thành công.
        /// Nếu không kết nối đc thì lấy dữ liệu từ file .exchangerate.xml
        /// </summary>
        public static List<TyGia> LoadVCB()
        {
            ToolDatabase.DbManager.SetTls();
            var list = new List<TyGia>();
            try
            {
                var xdoc = new XmlDocument();
                // Sử dụng AppPath từ PrineVo.TypeLoader
                string fileName = Path.Combine(TypeLoader.AppPath, "conf", ".exchangerate.xml");

                // Any failure to download or save falls back to the last backup file. If that file
                // is also missing or unreadable, the outer catch logs it and an empty list is
                // returned.
                try
                {
                    // Đọc tham số URL từ cấu hình (nếu có), mặc định là Vietcombank
                    string url = ThamSoHeThong.GetString("URL_TYGIA_VCB", "https://portal.vietcombank.com.vn/Usercontrols/TVPortal.TyGia/pXML.aspx?b=1");
                    xdoc.Load(url);
                    // Backup lại file dữ liệu (conf/ may not exist yet on a new install)
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    xdoc.Save(fileName);
                }
                catch (Exception ex)
                {
                    log.Error("Failed to load exchange rate from url {0}, {1}", xdoc, ex);
                    xdoc.Load(fileName);
                }

                XmlNodeList nodes = xdoc.GetElementsByTagName("Exrate");
                if (nodes != null && nodes.Count > 0)
                {
                    // Every rate in one fetch shares a single timestamp for both NgayTyGia and
                    // NgayHT.
                    DateTime dayS = DateTime.Now;
                    foreach (XmlNode xmlNode in nodes)
                    {
                        TyGia info = new TyGia();
                        // A missing attribute throws here, and the outer catch stops the loop. The
                        // rates already added are still returned.
                        string code = xmlNode.Attributes["CurrencyCode"].InnerText;
                        info.LoaiTienTe = code;
                        info.NgayTyGia = dayS;
                        info.NgayHT = dayS;
                        info.TuDongCapNhat = true;
                        info.GhiChu = "Tỷ giá được lấy tự động từ Vietcombank";
                        info.TyGiaMua = Fields.ToDouble(xmlNode.Attributes["Buy"].InnerText, 0);
                        info.TyGiaChuyen = Fields.ToDouble(xmlNode.Attributes["Transfer"].InnerText, 0);
                        info.TyGiaBan = Fields.ToDouble(xmlNode.Attributes["Sell"].InnerText, 0);
                        info.MaNVLap = CurrentUser.EmpID;
                        list.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error<Exception>("Failed to load exchange rate", ex);
            }
            // This method never throws. Callers get an empty or partial list instead.
            return list;
        }
    }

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
