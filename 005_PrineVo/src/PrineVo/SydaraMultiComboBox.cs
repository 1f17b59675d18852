/*
 * A WinForms control that pairs a caption label with a text box holding pipe-separated codes, plus
 * a button that opens a popup grid for ticking rows of a DataTable with "Code" and "Select"
 * columns. Clicking the box, pressing a key in it or pressing the button runs FilterData and then
 * ShowPopup. ClosePopup joins the Code of every ticked row into the box, and SetSelected does the
 * reverse by clearing all ticks and re-ticking rows whose Code matches. While the popup is open, a
 * 200 ms timer closes it once the pointer and focus have both left the control's parts.
 * OnFormAction maps form lifecycle modes onto permissions, data binding and read-only state.
 */
using TalriRo;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    public class SydaraMultiComboBox : UserControl, ITextEditor
    {
        private MetroTextBox txtCode;
        private IconButton btnDropDown;
        private PopupEditor popup;
        private AdaMultiComboBoxDropdown dropdown;
        private System.Windows.Forms.Timer timer1;
        private Label lblDropdown;
        private ContextMenuStrip ctmTileContextMenu;
        private ToolStripMenuItem tlsTileMenuRename;
        /// <summary>
        /// Receives focus before the popup is toggled; the constructor sets it to txtCode.
        /// </summary>
        private Control CurControl;
        private bool _SelectAll;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraMultiComboBox));
            this.txtCode = new MetroFramework.Controls.MetroTextBox();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblDropdown = new System.Windows.Forms.Label();
            this.ctmTileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTileMenuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmTileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtCode
            // 
            this.txtCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCode.CustomButton.Image = null;
            this.txtCode.CustomButton.Location = new System.Drawing.Point(247, 1);
            this.txtCode.CustomButton.Name = "";
            this.txtCode.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtCode.CustomButton.Style = MetroFramework.MetroColorStyle.Default;
            this.txtCode.CustomButton.TabIndex = 1;
            this.txtCode.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtCode.CustomButton.UseSelectable = true;
            this.txtCode.CustomButton.Visible = false;
            this.txtCode.Lines = new string[0];
            this.txtCode.Location = new System.Drawing.Point(116, 0);
            this.txtCode.Margin = new System.Windows.Forms.Padding(0);
            this.txtCode.MaxLength = 32767;
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '\0';
            this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtCode.SelectedText = "";
            this.txtCode.SelectionLength = 0;
            this.txtCode.SelectionStart = 0;
            this.txtCode.ShortcutsEnabled = true;
            this.txtCode.Size = new System.Drawing.Size(271, 25);
            this.txtCode.Style = MetroFramework.MetroColorStyle.Default;
            this.txtCode.TabIndex = 5;
            this.txtCode.UseSelectable = true;
            this.txtCode.UseStyleColors = true;
            this.txtCode.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtCode.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtCode.Click += new System.EventHandler(this.txtCode_Click);
            this.txtCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtCode_KeyDown);
            this.txtCode.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtCode_MouseClick);
            // 
            // btnDropDown
            // 
            this.btnDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDropDown.BackColor = System.Drawing.Color.White;
            this.btnDropDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDropDown.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.Location = new System.Drawing.Point(363, 0);
            this.btnDropDown.Margin = new System.Windows.Forms.Padding(0);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(26, 25);
            this.btnDropDown.TabIndex = 4;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // lblDropdown
            // 
            this.lblDropdown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblDropdown.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDropdown.Location = new System.Drawing.Point(3, 2);
            this.lblDropdown.Margin = new System.Windows.Forms.Padding(0);
            this.lblDropdown.Name = "lblDropdown";
            this.lblDropdown.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblDropdown.Size = new System.Drawing.Size(109, 21);
            this.lblDropdown.TabIndex = 9999;
            this.lblDropdown.Text = "Label1";
            this.lblDropdown.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblDropdown.UseCompatibleTextRendering = true;
            // 
            // ctmTileContextMenu
            // 
            this.ctmTileContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTileMenuRename});
            this.ctmTileContextMenu.Name = "ctmSettingActions";
            this.ctmTileContextMenu.Size = new System.Drawing.Size(144, 42);
            // 
            // tlsTileMenuRename
            // 
            this.tlsTileMenuRename.BackColor = System.Drawing.Color.White;
            this.tlsTileMenuRename.Image = ((System.Drawing.Image)(resources.GetObject("tlsTileMenuRename.Image")));
            this.tlsTileMenuRename.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTileMenuRename.Name = "tlsTileMenuRename";
            this.tlsTileMenuRename.Size = new System.Drawing.Size(143, 38);
            this.tlsTileMenuRename.Text = "Đổi tên";
            this.tlsTileMenuRename.Click += new System.EventHandler(this.tlsTileMenuRename_Click);
            // 
            // SydaraMultiComboBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnDropDown);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lblDropdown);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.MinimumSize = new System.Drawing.Size(100, 25);
            this.Name = "SydaraMultiComboBox";
            this.Size = new System.Drawing.Size(389, 25);
            this.Load += new System.EventHandler(this.AdaMultiComboBox_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AdaMultiComboBox_Paint);
            this.Resize += new System.EventHandler(this.AdaMultiComboBox_Resize);
            this.ctmTileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Prefixes each message with the control's Name, so entries from several instances on one
        /// form can be told apart.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", this.Name, ex.Message, ex);
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FieldItem Field { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowFieldSetting Setting { get; set; }
        private System.ComponentModel.IContainer components = null;

        protected readonly Logger log = LogManager.GetLogger("MultiComboBox");
        public int MaxDropDownItems { get; set; } = 10;

        [DefaultValue(false)]
        public bool LabelHorizontal
        {
            get
            {
                return _LabelHorizontal;
            }
            set
            {
                _LabelHorizontal = value;
                // Changing the orientation lays the children out again at once.
                ResizeCombo();
            }
        }

        private bool _LabelHorizontal = false;
        private int _LabelHeight = 24;
        private int _LabelWidth = 100;
        private bool allowEdit = true;
        public SydaraMultiComboBox()
        {
            // SetupControl builds the dropdown and popup, which use no designer-created child.
            // CurControl can only be set after InitializeComponent has created txtCode.
            SetupControl();
            InitializeComponent();
            CurControl = txtCode;
        }


        private void AdaMultiComboBox_Load(object sender, EventArgs e)
        {
            // The button overlaps the right end of the box (the box spans x 116 to 387, the button
            // starts at 363), so it must be drawn on top to stay clickable.
            btnDropDown.BringToFront();
        }
        private void SetupControl()
        {
            dropdown = new AdaMultiComboBoxDropdown();
            dropdown.BackColor = System.Drawing.Color.White;
            dropdown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            dropdown.DataSoure = null;
            dropdown.Location = new System.Drawing.Point(0, 0);
            dropdown.Margin = new System.Windows.Forms.Padding(0);
            dropdown.MinimumSize = new System.Drawing.Size(500, 250);
            dropdown.Name = "dropdown";
            dropdown.Size = new System.Drawing.Size(554, 250);
            dropdown.TabIndex = 0;
            // The dropdown's close button goes through ClosePopup, so the ticked codes are written
            // back to the box.
            dropdown.btnClose.Click += new EventHandler(this.btnCancel_Click);
            dropdown.Visible = false;

            popup = new PopupEditor(dropdown);
            // The popup does not close itself; Timer1_Tick decides when it closes.
            popup.AutoClose = false;
            popup.Visible = false;
        }
        private void ShowPopup()
        {
            // Read-only mode or a missing table leaves the popup shut.
            if (allowEdit == false)
                return;

            if (dropdown.DataSoure == null)
            {
                return;
            }

            dropdown.Invalidate();
            dropdown.Visible = true;
            dropdown.BringToFront();
            dropdown.txtCode = this.txtCode;
            popup.Visible = true;
            popup.Show(txtCode);
            // Starts polling for the pointer and focus leaving the control.
            timer1.Enabled = true;


            // Focus moves to the search box, so the user can type a filter straight away.
            dropdown.txtTimKiem.Focus();
            dropdown.txtTimKiem.SelectAll();
        }
        private void ClosePopup()
        {

            popup.Close();
            dropdown.Visible = false;
            popup.Visible = false;
            // Any exception while gathering codes, including when no table has been set, is
            // logged, and the box text stays as it was.
            try
            {
                // Example: ticked rows with codes "A", an empty code and "C" build "A|C|", and the
                // trailing bar is cut to give "A|C". Rows with an empty code are skipped.
                var dr = dropdown.DataSoure.Select("Select=true");
                string strFilter = string.Empty;
                foreach (DataRow drc in dr)
                {
                    var strCode = CoreCols.GetString("Code", drc);
                    if (string.IsNullOrEmpty(strCode))
                        continue;
                    strFilter += strCode + "|";
                }
                if (strFilter.Length > 0)
                    strFilter = strFilter.Substring(0, strFilter.Length - 1);

                txtCode.Text = strFilter;
            }
            catch (Exception ex)
            {
                log.Error("ClosePopup {0}", ex.Message, ex);
            }

        }
        public bool SelectAll
        {
            get
            {
                return _SelectAll;
            }
            set
            {
                _SelectAll = value;
            }
        }

        [DefaultValue(24)]
        public virtual int LabelHeight
        {
            get
            {
                return _LabelHeight;
            }
            set
            {
                // Values below 5 collapse to 0, so 4 becomes 0 and 5 stays 5. Only a repaint
                // follows; the layout uses the new height the next time ResizeCombo runs.
                _LabelHeight = value < 5 ? 0 : value;
                Invalidate();

            }
        }

        public int LabelWidth
        {
            get
            {
                return _LabelWidth;
            }
            set
            {
                // A negative width is ignored and the previous width is kept.
                if (value < 0)
                    return;
                _LabelWidth = value;
                ResizeCombo();

                Invalidate();

            }
        }

        [Category("Behavior")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public bool AllowEdit
        {
            get
            {
                return allowEdit;
            }
            set
            {
                // Takes effect on the box and button at once. OnNewItem and OnEditItem apply it
                // again per form mode.
                allowEdit = value;
                if (txtCode != null) txtCode.ReadOnly = !value;
                if (btnDropDown != null) btnDropDown.Enabled = value;

            }
        }
        #region Technical Member

        private void ResizeCombo()
        {
            if (LabelHorizontal == true)
            {
                // Sizes the control to the box height plus LabelHeight, so the box keeps its height
                // below the label. With the defaults, 25 becomes 49.
                Height = txtCode.Height + LabelHeight;
                lblDropdown.Width = Width;
                lblDropdown.Location = new Point(0, 0);
                // The label is 5 pixels shorter than its band, so with the default 24 it is 19
                // high.
                lblDropdown.Height = LabelHeight - 5;
                txtCode.Location = new Point(0, LabelHeight);
                // This brings the box back to its height from before the control grew, so only the
                // label band is added.
                txtCode.Height = Height - LabelHeight;
                txtCode.Width = Width - btnDropDown.Width;
                btnDropDown.Location = new Point(this.Width - btnDropDown.Width, LabelHeight);
                btnDropDown.Height = txtCode.Height;
                lblDropdown.BringToFront();
            }
            else
            {
                // The label sits on the left and the box starts one pixel after it. With width 389
                // and LabelWidth 100, the box starts at 101 and is 289 wide, and the
                // right-anchored button covers its end.
                lblDropdown.Width = _LabelWidth;
                txtCode.Location = new Point(lblDropdown.Width + 1, txtCode.Location.Y);
                txtCode.Width = Width - lblDropdown.Width;
            }
            Invalidate();
        }

        public DataTable DataSource
        {
            get
            {
                return dropdown.DataSoure;
            }
            set
            {
                // Null is ignored, so the previous table stays bound; a table cannot be cleared
                // this way.
                if (value == null)
                    return;
                dropdown.DataSoure = value;
                // The grid is formatted again for the new table's columns.
                dropdown.FormatGrid();
            }
        }
        private string GetSelected()
        {
            // With no table or an empty table this returns "" even when the box holds text.
            if (dropdown.DataSoure == null || dropdown.DataSoure.Rows.Count == 0)
                return "";
            else
                return txtCode.Text;
        }
        public object GetValue()
        {
            return SelectedValue;
        }
        public void SetValue(object value)
        {
            // Null becomes "", because SetSelected calls ToString on its argument.
            SelectedValue = value == null ? "" : value.ToString();
        }
        public string SelectedValue
        {
            get
            {
                return GetSelected();
            }
            set
            {
                SetSelected(value);
            }
        }

        public void SetSelected(string value)
        {
            txtCode.Text = value.ToString();
            // Old ticks are cleared first, so only the codes in the new value end up ticked.
            if (dropdown.DataSoure != null)
                foreach (DataRow drOld in dropdown.DataSoure.Select("Select=true"))
                    drOld["Select"] = false;
            // An empty or blank value stops here, after the clearing, which leaves every row
            // unticked.
            if (txtCode.Text.Trim().Length <= 0)
                return;
            var strvalue = value.ToString().Split('|');
            string strQry = "Code ";
            // Example: "A|B" builds "Code  = 'A' or Code  = 'B' or Code ", and removing the last
            // nine characters (" or Code ") leaves a valid filter. Each part passes through
            // DbFuncs.ParseQryString before it is quoted.
            for (int i = 0; i <= strvalue.Length - 1; i++)
                strQry += " = '" + DbFuncs.ParseQryString(strvalue[i]) + "' or Code ";
            var dr = dropdown.DataSoure.Select(strQry.Substring(0, strQry.Length - 9));
            for (int i = 0; i <= dr.Length - 1; i++)
                dr[i]["Select"] = true;
        }

        /// <summary>
        /// label dropdown
        /// </summary>
        public string Label
        {
            get { return this.lblDropdown.Text; }
            set
            {
                this.lblDropdown.Text = value;
            }
        }
        public override string Text
        {
            // Text reads and writes the caption, the same as Label, not the selected codes; use
            // SelectedValue for those.
            get { return this.lblDropdown.Text; }
            set
            {
                this.lblDropdown.Text = value;
            }
        }



        #endregion
        #region EVENT

        /// <summary>
        ///  bắt sự kiện click vào button dropdown
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            // The button takes no tab stop, so focus is put back on the box before the popup is
            // toggled.
            CurControl.Focus();
            if (dropdown.Visible)
            {
                ClosePopup();
            }
            else
            {
                FilterData();
                ShowPopup();
            }
        }
        private void FilterData()
        {
            try
            {
                dropdown.g.SuspendLayout();
                var dtTable = dropdown.DataSoure;
                // Sorting on Select descending lists ticked rows first. The grid is then bound to
                // a new table built from the sorted view, not to the source table itself.
                dtTable.DefaultView.Sort = "Select desc";
                FlatRowFilter.Apply(dtTable.DefaultView, null);
                dtTable = dtTable.DefaultView.ToTable();
                dropdown.g.DataSource = dtTable;
                dropdown.txtTimKiem.Clear();

            }
            catch (Exception ex)
            {
                log.Error("FilterData {0}", ex.Message, ex);
            }
            finally
            {
                // Runs even if filtering throws, so the grid never stays suspended or unformatted.
                dropdown.FormatGrid();
                dropdown.g.ResumeLayout();
            }
        }

        private void AdaMultiComboBox_Paint(object sender, PaintEventArgs e)
        {
        }

        private void AdaMultiComboBox_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ClosePopup();
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Once the dropdown is disposed the timer stops, so later ticks do not touch it.
                if (dropdown == null || dropdown.IsDisposed)
                {
                    timer1.Enabled = false;
                    return;
                }

                // The popup stays open while the pointer is over the dropdown, its grid, the box
                // or the button, or while any of them holds focus. When none holds, the next tick
                // closes it, within about 200 ms.
                if (dropdown.Bounds.Contains(dropdown.PointToClient(Control.MousePosition))
                || dropdown.g.Bounds.Contains(dropdown.g.PointToClient(Control.MousePosition))
                || txtCode.Bounds.Contains(PointToClient(Control.MousePosition))
                || btnDropDown.Bounds.Contains(PointToClient(Control.MousePosition))

                || txtCode.ContainsFocus
                || dropdown.g.ContainsFocus
                || dropdown.ContainsFocus
                || btnDropDown.ContainsFocus
                )
                {
                    return;
                }

                ClosePopup();
                timer1.Enabled = false;
            }
            catch (Exception ex)
            {
                log.Error("ClloseTimer {0}", ex.Message, ex);
            }
        }

        private void TxtCode_KeyDown(object sender, KeyEventArgs e)
        {
            // While the popup is open, each key copies the box text into the search box and moves
            // focus there. When it is shut, any key opens it.
            if (popup.Visible)
            {
                dropdown.txtTimKiem.Text = txtCode.Text;
                dropdown.txtTimKiem.Focus();
                return;
            }

            FilterData();
            ShowPopup();
        }

        private void txtCode_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void txtCode_Click(object sender, EventArgs e)
        {
            // A click while the popup is open only returns focus to its search box instead of
            // reopening it.
            if (popup.Visible)
            {
                dropdown.txtTimKiem.Focus();
                return;
            }
            FilterData();
            ShowPopup();
        }



        #endregion

        #region BUTTUON

        private void tlsTileMenuRename_Click(object sender, EventArgs e)
        {
            RenameControlLabel frmRename = new RenameControlLabel();

            // The rename dialog receives this control and the name of the form that contains it.
            frmRename.CurrentControl = this;
            frmRename.FormName = FindForm().Name;

            MainUI.ShowDialog(frmRename);
        }
        #endregion
        #region FORM ACTION
        public void OnFormAction(FormEntityEventArgs e)
        {
            // ViewItem and EditItem bind e.drInfo before switching state, and NewItem does not
            // bind. PrepareSave reads the value back into e, AfterSave goes read-only without
            // binding again, and other modes are ignored.
            switch (e.Mode)
            {
                case FormEntityMode.NewItem:
                    this.OnSetPermission();
                    this.OnNewItem(e);
                    break;
                case FormEntityMode.ViewItem:
                    this.OnSetPermission();
                    UIForms.SetSourceToControl(this, e.drInfo);
                    this.OnViewItem(e);
                    break;
                case FormEntityMode.EditItem:
                    this.OnSetPermission();
                    UIForms.SetSourceToControl(this, e.drInfo);
                    this.OnEditItem(e);
                    break;
                case FormEntityMode.PrepareSave:
                    UIForms.GetValueFromControl(this, e);
                    break;
                case FormEntityMode.SetPermission:
                    this.OnSetPermission();
                    break;
                case FormEntityMode.AfterSave:
                    this.OnViewItem(e);
                    break;


            }

        }


        public void OnNewItem(FormEntityEventArgs e)
        {
            txtCode.ReadOnly = !allowEdit;
            btnDropDown.Enabled = allowEdit;
        }


        public void OnViewItem(FormEntityEventArgs e)
        {
            // View mode forces read-only whatever AllowEdit says, but leaves the allowEdit field
            // as it is, so a later edit mode restores editing.
            txtCode.ReadOnly = true;
            btnDropDown.Enabled = false;
        }

        public void OnEditItem(FormEntityEventArgs e)
        {
            txtCode.ReadOnly = !allowEdit;
            btnDropDown.Enabled = allowEdit;
        }
        public void OnSetPermission()
        {
            // Without a Setting, the permission step does nothing.
            if (Setting != null)
            {
                UIForms.SetPermission(Setting, this);
            }
        }






        #endregion

    }
}
