/*
 * Registers the purchasing list screens through the BangKe builder, plus one lookup source through
 * Refs, all in a single call to Load. Each loader first builds Action<ActionArgs> handlers for
 * copy, edit, delete, lookups and bulk actions. It then hands the same handler objects to its
 * screens, so a master screen (sp_GetList_Master) and its detail screen (sp_GetList_Detail) behave
 * alike. Hidden Type and LoaiCT parameters go out with each query, which lets one stored procedure
 * serve several screens. A few events are attached only when PosThietLap.AP_CloseOrder or
 * Approver.IsApprover is true at the moment Load runs.
 */
using EvteRo.Pos_MuaHang;
using System;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using TalriRo.DataFuncs;
using LoadRefs = TalriRo.DataFuncs.LoadRefs;
using EvteRo.DataSync;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using System.Data;
using static EvteRo.Pos_Kho.PosKhos;
using static EvteRo.Pos_MuaHang.PosMuaHangs;
using System.Linq;
using EvteRo.Pos_Kho;

namespace EvteRo.Modules
{
    /// <summary>
    /// Holds no state of its own. Everything it does is registration with BangKe and Refs, reached
    /// through Load.
    /// </summary>
    public static class BKMuaHang
    {
        /// <summary>
        /// Runs every loader in sequence. The AP_CloseOrder and IsApprover flags are read only
        /// here, so changing them later does not add or remove the conditional events until Load
        /// runs again.
        /// </summary>
        public static void Load()
        {
            LoadDonHang();
            LoadHoaDon();
            LoadPhieuTra();
            LoadYeuCauMuaHang();
            LoadRef();
        }
        static void LoadRef()
        {
            // The key S04F_DonDatHangBan registered here is the same key that LoadDonHang's
            // showRef passes to FormRef.Start, so renaming one side breaks that lookup. GetData
            // receives a semicolon-separated ID string, which S00F_XuLyCatChuoi splits into rows.
            // For example, "A;B" returns the rows whose ID1 is A or B, excluding rows whose huy is
            // non-zero; a null huy counts as 0. The IDs travel as a parameter, not as SQL text.
            Refs.Add("S04F_DonDatHangBan")
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang"))
                .WithRefs(Refs.RefItem($"Đơn hàng bán", "S04F_BK_DonDatHang.g",
                                LoadRefs.LoaiCT.DHB)
                    .WithGetData(
                    id => Db.QueryReturnTable($"SELECT * FROM dbo.S04T_DonDatHangBan_INFO WHERE ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1,';')) and isnull(huy,0) = 0",
                            "@ID1", SqlDbType.NVarChar, id))
                );
        }
        static void LoadDonHang()
        {
            // Differs from edit_click only in passing true as the second argument to
            // PosForm.MuaHang_DonHang. Both the master and detail order screens share this
            // handler.
            var copy_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_DonHang(ctx.ID1, true)));
            // Reads ID1Ref and ID2Ref from the current row of ctx.g and opens a FormRef on the
            // Refs entry registered in LoadRef. The row must carry both columns for the form to
            // receive a code and a name.
            var showRef = new System.Action<ActionArgs>(ctx =>
            {
                var frm = new FormRef();
                frm.Code  = CoreCols.GetString("ID1Ref",ctx.g);
                frm.Name  = CoreCols.GetString("ID2Ref",ctx.g);
                frm.Start(ctx.g, "S04F_DonDatHangBan");
                frm.Show();
            });

