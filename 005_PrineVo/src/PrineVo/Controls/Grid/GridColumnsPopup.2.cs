/*
 * Builds a column settings list for grid g from g.Options.GetCols(), skipping "STT". Each column
 * gets a label with its name and title, a visibility toggle and an edit toggle, all added to
 * flpColumns. Any toggle change updates the ColView, saves it through GridDefDb.UpdateColumn under
 * GridName, then tells the grid through OnColumnChange. Columns are loaded on Load only when the
 * grid constructor supplied g.
 */
using TalriRo;
using PrineVo.Controls.Grid;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    [ToolboxItem(false)]
    public partial class GridColumnsPopup : UserControl
    {
        public GridColumnsPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GridName is taken from the grid's options here, so it must be set before the toggle
        /// handlers can save anything.
        /// </summary>
        public GridColumnsPopup(AdaGrid g)
        {
            InitializeComponent();
            if (DesignMode)
                return;
            this.g = g;
            this.GridName = g.Options.GridName;
        }

        private void GridColumnsPopup_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            if (g != null)
            {
                LoadColumms();
            }
        }
        private void LoadColumms()
        {
            flpColumns.SuspendLayout();
            try
            {
                DoAddColumns();
            }
            finally
            {
                flpColumns.ResumeLayout(false);
            }
        }

        private void DoAddColumns()
        {
            // The label is 120 pixels narrower than the panel, which leaves room for the two
            // 22-pixel toggles to follow it. For example, 523 − 120 gives 403.
            int w = flpColumns.Width - 120;
            int iTabIndex = 1;
            foreach (var col in g.Options.GetCols())
            {
                if ("STT".Equals(col.ColName))
                    continue;
                MetroFramework.Controls.MetroLabel pr = new MetroFramework.Controls.MetroLabel();
                pr.Size = new System.Drawing.Size(w, 27);
                pr.Text = col.ColName + "     " + col.Title;
                pr.TextAlign = ContentAlignment.MiddleLeft;
                flpColumns.Controls.Add(pr);

                var togVisible = new MetroFramework.Controls.Toggle();
                togVisible.Size = new Size(22, 22);
                togVisible.TabIndex = iTabIndex++;
                togVisible.UseVisualStyleBackColor = true;
                
                // This handler is attached before Checked is set from col.Visible, whereas the
                // edit toggle sets Checked first. If setting Checked raises CheckedChanged,
                // loading a visible column saves it once.
                togVisible.CheckedChanged += (vo, ve) =>
                {
                    col.Visible = togVisible.Checked;
                    OnColumnChanged(col);
                };
                togVisible.Checked = col.Visible;
                flpColumns.Controls.Add(togVisible);

                var tog = new MetroFramework.Controls.Toggle();
                tog.Size = new Size(22, 22);
                tog.TabIndex = iTabIndex++;
                tog.UseVisualStyleBackColor = true;
                // The edit toggle shows as on only when the column is both visible and editable.
                // Switching it changes AllowEdit alone.
                tog.Checked = col.Visible && col.AllowEdit;
                tog.CheckedChanged += (es, ee) =>
                {
                    col.AllowEdit = tog.Checked;
                    OnColumnChanged(col);
                };
                flpColumns.Controls.Add(tog);
            }
        }

        private void OnColumnChanged(ColView col)
        {
            // The setting is saved first, then the grid is told to apply the changed column.
            GridDefDb.UpdateColumn(GridName, col);
            g.OnColumnChange(col);
        }
    }
}
