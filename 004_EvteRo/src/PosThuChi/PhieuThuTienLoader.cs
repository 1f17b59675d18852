/*
 * Maps menu entries to the forms and reports they open. Each form loader overrides CreateForm and
 * returns a new form. Some forms come from a PosForm factory method and others are constructed
 * directly, and every one gets the same argument pattern of an empty string, a two-letter code and
 * false. The report loaders instead override ReportDef and build their criteria with a fluent
 * chain. That chain picks a store, sets the hide flags for system parameters, sets subtotal or
 * grouping columns and adds filter combos or hidden values that the report receives as parameters.
 */
using System;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    using System;
    using System.Windows.Forms;
    using PrineVo;
    using PrineVo.Reports;
    using WelteRex;
    using System.Data;
    using EvteRo;
    using EvteRo.Pos_ThuChi;

    /// <summary>
    /// Uses the PosForm factory rather than a constructor; the sibling loaders below pass the same
    /// ("", "TM", false) arguments straight to their form constructors.
    /// </summary>
    [MenuForm("lblS101_PhieuThuTien", "S05F_PhieuThuTien_TTK")]
    public class PhieuThuTienLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return PosForm.ThuChi_PhieuThu("", "TM", false);
        }
    }

    [MenuForm("lblS101_PhieuThuTien_TCN", "S05F_PhieuThuTien_TCN")]
    public class PhieuThuTien_TCNLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S05F_PhieuThuTien_TCN("", "TM", false);
        }
    }
    [MenuForm("lblS101_PhieuThuTien_TTH", "S05F_PhieuThuTien_TTH")]
    public class PhieuThuTien_TTHLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S05F_PhieuThuTien_TTH("", "TM", false);
        }
    }

    [MenuForm("lblS102_PhieuChiTien", "S05F_PhieuChiTien_TM")]
    public class PhieuChiTien_TMLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return PosForm.ThuChi_PhieuChi("", "TM", false);
        }
    }

    /// <summary>
    /// Identical to PhieuChiTien_TMLoader except that it passes "NH" instead of "TM" to
    /// PosForm.ThuChi_PhieuChi.
    /// </summary>
    public class PhieuChiTien_NHLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return PosForm.ThuChi_PhieuChi("", "NH", false);
        }
    }

    [MenuForm("lblS102_PhieuChiTien_CTK", "S05F_PhieuChiTien_CTK")]
    public class PhieuChiTien_CTKLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S05F_PhieuChiTien_CTK("", "TM", false);
        }
    }

    [MenuForm("lblS102_PhieuChiTien_CTH", "S05F_PhieuChiTien_CTH")]
    public class PhieuChiTien_CTHLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S05F_PhieuChiTien_CTH("", "TM", false);
        }
    }
    [MenuForm("lblS102_PhieuChiTien_CCN", "S05F_PhieuChiTien_CCN")]
    public class PhieuChiTien_CCNLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return new S05F_PhieuChiTien_CCN("", "TM", false);
        }
    }

    [MenuForm("S05R_ChiTietCPDoanhNghiep", "S05R_ChiTietCPDoanhNghiep")]
    public class BcChiTietChiPhiCuaDNLoader : BaoCaoLoader
    {
        /// <summary>
        /// By the trailing comment, the fourth WithSystemParam flag (false) leaves MaHopDong
        /// unhidden, while ComboHopDong adds its own contract filter. This uses the same store and
        /// combos as BcChiPhiCuaDNLoader, but Type is fixed by AddHidden to 4 as SmallInt instead
        /// of being chosen by the user.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_THChiPhiCuaDN")
                .WithSystemParam(true , true, true, false)//hideMaDviTien, hideMaBoPhan, hideMaDuAn, hideMaHopDong
                .WithSubTotalCols("ThanhTien")
                .ComboChiPhi("MaPhi", "Mã phí", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .ComboDuAn("MaDA", "Dự án")
                .AddHidden("Type",SqlDbType.SmallInt, 4);
        }
    }

    [MenuForm("lblS704_BKChungTuTheoMaPhi", "S10F_BC_BKChungTuTheoMaPhi")]
    public class BcChungTuTheoMaPhiLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Only one filter is added and no subtotal column is set, so rows come back as the
            // store returns them, filtered by MaPhi.
            report.WithStore("S10S_BC_BKChungTuTheoMaPhi")
                .WithSystemParam(true , true, true, false)//hideMaDviTien, hideMaBoPhan, hideMaDuAn, hideMaHopDong
                .ComboChiPhi("MaPhi", "Chi phí", "", true);
        }
    }
    
    [MenuForm("lblS701_BCChiPhiTheoBP", "S10F_BC_ChiPhiNhomTheoPB")]
    public class BcChiPhiTheoBpLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Rows are grouped on MaPhongBan and ThanhTien is subtotalled. The department filter
            // is passed under the name PhongBan, which differs from the grouping column's name.
            report.WithStore("S10S_BC_ChiPhiTheoPhongBan")
                .WithSystemParam(true , true, true, false)//hideMaDviTien, hideMaBoPhan, hideMaDuAn, hideMaHopDong
                .WithGroupBy("MaPhongBan")
                .WithSubTotalCols("ThanhTien")
                .ComboBoPhan("PhongBan", "Phòng ban", "")
                .ComboChiPhi("MaPhi", "Chi phí", "", true);
        }
    }


    [MenuForm("lblS703_THChiPhiDoanhNghiep", "S10F_BC_THChiPhiCuaDN")]
    public class BcChiPhiCuaDNLoader : BaoCaoLoader
    {
        /// <summary>
        /// Type here is a user-selected Int whose choices 0, 1 and 2 come from the DtCodeName
        /// code/name pairs. The list is handed over as a lambda rather than a built table. The
        /// related loader above fixes Type to 4 through AddHidden instead.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_THChiPhiCuaDN")
                .WithSystemParam(true , true, true, false)//hideMaDviTien, hideMaBoPhan, hideMaDuAn, hideMaHopDong
                .WithSubTotalCols("ThanhTien")
                .ComboChiPhi("MaPhi", "Mã phí", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .ComboDuAn("MaDA", "Dự án")
                .AddComboInt("Type", "Nhóm theo",
                            () => DbFuncs.DtCodeName("0", "Không Group",
                                                    "1", "Group theo hợp đồng",
                                                    "2", "Group theo dự án"),
                            SqlDbType.Int);
        }
    }
}
