using TalriRo;
using PrineVo;
using Sydara.Lookups;
using System.Collections.Generic;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup cho loại tiền tệ (VND, USD, EUR, etc.)
    /// Table: S00T_LoaiTienTe
    /// </summary>
    public sealed class LoaiTienTeLookup : LookupDefinition
    {
        public LoaiTienTeLookup()
        {
            Label = "Loại tiền tệ";
            SQL = "SELECT Code=LoaiTienTe,Name=TenTienTe_V FROM dbo.S00T_LoaiTienTe WHERE ISNULL(Huy,0)=0";
            MenuFormList = "lblS00T_LoaiTienTe";
           
            // OnSelectedItem is always assigned here. The null check on CurrentGridData happens at
            // selection time, and only EditorText is set.
            ConfigureForm = cbo => cbo.OnSelectedItem = row =>
            {
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                }
            };
            ConfigureFlatGridCombo = cbo => cbo.OnSelectedItem = row =>
            {
                if (cbo.CurrentGridData != null)
                {
                    cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
                }
            };
        }

        /// <summary>
        /// Helper method để lấy HashSet các mã loại tiền tệ từ database
        /// </summary>
        /// <example>
        /// var dsLoaiTien = LoaiTienTeLookup.GetLoaiTienTes();
        /// bool isValid = dsLoaiTien.Contains("VND");
        /// </example>
        public static HashSet<string> GetLoaiTienTes()
        {
            // Rows with a null Huy count as not cancelled. The HashSet drops duplicate codes and
            // uses case-sensitive matching, so "vnd" does not match "VND".
            var items = Db.Query<string>(@"SELECT  LoaiTienTe FROM dbo.S00T_LoaiTienTe WHERE ISNULL(Huy,0) = 0");
            return new HashSet<string>(items);
        }
    }
}
