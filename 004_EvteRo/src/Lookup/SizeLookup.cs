/*
 * Sets up a lookup fed by the S00S_GetCodeName_Size procedure, with no blank row, whose combo is
 * visible only when PosThietLap.IsQLSizeItem is set. Adding a new entry opens the shared list form
 * built from DmChungIVLoader. In a grid, a pick writes the code into the editor, fills TenSize and
 * moves editing to TenSize.
 */
using PrineVo.Core;
using PrineVo;
using TalriRo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using EvteRo.DanhMuc;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    class SizeLookup : SydaraLookup
    {
        /// <summary>
        /// Headings and widths for the lookup's two columns.
        /// </summary>
        [LookupColumnAttribute("Mã size", 200)]
        public string Code { get; set; }

        [LookupColumnAttribute("Tên size", 450)]
        public string Name { get; set; }

        protected override string MenuFormList
        {
            get
            {
                return "lblS009_DMIVChung";
            }
        }
        /// <summary>
        /// Returns the form that opens when a new entry is added, shared with MauLookup through
        /// DmChungIVLoader.
        /// </summary>
        protected override Form FormAddNew()
        {
                return PrineVo.MenuProcessor.GetDmChung(typeof(DmChungIVLoader));
        }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    cbo.AddSQL("S00S_GetCodeName_Size");
                    cbo.aaInsertRowNull = false;
                    // Visibility is read from the setting when the combo is configured.
                    cbo.Visible = PosThietLap.IsQLSizeItem;
                    if (cbo.CurrentGrid == null)
                        return;
                    cbo.OnSelectedItem = delegate (DataRow dr)
                    {
                        AdaGrid grid = cbo.CurrentGrid;
                        grid.EditorText = TalriRo.CoreCols.GetString("Code", dr);
                        CoreCols.SetValue("TenSize", grid, CoreCols.GetString("Name", dr));
                        // Editing moves to TenSize right after it is filled.
                        grid.StartEditCol("TenSize");
                    };
                };
            }
        }
    }
}
