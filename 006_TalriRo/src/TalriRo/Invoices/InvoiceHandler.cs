/*
 * Builds an e-invoice request from a header table and a line-item table, posts it through the
 * shared REST client, and caches printed invoices on disk. Submit(DataTable, DataTable) fills the
 * header from the first row of dtInfo and adds customer contact data from the database. It then
 * attaches numbered items and submits with the configured provider, shows the outcome to the user
 * and returns the parsed response, or null on a non-OK status. PrintInvoice and IsPdfExists share
 * GetLocalFilePath, so a downloaded file is found again without another request.
 */
using PrineVo;
using static PrineVo.Views;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using System;
using System.Data;
using System.Text;
using static TalriRo.Utils;
using System.Collections.Generic;
using Sydara.Analytics;
using MetroFramework;
using System.Net;

namespace TalriRo.Invoices
{
    public class InvoiceHandler : BaseInvoiceHandler
    {

        /// <summary>
        /// Lazy creates the single handler on first access to Instance, and its default mode makes
        /// that creation thread-safe.
        /// </summary>
        private static Lazy<InvoiceHandler> instance = new Lazy<InvoiceHandler>(() => new InvoiceHandler());
        public static InvoiceHandler Instance
        {
            get { return instance.Value; }
        }
        public void Submit(DataTable dtInfo, DataTable dtItem)
        {
            var ivnInfo = GetInfo(dtInfo);
            ivnInfo.Items = GetItems(dtItem);
            Submit(ivnInfo);
        }
        public InvoiceResponse Submit(SubmitInvoiceRequest info)
        {
            var provider = GetInvoiceKind();
            // Kind is overwritten with the configured provider, replacing whatever the caller set.
            info.Kind = provider.Value;
            RestRequest request = AppApis.NewApiPostRequest("Submit", info);
            IRestResponse response = client.Execute(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // On failure the error body is parsed for a message shown to the user, and the raw
                // content is logged with the provider.
                ApiError error = AppApis.GetError(response.Content);
                log.Error("[{0}] Error submit invoice: {1}", provider, response.Content);
                Msg.Warning("Tạo hóa đơn điện tử không thành công\r\n" + error.Message);
                return null;
            }
            else
            {
                var content = response.Content;
                var r = JsonConvert.DeserializeObject<InvoiceResponse>(content);
                Msg.Info("Tạo hóa đơn điện tử thành công\r\nID:" + r.ExtId+"\r\nSố hóa đơn: "+r.ExtNumber);
                return r;
            }
        }
        private SubmitInvoiceRequest GetInfo(DataTable dtInfo)
        {
            // Precondition: dtInfo has at least one row; only the first row is read.
            var r = dtInfo.Rows[0];
            // Currency is fixed to VND with rate 1 and payment type TMCK, whatever the source row
            // holds.
            var info = new SubmitInvoiceRequest
            {
                Id1 = CoreCols.GetString(Cols.ID1, r),
                Id2 = CoreCols.GetString(Cols.ID2, r),
                NgayLap = CoreCols.GetDateTime(Cols.NgayLap, r),
                TienHang = CoreCols.GetDouble(Cols.TienHang, r),
                Ck = CoreCols.GetDouble(Cols.CK, r),
                TienCk = CoreCols.GetDouble(Cols.TienCK, r),
                ThueSuat = CoreCols.GetDouble(Cols.ThueSuat, r),
                TienThue = CoreCols.GetDouble(Cols.TienVAT, r),
                TongTien = CoreCols.GetDouble(Cols.ThanhTien, r),
                MaTien = "VND",
                TyLe = 1,
                MaKh = CoreCols.GetString(Cols.MaKH, r),
                TenKh = CoreCols.GetString(Cols.TenKH, r),
                ThanhToan = HinhThucThanhToan.TMCK,
            };
            // Contact fields come from the customer record with the same MaKH, passed as an
            // NVarChar parameter; the LEFT JOIN keeps the customer even without a matching group.
            var dtKH = Db.QueryReturnTable(
                "select a.DiaChi, a.DienThoai, a.MST, a.Email,isnull(a.MaTien,d.MaTien) as MaTien\r\n" +
                "from S00T_KhachHang a\r\n" +
                "LEFT JOIN dbo.S00T_NhomKH d ON  a.NhomKH = d.MaNhom\r\n" +
                "WHERE a.MaKH= @MaKH",
                "@MaKH", SqlDbType.NVarChar, info.MaKh
            );
            // When no customer matches, address, phone, tax code and email keep their defaults on
            // the request.
            if (dtKH.Rows.Count > 0)
            {
                var rKH = dtKH.Rows[0];
                info.DiaChi = CoreCols.GetString(Cols.DiaChi, rKH);
                info.DienThoai = CoreCols.GetString("DienThoai", rKH);
                // Tax code and email are coalesced to empty strings, while address and phone take
                // whatever CoreCols returns.
                info.Mst = CoreCols.GetString("MST", rKH) ?? "";
                info.Email = CoreCols.GetString("Email", rKH) ?? "";
            }
            return info;
        }
        public List<SubmitInvoiceItem> GetItems(DataTable dtItem)
        {
            var items = new List<SubmitInvoiceItem>();
            // Stt numbers rows from 1 in table order, e.g. the third row gets 3.
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                var r = dtItem.Rows[i];
                // Quantity is read as an integer defaulting to 0, and line discounts come from CK2
                // and TienCK2 rather than the header's CK columns.
                items.Add(
                    new SubmitInvoiceItem()
                    {
                        Stt = i + 1,
                        MaHang = CoreCols.GetString(Cols.MaBienThe, r),
                        TenHang = CoreCols.GetString(Cols.TenHang, r),
                        Dvt = CoreCols.GetString(Cols.TenDVT, r),
                        SoLuong = CoreCols.GetInt(Cols.SoLuong, r, 0),
                        DonGia = CoreCols.GetDouble(Cols.GiaBan, r),
                        TienHang = CoreCols.GetDouble(Cols.TienHang, r),
                        Ck = CoreCols.GetDouble(Cols.CK2, r),
                        TienCk = CoreCols.GetDouble(Cols.TienCK2, r),
                        ThueSuat = CoreCols.GetDouble(Cols.ThueSuat, r), //Loại thuế xuất
                        TienThue = CoreCols.GetDouble(Cols.TienVAT, r),
                        TongTien = CoreCols.GetDouble(Cols.ThanhTien, r),
                        GhiChu = CoreCols.GetString(Cols.GhiChu, r),

                    });
            }
            return items;
        }
        public bool IsPdfExists(string kind , string id1)
        {
            if (string.IsNullOrEmpty(kind))
            {
                return false;
            }
            // The cache check builds the same path as PrintInvoice, with the provider's extension.
            InvoiceProvider provider;
            // Parsing ignores case, so "VNPT" or "Minv" are accepted; names outside the enum
            // return false.
            if (!Enum.TryParse(kind, true, out provider))
            {
                return false;
            }
            var localFile = GetLocalFilePath(provider, id1);
            return System.IO.File.Exists(localFile);
        }

