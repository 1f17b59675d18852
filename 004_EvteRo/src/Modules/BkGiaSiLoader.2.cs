using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using System;
using System.Windows.Forms;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Modules
{
    /// <summary>
    /// Listing of wholesale price lists, keyed by MaBG in both ID columns.
    /// </summary>
    [MenuForm("lblS209_DSBangGiaSi", "S00F_BK_BangGia_Si")]
    public class BkGiaSiLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // TuNgay defaults to ten years back so older price lists still appear; LoaiBG 0
            // selects the wholesale type.
            report.WithStore("S00S_GetList_BangGia")
                .WithSystemParam(true, true, true, false)
                .WithDefaultValue("TuNgay", DateTime.Now.AddYears(-10))
                .AddHidden("MaBG", System.Data.SqlDbType.NVarChar, "")
                .AddHidden("LoaiBG", System.Data.SqlDbType.Int, 0)
                .AddComboInt("SuDung", "Hiệu lực", 1, () => DbFuncs.DtCodeName("1", "Còn hiệu lực", "0", "Hết hiệu lực"), System.Data.SqlDbType.Int)
                .AddComboInt("Huy", "Xem bảng giá", 0, () => DbFuncs.DtCodeName("0", "Đang sử dụng", "1", "Đã xóa"), System.Data.SqlDbType.Int);
        }
        protected override Form OnCopyForm(ActionArgs ctx) => new S00F_BangGia(LoaiBangGia.BanSi);
        protected override Form OnEditForm(ActionArgs ctx) => new S00F_BangGia(LoaiBangGia.BanSi, ctx.ID1);
        protected override Form OnNewForm(ActionArgs ctx) => new S00F_BangGia(LoaiBangGia.BanSi);
        public override void OnGridOptions(AdaGrid g)
        {
            g.Options.ColID = "MaBG";
            // ID2 is also MaBG, so the delete confirmation shows the price list code.
            g.Options.ColID2 = "MaBG";
        }
        // The list's grid is a FlatGrid: its row is keyed by MaBG as well, or F2 and a double-click
        // open an empty new price list.
        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.ColID = "MaBG";
            g.ColID2 = "MaBG";
        }
        /// <summary>
        /// Soft delete: rows are flagged Huy = 1 and SuDung = 0, not removed, and the Huy filter
        /// can show them again.
        /// </summary>
        public override void OnDelete(ActionArgs ctx)
        {
            if (Msg.ConfirmDelete(ctx.ID2) != DialogResult.Yes)
                return;

            // Items and header are updated in one transaction, so a failure leaves neither
            // flagged.
            Db.ExecTran((db) =>
            {
                // Cập nhật trạng thái hủy cho Item
                db.ExecNonQuery("Update S00T_DMGiaBan_Item set Huy = 1, SuDung=0 where MaBG=@MaBG", "@MaBG", System.Data.SqlDbType.NVarChar, ctx.ID1);

                // Cập nhật trạng thái hủy cho Info
                db.ExecNonQuery("Update S00T_DMGiaBan_Info set Huy = 1,SuDung=0,NgayHuy = @NgayHuy,UserHuy = @UserHuy where MaBG=@MaBG", 
                    "@MaBG", System.Data.SqlDbType.NVarChar, ctx.ID1,
                    "@NgayHuy", System.Data.SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now),
                    "@UserHuy", System.Data.SqlDbType.NVarChar, CurrentUser.User);

            }, (ex) => Msg.DeleteError(ex),
            () =>
            {
                Msg.DeleteOk();
            });
        }
        public override void WithEvents()
        {
            Event("Import bảng giá từ excel", (ctx) =>
            {
                ctx.ShowDialog(new S00F_ImportBangGia());
            });

            Event("Cập nhật giá gần nhất", (ctx) =>
            {
                // Refreshes the focused price list, then reloads the grid so new prices show.
                UpdateGia(ctx.ID1, 0);
                ctx.btnF6_Click();
            });
            Event("Cập nhật tên hàng", (ctx) =>
            {
                // This refresh is not limited to the focused list; the update below has no MaBG
                // filter.
                updatename(ctx.ID1, 0);
                ctx.btnF6_Click();
            });
        }
        /// <summary>
        /// LoaiBG picks the source document type: 0 wholesale sale, 1 retail sale, 2 purchase. It
        /// is an int, so interpolating it into the SQL inserts only digits.
        /// </summary>
        private static void UpdateGia(string MaBG, int LoaiBG)
        {
            // Row 1 per variant and unit is its latest entry, newest NgayLap then highest ID as
            // tie-break; each item gets the latest price of its own MaDVT, others keep their old
            // price.
            string sql = $@";WITH cte AS
(
SELECT MaBienThe AS MaHang, NgayLap,DVT,Gia ,ROW_NUMBER() OVER (
PARTITION BY MaBienThe, DVT ORDER BY NgayLap DESC , ID DESC ) AS STT
FROM dbo.S10T_SoHangHoa WITH(NOLOCK)
WHERE ({LoaiBG} = 0 AND LoaiCT = 'HDBH')
    OR ({LoaiBG} = 1 AND LoaiCT = 'HDBLe')
    OR ({LoaiBG} = 2 AND LoaiCT = 'HDMH')
)
UPDATE a
SET a.Gia1 = b.Gia
from dbo.S00T_DMGiaBan_Item a INNER JOIN cte b  ON (a.MaHang  = b.MaHang AND a.MaDVT  = b.DVT and b.STT = 1)
WHERE a.MaBG = @MaBG
";
            Db.ExecNonQuery(sql, "@MaBG", System.Data.SqlDbType.NVarChar, MaBG);
            Msg.Info("Cập nhật thành công");
        }

        /// <summary>
        /// Fills empty or null item names from the product catalogue, matching on MaHangPrimary
        /// when present, else MaHang, across every price list.
        /// </summary>
        private static void updatename(string MaBG, int LoaiBG)
        {
            // Cập nhật tên hàng theo tên dưới danh mục ( trường hợp mã hàng đã tồn tại nhưng bị mất tên )
            string sql = $@"     update a
set a.tenhang = b.tenhang_v
from S00T_DMGiaBan_Item a inner join s00t_hanghoa b on (isnull(a.MaHangPrimary,a.mahang) = b.mahang)
where isnull(a.tenhang,'') = ''
";
            Db.ExecNonQuery(sql);
            Msg.Info("Cập nhật thành công");
        }
    }
}
