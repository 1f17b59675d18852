/*
 * Defines a production-step lookup over active S00T_CongDoanSX rows, returning each step's CM_Dai
 * and CM_Ngan next to its code and name. The form combo and the flat-grid combo get identical
 * selection handlers. A pick writes the code into the editor and CongDoanSX, copies CM_Dai into
 * KhoiLuong and CM_Ngan into TrongLuong, then re-evaluates those two cells where the grid has
 * them. A null pick clears the code and zeroes both values. The two static ComboGrid_CongDoanSX
 * helpers register the lookup by its class name on the CongDoanSX column of an AdaGrid or
 * FlatGrid, without any condition.
 */
using PrineVo;
using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridCongDoanSX : Sydara.Lookups.LookupDefinition
    {
        public LookupGridCongDoanSX()
        {
            Label = "Công đoạn sản xuất";
            
            // SQL linh hoạt: lấy cả CM_Dai và CM_Ngan
            SQL = "SELECT ma AS 'Code', Ten_V AS 'Name', CM_Dai, CM_Ngan\n" +
                  "FROM dbo.S00T_CongDoanSX WITH (NOLOCK)\n" +
                  "WHERE ISNULL(Huy, 0) = 0";
            
            // Nhiều cột trả về
            ColumnNames = "Code|Name|CM_Dai|CM_Ngan";
            
            // Header hiển thị trên Lookup Form
            ColumnHeaders = "Mã|Tên công đoạn|CM Dài|CM Ngắn";
            
            // Width cho các cột
            ColumnWidths = "100|200|100|100";
            
            // ===== Handler cho modern combo (dùng cho GridCombo) =====
            ConfigureForm = cbo =>
            {
                // A null selection is handled in the row == null branch below, which resets the
                // step rather than leaving stale values.
                cbo.aaInsertRowNull = true;
                // The handler is attached only if grid data exists when the combo is configured.
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = row =>
                    {
                        // Grid data is read again when the pick happens; if it is gone by then,
                        // the pick changes nothing.
                        var data = cbo.CurrentGridData;
                        if (data == null) return;

                        if (row == null)
                        {
                            // Clearing also zeroes KhoiLuong and TrongLuong, so no measurements
                            // from the previous step stay on the row.
                            data.EditorText = string.Empty;
                            CoreCols.SetValue("CongDoanSX", data, string.Empty);
                            CoreCols.SetValue("KhoiLuong", data, 0);
                            CoreCols.SetValue("TrongLuong", data, 0);
                        }
                        else
                        {
                            var code = CoreCols.GetString("Code", row);
                            data.EditorText = code;
                            CoreCols.SetValue("CongDoanSX", data, code);
                            // The columns map across by position, not by name: a step with CM_Dai
                            // 120 and CM_Ngan 80 sets KhoiLuong=120 and TrongLuong=80.
                            CoreCols.SetValue("KhoiLuong", data, CoreCols.GetDouble("CM_Dai", row));
                            CoreCols.SetValue("TrongLuong", data, CoreCols.GetDouble("CM_Ngan", row));
                            // EvalCell runs only on a non-null pick and only for columns the grid
                            // contains, after both values are set.
                            if (data.ContainsCol("KhoiLuong")) data.EvalCell(data.Row, "KhoiLuong");
                            if (data.ContainsCol("TrongLuong")) data.EvalCell(data.Row, "TrongLuong");
                        }
                    };
                }
            };
            
            // ===== Handler cho flat combo (dùng cho SimpleFlatGrid) =====
            ConfigureFlatGridCombo = cbo =>
            {
                // Same behaviour as the form combo above, for flat-grid combos.
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = row =>
                    {
                        var data = cbo.CurrentGridData;
                        if (data == null) return;

                        if (row == null)
                        {
                            data.EditorText = string.Empty;
                            CoreCols.SetValue("CongDoanSX", data, string.Empty);
                            CoreCols.SetValue("KhoiLuong", data, 0);
                            CoreCols.SetValue("TrongLuong", data, 0);
                        }
                        else
                        {
                            var code = CoreCols.GetString("Code", row);
                            data.EditorText = code;
                            CoreCols.SetValue("CongDoanSX", data, code);
                            CoreCols.SetValue("KhoiLuong", data, CoreCols.GetDouble("CM_Dai", row));
                            CoreCols.SetValue("TrongLuong", data, CoreCols.GetDouble("CM_Ngan", row));
                            if (data.ContainsCol("KhoiLuong")) data.EvalCell(data.Row, "KhoiLuong");
                            if (data.ContainsCol("TrongLuong")) data.EvalCell(data.Row, "TrongLuong");
                        }
                    };
                }
            };
        }
        
        // ===== Helper methods để register cho AdaGrid =====
        public static void ComboGrid_CongDoanSX(AdaGrid g)
        {
            // The lookup is named by string, so renaming the class breaks this registration.
            g.RegisterComboEditor("CongDoanSX",
                "LookupGridCongDoanSX",
                null,
                null,
                null
            );
        }

        // ===== Helper methods để register cho FlatGrid =====
        public static void ComboGrid_CongDoanSX(FlatGrid g)
        {
            g.RegisterComboEditor("CongDoanSX",
                "LookupGridCongDoanSX",
                null,
                null,
                null
            );
        }
    }
}
