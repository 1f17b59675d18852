/*
 * Shows a data-driven edit form whose whole setup comes from `Definition`, so that must be
 * assigned before the form loads. On load it takes a table from `Definition.Data` or from running
 * `Definition.SqlSelect`, closes at once if the table is empty, and builds the parameter controls
 * in `pnlProps`. Bulk mode lists every row in a read-only grid; otherwise the first row's values
 * fill the controls. Saving copies control values back into the table and passes it to `OnSave`,
 * or, for a single row without `OnSave`, writes it back through the select query; `OnReLoad` runs
 * afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;

namespace TalriRo.Dynamics
{
    public partial class DynamicView : FlatChildForm
    {
        private AdaGrid                 g;
        internal DynamicViewDefinition Definition = new DynamicViewDefinition();
        private DataTable               dt;

        public DynamicView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the view modal over owner, or over the main window when there is none.
        /// </summary>
        public static void ShowView(Form owner, DynamicViewDefinition def)
        {
            var frm = new DynamicView() { Definition = def };
            if (owner == null) MainUI.ShowDialog(frm);
            else MainUI.ShowDialog(owner, frm);
        }

        /// <summary>
        /// A nonempty `SqlSelect` takes priority over `Data`.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(Definition.SqlSelect))
            {
                dt = Definition.Data;
            }
            else
            {
                dt = Db.QueryReturnTable(Definition.SqlSelect, Definition.SqlSelectArgs);
            }

            // Closing and returning here means no controls are built and `dt.Rows[0]` is never
            // read for an empty result.
            if (dt.Rows.Count <= 0)
            {
                Close();
                return;
            }

            SydaraReporter.SetupControl(pnlProps, Definition.Parameters);

            if (Definition.BulkMode)
            {
                g = new AdaGrid();
                // The grid is placed 10 pixels below the last control that `SetupControl` added,
                // so it follows the generated parameter fields.
                var last = pnlProps.Controls[pnlProps.Controls.Count - 1];

                g.Name             = Definition.Name;
                g.Options.GridName = Definition.Name;
                g.Location         = new Point(last.Left, last.Bottom + 10);
                g.Width            = pnlProps.Width;

                // With fewer than three controls, the grid fills the panel height minus 20, for
                // example 505 − 20 = 485.
                if (pnlProps.Controls.Count < 3)
                {
                    g.Height = pnlProps.Height - 20;
                }

                g.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                pnlProps.Controls.Add(g);

                g.Redraw     = false;
                g.DataSource = dt;
                g.SetFormatGrid( g.Name);

                g.AllowEditing = false;
            }
            else
            {
                // Only the first row is shown; any other rows are ignored in this mode.
                UISetting.SetDataToControl(dt.Rows[0], pnlProps);
            }

            Text = Definition.Title;

            // The Save link appears only when a save callback exists.
            btnF4.Visible = Definition.OnSave != null;
        }

        private void MetroLink1_Click(object sender, EventArgs e)
        {
            // The form closes before the reload callback runs, which gets null as its second
            // argument.
            Close();

            Definition.OnReLoad?.Invoke( Definition, null);
        }

        private void BtnF4_Click(object sender, EventArgs e)
        {
            save();
        }
        
          private void save()
        {
            if (Definition.BulkMode)
            {
                // The same control values are written into every row, so all rows receive the same
                // edited fields.
                foreach (DataRow row in dt.Rows)
                {
                    UIForms.GetDataFromControl(pnlProps, row);
                }

                Definition.OnSave?.Invoke(Definition,dt);
            }
            else
            {
                var row = dt.Rows[0];

                UIForms.GetDataFromControl(pnlProps, row);
                if (Definition.OnSave != null)
                {
                    Definition.OnSave?.Invoke(Definition,dt);
                }
                else
                {
                    // With no callback, the edited first row is written back using the same select
                    // text and arguments that loaded it.
                    Db.QueryUpdateTable(Definition.SqlSelect, dt, Definition.SqlSelectArgs);
                }
            }

            // The confirmation and reload run after either save path.
            Msg.SaveOk();
            Definition.OnReLoad?.Invoke(Definition, null);
        }
    }
}
