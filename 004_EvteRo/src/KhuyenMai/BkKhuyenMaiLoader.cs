/*
 * Builds a promotion list report from the stored procedure S07S_GetListKhuyenMai and chooses an
 * editor form for each row by its kind. Edit, copy and new all go through OnEditForm, which uses
 * the selected row's LoaiKMai and ctx.ID1. Two grid events change data. RefKhachHang rewrites the
 * promotion's S07T_KhuyenMai_KhachHang rows for its ApDungKM mode and then opens a single-table
 * editor over those rows. UpdateCkNew opens a one-row dynamic view that saves a new discount rate
 * for a product group through a stored procedure, then reloads the grid.
 */
using System;
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.Modules;
using EvteRo.Pos_KhuyenMai;
using TalriRo.Dynamics;

namespace EvteRo.KhuyenMai
{
    [MenuForm("lblS607_DSKhuyenMai", "S07F_BK_KhuyenMai")]
    public class BkKhuyenMaiLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // MaKM and TenKM go to the procedure as hidden empty parameters. The three kind
            // checkboxes start ticked and KetThuc starts unticked.
            report.WithStore("S07S_GetListKhuyenMai")
                .WithSystemParam()
                .AddHidden("MaKM", SqlDbType.NVarChar, "")
                .AddHidden("TenKM", SqlDbType.NVarChar, "")
                 .AddCheckbox("CKHoaDon", "CK hóa đơn", 1)
                  .AddCheckbox("CKHangHoa", "CK hàng hóa", 1)
                .AddCheckbox("CKHangTangHang", "KM hàng tặng hàng", 1)
                .AddCheckbox("KetThuc", "Kết thúc", 0);
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            // Copy opens the same form as edit, so the selected row's LoaiKMai decides which form
            // appears.
            return OnEditForm(ctx);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            var kind = ctx.Grid.GetString("LoaiKMai");
            if (kind.Is("KMHoaDon"))
            {
                return new S07F_KhuyenMaiHoaDon(ctx.ID1) { Owner = ctx.Owner };
            }

            if (kind.Is("KMMaHang"))
            {
                return new S07F_KhuyenMaiMaHang(ctx.ID1) { Owner = ctx.Owner };
            }

            if (kind.Is("KMTangHang"))
            {
                return new S07F_KhuyenMaiHangTangHang(ctx.ID1) { Owner = ctx.Owner };
            }

            // Any other LoaiKMai value, including an empty one, gives no form.
            return null;
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {
            return OnEditForm(ctx);
        }

        public override void OnFlatGridOptions(FlatGrid g)
        {
            g.Options.ColID = "ID1";
            g.Options.ColID2 = "ID2";
        }
        public override void OnDelete(ActionArgs ctx)
        {
            Msg.FeatureRequest("Đang bảo trì");
        }


