/*
 * Registers the stock (Kho) list screens with the menu framework. Each registration binds a menu
 * key to a report backed by a stored procedure, plus handlers for new/edit, delete and extra
 * toolbar events. The proposal screens turn a selected proposal into a receipt or issue slip
 * through PosKhos. The quantity screen opens an editor and an Excel import, and the calculation
 * screen drives the S06S_TinhDinhMuc procedure. That procedure is called from three places that
 * differ only in @Type and the values around it: 0 from the dialog in runTinhDinhMuc, 1 for
 * posting and 2 for restoring.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using PrineVo.Reports;
using EvteRo.Pos_Kho;

namespace EvteRo.Modules
{
    /// <summary>
    /// Combined module for Kho
    /// Contains 3 methods: LoadDeNghiKho, LoadDinhLuong, LoadTinhDinhLuong
    /// </summary>
    public static class BKKho
    {
        public static void Load() {
            LoadDeNghiKho();
            LoadDinhLuong();
            LoadTinhDinhLuong();
        }


        /// <summary>
        /// Registers the receipt (DNNK) and issue (DNXK) proposal lists. Both read
        /// sp_GetList_PhieuDeNghi and differ only in the hidden LoaiCT value, their editor form and
        /// their extra event; the Type parameter and the delete handler are the same for both.
        /// </summary>
        private static void LoadDeNghiKho()
        {
            // Loads the item lines of the selected proposal by its ID1 and hands them to
            // PosKhos.Create_PNK, with a note that carries the proposal number taken from ID2.
            var onTaoPhieuNhapKho = new Action<ActionArgs>(ctx => {
                DataTable dt = Db.FetchTable("S01S_GetDataItem_PhieuDeNghi @ID1 = @ID1", "@ID1", SqlDbType.NVarChar, Convert.ToString(ctx.g.ID1) ?? "");
                PosKhos.Create_PNK(dt, VCTypes.PhieuDeNghiNK, "Tạo từ đề nghị nhập kho " + ctx.g.ID2);
            });
            MenuForms.Of("S01BK_DeNghiNK").
                Report(new ReportDef().
                WithStore("sp_GetList_PhieuDeNghi").
                    WithSystemParam(true, true, true, true).
                    WithSubTotalCols(new string[] { "TongSL", "TongTien" }).
                    ComboDoiTuong("MaKH").ComboNhomKH("NhomKH").ComboKhoHang("MaKho", "Kho nhập").ComboNhanVien("NVLP").ComboNhanVien("NVKD").ComboChiNhanh().ComboBoPhan().CheckboxHuy().
                    AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKho).
                    AddHidden("LoaiCT", SqlDbType.NVarChar, "DNNK"))
                .OnNewEdit(ctx => ctx.ShowForm(PosForm.Kho_DeNghiNK(ctx.ID1, null, false)))
                .OnDelete(ctx => PosKhos.DeleteDNNK(ctx.g.ID1List, ctx.g.ID2List))
                .Event("Tạo phiếu nhập kho", onTaoPhieuNhapKho);
            // Same steps as the receipt event, but the lines go to PosKhos.Create_PXK to build an
            // issue slip.
            var onTaoPhieuXuatKho = new Action<ActionArgs>(ctx => {
                DataTable dt = Db.FetchTable("S01S_GetDataItem_PhieuDeNghi @ID1 = @ID1", "@ID1", SqlDbType.NVarChar, Convert.ToString(ctx.g.ID1) ?? "");
                PosKhos.Create_PXK(dt, VCTypes.PhieuDeNghiXK, "Tạo từ đề nghị XK " + ctx.g.ID2);
            });
            MenuForms.Of("S01BK_DeNghiXK").
                Report(new ReportDef().
                WithStore("sp_GetList_PhieuDeNghi").
                    WithSystemParam(true, true, true, true).
                    WithSubTotalCols(new string[] { "TongSL", "TongTien" }).
                    ComboDoiTuong("MaKH").ComboNhomKH("NhomKH").ComboKhoHang("MaKho", "Kho nhập").ComboNhanVien("NVLP").ComboNhanVien("NVKD").ComboChiNhanh().ComboBoPhan().CheckboxHuy().
                    AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.NhapKho).
                    AddHidden("LoaiCT", SqlDbType.NVarChar, "DNXK"))
                .OnNewEdit(ctx => ctx.ShowForm(PosForm.Kho_DeNghiXK(ctx.ID1, null, false)))
                .OnDelete(ctx => PosKhos.DeleteDNNK(ctx.g.ID1List, ctx.g.ID2List))
                .Event("Tạo phiếu xuất kho", onTaoPhieuXuatKho);
        }

        /// <summary>
        /// Registers the quantity-definition list. Both grid ID columns are MaMon, so the ctx.ID1
        /// given to the editor form is the item code.
        /// </summary>
        private static void LoadDinhLuong()
        {
            var onNewEdit = new Action<ActionArgs>(ctx => {
                MainUI.Show(new S06F_KBDinhLuong(ctx.ID1));
            });
            MenuForms.Of("S06F_BK_KBDinhLuong")
                .Report(new ReportDef().WithStore("S06S_GetList_KBDinhLuong").WithSystemParam(false, false, true, false))
                .OnNewEdit(onNewEdit)
                .GridOptions(g => { g.Options.ColID = "MaMon"; g.Options.ColID2 = "MaMon"; })
                .Event("Import định lượng từ excel", ctx => new S06F_ImportDinhLuong().Show());
        }
        internal static void LoadTinhDinhLuong() {
            // New/edit does not open a record editor: it opens the calculation dialog from
            // runTinhDinhMuc, then calls the screen's F6 handler.
            var onNewEdit = new Action<ActionArgs>(ctx => {
                runTinhDinhMuc(ctx.ID1);
                ctx.btnF6_Click();
            });
            // Points the shared S06T_TinhDinhLuong_ITEM list at the rows whose ID1 equals the
            // selected calculation and shows it. Because of the ?. operator, a null from GetSingle
            // skips the SQL step, but Show is still called.
            var onChiTietDinhMuc = new Action<ActionArgs>(ctx => { DMChung.GetSingle("S06T_TinhDinhLuong_ITEM")?.WithSQL("select * from S06T_TinhDinhLuong_ITEM where ID1='" + SqlLiteral((object)ctx.g.ID) + "'"); ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_ITEM")); });
            var onTruyVanPhieuXuatKho = new Action<ActionArgs>(ctx => {
                // With no selected row there is nothing to look up, so no form opens.
                if (String.IsNullOrEmpty(ctx.ID1)) {
                    return;
                }
                // QueryScalar returns null for a calculation with no live issue slip; Convert.ToString
                // turns that into "", so an empty form opens. Cancelled slips (Huy = 1) are excluded.
                string ID2 = Convert.ToString(Db.QueryScalar("SELECT top(1) ID1 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID1Ref = @ID1 and isnull(Huy,0) = 0 GROUP BY ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1));
                ctx.ShowForm(PosForm.Kho_XuatKho(ID2));
            });
            // Lists non-cancelled sales invoices linked to this calculation through
            // S00T_LinkChungTu. In that table, FID1 holds the calculation ID and TID1 holds the
            // invoice ID1.
            var onDsHoaDon = new Action<ActionArgs>(ctx => { DMChung.GetSingle("S06T_TinhDinhLuong_DSHoaDon")?.WithSQL("SELECT b.* \r\nFROM dbo.S00T_LinkChungTu a INNER JOIN dbo.S04T_HOADONBAN_INFO b ON (a.TID1 = b.ID1 AND ISNULL(b.Huy,0) = 0)\r\nWHERE FID1  = '" + SqlLiteral((object)ctx.g.ID) + "'");  ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_DSHoaDon")); });
            // Posting re-runs the procedure for the selected calculation with @Type 1, using
            // today's date for both bounds, then reports success and calls the F6 handler.
            var onGhiSo = new Action<ActionArgs>(ctx => { 
                if (String.IsNullOrEmpty(ctx.ID1)) {
                    return;
                }
                // A calculation whose row has TaoPhieuXNVL set is not re-run, and the user is
                // pointed to the slip query instead.
                if (CoreCols.GetBool("TaoPhieuXNVL", ctx.g)) {
                    Msg.Info("Định mức đã tạo phiếu xuất vui lòng truy vần phiếu xuất để kiểm tra");
                    return;
                }
                // The guard above returns whenever TaoPhieuXNVL is set, so the value passed for
                // @TaoPhieuXNVL here is always false. @MaHang is empty and @AutoGS is 0.
                Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@AutoGS", SqlDbType.Bit, 0, "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaHang", SqlDbType.NVarChar, "", "@TaoPhieuXNVL", SqlDbType.Bit, CoreCols.GetBool("TaoPhieuXNVL", ctx.g), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@Type", SqlDbType.Int, 1);  Msg.Info("Thực thi thành công"); ctx.btnF6_Click();  
            });
            // Restoring is the same call as posting, with the same guards, except that @Type is 2.
            var onKhoiPhuc = new Action<ActionArgs>(ctx => {
                if (String.IsNullOrEmpty(ctx.ID1)) {
                    return;
                }
                if (CoreCols.GetBool("TaoPhieuXNVL", ctx.g)) {
                    Msg.Info("Định mức đã tạo phiếu xuất vui lòng truy vần phiếu xuất để kiểm tra");
                    return;
                }
                Db.ProcNonQuery("S06S_TinhDinhMuc", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@AutoGS", SqlDbType.Bit, 0, "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaHang", SqlDbType.NVarChar, "", "@TaoPhieuXNVL", SqlDbType.Bit, CoreCols.GetBool("TaoPhieuXNVL", ctx.g), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@Type", SqlDbType.Int, 2);  Msg.Info("Thực thi thành công");  ctx.btnF6_Click(); 
            });

            // Deletion is refused if the run is posted or if any non-cancelled slip refers to it
            // through ID1Ref. The posted flag is read from the database, not from the grid, and
            // ISNULL makes a missing flag count as not posted.
            var onDelete = new Action<ActionArgs>(ctx => {
                var GhiSo = Db.QueryScalar("SELECT isnull(GhiSo,0) GhiSo FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID1 = @ID", "@ID", SqlDbType.NVarChar, Convert.ToString(ctx.g.ID) ?? "").ToBool(false);
                if(GhiSo) {
                    Msg.Warning("Chứng từ đã ghi sổ vui lòng kiểm tra lại");
                    return;
                }
                //Kiểm tra đã tạo phiếu xuất
                string soPhieuXuat = DataUtil.QueryValueList("SELECT ID2 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID1Ref = @ID1 and isnull(Huy,0) = 0 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                if (!String.IsNullOrEmpty(soPhieuXuat)) {
                    Msg.Warning("đã tạo phiếu xuất cho định mức này. Số phiếu xuất: " + soPhieuXuat);
                    return;
                }
                // Deleting marks the row as cancelled (Huy = 1) instead of removing it.
                Db.QueryNonQuery("update dbo.S06T_TinhDinhLuong_INFO set Huy = 1 WHERE ID1 = @ID", "@ID", SqlDbType.NVarChar, Convert.ToString(ctx.g.ID) ?? "");
                Msg.SaveOk();
            });
            MenuForms.Of("BKS06_TinhDinhLuong")
                .Report(new ReportDef().WithStore("S06_GetList_TinhDinhMuc").WithSystemParam(true, true, true, false))
                .OnNewEdit(onNewEdit)
                .OnDelete(onDelete)
                .GridOptions(g => { g.Options.ColID = "ID1"; g.Options.ColID = "ID1"; g.Options.ColID2 = "ID2"; })
                .Event("Chi tiết tính định mức", onChiTietDinhMuc)
                .Event("Truy vấn phiếu xuất kho", onTruyVanPhieuXuatKho)
                .Event("DS hóa đơn tham gia tính định mức", onDsHoaDon)
                .Event("Ghi sổ", onGhiSo)
                .Event("Khôi phục", onKhoiPhuc);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, so A'B
        /// becomes A''B. A null value becomes an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return (Convert.ToString(value) ?? "").Replace("'", "''");
        }

        internal static void runTinhDinhMuc(string id)
        {
            // Supplies the dialog's starting values: no item filter, auto-post on, today's date
            // and no material issue slip.
            var query = @"
                            SELECT '' as MaHang,'1' as GhiSo,getdate() as NgayLap,  '0' as TaoPhieuXNVL
                            ";
            var parameters = DynamicViewDefinition.New("runTinhDinhMuc", "Tính định mức nguyên vật liệu")
                .WithSqlSelect(query)
                .AddCustomDate("NgayLap", "Ngày lập", DateTime.Now)
                .ComboMaHang()
                .AddCheckbox("TaoPhieuXNVL", "Tạo phiếu xuất nvl")
                .AddCheckbox("GhiSo", "Tự động ghi sổ")
                .
                WithOnSave((definition, dt) =>
                {
                    // @ID1 is empty for a new run. TuNgay and DenNgay both come from NgayLap, so
                    // choosing day D gives the range D to D. All the other values come from row 0,
                    // the dialog's only row.
                    Db.ProcNonQuery("S06S_TinhDinhMuc",
                        "@ID1",
                        SqlDbType.NVarChar,
                        "",
                        "@AutoGS",
                        SqlDbType.Bit,
                        dt.Rows[0]["GhiSo"].ToBool(false),
                        "@TuNgay",
                        SqlDbType.NVarChar,
                        DateUtils.SqlValue(dt.Rows[0]["NgayLap"].ToDateTime()),
                        "@DenNgay",
                        SqlDbType.NVarChar,
                        DateUtils.SqlValue(dt.Rows[0]["NgayLap"].ToDateTime()),
                        "@MaHang",
                        SqlDbType.NVarChar,
                        dt.Rows[0]["MaHang"].ToText(),
                        "@TaoPhieuXNVL",
                        SqlDbType.Bit,
                        dt.Rows[0]["TaoPhieuXNVL"].ToBool(false),
                        "@MaNVLap",
                        SqlDbType.NVarChar,
                        GlobalRequest.Request.EmpID,
                        "@Type",
                        SqlDbType.Int,
                        0
                        );
                });


            DynamicViewFactory.ShowView(parameters);
        }
    }
}
