/*
 * Lists price lists (bảng giá) through a stored procedure and handles their maintenance actions.
 * ReportDef defines the filters, and the form overrides open the PosChungTuProvider.EditBGSi
 * editor. OnDelete marks a list and its items as cancelled in one transaction, and WithEvents adds
 * toolbar actions. Two of these actions update item prices or names in SQL and then call
 * ctx.btnF6_Click.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_DanhMuc;
using System;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;
using TalriRo.DataFuncs;


namespace EvteRo.Modules
{
    public class BkDsGiaSiLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The TuNgay default reaches ten years back, so a list opened today starts the range
            // ten years ago. The hidden MaBG and LoaiBG are sent as empty and 0, SuDung starts at
            // 1 and Huy starts at 0.
            report.WithStore("S00S_GetList_BangGia")
                .WithSystemParam(true, true, true, false)
              .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
              .AddHidden("MaBG", SqlDbType.NVarChar, "")
              .AddHidden("LoaiBG", SqlDbType.Int, 0)
              .AddComboInt("SuDung", "Hiệu lực", 1, () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), SqlDbType.Int)
              .AddComboInt("Huy", "Xem bảng giá", 0, () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), SqlDbType.Int)
              ;
        }
        /// <summary>
        /// Copy passes an empty key, so it opens the same blank editor as OnNewForm; only
        /// OnEditForm passes ctx.ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return PosChungTuProvider.EditBGSi("");
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return PosChungTuProvider.EditBGSi(ctx.ID1);
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return PosChungTuProvider.EditBGSi("");
        }
        public override void OnFlatGridOptions(FlatGrid g)
        {
            // Both ID columns read MaBG; OnDelete uses ctx.ID1 as the key in its SQL and shows
            // ctx.ID2 in the confirm prompt.
            g.ColID = "MaBG";
            g.ColID2 = "MaBG";
        }
        public override void OnDelete(ActionArgs ctx)
        {
            // Any answer other than Yes returns before the database is touched.
            if (Msg.ConfirmDelete(ctx.ID2) != DialogResult.Yes)
                return;

            // Rows are never removed: items and header both get Huy = 1 in one transaction, so a
            // failure in either update takes effect in neither. Cancelled lists show again only
            // when the Huy filter is set to 1.
            Db.ExecTran(db =>
            {
                db.ExecNonQuery(@"Update S00T_DMGiaBan_Item set Huy = 1 where MaBG=@MaBG",
                    "@MaBG", SqlDbType.NVarChar, ctx.ID1);
                db.ExecNonQuery(@"Update S00T_DMGiaBan_Info set Huy = 1,SuDung=0,NgayHuy = @NgayHuy,UserHuy = @UserHuy where MaBG=@MaBG",
                    "@MaBG", SqlDbType.NVarChar, ctx.ID1
                    , "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                    , "@UserHuy", SqlDbType.NVarChar, CurrentUser.User);

            }, ex => Msg.DeleteError(ex), () => { Msg.DeleteOk(null); });
        }
        public override void WithEvents()
        {
            Event("Import bảng giá từ excel", ctx => ctx.ShowDialog(new S00F_ImportBangGia()));
            // Both update events pass LoaiBG 0, so only HDBH history is used.
            Event("Cập nhật giá gần nhất", ctx => { UpdateGia(ctx.ID1, 0); ctx.btnF6_Click(); });
            Event("Cập nhật tên hàng", ctx => { updatename(ctx.ID1, 0); ctx.btnF6_Click(); });
        }
        private static void UpdateGia(string MaBG, int LoaiBG)
        {
            // ROW_NUMBER ranks history per MaBienThe and DVT by NgayLap, then ID, newest first.
            // For item A in one unit with rows on two dates, the later row gets STT 1 and its Gia
            // goes into Gia1. Items with no matching history keep their old Gia1.
            string sql = @";WITH cte AS
(
SELECT MaBienThe AS MaHang, NgayLap,DVT,Gia ,ROW_NUMBER() OVER (
PARTITION BY MaBienThe, DVT ORDER BY NgayLap DESC , ID DESC ) AS STT
FROM dbo.S10T_SoHangHoa WITH(NOLOCK)
WHERE (@LoaiBG = 0 AND LoaiCT = 'HDBH')
    OR (@LoaiBG = 1 AND LoaiCT = 'HDBLe')
    OR (@LoaiBG = 2 AND LoaiCT = 'HDMH')
)
UPDATE a
SET a.Gia1 = b.Gia
from dbo.S00T_DMGiaBan_Item a INNER JOIN cte b  ON (a.MaHang  = b.MaHang AND a.MaDVT  = b.DVT and b.STT = 1)
WHERE a.MaBG = @MaBG
";

            Db.ExecNonQuery(
                sql,
                "@MaBG", SqlDbType.NVarChar, MaBG,
                "@LoaiBG", SqlDbType.Int, LoaiBG
            );

            // The message shows even when no row was updated.
            Msg.Info("Cập nhật thành công", "");
        }
        private static void updatename(string MaBG, int LoaiBG)
        {
            // Both parameters go unused, so the update covers every list. Only blank or null
            // tenhang is filled, matched on MaHangPrimary or else mahang.
            string sql = @"     update a
set a.tenhang = b.tenhang_v
from S00T_DMGiaBan_Item a inner join s00t_hanghoa b on (isnull(a.MaHangPrimary,a.mahang) = b.mahang)
where isnull(a.tenhang,'') = ''
";

            Db.ExecNonQuery(sql);

            Msg.Info("Cập nhật thành công", "");
        }
    }
}
