/*
 * Registers the sales-invoice and customer-return list screens and the cross-reference lookups
 * that their actions open. Load runs four registration steps: each report is created with
 * BangKe.Of under a fixed key and configured with a ReportDef (stored procedure, filters and a
 * hidden Type value), then given row actions through Event, OnNewEdit, OnCoppy and OnDelete. The
 * actions read the selected rows from ctx.g (ID1, ID2, ID1List) and then open forms, run SQL, or
 * show DynamicView dialogs that write back and refresh the grid. LoadRef registers the lookup keys
 * that the FormRef actions pass to Start. Values spliced straight into SQL text go through
 * SqlLiteral.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.DataSync;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_MuaHang;
using TalriRo.DataFuncs;
using TalriRo.Dynamics;
using EvteRo.Pos_Common.Setting;
using static TalriRo.MainUI;
using Db = PrineVo.Db;
using LoaiCT = TalriRo.DataFuncs.LoadRefs.LoaiCT;
using EvteRo.Crm;


namespace EvteRo.Modules
{
    public static class BKBanHang
    {
        public static void Load()
        {

            #region HDBanSi
            LoadHoaDon();
            LoadHoaDonBanLe();
            LoadPhieuTra();
            LoadRef();
            #endregion
        }

        private static void LoadHoaDon()
        {
            // Opens the wholesale invoice form for the selected row's ID1 with true as the second
            // argument. actionOpenForm passes false instead and takes the ID from ctx rather than
            // from the grid row.
            void copy(ActionArgs ctx) => ctx.ShowForm(PosForm.BanHang_HDBanSi(ctx.g.ID1, true));
            //Tạo hóa đơn mua
            void actionCreateHDN(ActionArgs ctx)
            {
                // Loads the item lines of every selected invoice in a single parameterized query.
                // ID1List is a ';'-separated list that S00F_XuLyCatChuoi splits, so "A;B" returns
                // the lines of A and of B. TenHang2 is selected twice, once under the alias
                // TenHang, so the receiving form gets both column names.
                var dtbSelect = Db.QueryReturnTable(@"SELECT a.ID1,b.ID2,a.MaHang,a.TenHang2,a.MaBienThe,a.TenHang2 AS TenHang, a.SoLuong,a.SoLuongCW
,a.DoDai,a.DoRong,a.DoDay,a.SoLuongM2,a.CongThuc,a.HSQDCW,a.MaKho,a.MaDVT,a.ID,a.MaDVTCW
FROM dbo.S04T_HOADONBAN_ITEM a WITH (NOLOCK) INNER JOIN dbo.S04T_HOADONBAN_INFO b(NOLOCK) ON a.ID1 = b.ID1
WHERE a.ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))", "@ID1List", SqlDbType.NVarChar, ctx.g.ID1List);
                // Stops before a purchase form is created when nothing is selected or the selected
                // invoices have no item lines.
                if (dtbSelect.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại", "");
                    return;
                }
                var f = new S03F_HoaDonMuaHang("", false);
                // The copy into the purchase form happens in the OnLoadHDMH callback, which
                // captures dtbSelect, so the rows are applied when the form loads and not while it
                // is being constructed.
                f.OnLoadHDMH = delegate (S03F_HoaDonMuaHang form)
                {
                    form.FromHDBH(dtbSelect, VCTypes.HoaDonSi, "Tạo từ hóa đơn bán hàng");
                };
                MainUI.ShowChungTu(f);
            }

            //Tao chứng từ công việc
            void createTask(ActionArgs ctx)
            {
                // Presets the task catalog before showing it. The default values are a flat
                // name/value array, with NgayChungTu formatted as yyyy-MM-dd. The filter SQL
                // matches on the row's ID and on VCTypes.HoaDonSi, with both values quoted through
                // SqlLiteral. Because of the ?., a null result from GetSingle skips this setup,
                // but Show on the next line still runs.
                DMChung.GetSingle("S04S_PhanCongViec")?.WithDfValue(new string[] { @"ID1", ctx.g.ID1, @"ID2", ctx.g.ID2, @"LoaiCT", "HDBH", @"NgayChungTu", ctx.g.GetDateTime("NgayLap").ToString("yyyy-MM-dd") }).WithTenDM("Chứng từ: " + ctx.g.ID2 + " , Khách hàng: " + ctx.g.GetString("TenKH")).WithSQL("SELECT * from CRM_CongViec WITH(NOLOCK) where  ID1 = " + SqlLiteral(ctx.g.ID) + " and LoaiCT = " + SqlLiteral(VCTypes.HoaDonSi));
                ctx.ShowForm(DMChung.Show("S04S_PhanCongViec"));

            }

            //Truy vấn đơn đặt hàng
            void ActionDonDatHang_Refs(ActionArgs ctx)
            {
                // The form is shown before Start is called. Start receives the grid and the key
                // S04F_DonDatHangBan_Ref, which LoadRef registers with an order query keyed by
                // invoice ID1.
                var f = new FormRef();
                f.Code = ctx.g.ID1;
                f.Name = ctx.g.ID2;
                f.Show();
                f.Start(ctx.g, "S04F_DonDatHangBan_Ref");
            }

            //Truy vấn phiếu thu tiền
            void ActionPhieuThuTien_Ref(ActionArgs ctx)
            {
                // Same pattern as the order lookup, using the S05F_PhieuThuTien_TCN key that
                // LoadRef registers for receipts linked to the invoice.
                var f = new FormRef();
                f.Code = ctx.g.ID1;
                f.Name = ctx.g.ID2;
                f.Show();
                f.Start(ctx.g, "S05F_PhieuThuTien_TCN");
            }

            void actionOpenForm(ActionArgs ctx) => ctx.ShowForm(PosForm.BanHang_HDBanSi(ctx.ID1, false));

            //Cập nhật tình trạng đơn hàng
            void actionCapNhatTrangThai(ActionArgs ctx)
            {
                // When this setting is off, the action does nothing and shows no message.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    // TrangThaiCT is read twice: the TrangThaiOld alias displays the current
                    // status next to the editable lookup that supplies the new one.
                    string sql = "select ID1,ID2 , TrangThaiCT as TrangThaiOld,TrangThaiCT  from S04T_HOADONBAN_INFO with (nolock) where ID1 = " + SqlLiteral(ctx.g.ID1);
                    var dvn = DynamicViewDefinition.New("UpdateTrangThaiCT", "Cập nhật trạng thái")
                        .WithSqlSelect(sql)
                        .AddTextbox("ID2","Số chứng từ",SqlDbType.NVarChar,"")
                        .AddTextbox("TrangThaiOld","Trạng thái hiện tại",SqlDbType.NVarChar,"")
                        .AddLookup("TrangThaiCT", "Trạng thái mới", "TrangThaiCTLookup")
                        .WithOnSave(delegate (DynamicViewDefinition parameters, DataTable dt)
                        {
                            // The select filters on a single ID1, so Rows[0] is the invoice being
                            // edited.
                            var idchungtu = dt.Rows[0]["ID1"].ToString();
                            var sotiendathuHDS = PosBanHangs.GetTienDaTraHDS(idchungtu);

                            // getTypeGhiSo reports whether the chosen status posts to the books.
                            // If money has already been collected (amount > 0) and the new status
                            // does not post, the save is rejected before anything is written.
                            var isGhiSo = PosBanHangs.getTypeGhiSo(dt.Rows[0]["TrangThaiCT"].ToString(), "HDBanSi", "cboTrangThaiCT");
                            if (sotiendathuHDS > 0 && isGhiSo == false)
                            {
                                Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + dt.Rows[0]["TrangThaiCT"].ToString());
                                return;
                            }
                            // The status is written first and then GhiSo runs. solop is 0 when the
                            // new status posts and 1 when it does not, the same 0/1 pair that the
                            // "Ghi sổ" and "Khôi phục sổ" events pass to GhiSoBangKe.
                            Db.QueryNonQuery("update S04T_HOADONBAN_INFO set TrangThaiCT = @trangthaict where id1 = @id1 ", "@trangthaict", SqlDbType.NVarChar, dt.Rows[0]["TrangThaiCT"].ToString(), "@id1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString());
                            int solop = isGhiSo ? 0 : 1;
                            PosBanHangs.GhiSo(dt.Rows[0]["ID1"].ToString(), VCTypes.HoaDonSi, VCTypes.HoaDonSi, solop);
                                                   

                        })
                        .WithReload(delegate (DynamicViewDefinition a, AfterCloseEventHandler b)
                        {
                            // Refreshes the list through its F6 handler after the dialog closes,
                            // so the new status appears in the grid.
                            ctx.btnF6_Click();
                        });
                    DynamicViewFactory.ShowView(dvn);
                }
            }


            //Cập nhật số hóa đơn
            void ActionCapNhatSoHoaDon(ActionArgs ctx)
            {
                // Bulk editing of invoice numbers is available only when this setting is enabled.
                if (PosThietLap.BKHDSiBulkUpdateHoaDon)
                {
                    string table = @"S04T_HOADONBAN_INFO";
                    string IDField = @"ID1";
                    // Cancelled invoices (Huy = 0 filter) are left out. The selected ID list is
                    // inlined as a quoted literal, so any quote inside it is doubled.
                    string sql = @"select ID1,ID2,SoHoaDon,NgayHoaDon,TongTien from " + table + " where Huy = 0 and " + IDField + " in (SELECT * FROM dbo.S00F_XuLyCatChuoi(" + SqlLiteral(ctx.g.ID1List) + ",';'))";
                    var dvn = DynamicViewDefinition.New("S04F_BK_HoaDonBanSi.gBulkUpdate", "Cập nhật số hóa đơn")
                        .WithSqlSelect(sql)
                        .AddTextbox("SoHoaDon", "Số hóa đơn",  SqlDbType.NVarChar)
                        .AddCustomDate("NgayHoaDon", "Ngày hóa đơn", null)
                        .WithOnSave((definition, dt) =>
                        {
                            // Builds one UPDATE per edited row from definition.Parameters, adding
                            // a name, type and value triple to parms for each one. If the
                            // parameters are SoHoaDon and NgayHoaDon, the text becomes "update
                            // S04T_HOADONBAN_INFO set SoHoaDon = @SoHoaDon,NgayHoaDon =
                            // @NgayHoaDon where ID1 = @ID1".
                            foreach (DataRow row in dt.Rows)
                            {
                                var columns = new List<string>();
                                var parms = new List<object>();
                                foreach (var param in definition.Parameters)
                                {
                                    columns.Add(param.Name + @" = @" + param.Name);
                                    parms.Add("@" + param.Name);
                                    parms.Add(param.DbType);
                                    parms.Add(row[param.Name]);
                                }

                                var column = string.Join(",", columns);
                                var sqlUpdate = $"update " + table + " set " + column + " where " + IDField + " = @" + IDField;
                                // The key triple is appended after the SET triples, keeping parms
                                // in the same flat name/type/value shape that Db.QueryNonQuery is
                                // given.
                                parms.Add("@" + IDField);
                                parms.Add(SqlDbType.NVarChar);
                                parms.Add(CoreCols.GetString(IDField, row));
                                Db.QueryNonQuery(sqlUpdate, parms);
                            }
                            // The grid is refreshed once, after every row has been written.
                            ctx.btnF6_Click();
                        });
                    // BulkMode is set after the definition is built and before ShowView, so the
                    // dialog opens in bulk mode over all the rows the select returns.
                    dvn.BulkMode = true;
                    DynamicViewFactory.ShowView(dvn);
                }
            }

            var bhOpts = BangKe.Of("S04F_BK_HoaDonBanSi");
            // The wholesale master list runs sp_GetList_Master with the hidden Type
            // PosBKMasterType.HoaDonBanSi. The LoaiCT combo offers 0, 1 and 3. The "Ghi sổ" and
            // "Khôi phục sổ" events post or unpost every selected invoice with flag 0 or 1, and
            // delete passes both the ID1 and ID2 lists.
            bhOpts.Report(new ReportDef().WithSyncAdapter(typeof(SyncHoaDonSi))
                .WithStore("sp_GetList_Master")
                .WithSystemParam()
                .WithSubTotalCols("SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien")
                .AddLookup("TrangThaiCT", "Tình trạng", "TrangThaiCTLookup")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboNhanVien("NVKD", "NV mua", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
                .AddComboInt("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("0", "Hóa đơn sỉ", "1", "Hóa đơn lẻ", "3", "Tất cả"))
                    )
                .Event("Cập nhật tính trạng", actionCapNhatTrangThai)
                .Event("Truy vấn đơn đặt hàng", ActionDonDatHang_Refs)
                .Event("Truy vấn phiếu thu tiền", ActionPhieuThuTien_Ref)
                .Event("Tạo hóa đơn mua", actionCreateHDN)
                .OnNewEdit(actionOpenForm)
                .OnCoppy(copy)
                .Event("Kiểm tra tổng tiền chứng từ", ctx => PosBanHangs.UpdateTongTien_Info(1))
                .Event("Ghi sổ", ctx => PosBanHangs.GhiSoBangKe(ctx.g.ID1List, "HDBH", "HDBH", 0))
                .Event("Khôi phục sổ", ctx => PosBanHangs.GhiSoBangKe(ctx.g.ID1List, "HDBH", "HDBH", 1))
                .Event("Cập nhật số hóa đơn", ActionCapNhatSoHoaDon)
                .OnDelete(ctx => PosBanHangs.DeleteHDSi(ctx.g.ID1List, ctx.g.ID2List));
            bhOpts.Event("Phân công việc", (ctx) =>
            {
                // ShowFormTask receives a loader rather than data: the lambda re-runs
                // sp_GetList_Master with the parameters the list currently has, so the task form
                // fetches rows on demand.
                S12F_Task.ShowFormTask(ctx, VCTypes.HoaDonSi, () => Db.FetchTable("sp_GetList_Master", PrineVo.Reports.ReportProcessor.GetParams(ctx.FormBKe.Report, ctx.FormBKe).ToArray()));
            }).Event("Danh sách công việc", createTask);


            // The wholesale detail list uses sp_GetList_Detail and PosBKDetailType.HoaDonBanSi.
            // Its filters add item, lot, colour and size on top of the master list's filters.
            BangKe.Of("S04F_BK_HoaDonBanSiCT").Report(new ReportDef().WithStore("sp_GetList_Detail")
                                
                .WithSystemParam()
                .WithSubTotalCols("SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboKhoHang("MaKho", "Kho nhập", "")
                .ComboNhanVien("NVKD", "Nhân viên KD", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboLotDate("IdLot", "Số lô", "")
                .ComboMauSac("MaMau", "Màu sắc", "")
                .ComboSize("MaSize", "Size", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKDetailType.HoaDonBanSi)
                .AddComboInt("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("0", "Hóa đơn sỉ", "1", "Hóa đơn lẻ", "3", "Tất cả"))
                   )
                .Event("Truy vấn đơn đặt hàng", ActionDonDatHang_Refs)
                 .Event("Tạo phiếu trả hàng", ctx =>
                 {
                     // One return slip can belong to only one customer, so a selection that spans
                     // several MaKH values is refused with a warning.
                     int CountKH = ctx.g.CountListAll("MaKH");
                     if (CountKH > 1)
                     {
                         Msg.Warning(@"Không thể tạo 1 phiếu trả hàng cho 2 đối tượng khách hàng");
                         return;
                     }
                     // The selected invoice IDs, their SoCT values and their line IDs are handed
                     // over in the OnLoadHDS callback, so the return form fills itself when it
                     // loads.
                     var f = new S04F_PhieuTraHangKH("");
                     f.OnLoadHDS = delegate (S04F_PhieuTraHangKH form)
                     {
                         form.FromHDS(ctx.g.ID1List, ctx.g.colList("SoCT"), ctx.g.colList("ID"));
                     };
                     ctx.ShowForm(f);

                 })
                 .Event("Truy vấn phiếu thu tiền", ActionPhieuThuTien_Ref)
                 .Event("Thiết lập báo cáo % NVKD", ctx =>
                 {
                     // The policy form is owned by the list form that opened it.
                     var frm = new FrmSalesPolicy();
                     frm.Owner = ctx.FormBKe;
                     frm.Show();
                 })
                 .Event("Copy", copy)
            .OnNewEdit(actionOpenForm);

        }

        

        /// <summary>
        /// Turns a value into a Unicode SQL string literal by doubling single quotes, so O'Hara
        /// becomes N'O''Hara'. The callers rely on this when they concatenate IDs into SQL text.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return "N'" + Convert.ToString(value).Replace("'", "''") + "'";
        }

        private static void LoadHoaDonBanLe()
        {
            void onOpenForm(ActionArgs ctx)
            {
                // Unlike the other list actions, this opens the retail form with MainUI.Show and
                // true instead of ctx.ShowForm.
                var f = PosForm.BanHang_HDBanLe(ctx.ID1, false);
                MainUI.Show(f, true);
            }

            // The retail master list sends LoaiCT as a hidden empty value. Its delete uses the
            // same DeleteHDSi as the wholesale list but passes only the current row's ID1 and ID2,
            // not the selection lists.
            BangKe.Of("S04F_BK_HoaDonBanLe").Report(new ReportDef().WithStore("sp_GetList_Master")                                .WithSystemParam()
                .WithSubTotalCols("SoLuong", "TienHang", "TienThue", "TienCK", "TongTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboNhanVien("NVKD", "NV mua", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanLe)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                )
            .OnNewEdit(onOpenForm)
                .Event("Kiểm tra tổng tiền chứng từ", ctx => PosBanHangs.UpdateTongTien_Info(1))
                .OnDelete(ctx => PosBanHangs.DeleteHDSi(ctx.g.ID1, ctx.g.ID2));

            // The retail detail list is grouped by SoCT, and WithShowOnGroup pairs MaHang with
            // MaKH and TenHang with TenKH for display on group rows.
            BangKe.Of("S04F_BK_HoaDonBanLeCT").Report(new ReportDef().WithStore("sp_GetList_Detail")                                .WithSystemParam()
            .WithGroupBy("SoCT")
            .WithShowOnGroup("MaHang", "MaKH")
            .WithShowOnGroup("TenHang", "TenKH")
            .WithSubTotalCols("SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboKhoHang("MaKho", "Kho nhập", "")
                .ComboNhanVien("NVKD", "Nhân viên KD", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboLotDate("IdLot", "Số lô", "")
                .ComboMauSac("MaMau", "Màu sắc", "")
                .ComboSize("MaSize", "Size", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKDetailType.HoaDonBanLe)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                ).OnNewEdit(onOpenForm);

        }

        private static void LoadPhieuTra()
        {
            void onOpenForm(ActionArgs ctx)
            {
                // Opens the customer return form for the selected slip. Both return lists use this
                // for new and edit.
                ctx.ShowForm(PosForm.BanHang_TraHangKH(ctx.ID1));
            }

            // The return master list has the SyncPhieuTraKH sync adapter, and its delete passes
            // the selected ID1 and ID2 lists to DeleteTraHangKH.
            BangKe.Of("S04F_BK_PhieuTraHangKH").Report(new ReportDef().WithSyncAdapter(typeof(SyncPhieuTraKH)).WithStore("sp_GetList_Master")                                .WithSystemParam()
                .WithSubTotalCols("TienHang", "TongTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboNhanVien("NVKD", "NV mua", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.TraHangKH)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                ).OnNewEdit(onOpenForm)
                .OnDelete(ctx => PosBanHangs.DeleteTraHangKH(ctx.g.ID1List, ctx.g.ID2List));

            // The return detail list is grouped by SoCT and filtered by Type
            // PosBKDetailType.TraHangKH.
            BangKe.Of("S04F_BK_PhieuTraHangKHCT").Report(new ReportDef().WithStore("sp_GetList_Detail")                                .WithSystemParam()
            .WithGroupBy("SoCT")
                    .WithSubTotalCols("ThanhTien", "ThanhTien")
                    .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboKhoHang("MaKho", "Kho nhập", "")
                .ComboNhanVien("NVKD", "Nhân viên KD", "")
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboLotDate("IdLot", "Số lô", "")
                .ComboMauSac("MaMau", "Màu sắc", "")
                .ComboSize("MaSize", "Size", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, PosBKDetailType.TraHangKH)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                ).OnNewEdit(onOpenForm);
        }

        /// <summary>
        /// Each Refs.Add entry pairs a title caption with a RefItem whose loader receives a
        /// document ID and returns the related documents as a table.
        /// </summary>
        private static void LoadRef()
        {
            // Starting from an invoice ID1, this returns the sales orders that the invoice's item
            // lines point to through ID1Ref. DISTINCT collapses orders that several lines
            // reference.
            Refs.Add("S04F_DonDatHangBan_Ref").WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang.g"))
                .WithRefs(Refs.RefItem("Danh sách đơn hàng bán", "S04F_BK_DonDatHang.g", LoaiCT.DHB).WithGetData(id => Db.QueryReturnTable(
                        @"SELECT DISTINCT  a.* FROM dbo.S04T_DonDatHangBan_INFO a WITH(NOLOCK) WHERE ID1 IN ( SELECT ID1Ref FROM dbo.S04T_HOADONBAN_ITEM WITH(NOLOCK) WHERE ID1 = @ID1)", "@ID1", SqlDbType.NVarChar, id))
                );
            // The reverse direction: invoices that have an item line with ID1Ref equal to the
            // given ID, skipping cancelled ones (a null huy counts as 0).
            Refs.Add("S04F_HoaDonBanSi").WithOnTitle(g => I18n.GetFormCaption("S04F_BK_HoaDonBanSi"))
                .WithRefs(Refs.RefItem("Hóa đơn bán/Phiếu giao hàng", "S04F_BK_HoaDonBanSi.g", LoaiCT.HDBH).WithGetData(id => Db.QueryReturnTable(
                        @"SELECT DISTINCT a.* FROM dbo.S04T_HOADONBAN_INFO a WITH(NOLOCK) INNER  JOIN dbo.S04T_HOADONBAN_ITEM b WITH(NOLOCK) ON a.ID1 = b.ID1 WHERE b.ID1Ref=@ID1 and isnull(a.huy,0) = 0", "@ID1", SqlDbType.NVarChar, id))
                );
            // The first branch takes receipts linked directly through ID1Ref whose LoaiPhieu is
            // not 'TCN'. The second takes receipts linked through S05T_ThuChiTien_CN lines with
            // MaHD equal to the ID. UNION ALL does not remove rows that appear in both branches.
            Refs.Add("S05F_PhieuThuTien_TCN").WithOnTitle(g => I18n.GetFormCaption("S05F_PhieuThuTien_TCN"))
                .WithRefs(Refs.RefItem("Danh sách phiếu thu", "S05F_BK_PhieuThuTien_TM.g", LoaiCT.TCN).WithGetData(id => Db.QueryReturnTable(
                        @"SELECT DISTINCT a.*,b.Ten_V AS TenHinhThucTT FROM dbo.S05T_ThuChiTien a WITH(NOLOCK) LEFT JOIN dbo.S00T_HinhThucTT b ON a.HinhThuc = b.Ma  WHERE a.ID1Ref = @ID1 and isnull(a.huy, 0) = 0 and LoaiPhieu <> 'TCN' UNION ALL SELECT DISTINCT a.*,c.Ten_V AS TenHinhThucTT FROM dbo.S05T_ThuChiTien a WITH(NOLOCK) LEFT JOIN dbo.S00T_HinhThucTT c ON a.HinhThuc = c.Ma INNER JOIN S05T_ThuChiTien_CN b ON a.ID1 = b.ID1  WHERE b.MaHD = @ID1 and isnull(a.huy, 0) = 0", @"@ID1", SqlDbType.NVarChar, id))
                );
            // Returns the purchase orders whose item lines reference the given ID through ID1Ref,
            // excluding cancelled ones.
            Refs.Add("S03F_DonDatHangMua").WithOnTitle(g => I18n.GetFormCaption("S03F_BK_DonDatHang"))
                .WithRefs(Refs.RefItem("Đơn hàng mua", "S03F_BK_DonDatHang.g", LoaiCT.DHM).WithGetData(id => Db.QueryReturnTable(
                        @"SELECT DISTINCT a.* FROM dbo.S03T_DonDatHangMua_INFO a WITH(NOLOCK) INNER JOIN dbo.S03T_DonDatHangMua_ITEM b WITH(NOLOCK) ON a.ID1 = b.ID1 WHERE b.ID1Ref=@ID1 and isnull(a.huy,0) = 0", @"@ID1", SqlDbType.NVarChar, id))
                );
        }
    }
}
