/*
 * Offers shipping cost types for one cost category, loaded through DanhMucs.GetCodeName_LGChiPhi.
 * On a flat-grid pick it writes the Code into the editor and codeField, the Name into nameField
 * and TenPhi, and the row's TienPhi into amountField. The subclasses fix the category and target
 * columns, and the static Configure helpers attach a new instance with caller-chosen fields to a
 * SydaraComboBox or FlatGridComboEditor.
 */
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup for shipping cost/expense types used in GridCongNoCP.
    /// </summary>
    public class LookupChiPhiVC : LookupDefinition
    {
        public LookupChiPhiVC()
            : this("0000000000", "MaPhi", "GhiChu", "TienPhi")
        {
        }

        /// <summary>
        /// Protected, so only subclasses and the Configure helpers choose the category and the
        /// target columns.
        /// </summary>
        protected LookupChiPhiVC(string loaiCP, string codeField, string nameField, string amountField)
        {
            Label = "Chi phí vận chuyển";
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "200|450";
            MenuFormList = "lblS006_DMPhi";
            LocalFilterOnly = true;
            
            // Custom fetch function
            FetchTable = () => DanhMucs.GetCodeName_LGChiPhi(loaiCP);
            
            // Configure flat grid combo editor behavior
            OnFlatGridSelect = (cbo, row) =>
            {
                // With no picked row or no current grid data, nothing in the grid changes.
                if (row == null) return;
                var data = cbo.CurrentGridData;
                if (data == null) return;

                var code = CoreCols.GetString("Code", row);
                var name = CoreCols.GetString("Name", row);

                data.EditorText = code;
                CoreCols.SetValue(codeField, data, code);
                CoreCols.SetValue(nameField, data, name);
                // Name goes to both nameField and TenPhi; with the defaults nameField is GhiChu,
                // so GhiChu and TenPhi both get the name.
                CoreCols.SetValue("TenPhi", data, name);
                // A null or empty amountField skips the amount. The value is always read from the
                // row's TienPhi, so LookupChiPhiVCQuyetToan writes it into TongTien.
                if (!string.IsNullOrEmpty(amountField)) CoreCols.SetValue(amountField, data, CoreCols.GetDouble("TienPhi", row));
            };
        }

        public static void Configure(PrineVo.SydaraComboBox cbo, string loaiCP = "0000000000", string codeField = "MaPhi", string nameField = "GhiChu", string amountField = "TienPhi")
        {
            cbo.Lookup = new PrineVo.SydaraLookup(new LookupChiPhiVC(loaiCP, codeField, nameField, amountField));
        }

        public static void Configure(PrineVo.FlatGridComboEditor cbo, string loaiCP = "0000000000", string codeField = "MaPhi", string nameField = "GhiChu", string amountField = "TienPhi")
        {
            cbo.Lookup = new PrineVo.SydaraLookup(new LookupChiPhiVC(loaiCP, codeField, nameField, amountField));
        }
    }

    public sealed class LookupChiPhiVCTuyen : LookupChiPhiVC
    {
        public LookupChiPhiVCTuyen()
            : base("0000000010", "MaPhi", "GhiChu", "TienPhi")
        {
        }
    }

    /// <summary>
    /// Same lookup for category "0000001000", with the amount going into TongTien instead of
    /// TienPhi.
    /// </summary>
    public sealed class LookupChiPhiVCQuyetToan : LookupChiPhiVC
    {
        public LookupChiPhiVCQuyetToan()
            : base("0000001000", "MaPhi", "GhiChu", "TongTien")
        {
        }
    }
}
