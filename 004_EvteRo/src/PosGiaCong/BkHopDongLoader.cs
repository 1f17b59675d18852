/*
 * Defines four BangKeLoader subclasses: two for S09F_PhieuHopDong contracts and two for
 * S09F_PhieuBaoGia quotes. All four query the stored procedure S09S_GetList_HopDongBaoGia with the
 * same filters. Their queries differ only in the hidden Type value (0 for the plain loaders, 1 for
 * the Ct loaders) and the hidden LoaiCT value ("PHD" or "PBG"). Each loader sends deletes to
 * PosHopDong and opens new, edit and copy forms from the row's ID1. The quote loaders also add an
 * action that either reopens the contract already made from a quote or starts a new contract
 * filled from it.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_GiaCong;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosGiaCong
{
    [MenuForm("lblS1002_BKHopDong", "S09F_BKHopDong")]
    public class BkHopDongLoader : BangKeLoader
    {
        public override void OnDelete(ActionArgs ctx)
        {
           // Deletes using both ctx.ID1 and ctx.ID2 from the selected row, and passes null as the
           // third argument.
           PosHopDong.DeleteHopDong(ctx.ID1, ctx.ID2, null);
        }

        protected override void ReportDef(ReportDef report)
        {
            // This is the only loader of the four that adds WithSubTotalCols("TongTien"). Its
            // hidden values are Type 0 and LoaiCT "PHD".
            report
                .WithStore("S09S_GetList_HopDongBaoGia")
                .WithSystemParam()
                .WithSubTotalCols("TongTien")
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PHD");
        }


        /// <summary>
        /// Copy passes the selected ID1 with true, while edit passes the same ID1 with false. New
        /// passes an empty string with false, so the boolean is the only thing that separates copy
        /// from edit.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong("", false);
        }

        public override void WithEvents()
        {
            // Adds an action labelled "Truy vấn chứng từ" that hands the context to
            // RefS09F_PhieuHopDong.Show, which opens the references view for the selected
            // contract.
            Event("Truy vấn chứng từ", RefS09F_PhieuHopDong.Show);
        }
    }

    /// <summary>
    /// Matches BkHopDongLoader except for two things: it has no subtotal column, and it sends Type
    /// 1 instead of 0.
    /// </summary>
    [MenuForm("lblS1003_BKHopDongCT", "S09F_BKHopDongCT")]

    public class BkHopDongCtLoader : BangKeLoader
    {
        public override void OnDelete(ActionArgs ctx)
        {
            PosHopDong.DeleteHopDong(ctx.ID1, ctx.ID2, null);
        }

        protected override void ReportDef(ReportDef report)
        {
            // Same filters as the contract listing, but with Type 1 and without WithSubTotalCols.
            report
                .WithStore("S09S_GetList_HopDongBaoGia")
                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 1)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PHD");
        }


        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S09F_PhieuHopDong("", false);
        }

        public override void WithEvents()
        {
            Event("Truy vấn chứng từ", RefS09F_PhieuHopDong.Show);
        }
    }

    /// <summary>
    /// Quote listing: deletes go through PosHopDong.DeleteBaoGia, and forms are S09F_PhieuBaoGia.
    /// The query uses LoaiCT "PBG" with Type 0.
    /// </summary>
    [MenuForm("lblS1002_BKBaoGia", "S09F_BKBaoGia")]

    public class BkBaoGiaLoader : BangKeLoader
    {
        public override void OnDelete(ActionArgs ctx)
        {
            PosHopDong.DeleteBaoGia(ctx.ID1, ctx.ID2, null);
        }

        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S09S_GetList_HopDongBaoGia")

                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy()
                .AddHidden("Type", SqlDbType.Int, 0)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PBG");
        }


        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia("", false);
        }

        public override void WithEvents()
        {
            // Looks up the contract already tied to this quote by its ID1. A non-empty result
            // means one exists, so the user is warned and that contract opens for editing; no
            // second contract is created.
            Event("Tạo hợp đồng", ctx =>
            {
                var ID1 = ctx.ID1;
                var ID1Hd = PosHopDong.GetID1HopDongOfBaoGia(ID1);
                if (!string.IsNullOrEmpty(ID1Hd))
                {
                    Msg.Warning("Đã tạo hợp đồng cho phiếu báo giá này.");
                    ctx.ShowForm(new S09F_PhieuHopDong(ID1Hd, false));
                }
                else
                {
                    // Otherwise a blank contract form is created. Through OnLoadRef it is told to
                    // fill itself from the quote's ID1 and ID2, and the callback is assigned
                    // before ShowForm is called.
                    var form = new S09F_PhieuHopDong();
                    form.OnLoadRef = (f) =>
                    {
                        f.FromBaoGia(ctx.ID1, ctx.ID2);
                    };
                    ctx.ShowForm(form);
                }

            });
        }
    }

    /// <summary>
    /// Matches BkBaoGiaLoader except that it sends Type 1 instead of 0.
    /// </summary>
    [MenuForm("lblS1003_BKBaoGiaCT", "S09F_BKBaoGiaCT")]

    public class BkBaoGiaCtLoader : BangKeLoader
    {
        public override void OnDelete(ActionArgs ctx)
        {
            PosHopDong.DeleteBaoGia(ctx.ID1, ctx.ID2, null);
        }

        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S09S_GetList_HopDongBaoGia")
                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboNhanVien("NVLP", "NV Lập phiếu", "")
                .ComboDuAn()
                .ComboBoPhan()
                .ComboChiNhanh()
                .CheckboxHuy().AddHidden("Type", SqlDbType.Int, 1)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "PBG");
        }


        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia(ctx.ID1, true);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia(ctx.ID1, false);
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S09F_PhieuBaoGia("", false);
        }

        public override void WithEvents()
        {
            // Same contract-creation action as BkBaoGiaLoader, so a change to one must be copied
            // into the other to keep the two listings consistent.
            Event("Tạo hợp đồng", ctx =>
            {
                var ID1 = ctx.ID1;
                var ID1Hd = PosHopDong.GetID1HopDongOfBaoGia(ID1);
                if (!string.IsNullOrEmpty(ID1Hd))
                {
                    Msg.Warning("Đã tạo hợp đồng cho phiếu báo giá này.");
                    ctx.ShowForm(new S09F_PhieuHopDong(ID1Hd, false));
                }
                else
                {
                    var form = new S09F_PhieuHopDong();
                    form.OnLoadRef = (f) =>
                    {
                        f.FromBaoGia(ctx.ID1, ctx.ID2);
                    };
                    ctx.ShowForm(form);
                }

            });
        }
    }
}
