/*
 * Fills a combo from PosCongThuc.GetCboCongThuc(true), with a blank row, and shows Code and Name
 * columns in the lookup. In a grid, a pick writes the row's Code into the editor and then
 * re-evaluates SoLuong on the row being edited.
 */
using TalriRo;
using PrineVo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Sydara.Lookup; 
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    class CongThucLookup : SydaraLookup
    {
        /// <summary>
        /// Headings and widths for the lookup's two columns.
        /// </summary>
        [LookupColumnAttribute("Code", 500)]
        public string Code { get; set; }

        [LookupColumnAttribute("Công thức", 300)]
        public string Name { get; set; }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    // The blank row is turned on whether or not the combo sits in a grid.
                    cbo.aaInsertRowNull = true;
                    cbo.WithFetchTable(
                        () => PosCongThuc.GetCboCongThuc(true)); 
                    if (cbo.CurrentGrid != null)
                    { 
                        cbo.OnSelectedItem = (dr) =>
                        {
                            var grid = cbo.CurrentGrid;
                            grid.EditorText  = CoreCols.GetString("Code",dr);
                            // Runs after the editor text is set, on the row at grid.Row, for the
                            // SoLuong column.
                            grid.Eval(grid.Rows[grid.Row], "SoLuong");
                        };    
                    }
                };
            }
        }
    }
}
