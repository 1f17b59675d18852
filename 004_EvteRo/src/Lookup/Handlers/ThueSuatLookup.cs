/*
 * Fills a two-column combo from the stored procedure S00S_GetCodeNhame_ThueSuat. When the combo
 * sits in a grid, picking a row copies that row's values into the current grid row and recomputes
 * the tax amounts from ThanhTienVC.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
     class ThueSuatLookup : PrineVo.SydaraLookup
    {
        public static System.Data.DataTable GetCodeName_ThueSuat() {
            // Single quotes in the argument are doubled so the value stays inside the SQL string
            // literal.
            return PrineVo.Db.FetchTable("S00S_GetCodeNhame_ThueSuat '" + ("" + lg).Replace("'", "''") + " '");
        }

        protected override string MenuFormList
        {
            get {
                return "lblS008_DMThueSuat";
            }
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {
                    cbo.WithHeaderWidth("Mã thuế|Tỷ lệ","200|450");
                    cbo.WithFetchTable(() => GetCodeName_ThueSuat());
                    // Outside a grid there is no row to write into, so only the list is
                    // configured.
                    if (cbo.CurrentGrid == null)
                        return;

                    cbo.OnSelectedItem = new System.Action<System.Data.DataRow>((dr) => {
                        var g = cbo.CurrentGrid;    
                        if (dr is  null)
                            return;
                        // Code serves both as the editor text and as the numeric multiplier below.
                        // Name goes to both TyleThue and TyLeVAT.
                        g.EditorText = System.Convert.ToString(TalriRo.CoreCols.GetString("Code", dr));
                        CoreCols.SetValue("ThueSuat", g, TalriRo.CoreCols.GetString("Code", dr)); 
                        CoreCols.SetValue("TyleThue", g, TalriRo.CoreCols.GetString("Name", dr));
                        CoreCols.SetValue("TyLeVAT", g, TalriRo.CoreCols.GetString("Name", dr));
                        var thanhTienVC = CoreCols.GetDouble(Cols.ThanhTienVC, g);
                        // For example, a ThanhTienVC of 1,000,000 and a Code of 0.1 give 100,000,
                        // which is written unrounded to both TienThue and TienVAT.
                        var ThueVAT = thanhTienVC * CoreCols.GetDouble("Code", dr);

                        CoreCols.SetValue("TienThue", g, ThueVAT);
                        CoreCols.SetValue("TienVAT", g, ThueVAT);

                    });
                });
            }
        }

      
    }
}
