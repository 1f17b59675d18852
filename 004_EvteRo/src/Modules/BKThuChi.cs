/*
 * Registers the report-list menus for fund, cash receipts, cash payments, combined money vouchers
 * and debt offsetting. Each private loader binds a menu key to a ReportDef (the stored procedure
 * that fills the list plus its filter controls) and to handlers for new/edit, delete and named
 * toolbar events. The list handlers read the selected record through ctx.ID1, ctx.ID2 and
 * ctx.SelectedRow. The inline delete handlers mark rows with Huy = 1 instead of removing them. The
 * debt-offset screens drive one stored procedure, CN_BuTruCongNo, and tell it what to do through
 * @type: 0 from the entry dialog, 1 to post and 2 to restore.
 */
using System;
using System.Data;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;

namespace EvteRo.Modules
{
    public static class BKThuChi
    {
        /// <summary>
        /// Runs each of the five registrations once. The shown code has no loader that reads
        /// results from another.
        /// </summary>
        public static void Load()
        {
            LoadNganQuy();
            LoadThu();
            LoadChi();
            LoadCTTien();
            LoadBuTruCN();
        }
        /// <summary>
        /// Debt-offset voucher list. Every action that changes data here goes through
        /// S02T_PhieuTongHop_INFO or the CN_BuTruCongNo procedure.
        /// </summary>
        private static void LoadBuTruCN()
        {
            MenuForms.Of("CN_BuTruCongNo", null)
                .Report(new ReportDef()
                    .WithStore("CN_GetList_BuTruCN")
                    .WithSystemParam(true, true, true, false))
                .OnNewEdit(ctx =>
                {
                    // Opens the offset dialog, then calls btnF6_Click on the list context. The
                    // post and restore events make the same call after they run the procedure.
                    ShowBuTruCN(ctx.ID1);
                    ctx.btnF6_Click();
                })
                .OnDelete(ctx =>
                {
                    // isnull makes a missing GhiSo count as not posted. The voucher is found by
                    // the selected row's ID, matched against ID1.
                    var ghiSo = Fields.ToBool(Db.QueryScalar("SELECT isnull(GhiSo,0) GhiSo FROM dbo.S02T_PhieuTongHop_INFO WHERE ID1 = @ID1",
                        "@ID1", SqlDbType.NVarChar, ctx.SelectedRow.ID));
                    // A posted voucher is refused with a warning. Only an unposted one gets Huy =
                    // 1.
                    if (ghiSo)
                    {
                        Msg.Warning("Chứng từ đã ghi sổ vui lòng kiểm tra lại", null);
                    }
                    else
                    {
                        Db.QueryNonQuery("update dbo.S02T_PhieuTongHop_INFO set Huy = 1 WHERE ID1 = @ID1",
                            "@ID1", SqlDbType.NVarChar, ctx.SelectedRow.ID);
                        Msg.SaveOk();
                    }
                })
                .Event("Chưng từ công nợ", ctx =>
                {
                    // With no selected ID1 the event does nothing, so no unfiltered item query is
                    // built.
                    if (string.IsNullOrEmpty(ctx.ID1)) return;
                    // The ID is spliced into the SQL text. The + "" turns a null into an empty
                    // string, and each quote is doubled so the literal stays closed: O'1 becomes
                    // 'O''1'. If GetSingle returns null, ?. skips WithSQL, but Show still runs.
                    DMChung.GetSingle("CN_BuTruCN_ITEM")?.WithSQL("select * from S02T_PhieuTongHop_ITEM where ID1='" + (ctx.SelectedRow.ID + "").Replace("'", "''") + "'");
                    ctx.ShowForm(DMChung.Show("CN_BuTruCN_ITEM"));
                })
                .Event("DS Hóa đơn CN bù trừ", ctx =>
                {
                    if (string.IsNullOrEmpty(ctx.ID1)) return;
                    // Lists only rows tagged Field1 = 'BTCN' whose ID1PT points at this voucher,
                    // quoted the same way as the item query above.
                    DMChung.GetSingle("CN_BuTruCN_HD")?.WithSQL("SELECT * FROM dbo.S05T_ThuChiTien_CTDC WHERE Field1 = 'BTCN' AND ID1PT = '" + (ctx.SelectedRow.ID + "").Replace("'", "''") + "'");
                    ctx.ShowForm(DMChung.Show("CN_BuTruCN_HD"));
                })
                .Event("Ghi sổ", ctx =>
                {
                    if (string.IsNullOrEmpty(ctx.ID1)) return;

                    // Post (@type 1) for this voucher. @AutoGS is 0, @MaKH is empty and the date
                    // is now, while TongHop comes from the selected row. Language, user and
                    // employee come from the global request.
                    Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@AutoGS", SqlDbType.Bit, 0, "@NgayBuTru", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaKH", SqlDbType.NVarChar, "",
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                        "@TongHop", SqlDbType.Bit, CoreCols.GetBool("TongHop", ctx.SelectedRow), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@type", SqlDbType.Int, 1);
                    // Reached only after ProcNonQuery returns. The same btnF6_Click follow-up as
                    // after the dialog comes next.
                    Msg.Info("Thực thi thành công");
                    ctx.btnF6_Click();
                })
                .Event("Khôi phục", ctx =>
                {
                    if (string.IsNullOrEmpty(ctx.ID1)) return;

                    // Same call as the post event except for @type 2, which the procedure treats
                    // as restore.
                    Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, ctx.ID1, "@AutoGS", SqlDbType.Bit, 0, "@NgayBuTru", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaKH", SqlDbType.NVarChar, "",
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User, 
                        "@TongHop", SqlDbType.Bit, CoreCols.GetBool("TongHop", ctx.SelectedRow), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@type", SqlDbType.Int, 2);
                    Msg.Info("Thực thi thành công");
                    ctx.btnF6_Click();
                });
        }
        /// <summary>
        /// Fund list, filtered by payment form. MaPhieu is sent as a hidden empty string.
        /// </summary>
        private static void LoadNganQuy()
        {
            MenuForms.Of("S05F_BK_NganQuy", null)
                .Report(new ReportDef()
                    .WithStore("S05S_GetList_NganQuy")
                    .WithSystemParam(true, true, false, false)
                    .AddHidden("MaPhieu", SqlDbType.NVarChar, "")
                    .AddCombo("HinhThuc", "Ngân quỹ", () => HinhThucTTLookup.GetSource(""), SqlDbType.NVarChar)
                )
                .OnNewEdit(ctx =>
                {
                    // Opens the fund management form for the selected ID1, passing false as the
                    // second argument to MainUI.Show.
                    var p = new S05F_QuanLyNganQuy(ctx.ID1);
                    MainUI.Show(p, false);
                })
                .OnDelete(ctx =>
                {
                    // ctx.ID2 is passed to the confirmation prompt. Any answer other than Yes
                    // returns before the database is touched.
                    if (Msg.ConfirmDelete(ctx.ID2) != System.Windows.Forms.DialogResult.Yes)
                        return;
                    // ExecTran takes the work, then an error callback that reports the exception,
                    // then a success callback.
                    Db.ExecTran(db =>
                        {
                            db.ExecNonQuery("Update S05T_QuanLyNganQuy set Huy=1 where ID1=@ID1",
                                "@ID1", SqlDbType.NVarChar, ctx.ID1);
                        }, ex => Msg.DeleteError(ex), () =>
                        {
                            Msg.DeleteOk();
                        });
                });
        }

