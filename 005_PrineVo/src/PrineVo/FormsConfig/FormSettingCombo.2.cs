/*
 * Lets a user edit the column setup used by combo boxes, or by one form grid, and save it through
 * GridDefDb. The caller must call WithComboGrids or WithGrids before the control loads, because
 * the Load handler reads the mode flag they set. In combo mode, the left panel gets one radio
 * button per combo or per grid-column combo. Clicking a button loads that entry's setting columns
 * into gCombo. Saving writes gCombo's table back to whichever target the active button's Tag
 * points at. The fields active, grids and gridCombos carry this state between loading, selecting
 * and saving.
 */
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.FormsConfig
{
    [System.ComponentModel.ToolboxItem(false)]
    public class FormSettingCombo : UserControl
    {
        /// <summary>
        /// combo đang được chọn thiết lập
        /// </summary>
        FlatRadioButton active;
        /// <summary>
        /// True only after WithGrids; it switches both Load and the save button to single-grid
        /// mode, with FormGridName set to the form name plus ".g".
        /// </summary>
        bool FormGrid = false;
        string FormGridName = null;
        private NormalButton btnSaveThietLapCombo;
        private AdaGrid gCombo;
        private FlowLayoutPanel flpCombos;
        private Label lblTitle;
        private Label lblSelected;
        /// <summary>
        /// Keys are combo control names or grid column names. A null value marks an entry that
        /// exists only as a sys_ModuleGrid column, and that entry's full ColName is then kept in
        /// gridCombos under the same key.
        /// </summary>
        Dictionary<string, SydaraComboBox> grids = new Dictionary<string, SydaraComboBox>();//tên combo, thông tin combo; combo null thì lấy cột grid_cbo_ComboName gán cho gCombo
        Dictionary<string, String> gridCombos = new Dictionary<string, string>();//thông tin grid grid_cbo_ComboName
        readonly string SELECTED_TEXT = "Thiết lập combo lưới";
        private System.ComponentModel.IContainer components = null;
        public FormSettingCombo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Với Form và lưới trong Form tạo từ code
        /// </summary>
        /// <param name="form"></param>
        public void WithComboGrids(Form form)
        {
            FormGrid = false;
            var controls = TypeLoader.GetCombos(form);
            //map objects by tag name
            foreach (var obj in controls)
            {
                grids[obj.Name] = obj;
            }
            //combo trên grid chưa có trong form, chưa tạo control combo
            var formNamePrefix = form.Name + "|";
            // Finds grid columns whose name starts with the form name and "|". For example, prefix
            // "FrmA|" turns "FrmA|grid_cbo_Kho" into key "grid_cbo_Kho".
            var gridColumns = Db.Query<CodeNameItem>("select Code=ColName from sys_ModuleGrid where ColName like @Form", new object[] { "@Form", SqlDbType.NVarChar, formNamePrefix + "%" });
            foreach (var g in gridColumns)
            {
                var cboGridName = g.Code.Replace(formNamePrefix, "");
                // A combo control already found on the form keeps its entry; only names with no
                // control get a null placeholder.
                if (!grids.ContainsKey(cboGridName))
                {
                    grids[cboGridName] = null;
                    gridCombos[cboGridName] = g.Code;
                }
            }
        }
        /// <summary>
        /// No combo list is built in this mode; Load hides the left panel and binds the form grid's
        /// settings directly.
        /// </summary>
        public void WithGrids(Form form)
        {
            FormGrid = true;
            FormGridName = form.Name + ".g";
        }

        private void FormSettingCombo_Load(object sender, EventArgs e)
        {
            lblSelected.Text = SELECTED_TEXT;
            gCombo.AllowDelete = true;
            // Deleting a row removes that column record from the database at once, without waiting
            // for the save button.
            gCombo.DeleteRow += this.GCombo_OnDeleteRow;
            // The designer leaves the save button disabled; it is enabled only once the control
            // has loaded.
            btnSaveThietLapCombo.Enabled = true;
            if (FormGrid)
            {
                flpCombos.Visible = false;
                gCombo.Redraw = false;
                gCombo.DataSource = GridDefDb.GetSettingComboGrid(FormGridName);
                gCombo.SetFormatGrid("", 0);
            }
            else
            {
                LoadFormCombo();
                // active is still null when the form has no combo controls, because
                // grid-column-only entries never become the default selection.
                if (active != null)
                {
                    active.Checked = true;
                    SelectCombo((SydaraComboBox)active.Tag);
                }
            }
        }

        private void GCombo_OnDeleteRow(C1.Win.C1FlexGrid.Row row)
        {
            DeleteGridColumn(gCombo, row);
        }
        private void DeleteGridColumn(AdaGrid grid, C1.Win.C1FlexGrid.Row row)
        {
            // The record is identified by the grid's Options.GridName together with the deleted
            // row's ColName cell.
            GridDefDb.RemoveGridViewColumn(grid.Options.GridName, row["ColName"].ToString());
            Views.Msg.DeleteOk("Xóa dòng thành công");
        }
        private void LoadFormCombo()
        {
            try
            {
                // Layout is suspended while buttons are added, and the finally block resumes it
                // even if building a button throws.
                flpCombos.SuspendLayout();
                foreach (var entry in grids)
                {
                    //binding
                    var cbo = entry.Value;
                    if (cbo != null)
                    {
                        var btn = BuildLeftButton(new CodeNameItem() { Code = cbo.Name, Name = cbo.Label });
                        btn.Tag = cbo;
                        btn.Click += (ss, ee) =>
                        {
                            active = btn;
                            SelectCombo(cbo);
                        };
                        flpCombos.Controls.Add(btn);
                        // Only the first combo control button becomes the default active one.
                        if (active == null) { active = btn; }
                    }
                    else
                    {
                        // Shows the key with "grid_cbo_" replaced, so "grid_cbo_Kho" reads "Grid
                        // Kho". The Tag is the raw key string, which save and SelectCombo(string)
                        // use for lookups.
                        var btn = BuildLeftButton(new CodeNameItem() { Code = entry.Key, Name = entry.Key.Replace("grid_cbo_", "Grid ") });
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
        private FlatRadioButton BuildLeftButton(CodeNameItem item)
        {
            FlatRadioButton btn = new FlatRadioButton();
            btn.AutoSize = false;
            btn.Cursor = System.Windows.Forms.Cursors.Hand;
            btn.Customizeable = false;
            btn.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            btn.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            btn.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.ForeColor = PrineVo.Controls.FlatColors.FlatButtonPrimary;
            btn.MinimumSize = new System.Drawing.Size(0, 21);
            // The width follows flpCombos minus 2 so that each button takes a whole row of the
            // flow panel.
            btn.MinimumSize = new Size(flpCombos.Width - 2, 25);
            btn.Size = new Size(flpCombos.Width - 2, 25);
            btn.TabIndex = 0;
            btn.TabStop = true;
            btn.UseVisualStyleBackColor = true;
            btn.Location = new System.Drawing.Point(1, 1);
            btn.Name = "btnCombo" + item.Code;
            btn.Margin = new Padding(1, 5, 1, 0);
            // Falls back to Code when the item has no Name.
            btn.Text = item.Name ?? item.Code;
            return btn;
        }

        private void btnSaveThietLapCombo_Click(object sender, EventArgs e)
        {
            // Saves the whole table bound to gCombo. The target depends on the mode and, in combo
            // mode, on the type of the active button's Tag.
            var grid = gCombo.Table;
            if (FormGrid)
            {
                GridDefDb.SaveGrid(FormGridName, grid);
            }
            else
            {
                var tag = active?.Tag;
                if (tag != null && tag is SydaraComboBox)
                {
                    var cbo = (SydaraComboBox)tag;
                    GridDefDb.SaveGrid(cbo.GridName, grid);
                    // Reloads the combo's columns so the control shows the saved setup without
                    // reopening the form.
                    cbo.ReloadColumns();
                }
                else if (active?.Tag is string cboGridName)
                {
                    // A string Tag is the grids key, and gridCombos maps it to the full
                    // sys_ModuleGrid ColName used as the grid name.
                    gridCombos.TryGetValue(cboGridName, out string gridName);
                    GridDefDb.SaveGrid(gridName, grid);
                }
            }
        }
        /// <summary>
        /// Chọn một combo đã được tạo control trên form
        /// </summary>
        /// <param name="cbo"></param>
        private void SelectCombo(SydaraComboBox cbo)
        {
            lblSelected.Text = "Thiết lập: " + cbo.Label;
            // Drawing is turned off before the DataSource is replaced and the grid is formatted.
            gCombo.Redraw = false;
            var table = cbo.GetSettingColumns();
            gCombo.DataSource = table;
            gCombo.SetFormatGrid("", 0);
        }
        /// <summary>
        /// Chọn một combo từ cột grid
        /// </summary>
        /// <param name="cboGridName">Tên combo từ cột grid</param>
        private void SelectCombo(string cboGridName)
        {
            // Label shows the name without its prefix, for example "Thiết lập combo lưới: Kho".
            lblSelected.Text = SELECTED_TEXT + ": " + cboGridName.Replace("grid_cbo_", "");
            gridCombos.TryGetValue(cboGridName, out string gridName);
            gCombo.Redraw = false;
            gCombo.DataSource = GridDefDb.GetSettingComboGrid(gridName);
            gCombo.SetFormatGrid("", 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Left side holds the combo list panel; the save button and labels sit on top, and gCombo
        /// fills the rest, anchored to all four edges.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettingCombo));
            this.flpCombos = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnSaveThietLapCombo = new FontAwesome.Sharp.NormalButton();
            this.gCombo = new AdaGrid();
            this.lblSelected = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gCombo)).BeginInit();
            this.SuspendLayout();
            // 
            // flpCombos
            // 
            this.flpCombos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flpCombos.AutoScroll = true;
            this.flpCombos.BackColor = System.Drawing.Color.White;
            this.flpCombos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpCombos.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpCombos.Location = new System.Drawing.Point(2, 32);
            this.flpCombos.Margin = new System.Windows.Forms.Padding(2);
            this.flpCombos.Name = "flpCombos";
            this.flpCombos.Padding = new System.Windows.Forms.Padding(2, 8, 2, 8);
            this.flpCombos.Size = new System.Drawing.Size(196, 525);
            this.flpCombos.TabIndex = 10023;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblTitle.Location = new System.Drawing.Point(3, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(110, 25);
            this.lblTitle.TabIndex = 10024;
            this.lblTitle.Text = "Loại combo";
            // 
            // btnSaveThietLapCombo
            // 
            this.btnSaveThietLapCombo.BackColor = System.Drawing.Color.White;
            this.btnSaveThietLapCombo.BorderRadius = 5;
            this.btnSaveThietLapCombo.BorderSize = 1;
            this.btnSaveThietLapCombo.Enabled = false;
            this.btnSaveThietLapCombo.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSaveThietLapCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveThietLapCombo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveThietLapCombo.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveThietLapCombo.IconChar = FontAwesome.Sharp.IconChar.Cog;
            this.btnSaveThietLapCombo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveThietLapCombo.IconSize = 22;
            this.btnSaveThietLapCombo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveThietLapCombo.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnSaveThietLapCombo.Location = new System.Drawing.Point(202, 2);
            this.btnSaveThietLapCombo.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveThietLapCombo.Name = "btnSaveThietLapCombo";
            this.btnSaveThietLapCombo.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveThietLapCombo.Size = new System.Drawing.Size(123, 28);
            this.btnSaveThietLapCombo.TabIndex = 10021;
            this.btnSaveThietLapCombo.Text = "Lưu thiết lập combo";
            this.btnSaveThietLapCombo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveThietLapCombo.UseVisualStyleBackColor = false;
            this.btnSaveThietLapCombo.Click += new System.EventHandler(this.btnSaveThietLapCombo_Click);
            // 
            // gCombo
            // 
            this.gCombo.aaColNotNull = "";
            this.gCombo.AllowFiltering = true;
            this.gCombo.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gCombo.AutoClipboard = true;
            this.gCombo.BackColor = System.Drawing.Color.White;
            this.gCombo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gCombo.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gCombo.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gCombo.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gCombo.EditorText = "";
            this.gCombo.ExtendLastCol = true;
            this.gCombo.Font = new System.Drawing.Font("Arial", 10F);
            this.gCombo.ForeColor = System.Drawing.Color.Black;
            this.gCombo.HideGroupedColumns = true;
            this.gCombo.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gCombo.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gCombo.Location = new System.Drawing.Point(202, 33);
            this.gCombo.Margin = new System.Windows.Forms.Padding(2);
            this.gCombo.Name = "gCombo";
            this.gCombo.NewRowWatermark = "";
            this.gCombo.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gCombo.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.gCombo.ShowCellLabels = true;
            this.gCombo.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gCombo.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Both;
            this.gCombo.Size = new System.Drawing.Size(672, 523);
            this.gCombo.StyleInfo = resources.GetString("gCombo.StyleInfo");
            this.gCombo.TabIndex = 10020;
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelected.ForeColor = System.Drawing.Color.Orange;
            this.lblSelected.Location = new System.Drawing.Point(339, 7);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(59, 20);
            this.lblSelected.TabIndex = 10025;
            this.lblSelected.Text = "Combo";
            // 
            // FormSettingCombo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.flpCombos);
            this.Controls.Add(this.btnSaveThietLapCombo);
            this.Controls.Add(this.gCombo);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormSettingCombo";
            this.Size = new System.Drawing.Size(879, 562);
            this.Load += new System.EventHandler(this.FormSettingCombo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gCombo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
