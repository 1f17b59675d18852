/*
 * Provides a lookup of currency codes whose Huy is 0 or null. GetLoaiTienTes runs the same filter
 * outside any combo and returns the codes as a set.
 */
using System.Collections.Generic;
using System.Data;
using TalriRo;
using PrineVo;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LoaiTienTeLookup : LookupDefinition
    {
        public LoaiTienTeLookup()
        {
            Label = "Loại tiền tệ";

            SQL = "SELECT Code=LoaiTienTe," +
                "Name=TenTienTe_V FROM dbo.S00T_LoaiTienTe" +
                " WHERE ISNULL(Huy,0)=0";

            MenuFormList = "lblS00T_LoaiTienTe";

            // On selection, only the code is written into the grid editor; the name is not copied.
            ConfigureCombo = cbo => cbo.OnSelectedItem =
            row => cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
        }

        public static HashSet<string> GetLoaiTienTes()
        {
            var lstRow = Db.Query<string>(
                @"SELECT  LoaiTienTe FROM dbo.S00T_LoaiTienTe WHERE ISNULL(Huy,0) = 0");

            // A HashSet collapses duplicate codes into one entry. If the query returns no rows,
            // the result is an empty set rather than null.
            var listItem = new HashSet<string>();

            for (int i = 0; i < lstRow.Count; i++)
            {
                listItem.Add(lstRow[i]);
            }

            return listItem;
        }
    }
}
