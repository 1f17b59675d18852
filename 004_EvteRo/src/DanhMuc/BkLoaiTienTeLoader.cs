/*
 * Lists the currencies that are not cancelled, from S00S_GetList_TienTe. New, edit, copy and the
 * "Tỷ giá" event all open the exchange-rate form for the chosen currency. Both grid kinds key
 * their rows by the LoaiTienTe column.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.DanhMuc
{
	[MenuForm("lblS00T_LoaiTienTe", "S00T_LoaiTienTe")]
	public class BkLoaiTienTeLoader : BangKeLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			// Cancelled currencies stay out (Huy = 0).
			report.WithStore("S00S_GetList_TienTe")
				.WithSystemParam(false, false, true, false)
				.AddHidden("Huy", SqlDbType.Int, 0);
		}

		/// <summary>
		/// New, edit and copy all open the exchange rates of the selected currency.
		/// </summary>
		protected override Form OnNewForm(ActionArgs ctx) => TyGiaForm(ctx);
		protected override Form OnEditForm(ActionArgs ctx) => TyGiaForm(ctx);
		protected override Form OnCopyForm(ActionArgs ctx) => TyGiaForm(ctx);

		/// <summary>
		/// TheoLoaiTienTe receives ctx.ID, so the rate form is scoped to whichever currency the
		/// action context carries.
		/// </summary>
		private static Form TyGiaForm(ActionArgs ctx) => DmSingleLoader.NewForm(DmTyGiaLoader.TheoLoaiTienTe(ctx.ID));

		public override void OnGridOptions(AdaGrid g)
		{
			g.Options.ColID = "LoaiTienTe";
			g.Options.ColID2 = "LoaiTienTe";
		}

		public override void OnFlatGridOptions(FlatGrid g)
		{
			g.ColID = "LoaiTienTe";
			g.ColID2 = "LoaiTienTe";
		}

		public override void WithEvents()
		{
			// Exrates.UpdateTyGia sends failures to Msg.CommonError; the success message comes
			// only from its second callback.
			Event("Lấy tỷ giá từ Vietcombank", ctx => Exrates.UpdateTyGia(ex => Msg.CommonError(ex),
				() => Msg.Info("Cập nhật tỷ giá thành công")));
			Event("Tỷ giá", ctx => ctx.ShowForm(TyGiaForm(ctx)));
		}
	}
}
