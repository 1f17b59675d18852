/*
 * Lists positions from dbo.S00T_DMViTriKho filtered by an @MaKho parameter. The parameter starts
 * empty and is refreshed from the grid row's MaKho each time editing begins. Picking a row writes
 * its Code into the editor and into the Cols.ViTriKho column.
 */
using TalriRo;
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
     class ViTriKhoLookup : PrineVo.SydaraLookup
    {
        public override System.Action<PrineVo.SydaraComboBox> OnStartEdit
        {
            get {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) =>
                {
                   // Copying the row's MaKho into @MaKho limits the list to positions with that
                   // MaKho.
                   cbo.UpdateParam("@MaKho",TalriRo.CoreCols.GetString("MaKho", cbo.CurrentGrid));
                });
            }
        }

        protected override string MenuFormList
        {
            get {
                return "lblS009_DMViTriKho";
            }
        }

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get {
                return new System.Action<PrineVo.SydaraComboBox>((cbo) => {
                    // The OR @MaKho = '' branch returns every position when the parameter is
                    // empty, for example before any edit or when the row's MaKho is blank.
                    cbo.AddSQL("SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho = @MaKho OR @MaKho = ''");
                    cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
                    if (cbo.CurrentGrid == null)
                        return;
                    cbo.OnSelectedItem = new System.Action<System.Data.DataRow>((dr) => {
                        var g = cbo.CurrentGrid;
                        // Clearing the selection blanks the editor text but leaves the
                        // Cols.ViTriKho column unchanged.
                        if (dr is null)
                        {
                            g.EditorText = "";
                            return;
                        }

                        g.EditorText = TalriRo.CoreCols.GetString("Code", dr);
                        TalriRo.CoreCols.SetValue(Cols.ViTriKho, g, TalriRo.CoreCols.GetString("Code", dr));
                      
                    });
                });
            }
        }

        
    }
}
