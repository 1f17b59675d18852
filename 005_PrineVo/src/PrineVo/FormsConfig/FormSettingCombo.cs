/*
 * Lets a user edit and save the column settings of a form's combo boxes, or of the form's own
 * grid, in the gCombo grid. WithComboGrids or WithGrids must be called before the control loads,
 * because FormSettingCombo_Load reads FormGrid and grids. In combo mode, the left panel gets one
 * radio button per combo. The combos come from the live form's combo boxes plus grid combos stored
 * in sys_ModuleGrid. Choosing a button loads that combo's settings into gCombo, and the save
 * button writes gCombo's table back under the grid name of the active button. In grid mode, the
 * left panel is hidden and the settings stored under "<form name>.g" are loaded directly.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using static PrineVo.Views;

namespace PrineVo.FormsConfig
{
    [ToolboxItem(false)]
    public partial class FormSettingCombo : UserControl
    {
        /// <summary>
        /// Button of the current selection. Its Tag is either a SydaraComboBox or a string key, and
        /// the save handler uses it to decide where the settings go.
        /// </summary>
        FlatRadioButton active;
        /// <summary>
        /// Keyed by combo name. A null value marks a grid combo known only from sys_ModuleGrid,
        /// with no live control on the form.
        /// </summary>
        Dictionary<string, SydaraComboBox> grids = new Dictionary<string, SydaraComboBox>();
        /// <summary>
        /// Maps each database-only key to its full stored ColName, which is used as the grid name
        /// for both loading and saving.
        /// </summary>
        Dictionary<string, string> gridCombos = new Dictionary<string, string>();
        bool FormGrid = false;
        string FormGridName = "";

        readonly string SELECTED_TEXT = "Thiết lập combo lưới";
        public FormSettingCombo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keys are added to the dictionaries, which are not cleared. Live combos are registered
        /// first, so a stored name matching a live combo is ignored. Example: for form "F1", stored
        /// "F1|grid_cbo_Sp" gives key "grid_cbo_Sp" mapped to "F1|grid_cbo_Sp".
        /// </summary>
        public void WithComboGrids(Form form)
        {
            FormGrid = false;
            var combos = TypeLoader.GetCombos(form);

            foreach (SydaraComboBox item in combos)
            {
                grids[item.Name] = item;
            }

            var gridNamePrefix = form.Name + "|";
            var comboForms = Db.Query<CodeNameItem>("select Code=ColName from sys_ModuleGrid where ColName like @Form", new object[] { "@Form", SqlDbType.NVarChar, gridNamePrefix + "%" });
            foreach (var comboForm in comboForms)
            {
                var cboGridName = comboForm.Code.Replace(gridNamePrefix, "");
                if (!grids.ContainsKey(cboGridName))
                {
                    grids[cboGridName] = null;
                    gridCombos[cboGridName] = comboForm.Code;
                }
            }
        }
        /// <summary>
        /// Switches to grid mode. The settings key is the form name plus ".g".
        /// </summary>
        public void WithGrids(Form form)
        {
            FormGrid = true;
            FormGridName = form.Name + ".g";
        }
        /// <summary>
        /// Enables saving and hooks row deletion. Only in combo mode does the first live combo get
        /// checked and shown. If the form has no live combo, nothing is selected and gCombo stays
        /// empty.
        /// </summary>
        private void FormSettingCombo_Load(object sender, EventArgs e)
        {
            lblSelected.Text = SELECTED_TEXT;
            gCombo.AllowDelete = true;
            gCombo.DeleteRow += GCombo_OnDeleteRow;

            btnSaveThietLapCombo.Enabled = true;
            if (FormGrid)
            {
                this.flpCombos.Visible = false;
                // Redraw is turned off while binding and is restored in finally, even if loading
                // throws.
                this.gCombo.Redraw = false;
                try
                {
                    this.gCombo.DataSource = GridDefDb.GetSettingComboGrid(FormGridName);
                    this.gCombo.SetFormatGrid("", 0);
                }
                finally
                {
                    this.gCombo.Redraw = true;
                }
            }
            else
            {
                LoadFormCombo();
                if (active != null)
                {
                    active.Checked = true;
                    if (active.Tag is SydaraComboBox firstCbo)
                        SelectCombo(firstCbo);
                }
            }
        }
        /// <summary>
        /// Only rows bound to a DataRowView are removed. The stored column is deleted by the grid's
        /// GridName and the row's ColName.
        /// </summary>
        private void GCombo_OnDeleteRow(FlatGrid sender, DataGridViewRow row)
        {
            if (row?.DataBoundItem is DataRowView rom)
                this.DeleteGridColumn(this.gCombo, rom.Row);
        }

        private void DeleteGridColumn(FlatGrid grid, DataRow row)
        {
            GridDefDb.RemoveGridViewColumn(grid.Options.GridName, row["ColName"].ToString());

            Msg.DeleteOk("Xóa dòng thành công");
        }

        /// <summary>
        /// Buttons follow the dictionary's enumeration order. Live combos are tagged with the
        /// control itself. Database-only entries are tagged with their key and never become the
        /// default active button.
        /// </summary>
        private void LoadFormCombo()
        {
            try
            {
                flpCombos.SuspendLayout();

                foreach (var entry in grids)
                {
                    var cbo = entry.Value;

                    if (cbo != null)
                    {
                        var btn = BuildLeftButton(new CodeNameItem { Code = cbo.Name, Name = cbo.Label });
                        btn.Tag = cbo;
                        btn.Click += (ss, ee) =>
                        {
                            active = btn;
                            SelectCombo(cbo);
                        };
                        flpCombos.Controls.Add(btn);

                        // The first live combo becomes the initial selection that
                        // FormSettingCombo_Load checks.
                        if (active == null) active = btn;
                    }
                    else
                    {
                        // Label example: "grid_cbo_Sp" is shown as "Grid Sp".
                        var btn = BuildLeftButton(new CodeNameItem { Code = entry.Key, Name = entry.Key.Replace("grid_cbo_", "Grid ") });
                        btn.Tag = entry.Key;
                        btn.Click += (ss, ee) =>
                        {
                            active = btn;
                            SelectCombo(entry.Key);
                        };
                        flpCombos.Controls.Add(btn);
                    }


                }
            }
            finally
            {
                flpCombos.ResumeLayout();
            }
        }
        /// <summary>
        /// Builds one left-panel radio button sized to the panel width minus 2. The second
        /// MinimumSize assignment replaces the first. The text falls back to Code when Name is
        /// null.
        /// </summary>
        private FlatRadioButton BuildLeftButton(CodeNameItem item)
        {
            FlatRadioButton comboButton = new FlatRadioButton();
            comboButton.AutoSize = false;
            comboButton.Cursor = System.Windows.Forms.Cursors.Hand;
            comboButton.Customizeable = false;
            comboButton.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            comboButton.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            comboButton.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            comboButton.ForeColor = FlatColors.FlatButtonPrimary;
            comboButton.MinimumSize = new System.Drawing.Size(0, 21);
            comboButton.MinimumSize = new System.Drawing.Size(flpCombos.Width - 2, 25);
            comboButton.Size = new System.Drawing.Size(flpCombos.Width - 2, 25);
            comboButton.TabIndex = 0;
            comboButton.TabStop = true;
            comboButton.UseVisualStyleBackColor = true;
            comboButton.Location = new System.Drawing.Point(1, 1);
            comboButton.Name = "btnCombo" + item.Code;
            comboButton.Margin = new System.Windows.Forms.Padding(1, 5, 1, 0);
            comboButton.Text = item.Name ?? item.Code;

            return comboButton;
        }

        /// <summary>
        /// The target grid name depends on the mode and on the active button's Tag. For a string
        /// tag, TryGetValue leaves grid null when the key is absent.
        /// </summary>
        private void btnSaveThietLapCombo_Click(object sender, EventArgs e)
        {
            var table = gCombo.Table;
            if (FormGrid)
            {
                GridDefDb.SaveGrid(FormGridName, table);
            }
            else if (active?.Tag is SydaraComboBox cbo)
            {
                GridDefDb.SaveGrid(cbo.GridName, table);

                // Reloads the live combo's columns so it reflects the settings just saved.
                cbo.ReloadColumns();
            }
            else if (active?.Tag is string tag)
            {
                gridCombos.TryGetValue(tag, out var grid);
                GridDefDb.SaveGrid(grid, table);
            }
        }

        /// <summary>
        /// Fills gCombo with the live combo's own setting columns.
        /// </summary>
        private void SelectCombo(SydaraComboBox cbo)
        {
            lblSelected.Text = "Thiết lập: " + cbo.Label;
            this.gCombo.Redraw = false;
            try
            {
                var settings = cbo.GetSettingColumns();
                this.gCombo.DataSource = settings;
                this.gCombo.SetFormatGrid("", 0);
            }
            finally
            {
                this.gCombo.Redraw = true;
            }
        }

        /// <summary>
        /// Loads the settings of a database-only combo through its stored ColName. The label strips
        /// "grid_cbo_", so "grid_cbo_Sp" shows as "Thiết lập combo lưới: Sp".
        /// </summary>
        private void SelectCombo(string cboGridName)
        {
            lblSelected.Text = SELECTED_TEXT + ": " + cboGridName.Replace("grid_cbo_", "");

            gridCombos.TryGetValue(cboGridName, out var larger);
            this.gCombo.Redraw = false;
            try
            {
                this.gCombo.DataSource = GridDefDb.GetSettingComboGrid(larger);
                this.gCombo.SetFormatGrid("", 0);
            }
            finally
            {
                this.gCombo.Redraw = true;
            }
        }

    }

}
