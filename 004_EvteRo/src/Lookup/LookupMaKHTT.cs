/*
 * Attribute-only lookup that declares Code and Name columns plus TyLeTT, SoTienTT, NgayTT, GhiChu,
 * SoTien, MaKHTT and DotTT, each with a caption and width. No member is overridden, so loading
 * relies entirely on LookupEditor.
 */
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;
using PrineVo.Controls;
using EvteRo.Pos_DanhMuc;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    [LookupColumnCode("Mã", 120)]
    [LookupColumnName("Tên", 200)]
    [LookupColumnAttribute("TyLeTT", "Tỷ lệ TT", 100)]
    [LookupColumnAttribute("SoTienTT", "Số tiền TT", 100)]
    [LookupColumnAttribute("NgayTT", "Ngày TT", 100)]
    [LookupColumnAttribute("GhiChu", "Ghi chú", 200)]
    [LookupColumnAttribute("SoTien", "Số tiền", 100)]
    [LookupColumnAttribute("MaKHTT", "Mã khtt", 100)]
    [LookupColumnAttribute("DotTT", "Đợt tt", 100)]
    [LookupAttribute]
    public class LookupMaKHTT : LookupEditor
    {
    }
}