        public string PrintInvoice(InvoiceProvider provider, string id1)
        {
            string localPath = GetLocalFilePath(provider, id1);
            // An existing local file is returned without contacting the service.
            if (System.IO.File.Exists(localPath))
            {
                return localPath;
            }

            RestRequest request = AppApis.NewApiGetRequest("Print/" + provider.ToString() + "?Id1=" + id1);
            IRestResponse response = client.Execute(request);
            log.Info("Print invoice {0} status {1}", id1, response.StatusCode);
            // On a non-OK status nothing is written, yet the same path is returned, so callers
            // must check the file exists before opening it.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                return localPath;
            }
            else
            {
                var fileInfo = new System.IO.FileInfo(localPath);
                // The directory is created first so WriteAllBytes does not fail on a missing
                // folder; the response bytes are saved unchanged.
                File.CreateDirectory(fileInfo.Directory.FullName);
                System.IO.File.WriteAllBytes(localPath, response.RawBytes);
                log.Info("Print invoice {0} saved to {1}", id1, localPath);
            }
            return localPath;
        }

        protected string GetLocalFilePath(InvoiceProvider provider, string id1)
        {
            string localPath = "";
            // For id1 "A1", minv builds the path from "A1.pdf" and vnpt from "A1.html", both
            // through AttachmentFactory.BuildEInvoiceFile.
            if (provider == InvoiceProvider.minv)
            {
                localPath = AttachmentFactory.BuildEInvoiceFile(id1 + ".pdf");
            }
            else if (provider == InvoiceProvider.vnpt)
            {
                localPath = AttachmentFactory.BuildEInvoiceFile(id1 + ".html");
            }
            return localPath;
        }
    }
}