        /// <summary>
        /// Receipt list. The hidden MaPhieu "Thu" and Loai "0" fix the query to receipts. TienThue,
        /// TongThanhToan and TongTien get subtotals, and the SyncThuChiTien adapter is attached.
        /// </summary>
        private static void LoadThu()
        {
            MenuForms.Of("S05F_BK_PhieuThuTien_TM", null)
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(DataSync.SyncThuChiTien))
                    .WithStore("S05S_GetList_PhieuThuTien")
                    .WithSystemParam(true, true, false, false)
                    .WithSubTotalCols("TienThue", "TongThanhToan", "TongTien")
                    .AddHidden("MaPhieu", SqlDbType.NVarChar, "Thu")
                    .AddComboText("LoaiHT", "Loại hình thức", () => SysList.GetPhanLoaiHinhThuc_ThuChi(), SqlDbType.NVarChar)
                    .AddHidden("Loai", SqlDbType.NVarChar, "0")
                    .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuThu(), SqlDbType.NVarChar)
                    .AddCombo("HinhThuc", "Tiền mặt/Ngâng hàng", () => HinhThucTTLookup.GetSource(""), SqlDbType.NVarChar)
                    .ComboNhanVien("MaNV", "Nhân viên")
                    .ComboNhanVien("MaNVLap", "NV lập phiếu")
                    .ComboDoiTuong("MaKH", "Khách hàng")
                )
                .OnNewEdit(ctx =>
                {
                    // The row's own HinhThuc is passed to the receipt form. The false here is the
                    // only difference from the Copy event below, which passes true.
                    ctx.ShowForm(PosForm.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.SelectedRow), false));
                })
                .OnDelete(ctx =>
                {
                    PosThuChis.DeletePhieuThu(ctx.ID1, ctx.ID2);
                })
                .Event("Copy", ctx =>
                {
                    // Copy opens the same receipt with the last argument true.
                    ctx.ShowForm(PosForm.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.SelectedRow), true));
                });
        }

        /// <summary>
        /// Registers two payment lists over the same procedure. The cash list lets the user pick
        /// LoaiHT, while the bank list fixes it.
        /// </summary>
        private static void LoadChi()
        {
            MenuForms.Of("S05F_BK_PhieuChiTien_TM", null)
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(DataSync.SyncThuChiTien))
                    .WithStore("S05S_GetList_PhieuChiTien")
                    .WithSystemParam(true, true, false, false)
                    .WithSubTotalCols("TienThue", "TongThanhToan", "TongTien")
                    .AddHidden("MaPhieu", SqlDbType.NVarChar, "Chi")
                    .AddComboText("LoaiHT", "Loại hình thức", () => SysList.GetPhanLoaiHinhThuc_ThuChi(), SqlDbType.NVarChar)
                    .AddHidden("Loai", SqlDbType.NVarChar, "0")
                    .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuChi(), SqlDbType.NVarChar)
                    .AddCombo("HinhThuc", "Tiền mặt", () => HinhThucTTLookup.GetSource(""), SqlDbType.NVarChar)
                    .ComboNhanVien("MaNV", "Nhân viên")
                    .ComboNhanVien("MaNVLap", "NV lập phiếu")
                    .ComboDoiTuong("MaKH", "Mã khách")
                )
                .OnNewEdit(ctx =>
                {
                    // Unlike the receipt list, the payment form gets a fixed "TM" rather than a
                    // value from the row.
                    ctx.ShowForm(PosForm.ThuChi_PhieuChi(ctx.ID1, "TM", false));
                })
                .OnDelete(ctx =>
                {
                    PosThuChis.DeletePhieuChi(ctx.ID1, ctx.ID2);
                })
                .Event("Copy", ctx =>
                {
                    ctx.ShowForm(PosForm.ThuChi_PhieuChi(ctx.ID1, "TM", true));
                });
            // Bank variant: the hidden LoaiHT "NH" narrows the list, and every form it opens gets
            // "NH".
            MenuForms.Of("S05F_BK_PhieuChiTien_NH", null)
                .Report(new ReportDef()
                    .WithSyncAdapter(typeof(DataSync.SyncThuChiTien))
                    .WithStore("S05S_GetList_PhieuChiTien")
                    .WithSystemParam(true, true, false, false)
                    .WithSubTotalCols("TienThue", "TongThanhToan", "TongTien")
                    .AddHidden("MaPhieu", SqlDbType.NVarChar, "Chi")
                    .AddHidden("LoaiHT", SqlDbType.NVarChar, "NH")
                    .AddHidden("Loai", SqlDbType.NVarChar, "0")
                    .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuChi(), SqlDbType.NVarChar)
                    .AddCombo("HinhThuc", "Ngân hàng", () => HinhThucTTLookup.GetSource(""), SqlDbType.NVarChar)
                    .ComboNhanVien("MaNV", "Nhân viên")
                    .ComboNhanVien("MaNVLap", "NV lập phiếu")
                    .ComboDoiTuong("MaKH", "Mã khách")
                )
                .OnNewEdit(ctx =>
                {
                    ctx.ShowForm(PosForm.ThuChi_PhieuChi(ctx.ID1, "NH", false));
                })
                .OnDelete(ctx =>
                {
                    PosThuChis.DeletePhieuChi(ctx.ID1, ctx.ID2);
                })
                .Event("Copy", ctx =>
                {
                    ctx.ShowForm(PosForm.ThuChi_PhieuChi(ctx.ID1, "NH", true));
                });
        }

        /// <summary>
        /// Combined receipt and payment list. Each row's ThuChi value decides which editor opens.
        /// </summary>
        private static void LoadCTTien()
        {
            MenuForms.Of("S05F_BK_CTTien")
                .Report(new ReportDef()
                    .WithStore("S05S_GetList_CTTien")
                    .WithSystemParam(true, true, false, false)
                    .AddHidden("Loai", SqlDbType.NVarChar, 0)
                    .AddHidden("MaPhieu", SqlDbType.NVarChar, "")
                    .ComboDoiTuong("MaKH", "Khách hàng")
                    .ComboNhanVien("MaNV", "NN lập phiếu")

                    .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuTC(), SqlDbType.NVarChar)
                    .AddCombo("HinhThuc", "Hình thức", () => HinhThucTTLookup.GetSource(""), SqlDbType.NVarChar)
                )
                .OnNewEdit(ctx =>
                {
                    // LoaiHT is taken from the row, so the editor gets the voucher's own form type
                    // instead of a fixed one.
                    var loaiHT = CoreCols.GetString("LoaiHT", ctx.SelectedRow);
                    // Only a ThuChi of "Chi" opens the payment form. Any other value, including
                    // null (read as ""), opens the receipt form.
                    if (StringUtils.IsEqual("Chi", Fields.ToText(ctx.SelectedRow.GetValue("ThuChi"), "")))
                    {
                        MainUI.Show(PosForm.ThuChi_PhieuChi(ctx.ID1, loaiHT, false), false);
                    }
                    else
                    {
                        MainUI.Show(PosForm.ThuChi_PhieuThu(ctx.ID1, loaiHT, false), false);
                    }
                })
                .OnDelete(ctx =>
                {
                    if (Msg.ConfirmDelete(ctx.ID2) != System.Windows.Forms.DialogResult.Yes)
                        return;
                    Db.ExecTran(db =>
                    {
                        // The voucher and its CN, KH and TM rows are all marked Huy = 1 by the
                        // same ID1 within one ExecTran callback. An exception in any of them goes
                        // to DeleteError.
                        db.ExecNonQuery("Update S05T_ThuChiTien set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                        db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                        db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                        db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
                    }, ex => Msg.DeleteError(ex), () => Msg.DeleteOk());
                });
        }

        internal static void ShowBuTruCN(string id)
        {
            // A one-row SELECT that seeds the dialog's defaults: no customer, auto-post and
            // summary both checked, and the current date.
            const string sql = @"SELECT '' as MaKH,'1' as GhiSo,getdate() as NgayLap,  '1' as TongHop";
            var view = DynamicViewDefinition.New("runBuTruCN", "Bù trừ công nợ")
                .WithSqlSelect(sql)
                .AddCustomDate("NgayLap", "Ngày lập", DateTime.Now)
                .ComboMaKH("MaKH", "Mã khách hàng")
                .AddCheckbox("TongHop", "Bù trừ tổng hợp")
                .AddCheckbox("GhiSo", "Tự động ghi sổ").WithOnSave((parameters, dt) =>
                {
                    // Reads the edited first row of dt. @ID1 is empty, so no existing voucher is
                    // targeted, and the checkboxes are converted to bits with Fields.ToBool.
                    Db.ProcNonQuery("CN_BuTruCongNo", "@ID1", SqlDbType.NVarChar, "", "@AutoGS", SqlDbType.Bit, Fields.ToBool(dt.Rows[0]["GhiSo"]),
                        "@NgayBuTru", SqlDbType.NVarChar, DateUtils.SqlValue(Fields.ToDateTime(dt.Rows[0]["NgayLap"])),
                        "@MaKH", SqlDbType.NVarChar, CoreCols.GetString("MaKH", dt.Rows[0]),
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User,
                        "@TongHop", SqlDbType.Bit, Fields.ToBool(dt.Rows[0]["TongHop"]), "@MaNVLap", SqlDbType.NVarChar, GlobalRequest.Request.EmpID, "@type", SqlDbType.Int, 0);
                });
            // The save callback runs only when the user saves this view.
            DynamicViewFactory.ShowView(view);
        }
    }
}
