/*
 * A dropdown panel for a combo box, holding a grid, action buttons and a result-count label. The
 * constructor builds the designer layout and then restyles the grid through SetupGrid. The
 * constructor that takes a provider also reruns the load logic each time visibility changes, so
 * button visibility and panel size are reapplied on every show. The Setting button opens a
 * grid-settings dialog fed from the provider and asks it to reload columns once settings are
 * saved.
 */
using System;
using System.Windows.Forms;
using MetroFramework;
using MetroFramework.Controls;

using System.Drawing;
using System.Configuration;
using System.Data.Sql;

using C1.Win.C1FlexGrid;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
namespace PrineVo.Controls.Dropdown
{
    [global::System.ComponentModel.ToolboxItem(false)]
    public class SydaraComboDropdown : global::System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Assigned only by the provider constructor; btnSetting_Click reads the grid name and
        /// setting columns from it and calls ReloadColumns on it.
        /// </summary>
        public IComboSettingProvider Combo;
        /// <summary>
        /// Read by the load logic to set btnAddNew.Visible, so a change takes effect on the next
        /// Load or visibility change.
        /// </summary>
        public bool aaVisibleAddNew { get; set; }
        public bool aaVisibleTruyVan { get; set; }
        //UserControl overrides dispose to clean up the component list.
        private global::System.ComponentModel.IContainer components = null;
        public MetroButton btnTruyVanDanhMuc;
        public MetroButton btnAddNew;
        internal MetroGrid g;
        public MetroButton btnSetting;
        public MetroButton btnClose;
        private Label lblResultCount;
        /// <summary>
        /// Unlike the provider constructor, this one does not hook VisibleChanged, so the load
        /// logic runs only on Load.
        /// </summary>
        public SydaraComboDropdown()
        {
            this.InitializeComponent();
            Setup();
        }
        public SydaraComboDropdown(IComboSettingProvider cbo)
        {
            this.InitializeComponent();
            Combo = cbo;
            this.VisibleChanged += SydaraComboDropdown_VisibleChanged;
            Setup();
        }
        /// <summary>
        /// Must run after InitializeComponent, because SetupGrid overwrites designer values: header
        /// height 46 becomes 30, CellBorderStyle None becomes SingleHorizontal, and row resizing is
        /// turned back on.
        /// </summary>
        void Setup()
        {
            var a = this;
            a.BorderStyle = BorderStyle.Fixed3D;
            a.BackColor = Color.White;
            SetupGrid(g);
            g.DataError += G_DataError;
        }
        /// <summary>
        /// Takes any MetroGrid and also renames it to "g".
        /// </summary>
        public static void SetupGrid(MetroGrid g)
        {

            g.AllowUserToAddRows = false;
            g.AllowUserToDeleteRows = false;
            g.AllowUserToResizeColumns = true;
            g.AllowUserToResizeRows = true;
            g.AutoGenerateColumns = true;
            g.MultiSelect = false;
            g.Name = "g";
            g.ReadOnly = false;
            g.RowHeadersVisible = false;
            g.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            g.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None;
            g.AdvancedRowHeadersBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            g.BorderStyle = BorderStyle.Fixed3D;
            g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Sunken;
            g.ScrollBars = ScrollBars.Both;
            g.UseCustomBackColor = true;
            g.BackgroundColor = Color.White;
            g.RowTemplate.Height = 28;
            g.RowHeadersWidth = 60;
            g.ColumnHeadersHeight = 30;
            g.GridColor = Color.FromArgb(83, 195, 213);
            var rowAlt = Color.FromArgb(240, 247, 255);
            var headerBg = Color.FromArgb(47, 168, 210);
            g.ColumnHeadersDefaultCellStyle.BackColor = headerBg;

            var sel = Color.FromArgb(47, 168, 210);
            var fore = Color.Black;

            // The style object is read, changed in place and assigned back. Rows at even indexes
            // (0, 2, 4) get the light blue rowAlt, while odd indexes use the white alternating
            // style.
            DataGridViewCellStyle defaultCell = g.RowsDefaultCellStyle;
            defaultCell.BackColor = rowAlt;
            defaultCell.ForeColor = SystemColors.WindowText;
            defaultCell.SelectionBackColor = sel;
            defaultCell.SelectionForeColor = fore;
            defaultCell.Font = FlatGlobalLayout.DefaultTextFont;
            g.RowsDefaultCellStyle = defaultCell;
            g.AlternatingRowsDefaultCellStyle.BackColor = Color.White;
            g.AlternatingRowsDefaultCellStyle.ForeColor = SystemColors.ControlText;
            g.AlternatingRowsDefaultCellStyle.SelectionBackColor = sel;
            g.AlternatingRowsDefaultCellStyle.SelectionForeColor = fore;
            g.AlternatingRowsDefaultCellStyle.Font = FlatGlobalLayout.DefaultTextFont;

        }
        /// <summary>
        /// Cancelling the event and clearing ThrowException discards the bad cell value without
        /// raising an error.
        /// </summary>
        private void G_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
            e.ThrowException = false;
        }
        internal void SetResultCount(int count, bool hasMore)
        {
            // N0 adds the current culture's group separators. For example, a count of 1234 with
            // hasMore set gives "1,234+ kết quả" under en-US.
            lblResultCount.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, hasMore ? "{0:N0}+ kết quả" : "{0:N0} kết quả", count);
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnTruyVanDanhMuc = new MetroFramework.Controls.MetroButton();
            this.btnAddNew = new MetroFramework.Controls.MetroButton();
            this.g = new MetroFramework.Controls.MetroGrid();
            this.btnSetting = new MetroFramework.Controls.MetroButton();
            this.btnClose = new MetroFramework.Controls.MetroButton();
            this.lblResultCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // btnTruyVanDanhMuc
            // 
            this.btnTruyVanDanhMuc.Location = new System.Drawing.Point(87, 2);
            this.btnTruyVanDanhMuc.Name = "btnTruyVanDanhMuc";
            this.btnTruyVanDanhMuc.Size = new System.Drawing.Size(141, 26);
            this.btnTruyVanDanhMuc.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnTruyVanDanhMuc.TabIndex = 6;
            this.btnTruyVanDanhMuc.Text = "Truy Vấn Danh Mục";
            this.btnTruyVanDanhMuc.UseSelectable = true;
            this.btnTruyVanDanhMuc.Click += new System.EventHandler(this.btnTruyVanDanhMuc_Click);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(3, 2);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(78, 26);
            this.btnAddNew.TabIndex = 3;
            this.btnAddNew.Text = "Thêm mới";
            this.btnAddNew.UseSelectable = true;
            this.btnAddNew.Click += new System.EventHandler(this.BtnAddNew_Click);
            // 
            // g
            // 
            this.g.AllowUserToAddRows = false;
            this.g.AllowUserToDeleteRows = false;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.g.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(195)))), ((int)(((byte)(213)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.g.ColumnHeadersHeight = 46;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(243)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(17)))), ((int)(((byte)(17)))));
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = dataGridViewCellStyle2;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.g.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(195)))), ((int)(((byte)(213)))));
            this.g.Location = new System.Drawing.Point(4, 31);
            this.g.Name = "g";
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.SkyBlue;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DeepSkyBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(17)))), ((int)(((byte)(17)))));
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.g.RowHeadersWidth = 82;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(243)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(243)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.g.RowTemplate.Height = 28;
            this.g.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.g.ShowCellErrors = false;
            this.g.ShowRowErrors = false;
            this.g.Size = new System.Drawing.Size(489, 274);
            this.g.StandardTab = true;
            this.g.TabIndex = 7;
            // 
            // btnSetting
            // 
            this.btnSetting.Location = new System.Drawing.Point(234, 2);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(61, 26);
            this.btnSetting.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnSetting.TabIndex = 8;
            this.btnSetting.Text = "Setting";
            this.btnSetting.UseSelectable = true;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.Location = new System.Drawing.Point(423, 245);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(61, 26);
            this.btnClose.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseSelectable = true;
            // 
            // lblResultCount
            // 
            this.lblResultCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblResultCount.ForeColor = System.Drawing.Color.DimGray;
            this.lblResultCount.Location = new System.Drawing.Point(301, 2);
            this.lblResultCount.Name = "lblResultCount";
            this.lblResultCount.Size = new System.Drawing.Size(192, 26);
            this.lblResultCount.TabIndex = 9;
            this.lblResultCount.Text = "0 kết quả";
            this.lblResultCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SydaraComboDropdown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblResultCount);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.g);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.btnTruyVanDanhMuc);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(500, 250);
            this.Name = "SydaraComboDropdown";
            this.Size = new System.Drawing.Size(500, 310);
            this.Load += new System.EventHandler(this.AdaMultiComboBoxDropdown_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private void SydaraComboDropdown_VisibleChanged(object sender, EventArgs e)
        {
            // Repeats the Load logic so visibility flags and size follow the latest settings each
            // time the panel is shown or hidden.
            AdaMultiComboBoxDropdown_Load(sender, e);
        }

        private void AdaMultiComboBoxDropdown_Load(object sender, EventArgs e)
        {
            g.ShowRowErrors = false;
            g.ShowCellErrors = false;
            btnTruyVanDanhMuc.Visible = aaVisibleTruyVan;
            btnAddNew.Visible = aaVisibleAddNew;

            // The panel is sized from the grid. With the designer grid of 489x274, this gives
            // 509x374.
            Width = g.Width + 20;
            Height = g.Height + 100;
        }

        private void BtnAddNew_Click(object sender, EventArgs e)
        {

        }

        private void btnTruyVanDanhMuc_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// ShowDialog blocks until the form closes; OnSaved then lets the provider rebuild its
        /// columns from the saved settings.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            var frm = new Sydara.Menus.FormSettingGrid();
            frm.GridName = Combo.GridName;
            frm.dt = Combo.GetSettingColumns();
            frm.OnSaved = () =>
            {
                Combo.ReloadColumns();
            };
            frm.ShowInTaskbar = true;
            frm.ShowDialog();
        }
    }
}
