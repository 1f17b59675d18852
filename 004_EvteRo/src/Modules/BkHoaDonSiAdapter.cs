/*
 * Registers the wholesale sales invoice listing, filled by sp_GetList_Master with Type
 * PosBKMasterType.HoaDonBanSi. Its actions open PosForm.BanHang_HDBanSi. WithEvents attaches named
 * row actions to the grid's current or selected rows through ctx.g. These actions change status,
 * bulk-edit invoice numbers, post or unpost entries, build a purchase invoice, assign tasks and
 * open related documents. Several actions end with ctx.btnF6_Click so the grid reloads after a
 * write. The static query and setup helpers are internal so the detail listing can register them
 * too.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.DataSync;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common.Setting;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Modules
{
    [MenuForm("lblS206_BKHoaDonSi", "S04F_BK_HoaDonBanSi")]
    public class BkHoaDonSiAdapter : BangKeAdapter
    {
        /// <summary>
        /// Unlike the retail listing, this adds a SyncHoaDonSi sync adapter, a TrangThaiCT status
        /// lookup, a ThanhTien subtotal and a LoaiCT filter with the codes HDBH, HDBLe and ALL.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithSyncAdapter(typeof(SyncHoaDonSi))
           .WithStore("sp_GetList_Master").WithSystemParam(true, true, true, true).WithSubTotalCols(
                new string[] { "SoLuong", "TienHang", "TienThue", "TienCK", "TongTien", "ThanhTien" }).
            AddLookup("TrangThaiCT", "Tình trạng", "TrangThaiCTLookup").
            ComboMaKH("MaKH", "Khách hàng").ComboNhomKH("NhomKH", "Nhóm khách hàng").
            ComboKhoHang("MaKho", "Kho hàng").
            ComboNhanVien("NVLP", "NV Lập phiếu").
            ComboNhanVien("NVKD", "NV mua").
            ComboChiNhanh("MaCN", "Chi nhánh").
            ComboBoPhan("MaBP", "Bộ phận").
            CheckboxHuy().
            AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi).
            AddComboText("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("HDBH", "Hóa đơn sỉ", "HDBLe", "Hóa đơn lẻ", "ALL", "Tất cả"));
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi(ctx.ID1, true);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi(ctx.ID1);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_HDBanSi("");
        public override void OnDelete(ActionArgs ctx)
        {
            // The ID1List and ID2List lists are passed, so every selected invoice is deleted in
            // one call.
            PosBanHangs.DeleteHDSi(ctx.g.ID1List, ctx.g.ID2List, null);
        }
        public override void WithEvents()
        {
            void CapNhatTrangThai(ActionArgs ctx)
            {
                // The action does nothing unless PosThietLap.AR_QuanLyTinhTrang_HDS is enabled.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS == false) return;
                // TrangThaiCT is selected twice, once aliased TrangThaiOld, so the dialog shows
                // the stored status beside the editable new one.
                var SQL = "select ID1,ID2 " +
                ", TrangThaiCT as TrangThaiOld" +
                ",TrangThaiCT " +
                " from S04T_HOADONBAN_INFO with (nolock) where ID1 = '" + ctx.g.ID1?.Replace("'", "''") + "'";
                DynamicViewDefinition view = DynamicViewDefinition.New("UpdateTrangThaiCT", "Cập nhật trạng thái")
                .WithSqlSelect(SQL).AddTextbox("ID2", "Số chứng từ").AddTextbox("TrangThaiOld", "Trạng thái hiện tại").AddLookup("TrangThaiCT", "Trạng thái mới", "TrangThaiCTLookup").
                WithOnSave(delegate (DynamicViewDefinition parameters, DataTable dt)
                {
                    // Before writing, the amount already paid is checked. For example, if
                    // tienDaTra is 500 and getTypeGhiSo returns false for the chosen status, a
                    // warning is shown and the method returns. Neither the status nor the ledger
                    // is changed in that case.
                    var id1 = dt.Rows[0]["ID1"].ToString();
                    var tienDaTra = PosBanHangs.GetTienDaTraHDS(id1);
                    var typeGhiSo = PosBanHangs.getTypeGhiSo(dt.Rows[0]["TrangThaiCT"].ToString(), "HDBanSi", "cboTrangThaiCT");
                    if (tienDaTra > 0 && !typeGhiSo)
                    {
                        Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + dt.Rows[0]["TrangThaiCT"].ToString(), null);
                        return;
                    }
                    Db.QueryNonQuery("update S04T_HOADONBAN_INFO set TrangThaiCT = @trangthaict where id1 = @id1 ",
                      "@trangthaict", SqlDbType.NVarChar, dt.Rows[0]["TrangThaiCT"].ToString(),
                      "@id1", SqlDbType.NVarChar, dt.Rows[0]["ID1"].ToString());

                    // A status that getTypeGhiSo accepts gives type 0, otherwise 1. These are the
                    // same codes the Ghi sổ (0) and Khôi phục sổ (1) actions pass to GhiSoBangKe.
                    int type = typeGhiSo ? 0 : 1;
                    PosBanHangs.GhiSo(dt.Rows[0]["ID1"].ToString(), VCTypes.HoaDonSi, VCTypes.HoaDonSi, type);
                }).
                WithReload(delegate (DynamicViewDefinition a, AfterCloseEventHandler b)
                {
                    // After the dialog closes, the listing is re-queried so the grid shows the new
                    // status.
                    ctx.btnF6_Click();
                });

                DynamicViewFactory.ShowView(view);
            }
            void CapNhatSoHoaDon(ActionArgs ctx)
            {
                // This bulk edit is available only when the PosThietLap.BKHDSiBulkUpdateHoaDon
                // setting is on.
                if (PosThietLap.BKHDSiBulkUpdateHoaDon == false) return;

                var table = "S04T_HOADONBAN_INFO";
                var IDField = "ID1";
                // Only selected invoices with Huy = 0 are loaded. SoHoaDon and NgayHoaDon are the
                // only fields added as editable parameters.
                var SQL = "select ID1,ID2,SoHoaDon,NgayHoaDon,TongTien" +
                " from " + table + " where Huy = 0 and " + IDField + " in (" + ctx.g.colList("ID1", ",", true) + ")";
                DynamicViewDefinition view = DynamicViewDefinition.New("S04F_BK_HoaDonBanSi.gBulkUpdate", "Cập nhật số hóa đơn")
                .WithSqlSelect(SQL).AddTextbox("SoHoaDon", "Số hóa đơn").AddCustomDate("NgayHoaDon", "Ngày hóa đơn");
                // Each row becomes its own UPDATE with one "Name = @Name" per dialog parameter,
                // and the values are passed as flat name, type, value triples with ID1 appended
                // last as the key. With the two parameters this gives "set SoHoaDon =
                // @SoHoaDon,NgayHoaDon = @NgayHoaDon where ID1 = @ID1" and nine values.
                view.WithOnSave(new Action<DynamicViewDefinition, DataTable>((DynamicViewDefinition definition, DataTable dt) =>
                    {
                        foreach (System.Data.DataRow _Row in dt.Rows)
                        {
                            // The lists are rebuilt per row so each statement carries only that
                            // row's values.
                            var listSql = new System.Collections.Generic.List<string>();
                            var listp = new System.Collections.Generic.List<object>();
                            foreach (PrineVo.Reports.IReportParam _Params in definition.Parameters)
                            {
                                listSql.Add(_Params.Name + " = @" + _Params.Name);
                                listp.Add("@" + _Params.Name);
                                listp.Add(_Params.DbType);
                                listp.Add(_Row[_Params.Name]);
                            }
                            var strSql = string.Join(",", listSql);
                            var sqlSave = "update " + table + " set " + strSql + " where " + IDField + " = @" + IDField;
                            listp.Add("@" + IDField);
                            listp.Add(SqlDbType.NVarChar);
                            listp.Add(TalriRo.CoreCols.GetString(IDField, _Row));

                            PrineVo.Db.QueryNonQuery(sqlSave, listp.ToArray());
                        }
                        // The grid is reloaded once, after all rows are written.
                        ctx.btnF6_Click();

                    }));
                view.BulkMode = true;
                DynamicViewFactory.ShowView(view);
            }
            void TaoHDMH(ActionArgs ctx)
            {
                // This loads the item lines of every selected invoice. ctx.g.ID1List is split on
                // ';' by S00F_XuLyCatChuoi, and TenHang2 is returned twice so the result also has
                // a TenHang column.
                var dtbSelect = Db.QueryReturnTable(@"SELECT a.ID1,b.ID2,a.MaHang,a.TenHang2,a.MaBienThe,a.TenHang2 AS TenHang, a.SoLuong,a.SoLuongCW
,a.DoDai,a.DoRong,a.DoDay,a.SoLuongM2,a.CongThuc,a.HSQDCW,a.MaKho,a.MaDVT,a.ID,a.MaDVTCW
FROM dbo.S04T_HOADONBAN_ITEM a WITH (NOLOCK) INNER JOIN dbo.S04T_HOADONBAN_INFO b(NOLOCK) ON a.ID1 = b.ID1
WHERE a.ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))",
                    "@ID1List", SqlDbType.NVarChar, ctx.g.ID1List);
                // With no lines found, an info message is shown and no purchase form is opened.
                if (dtbSelect.Rows.Count < 1)
                {
                    Msg.Info($@"Chưa chọn dữ liệu , vui lòng kiểm tra lại", "");
                    return;
                }
                var frmHDMH = new Pos_MuaHang.S03F_HoaDonMuaHang();
                // The callback is assigned before ShowChungTu, so the purchase invoice is filled
                // from the sales lines through FromHDBH.
                frmHDMH.OnLoadHDMH = frm =>
                {
                    frm.FromHDBH(dtbSelect, VCTypes.HoaDonSi, "Tạo từ hóa đơn bán hàng");
                };
                MainUI.ShowChungTu(frmHDMH, null);
            }
            void PhanCongViec(ActionArgs ctx)
            {
                // The task form gets a loader that re-runs sp_GetList_Master with the listing's
                // current report parameters, so it sees the same rows as the grid.
                Crm.S12F_Task.ShowFormTask(ctx, VCTypes.HoaDonSi,
                        () => Db.FetchTable("sp_GetList_Master",
                        PrineVo.Reports.ReportProcessor.GetParams(ctx.FormBKe.Report, ctx.FormBKe).ToArray()));
            }
            void ListPhanCongViec(ActionArgs ctx)
            {
                var frm = DMChung.GetSingle("S04S_PhanCongViec")?.
                    WithDfValue("ID1", ctx.g.ID1, "ID2", ctx.g.ID2, "LoaiCT", "HDBH", "NgayChungTu", CoreCols.GetDateTime("NgayLap", ctx.g).ToString("yyyy-MM-dd")).
                    WithTenDM("Chứng từ: " + ctx.g.ID2 + " , Khách hàng: " + CoreCols.GetString("TenKH", ctx.g)).
                    WithSQL(@"SELECT * from CRM_CongViec WITH(NOLOCK) where  ID1 = '" + ctx.g.ID?.Replace("'", "''") + "' and LoaiCT = '" + VCTypes.HoaDonSi + @"'");
                ctx.ShowForm(DMChung.Show("S04S_PhanCongViec"));
            }
            Event("Cập nhật tính trạng", CapNhatTrangThai);
            Event("Truy vấn đơn đặt hàng", TruyVanDonHang);
            Event("Truy vấn phiếu thu tiền", TruyVanPT);
            Event("Tạo hóa đơn mua", TaoHDMH);
            Event("Kiểm tra tổng tiền chứng từ", ctx => PosBanHangs.UpdateTongTien_Info(1));
            // Ghi sổ and Khôi phục sổ both call GhiSoBangKe on every selected ID1 with the HDBH
            // type, differing only in the 0 or 1 flag.
            Event("Ghi sổ", ctx => PosBanHangs.GhiSoBangKe(ctx.g.ID1List, "HDBH", "HDBH", 0));
            Event("Khôi phục sổ", ctx => PosBanHangs.GhiSoBangKe(ctx.g.ID1List, "HDBH", "HDBH", 1));
            Event("Cập nhật số hóa đơn", CapNhatSoHoaDon);
            Event("Phân công việc", PhanCongViec);
            Event("Danh sách công việc", ListPhanCongViec);

        }
        /// <summary>
        /// The focused row's ID1 and ID2 become the FormRef's Code and Name. The form is shown and
        /// then started with the sales order reference code.
        /// </summary>
        internal static void TruyVanDonHang(ActionArgs ctx)
        {
            var frm = new FormRef();
            frm.Code = ctx.g.ID1;
            frm.Name = ctx.g.ID2;
            frm.Show();
            frm.Start(ctx.g, "S04F_DonDatHangBan_Ref");
        }
        /// <summary>
        /// This follows the same steps as TruyVanDonHang but starts FormRef with the receipt
        /// reference code.
        /// </summary>
        internal static void TruyVanPT(ActionArgs ctx)
        {
            var frm = new FormRef();
            frm.Code = ctx.g.ID1;
            frm.Name = ctx.g.ID2;
            frm.Show();
            frm.Start(ctx.g, "S05F_PhieuThuTien_TCN");

        }
        /// <summary>
        /// The sales policy form is opened modeless and owned by the listing form.
        /// </summary>
        internal static void ThietLapSales(ActionArgs ctx)
        {
            var frm = new FrmSalesPolicy();
            frm.Owner = ctx.FormBKe;
            frm.Show();
        }
        private void UpdateGioLap(ActionArgs ctx)
        {
            var SQL = "SELECT TOP(1) id1,ID2,NgayLap,NoCu,CAST(0 AS BIT) AS UpdateNoCu  FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK) WHERE ID1 = '" + ctx.g.ID1?.Replace("'", "''") + "'";
            DynamicViewDefinition view = DynamicViewDefinition.New("UpdateCKNew", "Cập nhật tỷ lệ ck mới")
            .WithSqlSelect(SQL).AddTimePicker("NgayLap", "Ngày lập").AddTextbox("NoCu", "Nợ củ").
                AddCheckbox("UpdateNoCu", "Tính toán lại nợ củ").WithReload(delegate (DynamicViewDefinition a, AfterCloseEventHandler b) { ctx.btnF6_Click(); });
            DynamicViewFactory.ShowView(view);
        }
    }
}
