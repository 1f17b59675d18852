/*
 * Reads and writes every database table the e-invoice module uses: the provider configuration row
 * with its encrypted secrets and cached tokens, the call log, issued invoices with their lines and
 * links to source sales slips, adjustment marks, the sync job schedule and per-series locks.
 * Source slips come in through GetSourceHeader and GetSourceLines, and InsertInvoice stores an
 * invoice together with its source links. GetActiveEInvoiceOfSource and the duplicate-key handling
 * both rely on those links. Status then changes through UpdateSubmitResult, ApplyRemoteStatus and
 * ReleaseSources, while GetInvoicesForSync uses PublishStatus and LastSyncAt to pick what to check
 * remotely again. TryLockSeries and ReleaseSeries work as a pair keyed by series and owner, and
 * long texts pass through Cut before reaching fixed-width columns.
 */
using WelteRex;
using PrineVo;
using EvteRo.EInvoice.Misa;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace EvteRo.EInvoice
{
    /// <summary>
    /// Mọi truy cập DB của module HĐĐT: cấu hình, token tích hợp, log, phiếu HĐĐT,
    /// lấy phiếu bán hàng gốc và khóa dãy số. Token/mật khẩu nằm ở S04T_EInvoice_Config.
    /// </summary>
    public class EInvoiceRepository : IEInvoiceClientStore
    {
        /// <summary>Khách lẻ không lưu vào danh mục — dùng cho cả hai đường cập nhật KH.</summary>
        public const string MaKhachLe = "KhachLe";

        // ===== Người dùng hiện tại =====

        public string CurrentUserName
        {
            get
            {
                // Falls back to the operating-system account name when CurrentUser.User is null or
                // empty, so the CreatedBy, UpdatedBy and UserXuLy columns still get a name.
                var j = CurrentUser.User;
                return string.IsNullOrEmpty(j) ? Environment.UserName : j;
            }
        }

        // ===== Cấu hình =====

        public EInvoiceConfigDto GetActiveConfig()
        {
            // Returns the newest active configuration, meaning the highest ConfigID among IsActive
            // = 1 rows, or null when none is active; ToDto decrypts the stored secrets on the way
            // out.
            var row = Db.QueryFirstOrDefault<EInvoiceConfigRow>(
                "select top 1 * from S04T_EInvoice_Config where IsActive = 1 order by ConfigID desc");
            return row == null ? null : row.ToDto();
        }

        /// <summary>
        /// Unlike GetActiveConfig, this looks at one provider code only and still returns an
        /// inactive row when that provider has no active one, because the ordering puts IsActive =
        /// 1 first and then the highest ConfigID.
        /// </summary>
        public EInvoiceConfigDto GetConfig(string providerCode)
        {
            var row = Db.QueryFirstOrDefault<EInvoiceConfigRow>(
                "select top 1 * from S04T_EInvoice_Config where ProviderCode = @ProviderCode order by IsActive desc, ConfigID desc",
                new { ProviderCode = providerCode });
            return row == null ? null : row.ToDto();
        }

        public void SaveConfig(EInvoiceConfigDto cfg)
        {
            // Builds the parameter object once for both the update and insert paths. A missing
            // provider code falls back to the built-in default, and only that provider gets a
            // default base URL when BaseUrl is blank. Password and client secret are encrypted
            // even when empty, whereas an empty account password is stored as NULL, which on the
            // update path clears a previously saved one. RetailInvSeries is trimmed and
            // upper-cased, so " k1ab " is saved as "K1AB", and a negative AutoSyncMinutes is
            // clamped to 0.
            var row = new
            {
                cfg.ConfigID,
                ProviderCode = cfg.ProviderCode ?? "MISA_MEINVOICE",
                BaseUrl = string.IsNullOrWhiteSpace(cfg.BaseUrl) && (cfg.ProviderCode ?? "MISA_MEINVOICE") == "MISA_MEINVOICE"
                            ? "https://developer.misa.vn/apis/itg/meinvoice/" : (cfg.BaseUrl ?? "").Trim(),
                TaxCode = (cfg.TaxCode ?? "").Trim(),
                Username = (cfg.Username ?? "").Trim(),
                PasswordEnc = SecretProtector.Protect(cfg.Password ?? ""),
                ClientId = (cfg.ClientId ?? "").Trim(),
                ClientSecretEnc = SecretProtector.Protect(cfg.ClientSecret ?? ""),
                // Thông tin đăng ký sử dụng dịch vụ (nằm cùng dòng cấu hình)
                AccountName = string.IsNullOrWhiteSpace(cfg.AccountName) ? null : cfg.AccountName.Trim(),
                AccountPasswordEnc = string.IsNullOrEmpty(cfg.AccountPassword) ? null : SecretProtector.Protect(cfg.AccountPassword),
                DefaultIssueMode = cfg.DefaultIssueMode ?? "DRAFT", cfg.DefaultInvSeries,
                // Dãy cho HĐĐT bán lẻ — nếu trống thì lúc xuất lấy DefaultInvSeries
                RetailInvSeries = string.IsNullOrWhiteSpace(cfg.RetailInvSeries) ? null : cfg.RetailInvSeries.Trim().ToUpperInvariant(),
                cfg.DefaultInvTemplateNo, cfg.InvoiceTemplateID, cfg.DefaultVATRateCode,
                cfg.SellerShopCode, cfg.SellerShopName, cfg.AutoSendEmail,
                AutoSyncMinutes = Math.Max(0, cfg.AutoSyncMinutes),
                cfg.TemplatesJson,
                UpdatedBy = CurrentUserName,
            };

            Db.ExecTran(db =>
            {
                // A positive ConfigID means an existing row: it is overwritten, set active and
                // stripped of both cached tokens, then every other active row is switched off so
                // the saved row is the only active one.
                if (cfg.ConfigID > 0)
                {
                    // Lưu lại cấu hình => xóa cache token để không dùng token cũ với thông tin mới.
                    db.Execute(@"update S04T_EInvoice_Config set ProviderCode = @ProviderCode, BaseUrl = @BaseUrl, TaxCode = @TaxCode,
    Username = @Username, PasswordEnc = @PasswordEnc, ClientId = @ClientId, ClientSecretEnc = @ClientSecretEnc,
    AccountName = @AccountName, AccountPasswordEnc = @AccountPasswordEnc,
    DefaultIssueMode = @DefaultIssueMode, DefaultInvSeries = @DefaultInvSeries, RetailInvSeries = @RetailInvSeries, DefaultInvTemplateNo = @DefaultInvTemplateNo,
    InvoiceTemplateID = @InvoiceTemplateID, DefaultVATRateCode = @DefaultVATRateCode, SellerShopCode = @SellerShopCode,
    SellerShopName = @SellerShopName, AutoSendEmail = @AutoSendEmail, AutoSyncMinutes = @AutoSyncMinutes, TemplatesJson = @TemplatesJson,
    PublishToken = null, PublishTokenExpiresAt = null, WebToken = null, WebTokenExpiresAt = null,
    IsActive = 1, UpdatedBy = @UpdatedBy, UpdatedAt = getdate()
where ConfigID = @ConfigID", row);
                    db.Execute("update S04T_EInvoice_Config set IsActive = 0 where ConfigID <> @ConfigID and IsActive = 1", row);
                }
                else
                {
                    // Bản ghi MỚI (chưa từng cấu hình) — KHÔNG xóa bản ghi của nhà cung cấp khác.
                    db.Execute("update S04T_EInvoice_Config set IsActive = 0 where IsActive = 1", row);
                    // New rows start active and without tokens, since the insert lists no token
                    // columns.
                    db.Execute(@"insert into S04T_EInvoice_Config (ProviderCode, BaseUrl, TaxCode, Username, PasswordEnc, ClientId, ClientSecretEnc,
    AccountName, AccountPasswordEnc, DefaultIssueMode, DefaultInvSeries, RetailInvSeries, DefaultInvTemplateNo, InvoiceTemplateID, DefaultVATRateCode, SellerShopCode, SellerShopName,
    AutoSendEmail, AutoSyncMinutes, TemplatesJson, IsActive, UpdatedBy, UpdatedAt)
values (@ProviderCode, @BaseUrl, @TaxCode, @Username, @PasswordEnc, @ClientId, @ClientSecretEnc,
    @AccountName, @AccountPasswordEnc, @DefaultIssueMode, @DefaultInvSeries, @RetailInvSeries, @DefaultInvTemplateNo, @InvoiceTemplateID, @DefaultVATRateCode, @SellerShopCode, @SellerShopName,
    @AutoSendEmail, @AutoSyncMinutes, @TemplatesJson, 1, @UpdatedBy, getdate())", row);
                    // The new key is read back as the highest active ConfigID for this provider
                    // code and written into cfg, so saving the same object again takes the update
                    // path instead of inserting a second row.
                    cfg.ConfigID = Convert.ToInt32(db.ExecQuery_Scalar(
                        "select max(ConfigID) from S04T_EInvoice_Config where ProviderCode = @ProviderCode and IsActive = 1",
                        "@ProviderCode", row.ProviderCode));
                }
            });
        }

        /// <summary>
        /// Publishing maps to the PublishToken pair and every other group to the WebToken pair. The
        /// row written is the highest ConfigID for the fixed default provider code, active or not,
        /// and the next SaveConfig update clears both tokens again.
        /// </summary>
        public void SaveToken(MisaApiGroup group, string token, DateTime expiresAt)
        {
            // Token gắn với nhà cung cấp đang cài — lưu vào đúng dòng ProviderCode đó
            var column = group == MisaApiGroup.Publishing ? "PublishToken" : "WebToken";
            var expCol = group == MisaApiGroup.Publishing ? "PublishTokenExpiresAt" : "WebTokenExpiresAt";
            // Tên cột ghép từ hằng cố định — không nhận từ dữ liệu ngoài
            var sql = $@"update S04T_EInvoice_Config set {column} = @Token, {expCol} = @ExpiresAt
where ConfigID = (select max(ConfigID) from S04T_EInvoice_Config where ProviderCode = @ProviderCode)";
            Db.Execute(sql, new { Token = token, ExpiresAt = expiresAt, ProviderCode = "MISA_MEINVOICE" });
        }

        /// <summary>
        /// Endpoint, error code and error message are cut to 500, 200 and 1000 characters, while
        /// request and response bodies are stored whole; CreatedAt comes from the database clock
        /// and CreatedBy from CurrentUserName.
        /// </summary>
        public void WriteLog(EInvoiceLogEntry e)
        {
            Db.Execute(@"insert into S04T_EInvoice_Log (EInvoiceID, ProviderCode, ActionName, HttpMethod, EndpointUrl, RequestBody,
    ResponseStatusCode, ResponseBody, IsSuccess, ErrorCode, ErrorMessage, DurationMs, CreatedBy, CreatedAt)
values (@EInvoiceID, @ProviderCode, @ActionName, @HttpMethod, @EndpointUrl, @RequestBody,
    @ResponseStatusCode, @ResponseBody, @IsSuccess, @ErrorCode, @ErrorMessage, @DurationMs, @CreatedBy, getdate())",
                new
                {
                    e.EInvoiceID, e.ProviderCode, e.ActionName, e.HttpMethod,
                    EndpointUrl = Cut(e.EndpointUrl, 500),
                    e.RequestBody, e.ResponseStatusCode, e.ResponseBody, e.IsSuccess,
                    ErrorCode = Cut(e.ErrorCode, 200), ErrorMessage = Cut(e.ErrorMessage, 1000),
                    e.DurationMs, CreatedBy = CurrentUserName,
                });
        }

        /// <summary>
        /// The end date is cast to a date and one day is added, so an end value of 15:30 on some
        /// day still includes every log of that whole day. A null eInvoiceId turns off the invoice
        /// filter, onlyError keeps only IsSuccess = 0 rows, and the newest logs come first by
        /// LogID.
        /// </summary>
        public DataTable GetLogs(DateTime tuNgay, DateTime denNgay, long? eInvoiceId, bool onlyError)
        {
            return Db.FetchTable(@"select LogID, EInvoiceID, ActionName, HttpMethod, EndpointUrl, ResponseStatusCode, IsSuccess,
    ErrorCode, ErrorMessage, DurationMs, CreatedBy, CreatedAt, RequestBody, ResponseBody
from S04T_EInvoice_Log
where CreatedAt >= @TuNgay and CreatedAt < dateadd(day, 1, cast(@DenNgay as date))
  and (@EInvoiceID is null or EInvoiceID = @EInvoiceID)
  and (@OnlyError = 0 or IsSuccess = 0)
order by LogID desc",
                "@TuNgay", SqlDbType.DateTime, tuNgay,
                "@DenNgay", SqlDbType.DateTime, denNgay,
                "@EInvoiceID", SqlDbType.BigInt, (object)eInvoiceId ?? DBNull.Value,
                "@OnlyError", SqlDbType.Bit, onlyError);
        }

        // ===== Phiếu chờ xuất / đã xuất =====

        public DataTable GetChoXuat(DateTime tuNgay, DateTime denNgay, string loaiCT, string maKH = null, string maCNBP = null, string search = null)
        {
            // Filters left null are sent as DBNull so the stored procedure receives SQL NULL for
            // them; the two dates are passed unchanged.
            return Db.FetchTable("S04S_EInvoice_GetChoXuat",
                "@TuNgay", SqlDbType.DateTime, tuNgay,
                "@DenNgay", SqlDbType.DateTime, denNgay,
                "@LoaiCT", SqlDbType.NVarChar, loaiCT ?? (object)DBNull.Value,
                "@MaKH", SqlDbType.NVarChar, maKH ?? (object)DBNull.Value,
                "@MaCNBP", SqlDbType.NVarChar, maCNBP ?? (object)DBNull.Value,
                "@Search", SqlDbType.NVarChar, search ?? (object)DBNull.Value);
        }

        /// <summary>
        /// The cast to object lets the ?? operator pick DBNull for a missing status; the other
        /// filters follow the same null-to-DBNull rule as GetChoXuat.
        /// </summary>
        public DataTable GetDaXuat(DateTime tuNgay, DateTime denNgay, short? publishStatus = null, string maKH = null, string search = null)
        {
            return Db.FetchTable("S04S_EInvoice_GetDaXuat",
                "@TuNgay", SqlDbType.DateTime, tuNgay,
                "@DenNgay", SqlDbType.DateTime, denNgay,
                "@PublishStatus", SqlDbType.SmallInt, (object)publishStatus ?? DBNull.Value,
                "@MaKH", SqlDbType.NVarChar, maKH ?? (object)DBNull.Value,
                "@Search", SqlDbType.NVarChar, search ?? (object)DBNull.Value);
        }

        // ===== Phiếu bán hàng gốc (S04T_HOADONBAN_*) =====

        public EInvoiceSourceHeader GetSourceHeader(string id1)
        {
            // Name, address and phone prefer the slip's own text and fall back to the customer
            // catalog when the slip value is NULL or empty, with phone trying DienThoai before
            // Mobile. MST, Email and SoCMND come only from the catalog, so they are null for a
            // MaKH with no catalog row.
            var dt = Db.FetchTable(@"select h.ID1, h.ID2, h.NgayLap, h.LoaiCT, h.MaKH,
    TenKH = coalesce(nullif(h.TenKH, N''), kh.TenKH_V),
    DiaChi = coalesce(nullif(h.DiaChi, N''), kh.DiaChi),
    DienThoai = coalesce(nullif(h.DienThoai, N''), kh.DienThoai, kh.Mobile),
    kh.MST, kh.Email, kh.SoCMND, h.ThueSuat, h.TienThue, h.TongTien, h.Huy, h.IDHoaDon, h.MaTien, h.TyGia
from S04T_HOADONBAN_INFO h
left join S00T_KhachHang kh on kh.MaKH = h.MaKH
where h.ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, id1);
            // Returns null when no slip has this ID1; otherwise only the first returned row is
            // read.
            if (dt.Rows.Count == 0) return null;
            var r = dt.Rows[0];
            // A missing NgayLap becomes today's date and a NULL Huy counts as not cancelled. Text
            // columns go through Str, so blank values arrive as null, and amounts go through Dec,
            // so NULL amounts arrive as 0.
            return new EInvoiceSourceHeader
            {
                ID1 = Str(r, "ID1"), ID2 = Str(r, "ID2"),
                NgayLap = r["NgayLap"] == DBNull.Value ? DateTime.Today : Convert.ToDateTime(r["NgayLap"]),
                LoaiCT = Str(r, "LoaiCT"), MaKH = Str(r, "MaKH"), TenKH = Str(r, "TenKH"),
                DiaChi = Str(r, "DiaChi"), DienThoai = Str(r, "DienThoai"),
                MST = Str(r, "MST"), Email = Str(r, "Email"), SoCMND = Str(r, "SoCMND"),
                ThueSuat = Str(r, "ThueSuat"), TienThue = Dec(r, "TienThue"), TongTien = Dec(r, "TongTien"),
                Huy = r["Huy"] != DBNull.Value && Convert.ToBoolean(r["Huy"]),
                IDHoaDon = Str(r, "IDHoaDon"), MaTien = Str(r, "MaTien"), TyGia = Dec(r, "TyGia"),
            };
        }

        /// <summary>Các dòng hàng chưa hủy của phiếu, kèm tên hàng & đơn vị từ danh mục.</summary>
        public List<EInvoiceSourceLine> GetSourceLines(string id1)
        {
            // Lines with Huy = 1 are skipped, and a NULL Huy counts as 0. ItemName falls back from
            // the line's TenHang2 to the catalog name and then to MaHang, and UnitName from the
            // unit catalog name to the line's MaDVT and then the item's DVT. A NULL RowOrder is
            // replaced by the largest int so unordered lines come after ordered ones, with ID
            // breaking ties.
            var dt = Db.FetchTable(@"select i.ID, i.ID1, i.MaHang,
    ItemName = coalesce(nullif(i.TenHang2, N''), hh.TenHang_V, i.MaHang),
    UnitName = coalesce(nullif(dvt.TenDVT, N''), nullif(i.MaDVT, N''), hh.DVT),
    i.SoLuong, i.GiaBan, i.TienHang, i.TienCK, i.TienCK2, i.TyLeVAT, i.TienVAT, i.KhuyenMai
from S04T_HOADONBAN_ITEM i
left join S00T_HangHoa hh on hh.MaHang = i.MaHang
left join S00T_DonViTinh dvt on dvt.MaDVT = i.MaDVT
where i.ID1 = @ID1 and isnull(i.Huy, 0) = 0
order by isnull(i.RowOrder, 2147483647), i.ID",
                "@ID1", SqlDbType.NVarChar, id1);

            var list = new List<EInvoiceSourceLine>();
            foreach (DataRow r in dt.Rows)
            {
                var qty = Dec(r, "SoLuong");
                var price = Dec(r, "GiaBan");
                // A NULL TienHang is rebuilt as quantity times price, rounded to whole units.
                // Math.Round on decimal rounds halves to even, so 2 × 10000.25 = 20000.5 gives
                // 20000, not 20001.
                var tienHang = r["TienHang"] == DBNull.Value ? Math.Round(qty * price, 0) : Dec(r, "TienHang");
                // TyLeVAT and TienVAT stay null when the column is NULL, unlike TienCK and
                // TienCK2, which Dec turns into 0, so a missing VAT can be told apart from a zero
                // VAT.
                list.Add(new EInvoiceSourceLine
                {
                    SourceID1 = Str(r, "ID1"),
                    SourceItemKey = r["ID"] == DBNull.Value ? (long?)null : Convert.ToInt64(r["ID"]),
                    MaHang = Str(r, "MaHang"),
                    ItemName = Str(r, "ItemName"),
                    UnitName = Str(r, "UnitName"),
                    Quantity = qty,
                    UnitPrice = price,
                    TienHang = tienHang,
                    TienCK = Dec(r, "TienCK"),
                    TienCK2 = Dec(r, "TienCK2"),
                    TyLeVAT = r["TyLeVAT"] == DBNull.Value ? (decimal?)null : Dec(r, "TyLeVAT"),
                    TienVAT = r["TienVAT"] == DBNull.Value ? (decimal?)null : Dec(r, "TienVAT"),
                    KhuyenMai = r["KhuyenMai"] != DBNull.Value && Convert.ToBoolean(r["KhuyenMai"]),
                });
            }
            return list;
        }

        /// <summary>
        /// Only links still flagged IsActive = 1 count, so a slip whose links were released by
        /// UpdateSubmitResult or ReleaseSources reports null here again.
        /// </summary>
        public long? GetActiveEInvoiceOfSource(string id1)
        {
            var v = Db.QueryScalar(@"select top 1 EInvoiceID from S04T_EInvoice_Source
where SourceTable = @T and SourceID1 = @ID1 and IsActive = 1",
                "@T", SqlDbType.NVarChar, "S04T_HOADONBAN_INFO",
                "@ID1", SqlDbType.NVarChar, id1);
            return v == null || v == DBNull.Value ? (long?)null : Convert.ToInt64(v);
        }

        // ===== Lưu phiếu HĐĐT (S04T_EInvoice_*) =====

        public long InsertInvoice(EInvoiceInfoDto inv)
        {
            // A RefID is generated when missing because the new EInvoiceID is looked up by RefID
            // right after the header insert.
            if (string.IsNullOrEmpty(inv.RefID))
                inv.RefID = Guid.NewGuid().ToString();
            inv.CreatedBy = inv.CreatedBy ?? CurrentUserName;

            try
            {
                Db.ExecTran(db =>
                {
                    db.Execute(@"insert into S04T_EInvoice_Info (ProviderCode, RefID, TransactionID, InvTemplateNo, InvSeries, InvNo, InvDate,
    InvoiceWithCode, IsCashRegister, IssueMode, PublishStatus, SendTaxStatus, ReferenceType, OrgEInvoiceID, OrgInvNo, OrgInvSeries,
    OrgInvTemplateNo, OrgInvDate, AdjustReasonCode, AdjustReason, BuyerMaKH, BuyerLegalName, BuyerFullName, BuyerTaxCode, BuyerAddress,
    BuyerEmail, BuyerPhone, BuyerIDNumber, PaymentMethod, CurrencyCode, ExchangeRate, TotalSaleAmountOC, TotalDiscountAmountOC, TotalAmountWithoutVATOC,
    TotalVATAmountOC, TotalAmountOC, TotalAmountInWords, CreatedBy, CreatedAt)
values (@ProviderCode, @RefID, @TransactionID, @InvTemplateNo, @InvSeries, @InvNo, @InvDate,
    @InvoiceWithCode, @IsCashRegister, @IssueMode, @PublishStatus, @SendTaxStatus, @ReferenceType, @OrgEInvoiceID, @OrgInvNo, @OrgInvSeries,
    @OrgInvTemplateNo, @OrgInvDate, @AdjustReasonCode, @AdjustReason, @BuyerMaKH, @BuyerLegalName, @BuyerFullName, @BuyerTaxCode, @BuyerAddress,
    @BuyerEmail, @BuyerPhone, @BuyerIDNumber, @PaymentMethod, @CurrencyCode, @ExchangeRate, @TotalSaleAmountOC, @TotalDiscountAmountOC, @TotalAmountWithoutVATOC,
    @TotalVATAmountOC, @TotalAmountOC, @TotalAmountInWords, @CreatedBy, getdate())", inv);

                    // The new key is fetched through the RefID just inserted and then copied onto
                    // every item and source link before they are inserted, so all three tables
                    // carry the same EInvoiceID.
                    inv.EInvoiceID = Convert.ToInt64(db.ExecQuery_Scalar(
                        "select EInvoiceID from S04T_EInvoice_Info where RefID = @RefID",
                        "@RefID", SqlDbType.NVarChar, inv.RefID));

                    foreach (var it in inv.Items) it.EInvoiceID = inv.EInvoiceID;
                    foreach (var s in inv.Sources) s.EInvoiceID = inv.EInvoiceID;

                    // Items and source links are each inserted from their whole list in one
                    // Execute call, and an empty list skips its statement.
                    if (inv.Items.Count > 0)
                        db.Execute(@"insert into S04T_EInvoice_Item (EInvoiceID, LineNumber, SortOrder, LineKind, MaHang, ItemName, UnitName, Quantity,
    UnitPrice, AmountOC, DiscountRate, DiscountAmountOC, AmountWithoutVATOC, VATRateCode, VATAmountOC, SourceID1, SourceItemKey)
values (@EInvoiceID, @LineNumber, @SortOrder, @LineKind, @MaHang, @ItemName, @UnitName, @Quantity,
    @UnitPrice, @AmountOC, @DiscountRate, @DiscountAmountOC, @AmountWithoutVATOC, @VATRateCode, @VATAmountOC, @SourceID1, @SourceItemKey)", inv.Items);

                    if (inv.Sources.Count > 0)
                        db.Execute(@"insert into S04T_EInvoice_Source (EInvoiceID, SourceTable, SourceID1, SourceID2, SourceLoaiCT, SourceTongTien, IsActive, CreatedAt)
values (@EInvoiceID, @SourceTable, @SourceID1, @SourceID2, @SourceLoaiCT, @SourceTongTien, 1, getdate())", inv.Sources);
                });
            }
            catch (SqlException ex) when (ex.Number == 2601 || ex.Number == 2627)
            {
                // Error numbers 2601 and 2627 are SQL Server duplicate-key errors. The message
                // names every source slip on the invoice, by ID2 or by ID1 when ID2 is null, not
                // only the slip that collided.
                throw new EInvoiceException("Phiếu bán hàng đã có hóa đơn điện tử: " +
                    string.Join(", ", inv.Sources.Select(s => s.SourceID2 ?? s.SourceID1)), ex);
            }
            // The same key is also left in inv.EInvoiceID, so callers can use either the return
            // value or the DTO.
            return inv.EInvoiceID;
        }

        /// <summary>
        /// Loads the header, then the items ordered by LineNumber and the source links ordered by
        /// ID, released links with IsActive = 0 included. When the header is missing it returns
        /// null without running the two extra queries.
        /// </summary>
        public EInvoiceInfoDto GetInvoice(long eInvoiceId)
        {
            var inv = Db.QueryFirstOrDefault<EInvoiceInfoDto>(
                "select * from S04T_EInvoice_Info where EInvoiceID = @Id", new { Id = eInvoiceId });
            if (inv == null) return null;
            inv.Items = Db.Query<EInvoiceItemDto>(
                "select * from S04T_EInvoice_Item where EInvoiceID = @Id order by LineNumber", new { Id = eInvoiceId });
            inv.Sources = Db.Query<EInvoiceSourceDto>(
                "select * from S04T_EInvoice_Source where EInvoiceID = @Id order by ID", new { Id = eInvoiceId });
            return inv;
        }

        /// <summary>
        /// Chọn phiếu cần HỎI provider: hoặc một tập ID cụ thể (hành động của người dùng),
        /// hoặc toàn bộ phiếu chưa chốt trong 90 ngày (đồng bộ nền).
        /// Phiếu đã bị provider xóa không được hỏi lại.
        /// </summary>
        public List<EInvoiceInfoDto> GetInvoicesForSync(IList<long> ids)
        {
            // A non-empty id list skips every status, age and deletion filter and returns
            // whichever of those invoices exist. Without ids, an invoice qualifies when
            // PublishStatus is 0, 1 or 2, it is not deleted by the provider and InvDate is within
            // 90 days. An issued invoice with code and SendTaxStatus 1 is therefore asked again on
            // every run, while one with SendTaxStatus 2 rests for a day after each sync.
            if (ids != null && ids.Count > 0)
                return Db.Query<EInvoiceInfoDto>(
                    "select * from S04T_EInvoice_Info where EInvoiceID in @Ids", new { Ids = ids.ToArray() });

            // Bỏ qua phiếu đã phát hành (2), đã đồng bộ trong 1 ngày qua và đã có trạng thái gửi thuế.
            return Db.Query<EInvoiceInfoDto>(
                @"select * from S04T_EInvoice_Info
where PublishStatus in (0, 1, 2) and IsDeletedByProvider = 0 and InvDate >= dateadd(day, -90, getdate())
  and not (PublishStatus = 2 and LastSyncAt > dateadd(day, -1, getdate())
           and ((InvoiceWithCode = 1 and SendTaxStatus in (2, 3)) or (InvoiceWithCode = 0 and SendTaxStatus in (1, 2, 3))))",
                new { });
        }

        /// <summary>
        /// A null transactionId keeps the stored TransactionID, but a null error code or message
        /// overwrites the stored one with NULL, so a successful result clears the previous error.
        /// With releaseSources set, the invoice's active source links are switched off in the same
        /// ExecTran callback, which makes the slips show as free to GetActiveEInvoiceOfSource.
        /// </summary>
        public void UpdateSubmitResult(long id, EInvoicePublishStatus status, string transactionId,
                                       string errorCode, string errorMessage, bool releaseSources)
        {
            Db.ExecTran(db =>
            {
                db.Execute(@"update S04T_EInvoice_Info set PublishStatus = @Status,
    TransactionID = coalesce(@TransactionID, TransactionID), LastErrorCode = @ErrorCode, LastErrorMessage = @ErrorMessage,
    UpdatedBy = @User, UpdatedAt = getdate()
where EInvoiceID = @Id",
                    new
                    {
                        Id = id, Status = (short)status, TransactionID = transactionId,
                        ErrorCode = Cut(errorCode, 200), ErrorMessage = Cut(errorMessage, 1000),
                        User = CurrentUserName,
                    });
                if (releaseSources)
                    db.Execute("update S04T_EInvoice_Source set IsActive = 0 where EInvoiceID = @Id and IsActive = 1", new { Id = id });
            });
        }

        /// <summary>
        /// Each field wrapped in coalesce, and IsSentEmail through its case expression, keeps its
        /// stored value when the remote value is null, but IsDeletedByProvider is overwritten every
        /// time. Errors are cleared only when the new status is 1 or 2. LastSyncAt is stamped here,
        /// which lets GetInvoicesForSync skip a recently checked issued invoice for a day.
        /// </summary>
        public void ApplyRemoteStatus(long id, EInvoicePublishStatus status, EInvoiceRemoteStatus r)
        {
            Db.Execute(@"update S04T_EInvoice_Info set PublishStatus = @Status,
    TransactionID = coalesce(@TransactionID, TransactionID), InvNo = coalesce(@InvNo, InvNo),
    SendTaxStatus = coalesce(@SendTaxStatus, SendTaxStatus), TaxAuthorityCode = coalesce(@TaxAuthorityCode, TaxAuthorityCode),
    IsDeletedByProvider = @IsDeleted, DeletedDate = coalesce(@DeletedDate, DeletedDate), DeletedReason = coalesce(@DeletedReason, DeletedReason),
    IsSentEmail = case when @IsSentEmail is null then IsSentEmail else @IsSentEmail end,
    LastErrorCode = case when @Status in (1, 2) then null else LastErrorCode end,
    LastErrorMessage = case when @Status in (1, 2) then null else LastErrorMessage end,
    LastSyncAt = getdate(), UpdatedAt = getdate()
where EInvoiceID = @Id",
                new
                {
                    Id = id, Status = (short)status, r.TransactionID, r.InvNo, r.SendTaxStatus, r.TaxAuthorityCode,
                    r.IsDeleted, r.DeletedDate, DeletedReason = Cut(r.DeletedReason, 500), r.IsSentEmail,
                });
        }

        /// <summary>
        /// Touches only LastSyncAt, unlike ApplyRemoteStatus, which also rewrites status fields and
        /// UpdatedAt.
        /// </summary>
        public void MarkSynced(long id)
        {
            Db.Execute("update S04T_EInvoice_Info set LastSyncAt = getdate() where EInvoiceID = @Id", new { Id = id });
        }

        /// <summary>
        /// Sets the flag and its time unconditionally, so a second call moves SentEmailAt to the
        /// later time.
        /// </summary>
        public void MarkEmailSent(long id)
        {
            Db.Execute(@"update S04T_EInvoice_Info set IsSentEmail = 1, SentEmailAt = getdate(), UpdatedAt = getdate()
where EInvoiceID = @Id", new { Id = id });
        }

        /// <summary>Các RefID trong danh sách đã có trong S04T_EInvoice_Info.</summary>
        public HashSet<string> GetExistingRefIds(IList<string> refIds)
        {
            // The result set ignores case, matching the distinct step below, so "abc" and "ABC"
            // count as one RefID.
            var found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var uniq = refIds.Where(r => !string.IsNullOrWhiteSpace(r)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            // Blank entries are dropped first, and 1,200 distinct RefIDs are then sent as three
            // queries of 500, 500 and 200. An empty list sends no query and returns an empty set.
            const int batch = 500; // tránh quá nhiều tham số một lệnh
            for (var i = 0; i < uniq.Count; i += batch)
            {
                var ids = uniq.Skip(i).Take(batch).ToArray();
                foreach (var r in Db.Query<string>(
                    "select RefID from S04T_EInvoice_Info where RefID in @Ids", new { Ids = ids }))
                    found.Add(r);
            }
            return found;
        }

        // ===== Điều chỉnh =====

        public DataTable GetDieuChinh(DateTime tuNgay, DateTime denNgay)
        {
            // The two dates go straight to the stored procedure; no null handling is needed
            // because DateTime cannot be null.
            return Db.FetchTable("S04S_EInvoice_GetDieuChinh",
                "@TuNgay", SqlDbType.DateTime, tuNgay,
                "@DenNgay", SqlDbType.DateTime, denNgay);
        }

        /// <summary>Đánh dấu một loạt dòng đã xử lý. Dòng đã đánh rồi bị bỏ qua — bấm lại không nhân đôi.</summary>
        public int MarkDieuChinhDaXuLy(IList<EInvoiceDieuChinhKey> rows, string ghiChu)
        {
            // The not-exists check treats a HUY row as already marked whatever its amount. Any
            // other kind counts as a duplicate only at the same TongTienPhieu, so a slip whose
            // total changed again can be marked once more. n adds up what each insert reports.
            // GhiChu is trimmed with blank turned into NULL, and one user name is captured for the
            // whole batch.
            var n = 0;
            var user = CurrentUserName;
            Db.ExecTran(db =>
            {
                foreach (var r in rows)
                    n += db.Execute(
                        @"insert into S04T_EInvoice_DieuChinh (EInvoiceID, SourceID1, LoaiDieuChinh, TongTienPhieu, NgayDieuChinh, GhiChu, UserXuLy, NgayXuLy)
select @EInvoiceID, @SourceID1, @LoaiDieuChinh, @TongTienPhieu, @NgayDieuChinh, @GhiChu, @UserXuLy, getdate()
where not exists (select 1 from S04T_EInvoice_DieuChinh d where d.EInvoiceID = @EInvoiceID and d.SourceID1 = @SourceID1
    and d.LoaiDieuChinh = @LoaiDieuChinh and (@LoaiDieuChinh = N'HUY' or d.TongTienPhieu = @TongTienPhieu))",
                        new
                        {
                            r.EInvoiceID, r.SourceID1, r.LoaiDieuChinh, r.TongTienPhieu, r.NgayDieuChinh,
                            GhiChu = string.IsNullOrWhiteSpace(ghiChu) ? null : ghiChu.Trim(),
                            UserXuLy = user,
                        });
            });
            return n;
        }

        public int UnmarkDieuChinh(IList<long> ids)
        {
            // An empty list returns 0 at once without a database call; otherwise rows are deleted
            // by their ID.
            if (ids.Count == 0) return 0;
            return Db.Execute("delete from S04T_EInvoice_DieuChinh where ID in @Ids", new { Ids = ids.ToArray() });
        }

        public string FindSourceId1(string soPhieu)
        {
            // Accepts either the slip number in ID2 or the internal ID1. A null input is searched
            // as an empty string, and when several slips match, the one with the latest NgayLap
            // wins.
            var v = Db.QueryScalar(
                "select top 1 ID1 from S04T_HOADONBAN_INFO where ID2 = @So or ID1 = @So order by NgayLap desc",
                "@So", SqlDbType.NVarChar, (soPhieu ?? "").Trim());
            // Returns null when nothing matches.
            return v == null || v == DBNull.Value ? null : v.ToString();
        }

        // ===== Gán thêm phiếu nguồn + đồng bộ riêng =====

        /// <summary>
        /// Gán thêm một phiếu bán nguồn cho hóa đơn đã lập — dùng khi gộp nhiều phiếu vào một hóa đơn.
        /// Phiếu đã gắn hóa đơn khác thì ràng buộc unique chặn và báo rõ.
        /// </summary>
        public void AttachSource(long eInvoiceId, EInvoiceSourceHeader h)
        {
            try
            {
                // The link is always created active and tagged with S04T_HOADONBAN_INFO, the same
                // table name GetActiveEInvoiceOfSource filters on. The header's TongTien is
                // copied, so the link keeps the slip total from the time it was attached.
                Db.Execute(@"insert into S04T_EInvoice_Source (EInvoiceID, SourceTable, SourceID1, SourceID2, SourceLoaiCT, SourceTongTien, IsActive, CreatedAt)
values (@EInvoiceID, @SourceTable, @SourceID1, @SourceID2, @SourceLoaiCT, @SourceTongTien, 1, getdate())",
                    new
                    {
                        EInvoiceID = eInvoiceId, SourceTable = "S04T_HOADONBAN_INFO",
                        SourceID1 = h.ID1, SourceID2 = h.ID2, SourceLoaiCT = h.LoaiCT, SourceTongTien = h.TongTien,
                    });
            }
            catch (SqlException ex) when (ex.Number == 2601 || ex.Number == 2627)
            {
                // Duplicate-key errors 2601 and 2627 become an EInvoiceException naming the slip
                // by ID2.
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã có hóa đơn điện tử khác.", ex);
            }
        }

        /// <summary>
        /// Đăng ký job đồng bộ trong dbo.sys_JobSchedule.
        /// minutes &lt;= 0 → tắt.
        /// </summary>
        public void SetSyncSchedule(int minutes)
        {
            // A disabled job still stores a valid interval because minutes of 0 or less use 10: 0
            // saves "PT10M" with IsEnabled = 0, while 15 saves "PT15M" enabled, an ISO 8601
            // duration.
            var enabled = minutes > 0;
            var n = enabled ? minutes : 10;
            // For an existing row, NextRunUtc is pulled forward to now plus N only when enabling
            // and the current next run is missing or further away. With 15 minutes, a next run 40
            // minutes out moves to 15 minutes out, but one 5 minutes out is kept. A new row starts
            // 2 minutes from now with RunLimit "None" and zero counters.
            Db.Execute(@"if exists (select 1 from dbo.sys_JobSchedule where JobKey = @JobKey)
    update dbo.sys_JobSchedule set ScheduleType = 'Interval', ScheduleExpression = @Expr, IsEnabled = @Enabled,
        NextRunUtc = case when @Enabled = 1 and (NextRunUtc is null or NextRunUtc > dateadd(minute, @N, sysutcdatetime()))
                          then dateadd(minute, @N, sysutcdatetime()) else NextRunUtc end
    where JobKey = @JobKey
else
    insert into dbo.sys_JobSchedule (JobKey, ScheduleType, ScheduleExpression, RunLimit, NextRunUtc, IsEnabled, SuccessCount, FailureCount)
    values (@JobKey, 'Interval', @Expr, 'None', dateadd(minute, 2, sysutcdatetime()), @Enabled, 0, 0)",
                new { JobKey = "EInvoiceSync", Expr = "PT" + n + "M", Enabled = enabled, N = n });
        }

        /// <summary>Đọc dòng job của module — bảng rỗng nếu chưa tồn tại.</summary>
        public DataTable GetSyncSchedule()
        {
            // The job key must match the one SetSyncSchedule writes, or this reads an empty table.
            return Db.FetchTable(
                "select JobKey, ScheduleExpression, IsEnabled, NextRunUtc, LastRunUtc, LastRunStatus, SuccessCount, FailureCount from dbo.sys_JobSchedule where JobKey = @JobKey",
                "@JobKey", SqlDbType.VarChar, "EInvoiceSync");
        }

        /// <summary>Khách lẻ (MaKH = "KhachLe") hoặc mã trống — không ghi ngược vào danh mục.</summary>
        public static bool CanSaveCustomer(string maKH)
        {
            // The comparison trims and ignores case, so " khachle " is refused just like
            // "KhachLe".
            return !string.IsNullOrWhiteSpace(maKH)
                && !string.Equals(maKH.Trim(), MaKhachLe, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Ghi ngược thông tin vào danh mục khách hàng (tự mở transaction).</summary>
        public int UpdateCustomerFromInvoice(EInvoiceInfoDto inv)
        {
            var n = 0;
            // Runs the DbExecutor overload inside an ExecTran callback and hands back the count it
            // produced. Callers that already hold a DbExecutor call that overload directly so the
            // update joins their own work.
            Db.ExecTran(db => { n = UpdateCustomerFromInvoice(db, inv); });
            return n;
        }

        /// <summary>
        /// Ghi ngược thông tin người mua trên HÓA ĐƠN vào khách hàng (COALESCE — giá trị trống giữ nguyên cũ).
        /// </summary>
        public int UpdateCustomerFromInvoice(DbExecutor db, EInvoiceInfoDto inv)
        {
            // Walk-in or blank customer codes return 0 before any SQL runs.
            if (!CanSaveCustomer(inv.BuyerMaKH))
                return 0;
            // With a buyer tax code the legal name is preferred, otherwise the full name. The ??
            // operator skips only null, so an empty chosen name becomes null through NullIfBlank
            // and the stored TenKH_V is kept.
            var ten = string.IsNullOrWhiteSpace(inv.BuyerTaxCode) ? (inv.BuyerFullName ?? inv.BuyerLegalName) : (inv.BuyerLegalName ?? inv.BuyerFullName);
            // NullIfBlank runs before Cut, so each value is trimmed first and then cut to its
            // column width; a 320-character name keeps its first 300 characters. MaKH is trimmed
            // to match the catalog key.
            var n = db.Execute(@"update S00T_KhachHang set
    TenKH_V = coalesce(@Ten, TenKH_V), MST = coalesce(@MST, MST), DiaChi = coalesce(@DiaChi, DiaChi),
    Email = coalesce(@Email, Email), DienThoai = coalesce(@DienThoai, DienThoai), SoCMND = coalesce(@SoCMND, SoCMND)
where MaKH = @MaKH",
                new
                {
                    MaKH = inv.BuyerMaKH.Trim(),
                    // Cắt theo độ rộng cột 300/50/500/100/100/50 để tránh lỗi "String or binary data
                    // would be truncated".
                    Ten = Cut(NullIfBlank(ten), 300), MST = Cut(NullIfBlank(inv.BuyerTaxCode), 50),
                    DiaChi = Cut(NullIfBlank(inv.BuyerAddress), 500), Email = Cut(NullIfBlank(inv.BuyerEmail), 100),
                    DienThoai = Cut(NullIfBlank(inv.BuyerPhone), 100), SoCMND = Cut(NullIfBlank(inv.BuyerIDNumber), 50),
                });
            // The log line is written whether or not a catalog row matched the code.
            log.Info("Cập nhật khách hàng {0} từ HĐĐT {1} bởi {2}", inv.BuyerMaKH, inv.EInvoiceID, CurrentUserName);
            return n;
        }

        private static string NullIfBlank(string s)
        {
            // Null or whitespace-only input gives null, and any other text is trimmed.
            return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
        }

        /// <summary>
        /// Giải phóng phiếu nguồn và đổi trạng thái hóa đơn trong MỘT transaction,
        /// để hai bảng không bị lệch nhau.
        /// </summary>
        public void ReleaseSources(long id, EInvoicePublishStatus? newStatus, string reason)
        {
            // A null newStatus only frees the slips and keeps PublishStatus. A null reason keeps
            // LastErrorMessage, while a reason longer than 1000 characters is cut.
            Db.ExecTran(db =>
            {
                db.Execute("update S04T_EInvoice_Source set IsActive = 0 where EInvoiceID = @Id and IsActive = 1",
                    new { Id = id });
                db.Execute(@"update S04T_EInvoice_Info set PublishStatus = coalesce(@Status, PublishStatus),
    LastErrorMessage = coalesce(@Reason, LastErrorMessage), UpdatedBy = @User, UpdatedAt = getdate()
where EInvoiceID = @Id", new
                {
                    Id = id, Status = newStatus == null ? (short?)null : (short)newStatus.Value,
                    Reason = Cut(reason, 1000), User = CurrentUserName,
                });
            });
        }

        /// <summary>
        /// Khóa tuần tự trên dãy số.
        /// Khóa quá 10 phút được phép nhận lại (phiên treo không để lại khóa vĩnh viễn).
        /// </summary>
        public bool TryLockSeries(string series, string owner)
        {
            // The existing row is read with updlock and holdlock inside the batch's own
            // transaction, so two callers for the same series cannot both see it missing and both
            // insert. An existing lock is taken only when the caller already owns it, which
            // refreshes LockedAt, or when it is older than 10 minutes; otherwise @@rowcount is 0.
            // Owner B asking 4 minutes after A locked gets false, and 11 minutes after gets true
            // and becomes the holder.
            var result = Db.QueryScalar(@"set nocount on;
declare @ok int = 0;
begin tran;
if exists (select 1 from S04T_EInvoice_SeriesLock with (updlock, holdlock) where InvSeries = @Series)
begin
    update S04T_EInvoice_SeriesLock set LockedBy = @Owner, LockedAt = getdate()
    where InvSeries = @Series and (LockedBy = @Owner or LockedAt < dateadd(minute, -10, getdate()));
    set @ok = @@rowcount;
end
else
begin
    insert into S04T_EInvoice_SeriesLock (InvSeries, LockedBy, LockedAt) values (@Series, @Owner, getdate());
    set @ok = 1;
end
commit;
select @ok;", "@Series", SqlDbType.NVarChar, series, "@Owner", SqlDbType.NVarChar, owner);
            // Returns true only when the batch reports 1.
            return Convert.ToInt32(result) == 1;
        }

        public void ReleaseSeries(string series, string owner)
        {
            // Deletes only a lock held by this owner, so after another owner has taken over a
            // stale lock their lock stays in place. It must be called with the same owner string
            // that was passed to TryLockSeries.
            Db.Execute("delete from S04T_EInvoice_SeriesLock where InvSeries = @Series and LockedBy = @Owner",
                new { Series = series, Owner = owner });
        }

        // ===== Helpers =====

        private static string Str(DataRow r, string col)
        {
            // DBNull, null and whitespace all map to null, and anything else becomes trimmed text
            // through ToString, so numeric columns such as ThueSuat come back as strings.
            var v = r[col];
            if (v == DBNull.Value || v == null) return null;
            var t = v.ToString();
            return string.IsNullOrWhiteSpace(t) ? null : t.Trim();
        }

        private static decimal Dec(DataRow r, string col)
        {
            // NULL maps to 0m, so a caller that must tell NULL from zero checks the column itself
            // first, as GetSourceLines does for TienHang and the VAT fields.
            var v = r[col];
            return v == DBNull.Value || v == null ? 0m : Convert.ToDecimal(v);
        }

        private static string Cut(string s, int max)
        {
            // Null passes through, and longer text keeps its first max characters: a
            // 1,200-character error message under a limit of 1000 loses its last 200 characters.
            return s == null || s.Length <= max ? s : s.Substring(0, max);
        }

        /// <summary>Map cột 1:1 với S04T_EInvoice_Config, mật khẩu/secret lưu mã hóa.</summary>
        private class EInvoiceConfigRow
        {
            public int ConfigID { get; set; }
            public string ProviderCode { get; set; }
            public string BaseUrl { get; set; }
            public string TaxCode { get; set; }
            public string Username { get; set; }
            public string PasswordEnc { get; set; }
            public string ClientId { get; set; }
            public string ClientSecretEnc { get; set; }
            public string AccountName { get; set; }
            public string AccountPasswordEnc { get; set; }
            public string DefaultIssueMode { get; set; }
            public string DefaultInvSeries { get; set; }
            public string RetailInvSeries { get; set; }
            public string DefaultInvTemplateNo { get; set; }
            public string InvoiceTemplateID { get; set; }
            public string DefaultVATRateCode { get; set; }
            public string SellerShopCode { get; set; }
            public string SellerShopName { get; set; }
            public bool AutoSendEmail { get; set; }
            public int AutoSyncMinutes { get; set; }
            /// <summary>
            /// Both cached tokens and their expiry times are cleared by every SaveConfig update and
            /// written by SaveToken.
            /// </summary>
            public string PublishToken { get; set; }
            public DateTime? PublishTokenExpiresAt { get; set; }
            public string WebToken { get; set; }
            public DateTime? WebTokenExpiresAt { get; set; }
            public string TemplatesJson { get; set; }
            public bool IsActive { get; set; }

            /// <summary>
            /// Decryption runs in order: password, client secret, then account password. If one
            /// throws, the values already decrypted are kept and the rest stay null, and the
            /// failure is only logged as a warning. An empty AccountPasswordEnc is not decrypted
            /// and maps to null.
            /// </summary>
            public EInvoiceConfigDto ToDto()
            {
                string pwd = null, secret = null, accPwd = null;
                try
                {
                    pwd = SecretProtector.Unprotect(PasswordEnc);
                    secret = SecretProtector.Unprotect(ClientSecretEnc);
                    accPwd = string.IsNullOrEmpty(AccountPasswordEnc) ? null : SecretProtector.Unprotect(AccountPasswordEnc);
                }
                catch (Exception ex)
                {
                    // Không giải mã được → đi tiếp với rỗng, người dùng nhập lại.
                    log.WarnException("Không giải mã được mật khẩu cấu hình HĐĐT", ex);
                }
                return new EInvoiceConfigDto
                {
                    ConfigID = ConfigID, ProviderCode = ProviderCode, BaseUrl = BaseUrl, TaxCode = TaxCode, Username = Username,
                    Password = pwd, ClientId = ClientId, ClientSecret = secret,
                    AccountName = AccountName, AccountPassword = accPwd,
                    DefaultIssueMode = DefaultIssueMode, DefaultInvSeries = DefaultInvSeries, RetailInvSeries = RetailInvSeries,
                    DefaultInvTemplateNo = DefaultInvTemplateNo, InvoiceTemplateID = InvoiceTemplateID,
                    DefaultVATRateCode = DefaultVATRateCode, SellerShopCode = SellerShopCode, SellerShopName = SellerShopName,
                    AutoSendEmail = AutoSendEmail, AutoSyncMinutes = AutoSyncMinutes,
                    PublishToken = PublishToken, PublishTokenExpiresAt = PublishTokenExpiresAt,
                    WebToken = WebToken, WebTokenExpiresAt = WebTokenExpiresAt,
                    TemplatesJson = TemplatesJson, IsActive = IsActive,
                };
            }
        }

        /// <summary>
        /// The field is static so that the nested EInvoiceConfigRow, whose ToDto has no repository
        /// instance, can log through the same logger.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