        public override void WithEvents()
        {
            Event("Truy vấn hóa đơn", RefS04F_HoaDonBanSi.Show);
            Event("Copy", g =>
            {
                Msg.FeatureRequest("Đang bảo trì");
                return;
            });

            Event("Set đối tượng khuyến mãi", RefKhachHang);
            Event("Cập nhật ck mới cho nhóm hàng", UpdateCkNew);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, so "A'B" becomes
        /// "A''B". A null value stays null.
        /// </summary>
        private static string SqlText(string value) => value?.Replace("'", "''");

        private void RefKhachHang(ActionArgs ctx)
        {
            var id = ctx.ID1;
            // Without a selected promotion id there is nothing to assign.
            if (string.IsNullOrEmpty(id)) return;
           

            var apdungkm = ctx.Grid.GetString("ApDungKM");
            var loai = SqlText(ctx.Grid.GetString("LoaiKMai"));
            var makm = SqlText(ctx.ID1);
            
            if (string.IsNullOrEmpty(apdungkm))
            {
                return;
            }

            // Both an empty mode and ALL return before any SQL runs or any editor opens.
            if (apdungkm.Is("ALL"))
            {
                return;
            }
            
            
            string sql = "";
            if(apdungkm.Is("KH"))
            {
                // KH mode first removes this promotion's group (NKH) rows. It then adds one KH row
                // for each customer with LoaiKH 4 or 7 whose MaKH is not already listed for this
                // MaKM, so rows already there keep their values. For example, with customers A, B
                // and C and only A linked, just B and C are inserted.
                sql = $@"delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'NKH' and MaKM = '{makm}'
;WITH cte_exists AS
    (
	    SELECT ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT
        FROM dbo.S07T_KhuyenMai_KhachHang
	    WHERE MaKM = '{makm}'
    )
INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
SELECT  'KH' ApDungKM, MaKH, '{makm}' MaKM, '{loai}' LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT
FROM dbo.S00T_KhachHang
WHERE LoaiKH IN ('4','7') and MaKh not in (select MaKH from cte_exists) ";
}
            else  if (apdungkm.Is("NKH"))
            {
                // NKH mode mirrors the KH branch: it removes KH rows and adds one row per distinct
                // non-empty NhomKH of those customers. The group code is stored in the MaKH
                // column, and groups already present are skipped.
                sql = $@"delete  S07T_KhuyenMai_KhachHang where  ApDungKM = 'KH' and MaKM = '{makm}'
;WITH cte_exists AS
    (
	    SELECT  ApDungKM,MaKH , MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT
        FROM dbo.S07T_KhuyenMai_KhachHang
	    WHERE MaKM = '{makm}'
    )
INSERT INTO dbo.S07T_KhuyenMai_KhachHang(ApDungKM, MaKH, MaKM, LoaiKM, DienGiai, MacDinh, Huy, NgayHT)
SELECT DISTINCT  'NKH' as ApDungKM, NhomKH as  MaKH, '{makm}' MaKM, '{loai}' LoaiKM, '' DienGiai, 0 MacDinh, 0 Huy, GETDATE() NgayHT
FROM dbo.S00T_KhachHang
WHERE LoaiKH IN ('4','7') AND ISNULL(NhomKH,'') <> '' and NhomKH not in (select MaKH from cte_exists) ";
}

            Db.ExecNonQuery(sql);
            // The editor lists this promotion's rows keyed by ID and requires MaKH. New rows
            // default MaKM to the selected promotion and ApDungKM to the current mode.
            var def = DmSingleLoader.SingleItem("S07T_KhuyenMai_KhachHang", "S07T_KhuyenMai_KhachHang", "áp dụng đối tượng khuyến mãi")
                .WithColID("ID")
                .WithColNotNull("MaKH")
                .WithSQL($"select * from S07T_KhuyenMai_KhachHang where MaKM = '{makm}'")
                .WithDfValue("MaKM", ctx.ID1, "ApDungKM", apdungkm);
            ;
            ctx.ShowDMSingle(def);
        }
        
        private void UpdateCkNew(ActionArgs ctx)
        {
            var id = ctx.ID1;
            if (string.IsNullOrEmpty(id)) return;
           

            var apdungkm = ctx.Grid.GetString("ApDungKM");
            var loai = ctx.Grid.GetString("LoaiKMai");
            var makm = ctx.ID1;
            
            // Only KMMaHang promotions with an ApDungKM value get this view.
            if (string.IsNullOrEmpty(apdungkm) || loai != "KMMaHang")
            {
                return;
            }
           // Loads a single product row for the promotion, with GiaBan exposed under the alias CK.
           // Only NhomHang and CK are editable, while TienCK, ID1 and ID2 are carried along for
           // the save.
           var dataSql =
                $"SELECT top(1) NhomHang, GiaBan AS CK,TienCK,ID1,ID2 FROM dbo.S07T_KhuyenMai_MaHang WHERE ID1 = '{SqlText(id)}'";
            var de = DynamicViewDefinition.New("UpdateCKNew","Cập nhật tỷ lệ ck mới")
                .WithSqlSelect(dataSql)
                .AddLookupKey("NhomHang", "Nhóm hàng", typeof(LookupNhomHang))
                .AddTextbox("CK", "Tỷ lệ CK", SqlDbType.NVarChar, "")
                .WithOnSave((parameters,
                    dt) => Db.ProcNonQuery("S07S_UpdateCKNew_KMMaHang",
                        "@CK", SqlDbType.NVarChar, dt.Rows[0].GetDouble("CK"),
                        "@TienCK", SqlDbType.NVarChar, dt.Rows[0].GetDouble("TienCK"),
                        "@ID1", SqlDbType.NVarChar, dt.Rows[0].GetString("ID1"),
                        "@ID2", SqlDbType.NVarChar, dt.Rows[0].GetString("ID2"),
                        "@NhomHang", SqlDbType.NVarChar, dt.Rows[0].GetString("NhomHang")))
                .WithReload((a,b) => ctx.btnF6_Click());
            DynamicView.ShowView(ctx.Owner, de);
           

        }
    }
}
