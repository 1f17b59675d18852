using Sydara.Lookups;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace PrineVo
{
    /// <summary>
    /// The combo as the editor of a grid cell: the grid it edits, the row columns copied into that
    /// grid's current row on a pick, the form-mode callbacks the lookups set, and a second lookup
    /// for the catalogue buttons.
    /// </summary>
    public partial class SydaraComboBox
    {
        private readonly List<KeyValuePair<string, string>> bindColsToGrid = new List<KeyValuePair<string, string>>();
        private bool bindColsHooked;

        /// <summary>
        /// The AdaGrid whose cell this combo edits (null on a form). It is the same object as
        /// CurrentGridData; inside a grid the side label is removed by setting its width to 0.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGrid CurrentGrid
        {
            get => CurrentGridData as AdaGrid;
            set
            {
                CurrentGridData = value;
                if (value != null) aaLabelWidth = 0;
            }
        }

        /// <summary>Column of the picked row written as the grid editor's text (instead of Code).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ColNameBindToEditor { get; set; }

        /// <summary>Runs when the form enters new mode, after the combo is enabled.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action<FormEntityEventArgs> OnFormNewModeAction { get; set; }

        /// <summary>Runs when the form shows a record, after the combo shows its value.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action<FormEntityEventArgs> OnFormViewModeAction { get; set; }

        /// <summary>
        /// On a pick, copies <paramref name="dataCol"/> of the picked row into
        /// <paramref name="gridCol"/> of the current grid row, when the grid has that column.
        /// </summary>
        public SydaraComboBox WithBindColToGrid(string gridCol, string dataCol)
        {
            if (string.IsNullOrEmpty(gridCol) || string.IsNullOrEmpty(dataCol)) return this;
            bindColsToGrid.RemoveAll(p => string.Equals(p.Key, gridCol, StringComparison.OrdinalIgnoreCase));
            bindColsToGrid.Add(new KeyValuePair<string, string>(gridCol, dataCol));
            HookBindCols();
            return this;
        }

        private void HookBindCols()
        {
            if (bindColsHooked) return;
            bindColsHooked = true;
            aaItemChanged += (s, e) => BindSelectedRowToGrid();
        }

        private void BindSelectedRowToGrid()
        {
            var data = CurrentGridData;
            if (data == null) return;
            var row = SelectedRow;
            if (!string.IsNullOrEmpty(ColNameBindToEditor))
            {
                data.EditorText = row != null && row.Table.Columns.Contains(ColNameBindToEditor)
                    ? TalriRo.CoreCols.GetString(ColNameBindToEditor, row) : string.Empty;
            }
            foreach (var pair in bindColsToGrid)
            {
                if (!data.ContainsCol(pair.Key)) continue;
                object value = row != null && row.Table.Columns.Contains(pair.Value) ? row[pair.Value] : null;
                data.SetValue(pair.Key, value ?? DBNull.Value);
            }
        }

        /// <summary>
        /// The catalogue and add-new buttons of this combo open the forms of the lookup
        /// <paramref name="lookupType"/>; a record added there is picked.
        /// </summary>
        public SydaraComboBox WithLookup(Type lookupType)
        {
            var lk = LookupRegistry.Create(lookupType);
            if (lk == null) return this;
            aaVisibleAddNew = lk.VisibleAddNew;
            aaClickAddNew += (s, e) =>
            {
                lk.ShowFormAddNew(dr =>
                {
                    if (dr == null) return;
                    string code = string.IsNullOrEmpty(OnAddNewField) ? ValueColumnName : OnAddNewField;
                    Clear();
                    StartEdit(TalriRo.CoreCols.GetString(code, dr));
                });
            };
            TruyVanDMClick += (s, e) => lk.ShowFormList();
            return this;
        }
    }
}