            var edit_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_DonHang(ctx.ID1, false)));
            // Passes the whole selection as two parallel lists, ID1List and ID2List, rather than
            // the focused row alone. Only the master screen gets this handler, so orders can be
            // deleted only from there.
            var delete_click = new System.Action<ActionArgs>(ctx => PosMuaHangs.DeleteDonHangMua(ctx.g.ID1List, ctx.g.ID2List));
            // Ignores the selected rows. It asks PosBanHangs to update totals for the whole
            // DonDatHangMua master, so the cost grows with the table, not with the selection.
            var rpt_check_total = new System.Action<ActionArgs>(ctx => PosBanHangs.UpdateTongTien_Info(PosBanHangs.PosWhichMaster.DonDatHangMua));


            // Shared default for the supplier, supplier-group and warehouse combos and for the
            // hidden LoaiCT value, so all order screens send the same value when no filter is
            // chosen.
            const string none_value = "";
           var DonHangMuaMaster =  BangKe.Of("S03F_BK_DonDatHang")
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(SyncDonHangMua))
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "TienCoc", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboKhoHang("MaKho", "Kho hàng", none_value)
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.DonHangMua)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, none_value)
                )
                .Event("Copy", copy_click)
                .Event("Truy vấn đơn hàng bán", showRef)
                .Event("Kiểm tra tổng tiền chứng từ", rpt_check_total)
                .OnNewEdit(edit_click)
                .OnDelete(delete_click);

            // Has no sync adapter and no OnDelete. Its Type is not hidden but chosen by the user
            // from a combo offering codes 10 and 11, so the detail query changes with that choice.
            var DonHangMuaDetail = BangKe.Of("S03F_BK_DonDatHangCT")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "ThanhTien", "SoLuong" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac("MaMau", "Màu sắc")
                    .ComboSize("MaSize", "Size")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, none_value)
                    .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName( "10","Xem theo ngày nhận hàng", 
                                                                        "11","Xem theo ngày lập đơn hàng"))
                )
                .Event("Copy", copy_click)
                .Event("Truy vấn đơn hàng bán", showRef)
                .OnNewEdit(edit_click);

            // When this setting is on, both order screens get the same close action. It closes the
            // focused order by ID1 and then calls ctx.btnF6_Click directly.
            if (PosThietLap.AP_CloseOrder)
            {
                DonHangMuaMaster.Event("Đóng đơn hàng ",ctx => { PosMuaHangs.AP_CloseOrder(ctx.ID1); ctx.btnF6_Click(); });
                DonHangMuaDetail.Event("Đóng đơn hàng ",ctx => { PosMuaHangs.AP_CloseOrder(ctx.ID1); ctx.btnF6_Click(); });
            }
        }

        static void LoadYeuCauMuaHang()
        {
            // Passes "YCMH" as the document kind. This is the same string used in the approval
            // SQL, the default values and the Approver calls below, so all of them must change
            // together.
            var copy_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_YCMuaHang(ctx.ID1, true, "YCMH")));
            // Same shape as the order screen's lookup, but it starts FormRef with the key
            // S03F_DonDatHangMua instead of the key registered in LoadRef.
            var showRef = new System.Action<ActionArgs>(ctx =>
            {
                var frm = new FormRef();
                frm.Code  = CoreCols.GetString("ID1Ref",ctx.g);
                frm.Name  = CoreCols.GetString("ID2Ref",ctx.g);
                frm.Start(ctx.g, "S03F_DonDatHangMua");
                frm.Show();
            });

            // Configures the single shared S00F_KhaiBaoDuyet catalog form before DMChung.Show is
            // called with the same key. The SQL limits rows to LoaiCT 'YCMH', and WithDfValue
            // supplies name/value pairs for new rows: the info table, its key column, CapDuyet 1,
            // and NgayHT. NgayHT is formatted as yyyy-MM-dd HH:mm:ss from the local clock at the
            // moment of the click.
            var showDuyet = new System.Action<ActionArgs>(ctx =>
            {
                var frm = DMChung.GetSingle("S00F_KhaiBaoDuyet");
                frm.WithSQL(@"
                       select * from S00T_KhaiBaoDuyet where  LoaiCT = 'YCMH'
                ")
                .WithDfValue("LoaiCT", "YCMH",
                             "tblInfo", "S03T_YCMuaHang_INFO",
                             "fKey", "ID1",
                             "CapDuyet", "1",
                             "NgayHT", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                frm.WithTenDM("Khai báo quy trình duyệt email"); ctx.ShowForm(DMChung.Show("S00F_KhaiBaoDuyet"));
            });
            // Uses ctx.g.ID1 and the ApprovalStatus of the current row, not ID1List, so only the
            // focused request is passed on, together with its status as text.
            var createFromYCMH = new System.Action<ActionArgs>(ctx =>
             {
                 PosMuaHangs.CreateDHM_FromYCMH(ctx.g.ID1 ,CoreCols.GetString("ApprovalStatus",ctx.g));
             });

            var edit_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_YCMuaHang(ctx.ID1, false, "YCMH")));
            // Reads ApprovalStatus from the focused row as an int, while createFromYCMH reads the
            // same column as a string. The status belongs to the focused row even when several
            // rows are selected in the lists.
            var delete_click = new System.Action<ActionArgs>(ctx => PosMuaHangs.DeleteYeuCauMuaHang(ctx.g.ID1List, ctx.g.ID2List,CoreCols.GetInt("ApprovalStatus", ctx.g)));


            const string none_value = "";
            // The only screen for this document kind, a detail-level list. Copy, approval setup,
            // order creation, lookup, edit and delete are all hung on it. The user picks Type from
            // codes 13 and 14.
            var BKYCMuaHang =  BangKe.Of("S03F_BK_YCMuaHangCT")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "ThanhTien", "SoLuong" })
                    .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("13", "Xem theo ngày lập",
                                                                        "14", "Xem theo ngày cần hàng"))
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac("MaMau", "Màu sắc")
                    .ComboSize("MaSize", "Size")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, none_value)
                )
                .Event("Copy", copy_click)
                .Event("Khai báo duyệt", showDuyet)
                .Event("Tạo đơn hàng mua", createFromYCMH)
                .Event("Truy vấn đơn hàng mua", showRef)
                .OnNewEdit(edit_click)
                .OnDelete(delete_click);


                // Approval events exist only for approvers. Release is called with codes 3 and 1,
                // and Approval with 97 and 99. Each passes ctx.btnF6_Click as a callback instead
                // of calling it directly, unlike the close-order events.
                if (Approver.IsApprover)
                {
                    BKYCMuaHang
                        .Event("Đề nghị duyệt ", ctx => { Approver.Release(ctx.ID1, "YCMH", "3", () => ctx.btnF6_Click()); })
                         .Event("Xét duyệt ", ctx => { Approver.Approval(ctx.ID1, "YCMH", "97", () => ctx.btnF6_Click()); })
                         .Event("Hủy đề nghị duyệt ", ctx => { Approver.Release(ctx.ID1, "YCMH", "1", () => ctx.btnF6_Click()); })
                         .Event("Hủy xét duyệt ", ctx => { Approver.Approval(ctx.ID1, "YCMH", "99", () => ctx.btnF6_Click()); });
                }
        }
        static void LoadHoaDon()
        {
            // Copy for invoices of kind HDMH. The next line is the same call with HDGC. Each
            // screen below picks the variant that matches its hidden LoaiCT.
            var copy_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_HDMua(ctx.ID1, true, "HDMH")));
            var copy_gc_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_HDMua(ctx.ID1, true, "HDGC")));
            // Resolves the order linked to the focused invoice through GetIDDonHangOfHoaDon and
            // opens that order form in edit mode. All four invoice screens share this handler,
            // whatever their kind.
            var showRef = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_DonHang(PosMuaHangs.GetIDDonHangOfHoaDon(ctx.ID1),false)));

            var edit_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_HDMua(ctx.ID1, false, "HDMH")));
            var delete_click = new System.Action<ActionArgs>(ctx => PosMuaHangs.DeleteHoaDonMua(ctx.g.ID1List, ctx.g.ID2List));
            var edit_gc_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_HDMua(ctx.ID1, false, "HDGC")));
            // Recomputes totals for the HoaDonMua master as a whole. It is attached only to the
            // HDMH master screen.
            var rpt_check_total = new System.Action<ActionArgs>(ctx => PosBanHangs.UpdateTongTien_Info(PosBanHangs.PosWhichMaster.HoaDonMua));

            // Loads item rows joined to their header for every selected invoice. The aliases
            // reshape the columns for Create_PXK: TenHang2 appears twice, once as TenHang; DonGia
            // becomes GiaVon; TienHang is returned both as ThanhTien and under its own name.
            var createPXKAction = new Action<ActionArgs>(ctx =>
            {
                var t = Db.QueryReturnTable(@"SELECT a.ID1,b.ID2,a.MaHang,a.TenHang2,a.MaBienThe,a.TenHang2 AS TenHang, a.SoLuong,a.SoLuongCW
,a.DoDai,a.DoRong,a.DoDay,a.SoLuongM2,a.CongThuc,a.HSQDCW,a.MaKho,a.MaDVT,a.ID,a.MaDVTCW,b.MaHopDong,b.MaDA,a.DonGia AS GiaVon,a.TienHang as ThanhTien,a.TienHang
FROM dbo.S03T_HoaDonMua_ITEM a WITH (NOLOCK) INNER JOIN dbo.S03T_HoaDonMua_INFO b(NOLOCK) ON a.ID1 = b.ID1
WHERE a.ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1,';'))",
                    "@ID1", SqlDbType.NVarChar, ctx.g.ID1List);

                // Zero rows means either that nothing was selected or that the selected invoices
                // have no items. Returning here means Create_PXK is never called with an empty
                // table.
                if (t.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }

                // Create_PXK comes from the static import of PosKhos. The note passed to it is the
                // fixed prefix followed by ID2List as it stands, so the created document names
                // every invoice in the selection.
                Create_PXK(t, VCTypes.HoaDonMua, "Tạo từ hóa đơn mua " + ctx.g.ID2List);
            });


            const string none_value = "";
            // The only invoice screen with a sync adapter, a totals check and stock-issue
            // creation. The hidden Type HoaDonMua and LoaiCT HDMH separate its rows from the HDGC
            // screen, which shares the same stored procedure.
            var BKHDMua = BangKe.Of("S03F_BK_HoaDonMuaHang_HDMH")
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(SyncHoaDonMua))
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "ChiPhi", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboKhoHang("MaKho", "Kho hàng", none_value)
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.HoaDonMua)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDMH")
                )
                .Event("Copy", copy_click)
                .Event("Truy vấn đơn hàng", showRef)
                .Event("Kiểm tra tổng tiền chứng từ", rpt_check_total)
                .Event("Tạo phiếu xuất kho", createPXKAction)
                .OnNewEdit(edit_click)
                .OnDelete(delete_click);

            // Uses the HDGC handlers for copy and edit but shares delete_click, so DeleteHoaDonMua
            // removes both invoice kinds. The hidden Type is HoaDonGiaCong.
            var BKHDMuaGC = BangKe.Of("S03F_BK_HoaDonMuaHang_HDGC")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "ChiPhi", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboKhoHang("MaKho", "Kho hàng", none_value)
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.HoaDonGiaCong)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDGC")
                )
                .Event("Copy", copy_gc_click)
                .Event("Truy vấn đơn hàng", showRef)
                .OnNewEdit(edit_gc_click)
                .OnDelete(delete_click);

            // Detail screens take their Type from PosBKDetailType rather than PosBKMasterType.
            // This screen has no OnDelete, so invoices are deleted only from the master screens.
            var HDMuaDetail = BangKe.Of("S03F_BK_HoaDonMuaHangCT_HDMH")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "ChiPhi", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac("MaMau", "Màu sắc")
                    .ComboSize("MaSize", "Size")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.HoaDonMua)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDMH")
                )
                .Event("Copy", copy_click)
                .Event("Truy vấn đơn hàng", showRef)
                .OnNewEdit(edit_click);

            // Mirrors the HDMH detail screen with the HDGC handlers, the HoaDonGiaCong detail Type
            // and LoaiCT HDGC.
            var HDMuaDetailGC = BangKe.Of("S03F_BK_HoaDonMuaHangCT_HDGC")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "ChiPhi", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Kho xuất")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac("MaMau", "Màu sắc")
                    .ComboSize("MaSize", "Size")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.HoaDonGiaCong)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDGC")
                )
                .Event("Copy", copy_gc_click)
                .Event("Truy vấn đơn hàng", showRef)
                .OnNewEdit(edit_gc_click);
        }


        /// <summary>
        /// Return documents get only edit and delete, with no copy, lookup or bulk events. Neither
        /// screen is kept in a variable because nothing is attached after the chains are built.
        /// </summary>
        static void LoadPhieuTra()
        {
            // Always passes false, since this section has no copy handler.
            var edit_click = new System.Action<ActionArgs>(ctx => ctx.ShowForm(PosForm.MuaHang_TraHangNCC(ctx.ID1, false)));
            var delete_click = new System.Action<ActionArgs>(ctx => PosMuaHangs.DeleteTraHangNCC(ctx.g.ID1List, ctx.g.ID2List));


            const string none_value = "";
            // The master screen uses the SyncPhieuTraNCC adapter and subtotals only TienHang and
            // TongTien. The hidden Type is PosBKMasterType.TraHangNCC.
            BangKe.Of("S03F_BK_PhieuTraHangNCC")
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(SyncPhieuTraNCC))
                    .WithStore("sp_GetList_Master")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboKhoHang("MaKho", "Kho hàng", none_value)
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboNhanVien("NVKD", "NV mua")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.TraHangNCC)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, none_value)
                )
                .OnNewEdit(edit_click)
                .OnDelete(delete_click);


            // The detail screen shares edit_click with the master but has no delete. The hidden
            // Type comes from PosBKDetailType.TraHangNCC.
            BangKe.Of("S03F_BK_PhieuTraHangNCCCT")
                .Report(new ReportDef()
                    .WithStore("sp_GetList_Detail")
                    .WithSystemParam(true, true, true, true)
                    .WithSubTotalCols(new string[] { "TienHang", "TongTien" })
                    .ComboNCC("MaKH", "Nhà cung cấp", none_value)
                    .ComboNhomKH("NhomKH", "Nhóm Nhà cung cấp", none_value)
                    .ComboMaHang()
                    .ComboNhomHang()
                    .ComboKhoHang("MaKho", "Kho nhập")
                    .ComboNhanVien("NVKD", "Nhân viên KD")
                    .ComboNhanVien("NVLP", "NV Lập phiếu")
                    .ComboLotDate("IdLot", "Số lô")
                    .ComboMauSac("MaMau", "Màu sắc")
                    .ComboSize("MaSize", "Size")
                    .ComboChiNhanh("MaCN", "Chi nhánh")
                    .ComboBoPhan("MaBP", "Bộ phận")
                    .CheckboxHuy()
                    .AddHidden("Type", SqlDbType.Int, (int)PosBKDetailType.TraHangNCC)
                    .AddHidden("LoaiCT", SqlDbType.NVarChar, none_value)
                )
                .OnNewEdit(edit_click);
        }
    }
}
