/*
 * Runs the promotion list screen. A stored procedure fills the list, filtered by hidden code and
 * name fields and by checkboxes for each promotion kind and for ended ones. New, copy and edit all
 * go through one dispatcher that opens the detail form matching the selected row's LoaiKMai. Row
 * events let the user attach customers or customer groups to the selected promotion and set a new
 * discount on a goods-code promotion. Delete and one copy event only show a message. A VIP card
 * type catalogue loader sits alongside.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Modules;
using EvteRo.Pos_KhuyenMai;
using System;
using System.Windows.Forms;

namespace EvteRo.KhuyenMai
{
    [MenuForm("lblS607_DSKhuyenMai", "S07F_BK_KhuyenMai")]
    public class BkKhuyenMaiLoader : PrineVo.BangKeLoader
    {
        /// <summary>
        /// The three promotion kind checkboxes default to 1 and KetThuc to 0, so the list opens
        /// with every kind included and the ended filter cleared.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S07S_GetListKhuyenMai")
                .WithSystemParam(true, true, true, false)
                .AddHidden("MaKM", System.Data.SqlDbType.NVarChar)
                .AddHidden("TenKM", System.Data.SqlDbType.NVarChar)
                .AddCheckbox("CKHoaDon", "CK hóa đơn", 1)
                .AddCheckbox("CKHangHoa", "CK hàng hóa", 1)
                .AddCheckbox("CKHangTangHang", "KM hàng tặng hàng", 1)
                .AddCheckbox("KetThuc", "Kết thúc", 0)

            ;
        }

   
       

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // Copy, like new, reuses the edit dispatcher, so it opens the same type-specific form
            // with the selected row's ID1.
            return OnEditForm(ctx);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            // The form is chosen from the row's LoaiKMai value. Each of the three known kinds gets
            // its own form, built with the row's ID1 and owned by the list form; any other value
            // returns null.
            string LoaiKM = ctx.g.GetString("LoaiKMai");
            if (LoaiKM.Is("KMHoaDon"))
            {
                S07F_KhuyenMaiHoaDon myForm = new S07F_KhuyenMaiHoaDon(ctx.ID1)
                {
                    Owner = ctx.FormBKe,
                };
                return myForm;
            }
            else if (LoaiKM.Is("KMMaHang"))
            {
                S07F_KhuyenMaiMaHang myForm = new S07F_KhuyenMaiMaHang(ctx.ID1)
                {
                    Owner = ctx.FormBKe,

                };
                return myForm;
            }
            else if (LoaiKM.Is("KMTangHang"))
            {
                S07F_KhuyenMaiHangTangHang myForm = new S07F_KhuyenMaiHangTangHang(ctx.ID1)
                {
                    Owner = ctx.FormBKe,

                };
                return myForm;
            }
            return null;
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return OnEditForm(ctx);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            // ID1 holds the promotion code that the events below read through ctx.g.ID1.
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";

        }
        public override void OnDelete(ActionArgs ctx)
        {
            // Deleting only shows a FeatureRequest message; no row is removed.
            Msg.FeatureRequest("Đang bảo trì", "");
        }


        public override void WithEvents()
        {
            this.Event("Truy vấn hóa đơn", RefS04F_HoaDonBanSi.Show);
            // This Copy event is separate from OnCopyForm and only shows the message.
            this.Event("Copy", (ActionArgs g) =>
            {
                Msg.FeatureRequest("Đang bảo trì", "");
            });

            this.Event("Set đối tượng khuyến mãi", RefKhachHang);
            this.Event("Cập nhật ck mới cho nhóm hàng", UpdateCkNew);

        }


        private void RefKhachHang(ActionArgs ctx)
        {
            // With no selected row there is no promotion code to work on, so nothing happens.
            if (string.IsNullOrEmpty(ctx.g.ID1))
            {
                return;
            }
            string ApDungKM = ctx.g.GetString(("ApDungKM"));
            // Single quotes are doubled so the type and code fit inside the quoted literals of the
            // SQL below.
            string LoaiKM = ctx.g.GetString("LoaiKMai")?.Replace("'", "''");
            string MaKM = ctx.g.ID1.Replace("'", "''");
            // Promotions with no ApDungKM, or with ALL, get no target list, so the method stops
            // before touching the table.
            if ((string.IsNullOrEmpty(ApDungKM) || ApDungKM.Is("ALL")))
            {


                return;
            }
            string SQL = "";
            if (ApDungKM.Is("KH"))
            {
                // For KH, the promotion's NKH rows are deleted first. Then every customer with
                // LoaiKH '4' or '7' that is not yet listed under this MaKM is inserted as a KH
                // row. For example, if customers A and B qualify and A is already attached, only B
                // is added, so reruns add no duplicates.
                SQL = $@"delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'NKH' and MaKM = '{MaKM}'
;WITH cte_exists AS
    (
	    SELECT ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT
        FROM dbo.S07T_KhuyenMai_KhachHang
	    WHERE MaKM = '{MaKM}'
    )
INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
SELECT  'KH' ApDungKM, MaKH, '{MaKM}' MaKM, '{LoaiKM}' LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT
FROM dbo.S00T_KhachHang
WHERE LoaiKH IN ('4','7') and MaKh not in (select MaKH from cte_exists) ";
            }
            else if (ApDungKM.Is("NKH"))
            {
                // For NKH, the mirror steps run: KH rows are removed, and the distinct non-empty
                // NhomKH values of those customers go into MaKH as NKH rows, skipping groups
                // already listed.
                SQL = $@"delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'KH' and MaKM = '{MaKM}'
;WITH cte_exists AS
    (
	    SELECT  ApDungKM,MaKH , MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT
        FROM dbo.S07T_KhuyenMai_KhachHang
	    WHERE MaKM = '{MaKM}'
    )
INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
SELECT DISTINCT  'NKH' as ApDungKM, NhomKH as  MaKH, '{MaKM}' MaKM, '{LoaiKM}' LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT
FROM dbo.S00T_KhachHang
WHERE LoaiKH IN ('4','7') AND ISNULL(NhomKH,'') <> '' and NhomKH not in (select MaKH from cte_exists) ";
            }
            Db.ExecNonQuery(SQL);


            // The promotion's attached rows then open in a single-table editor keyed by ID and
            // requiring MaKH. New rows default MaKM to the unescaped ID1 and ApDungKM to the
            // current mode.
            ActionDMItem DmDef = DmSingleLoader.SingleItem("S07T_KhuyenMai_KhachHang", "S07T_KhuyenMai_KhachHang", "áp dụng đối tượng khuyến mãi")
                .WithColID("ID")
                .WithColNotNull("MaKH")
                .WithSQL($"select * from S07T_KhuyenMai_KhachHang where MaKM = '{MaKM}'")
                .WithDfValue("MaKM", ctx.g.ID1, "ApDungKM", ApDungKM)

           ;
            ctx.ShowDMSingle(DmDef);

        }
        private void UpdateCkNew(ActionArgs ctx)
        {
            if (string.IsNullOrEmpty(ctx.g.ID1))
            {
                return;
            }
            string ApDungKM = ctx.g.GetString(("ApDungKM"));
            string LoaiKM = ctx.g.GetString("LoaiKMai");
            string MaKM = ctx.g.ID1.Replace("'", "''");
            // Only KMMaHang promotions that have an ApDungKM set get this dialog; others return
            // quietly.
            if ((string.IsNullOrEmpty(ApDungKM) || LoaiKM != "KMMaHang"))
            {


                return;
            }
            // The dialog is seeded with one line of S07T_KhuyenMai_MaHang for this promotion, with
            // GiaBan exposed as CK. Only NhomHang and CK become fields, while TienCK, ID1 and ID2
            // stay in the row for saving.
            string SQL = $"SELECT top(1) NhomHang, GiaBan AS CK,TienCK,ID1,ID2 FROM dbo.S07T_KhuyenMai_MaHang WHERE ID1 = '{MaKM}'";

            var DmDef = DynamicViewDefinition.New("UpdateCKNew", "Cập nhật tỷ lệ ck mới")
                .WithSqlSelect(SQL)
                .AddLookupKey("NhomHang", "Nhóm hàng", typeof(LookupNhomHang))
                .AddTextbox("CK", "Tỷ lệ CK", System.Data.SqlDbType.NVarChar)
                .WithOnSave((parameters, dt) =>
                {

                    // Saving reads only the first row and passes CK and TienCK as doubles,
                    // together with ID1, ID2 and NhomHang, to the procedure.
                    Db.ProcNonQuery("S07S_UpdateCKNew_KMMaHang",
                       "@CK", System.Data.SqlDbType.NVarChar, dt.Rows[0].GetDouble("CK")
                       , "@TienCK", System.Data.SqlDbType.NVarChar, dt.Rows[0].GetDouble("TienCK")
                       , "@ID1", System.Data.SqlDbType.NVarChar, dt.Rows[0].GetString("ID1")
                       , "@ID2", System.Data.SqlDbType.NVarChar, dt.Rows[0].GetString("ID2")
                       , "@NhomHang", System.Data.SqlDbType.NVarChar, dt.Rows[0].GetString("NhomHang")

                       );
                 
                })
                .WithReload((a, b) =>
                {
                    // After the view reloads, btnF6_Click is called on the list context.
                    ctx.btnF6_Click();
                });

            DynamicView.ShowView(ctx.Owner, DmDef);

        }
    }


    /// <summary>
    /// Registered under the lblLoaiTheVip menu label; the loader only supplies the catalogue item
    /// below.
    /// </summary>
    [MenuForm("lblLoaiTheVip", "S07F_LoaiTheVip")]

    public class DmLoaiTheVipLoader : DmSingleLoader
    {
        // The VIP card type catalogue as BKDanhMuc registers it: table S07T_LoaiTheVip keyed by MaLoaiThe.
        protected override ActionDMItem Item => Single("S07F_LoaiTheVip", "S07T_LoaiTheVip", "").WithColID("MaLoaiThe");
    }
}
