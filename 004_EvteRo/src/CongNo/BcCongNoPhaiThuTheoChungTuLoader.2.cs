/*
 * Builds the receivables-by-document report and three row actions. Offsetting first runs an
 * automatic offset for the selected row's customer. It then loads that customer's open deposit
 * receipts into an editable grid, where the user ticks receipts and enters amounts. On save, the
 * amounts are checked against the invoice's remaining balance and each receipt's remaining
 * balance, one offset is posted per ticked row, and the report is refreshed. The two
 * receipt-creation actions pass the filtered customer to the cash and bank receipt creators.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Core;
using FontAwesome.Sharp;
using System.Data;
using System.Windows.Forms;
using static PrineVo.ApiResult;

namespace EvteRo.CongNo
{
	[MenuForm(caption: "lblS223_CongNoPThuTheoChungTu", name: "S10F_BC_CongNoPhaiThuTheoChungTu")]
	public class BcCongNoPhaiThuTheoChungTuLoader : BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S10S_BC_CongNoPhaiThu_TheoChungTu")
				.WithSystemParam(addForm: true, addStatusbar: true, addCloseESC: true)
				.WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
				.WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
				.AddHidden("TypeBC", System.Data.SqlDbType.Int, 0)
				.ComboMaKH("MaKH", "Khách hàng")
				.AddTextbox("SoPhieuNhap", "Số chứng từ")
				.AddTextbox("SoHoaDon", "Số hóa đơn")
				.AddComboInt("HienthiHDdaTT", "Xem theo", 0, () => DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong"), SqlDbType.Int)
				.WithDefaultValue("HienthiHDdaTT", "0")
			;
		}

		public override void WithEvents()
		{
			// Registers the three actions under their displayed captions.
			Event("Cấn trừ phiếu thu", evtCanTruPhieuThu);
			Event("Tạo phiếu thu tiền mặt", evtTaoPTTienMat);
			Event("Tạo phiếu thu ngân hàng", evtTaoPTNganHang);
		}

		#region Evt
		public static void evtCanTruPhieuThu(ActionArgs ctx)
		{
			var g = ctx.g;
			var form = g.FindForm() as SydaraFormBaoCao;
			// thông tin dòng
			var id1 = CoreCols.GetString("ID1", g);
			var makh = CoreCols.GetString("MaKH", g);
			var ngayhd = CoreCols.GetString("NgayLap", g);

			var soctu = CoreCols.GetString("SoPhieuNhap", g);
			var tiencl = CoreCols.GetDouble("ConLaiPhaiThu", g);

			// Without an ID1 no invoice is selected, so only a warning is shown.
			if (StringUtils.IsNullOrEmpty(id1))
				Msg.Warning("Bạn chưa chọn hóa đơn để cấn trừ");
			else
			{
				// The automatic offset runs only when the row has a customer. The receipt query
				// below runs either way.
				if (!StringUtils.IsNullOrEmpty(makh))
				{
					Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
						"@MaKH", SqlDbType.NVarChar, makh,
						"@lang", SqlDbType.NVarChar, CurrentUser.Language,
						"@type", SqlDbType.SmallInt, 0
					);
				}
				// Selects TTH receipts for this customer dated up to now, not closed (HetNo = 0),
				// with a positive remaining amount and LaThuCoc = 1, oldest first. Chon starts
				// false and TienCanTruPT starts at 0 so the user can fill them in.
				var dtPhieuThu = Db.QueryReturnTable(@"
                SELECT a.ID2 AS ID2PT, a.NgayLap AS NgayLapPT, a.TongThanhToan AS TongThanhToanPT
                    , a.ID1Ref AS ID1RefPT, a.ID2Ref AS ID2RefPT,a.ID1 AS ID1PT
                    , a.TienDaTra TienDaCanTruPT, a.TienConNo TienConLaiPT, CONVERT(BIT, 0) Chon,CONVERT(float, 0) as TienCanTruPT
                FROM dbo.S10T_CongNoCT_PhaiThu a
                WHERE a.NgayLap <= GETDATE()
                AND(a.MaKH = @MaKH) AND a.LoaiCT in ('TTH') AND HetNo = 0 AND a.TienConNo > 0 and LaThuCoc = 1
                ORDER BY NgayLapPT ASC
                ", "@MaKH", SqlDbType.NVarChar, makh);
				// Hiển thị thông tin
				if (dtPhieuThu.Rows.Count > 0)
				{
					var view = DynamicViewDefinition
						.New("S10F_BC_CongNoPhaiThuTheoChungTu.gCanTruCN", "Cấn trừ công nợ")
						.WithData(dtPhieuThu)
						.AddTextbox("SoHoaDon", "Số hóa đơn", value: soctu)
						.AddTextbox("ConLaiPhaiThu", "Còn lại phải thu", SqlDbType.Float, value: tiencl.ToString("#,###"))
						.AddCustomDate("NgayHoaDon", "Ngày hóa đơn", ngayhd)
						.WithOnSave((definition, dt) =>
						{
							// Only ticked rows count toward the total. For example, ticks of 300
							// and 200 against 450 remaining are rejected, and nothing is posted.
							var tiencantru = DataUtil.Sum_Col(dt, "TienCanTruPT", "Chon='True'");
							if (tiencantru > tiencl)
							{
								Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn nợ của hóa đơn");
								return;
							}
							else
							{
								// This pass checks every row before any posting, so one
								// over-entered row blocks the whole save.
								foreach (DataRow r0 in dt.Rows)
								{
									if (CoreCols.GetDouble("TienCanTruPT", r0) > CoreCols.GetDouble("TienConLaiPT", r0))
									{
										Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
										return;
									}
								}
								foreach (DataRow r in dt.Rows)
								{
									var tiencanru = CoreCols.GetDouble("TienCanTruPT", r);
									var tienthanhtoan = CoreCols.GetDouble("TienConLaiPT", r);
									// This check runs per row inside the loop, including unticked
									// rows. Every row has already passed it before anything is
									// posted.
									if (tiencanru > tienthanhtoan)
									{
										Msg.Info("Tiền cấn trừ không được lớn hơn tiền còn lại của phiếu thu");
										return;
									}
									// A ticked row with an amount of zero or less is skipped.
									if (CoreCols.GetBool("Chon", r, false) && tiencanru > 0)
									{
										// Posts with @type 1, whereas the automatic offset above
										// used 0. Document and contract arguments are empty
										// because the offset targets the invoice ID1.
										Db.ProcNonQuery("S05S_CanTruCongNo",
											 "@MaKH", SqlDbType.NVarChar, makh,
											 "@ID1PTCoc", SqlDbType.NVarChar, CoreCols.GetString("ID1PT", r),
											 "@ID1DonHang", SqlDbType.NVarChar, "",
											 "@ID1HoaDon", SqlDbType.NVarChar, id1,
											 "@MaHopDong", SqlDbType.NVarChar, "",
											 "@TienCanTru", SqlDbType.Float, tiencanru,
											 "@type", SqlDbType.Float, 1
										 );
									}
								}
								// Refreshes the report so the new balances show.
								ctx.btnF6_Click();
							}
						});
					// Set before the view is shown.
					view.BulkMode = true;

					DynamicView.ShowView(form, view);

					// Runs with the row's ID1 after ShowView returns.
					Pos_BanHang.PosBanHangs.UpdateCongNoPhaiThu_HDS(id1);
				}
				else
				{
					// Reached when no qualifying receipt exists. The message names the invoice's
					// document number.
					Msg.Info("Không tìm thấy phiếu thu nào để cấn trừ cho hóa đơn " + soctu, "");
				}
			}
		}

		public static void evtTaoPTTienMat(ActionArgs ctx)
		{
			var form = ctx.g.FindForm() as SydaraFormBaoCao;
			// The customer comes from the report filter, not the selected row. With no form or
			// filter, an empty code is passed.
			var makh = form?.GetFilterString("MaKH") ?? "";
			Pos_ThuChi.PosThuChis.TaoPTTienMat_Click(ctx.g, makh);
		}

		public static void evtTaoPTNganHang(ActionArgs ctx)
		{
			var form = ctx.g.FindForm() as SydaraFormBaoCao;
			// Same as the cash receipt action, but routed to the bank receipt creator.
			var makh = form?.GetFilterString("MaKH") ?? "";
			Pos_ThuChi.PosThuChis.TaoPTNganHang_Click(ctx.g, makh);
		}
		#endregion
	}
}
