/*
 * Three listing loaders for money vouchers follow one pattern: a stored procedure, system
 * parameters, filter controls, and handlers that open a voucher form or delete a voucher. The
 * receipt and payment lists differ in store, the hidden MaPhieu value, the LoaiPhieu source, and
 * whether PosForm.ThuChi_PhieuThu or ThuChi_PhieuChi opens. The combined list chooses between
 * those two forms per row through GetForm, and deletes by flagging four tables itself.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
	[MenuForm("lblS105_BKPhieuThuTien", "S05F_BK_PhieuThuTien_TM")]
	public class BkThuTienLoader : BangKeLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report.WithStore("S05S_GetList_PhieuThuTien")
				.WithSystemParam(true, true, false, false)
				.WithSubTotalCols("TienThue", "TongThanhToan", "TongTien")
				.AddHidden("MaPhieu", SqlDbType.NVarChar, "Thu")
				.AddComboText("LoaiHT", "Loại hình thức", () => SysList.GetPhanLoaiHinhThuc_ThuChi(), SqlDbType.NVarChar)
				.AddHidden("Loai", SqlDbType.NVarChar, "0")
				.AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuThu(), SqlDbType.NVarChar)
				.AddLookupKey("HinhThuc", "Tiền mặt/Ngâng hàng", typeof(LookupHinhThucTT))
				.ComboNhanVien("MaNV", "Nhân viên")
				.ComboNhanVien("MaNVLap", "NV lập phiếu")
				.ComboDoiTuong("MaKH", "Khách hàng");
		}

		/// <summary>
		/// All three handlers pass the HinhThuc read from ctx.g. Copy differs from edit only by the
		/// final true, and new passes an empty ID.
		/// </summary>
		protected override Form OnCopyForm(ActionArgs ctx) => PosForm.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.g), true);

		protected override Form OnEditForm(ActionArgs ctx) => PosForm.ThuChi_PhieuThu(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.g), false);

		protected override Form OnNewForm(ActionArgs ctx) => PosForm.ThuChi_PhieuThu("", CoreCols.GetString("HinhThuc", ctx.g), false);

		/// <summary>
		/// Deletion is handed to PosThuChis.DeletePhieuThu with both ID1 and ID2 from the action
		/// context.
		/// </summary>
		public override void OnDelete(ActionArgs ctx) => Pos_ThuChi.PosThuChis.DeletePhieuThu(ctx.ID1, ctx.ID2);
    }

    [MenuForm("lblS106_BKPhieuChiTien", "S05F_BK_PhieuChiTien_TM")]
    public class BkChiTienLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05S_GetList_PhieuChiTien")
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols("TienThue", "TongThanhToan", "TongTien")
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "Chi")
                .AddComboText("LoaiHT", "Loại hình thức", () => SysList.GetPhanLoaiHinhThuc_ThuChi() , SqlDbType.NVarChar)
                .AddHidden("Loai", SqlDbType.NVarChar, "0")
                .AddCombo("LoaiPhieu", "Loại phiếu", () => DanhMucs.GetCodeName_LoaiPhieuChi(), SqlDbType.NVarChar)
                .AddLookupKey("HinhThuc", "Hình thức thanh toán", typeof(LookupHinhThucTT))
                .ComboNhanVien("MaNV", "Nhân viên")
                .ComboNhanVien("MaNVLap", "NV lập phiếu")
                .ComboDoiTuong("MaKH", "Mã khách");
        }

        /// <summary>
        /// Same pattern as the receipt list, opening ThuChi_PhieuChi instead.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi(ctx.ID1, CoreCols.GetString("HinhThuc", ctx.g), true);

        protected override Form OnEditForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi(ctx.ID1,CoreCols.GetString("HinhThuc", ctx.g) , false);

        protected override Form OnNewForm(ActionArgs ctx) => PosForm.ThuChi_PhieuChi("", CoreCols.GetString("HinhThuc", ctx.g), false);

		public override void OnDelete(ActionArgs ctx) => Pos_ThuChi.PosThuChis.DeletePhieuChi(ctx.ID1, ctx.ID2);
	}

	[MenuForm("lblS111_BK_CTTien", "S05F_BK_CTTien")]
	public class BkCTuTienLoader : BangKeLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S05S_GetList_CTTien")
				.WithSystemParam(true, true, false, false)
				.AddHidden("Loai", SqlDbType.NVarChar, 0)
				.AddHidden("MaPhieu", SqlDbType.NVarChar)
				.ComboDoiTuong("MaKH", "Khách hàng")
				.ComboNhanVien("MaNV", "NN lập phiếu")
				.AddCombo("LoaiPhieu", "Loại phiếu", () => Db.FetchTable("S00S_GetCodeName_LoaiPhieuTC @Language", "@Language", SqlDbType.NVarChar, CurrentUser.Language), SqlDbType.NVarChar)
				.AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT));
		}

		protected override Form OnCopyForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, true);

		protected override Form OnEditForm(ActionArgs ctx) => GetForm(ctx, ctx.ID1, false);

		protected override Form OnNewForm(ActionArgs ctx) => GetForm(ctx, "", false);

		/// <summary>
		/// The target form is picked per row from its ThuChi column, and its HinhThuc is passed.
		/// </summary>
		private Form GetForm(ActionArgs ctx , string id1, bool copy)
		{
			var loaiHt = CoreCols.GetString("HinhThuc", ctx.g);
			// Only a ThuChi value that StringUtils.IsEqual matches to Chi opens a payment form.
			// Any other value, empty included, opens a receipt form. New items go through the same
			// check with an empty ID.
			if(StringUtils.IsEqual("Chi" , Fields.ToText(ctx.g.GetValue("ThuChi"))))
			{
				return PosForm.ThuChi_PhieuChi(id1, loaiHt, copy);
			} 
			else return PosForm.ThuChi_PhieuThu(id1, loaiHt, copy);
		}

		public override void OnDelete(ActionArgs ctx)
		{
			Db.ExecTran(
				db =>
				{
					// The voucher is flagged Huy=1 in S05T_ThuChiTien and in its _CN, _KH and _TM
					// tables, all keyed by the same ID1, inside one Db.ExecTran call whose
					// callbacks report the outcome.
					db.ExecNonQuery("Update S05T_ThuChiTien set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
					db.ExecNonQuery("Update S05T_ThuChiTien_CN set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
					db.ExecNonQuery("Update S05T_ThuChiTien_KH set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
					db.ExecNonQuery("Update S05T_ThuChiTien_TM set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
				},
				ex => Msg.DeleteError(ex),
				() => Msg.DeleteOk());
		}
	}

}
