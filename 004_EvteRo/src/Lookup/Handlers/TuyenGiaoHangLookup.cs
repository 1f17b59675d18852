/*
 * Fills a route combo from rows of dbo.LG_TuyenGH_INFO that are not cancelled, where a null Huy
 * counts as not cancelled. Inside a grid, picking a row copies its code, name, NoiNhan and NoiGiao
 * into the current grid row.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    class TuyenGiaoHangLookup : PrineVo.SydaraLookup
    {
        public static System.Data.DataTable GetCodeName_TuyenGH()
        {
            return PrineVo.Db.QueryReturnTable("SELECT Code = MaTuyenGH,Name=TenTuyenGH_V,NoiNhan,NoiGiao  FROM dbo.LG_TuyenGH_INFO WHERE ISNULL(Huy,0) = 0");
        }

        protected override string MenuFormList
        {
            get { return "lblGL_TuyenGH"; }
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get
            {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.WithHeaderWidth("Mã Tuyến GH|Tên Tuyến GH","");
                    // The method group is passed directly, so the query runs each time the combo
                    // fetches its table.
                    cbo.WithFetchTable(GetCodeName_TuyenGH);
                    // Without a grid there is no row to fill, so no selection handler is attached.
                    if (cbo.CurrentGrid == null)
                        return;

                    cbo.OnSelectedItem = new System.Action<System.Data.DataRow>((dr) => {
                        var g = cbo.CurrentGrid;    
                        if (dr is  null)
                            return;
                        // A null row returns above and leaves the editor text and all columns
                        // unchanged.
                        g.EditorText = System.Convert.ToString(TalriRo.CoreCols.GetString("Code", dr));

                        // The route name is written to the grid column TennTuyenGH.
                        string tenTuyenCol = "TennTuyenGH";
                        if (!string.IsNullOrEmpty(tenTuyenCol) || !string.IsNullOrWhiteSpace(tenTuyenCol))
                        {
                            CoreCols.SetValue(tenTuyenCol, g, TalriRo.CoreCols.GetString("Name", dr));
                        }

                        // NoiNhan and NoiGiao come from the extra columns the query selects in
                        // addition to Code and Name.
                        var noiNhanCol = "NoiNhan";
                        if (!string.IsNullOrEmpty(noiNhanCol) || !string.IsNullOrWhiteSpace(noiNhanCol))
                        {
                          
                            CoreCols.SetValue(noiNhanCol, g, TalriRo.CoreCols.GetString("NoiNhan", dr));
                        }

                        var noiGiaoCol = "NoiGiao";
                      
                            CoreCols.SetValue(noiGiaoCol, g, TalriRo.CoreCols.GetString("NoiGiao", dr));

                    });
                });
            }
        }

       
    }
}
