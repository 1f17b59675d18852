/*
 * Shows a sidebar of category buttons built from ActionDMItem entries and lets the user view and
 * edit the selected category's DataTable in a FlatGrid. The constructors fill dicAllItem. The Load
 * handler builds the sidebar through LoadDanhMuc, and Shown selects the first visible button,
 * which runs SelectDanhMucAsync, then LoadDanhMucAsync, then BindDanhMuc. BindDanhMuc subscribes
 * to the table's row events so that UpdateStatus can recount Added, Modified and Deleted rows.
 * ApplyMode switches between view and edit mode and shows only the toolbar buttons that
 * grantedButtons allows for the current category. ConfirmLeave commits the open cell edit and asks
 * to save, discard or stay before another category, a refresh or closing the form replaces pending
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace TalriRo.Forms
{
    /// <summary>
    /// Category list form with a sidebar menu of categories.
    /// <para>
    /// Constructor accepts any <see cref="IDictionary{TKey,TValue}"/> mapping ActionDM group name to
    /// <see cref="ActionDMItem"/>, or a <see cref="DmChungLoader"/> that supplies the items and the menu name.
    /// </para>
    /// </summary>
    public class SydaraDMChung : SydaraFormEdit, IFormAddTap
    {
        #region Declarations
        /// <summary>
        /// Keyed by ActionDMItem group name; when the source holds a key twice, the later
        /// assignment wins, and the sidebar is built in this dictionary's Values order.
        /// </summary>
        private readonly IDictionary<string, ActionDMItem> dicAllItem = new Dictionary<string, ActionDMItem>();
        /// <summary>
        /// Maps each sidebar button to its item; FilterMenu walks it to hide buttons, and the Shown
        /// handler looks up the first visible button here.
        /// </summary>
        private readonly Dictionary<Control, ActionDMItem> menuItems = new Dictionary<Control, ActionDMItem>();
        /// <summary>
        /// Records whether each permission button was both visible and enabled right after
        /// permissions were applied for the current category; SetButton reads it through Granted.
        /// </summary>
        private readonly Dictionary<Control, bool> grantedButtons = new Dictionary<Control, bool>();
        /// <summary>
        /// Row position to ColID value, captured when a category is bound; SaveChanges compares a
        /// modified row's current ID with the value at the same index to detect a renamed key.
        /// </summary>
        private readonly Dictionary<int, string> oldRowMap = new Dictionary<int, string>();
        /// <summary>
        /// Caption given to each toolbar button by SetupButton, kept so RestoreToolbarTexts can put
        /// a caption back whenever the button's Caption no longer matches.
        /// </summary>
        private readonly Dictionary<NormalButton, string> toolbarTexts = new Dictionary<NormalButton, string>();
        /// <summary>
        /// Selected sidebar button, compared by reference to ignore a repeated click and to detect
        /// a load whose button is no longer selected; stays null until the first selection.
        /// </summary>
        private Control activeBtn;
        private ActionDMItem activeAct;
        /// <summary>
        /// Table whose RowChanged and RowDeleted events are subscribed, kept so UnbindTable
        /// detaches exactly that table and not whatever the FlatGrid currently shows.
        /// </summary>
        private DataTable boundTable;
        /// <summary>
        /// Mode as last computed by ApplyMode; ApplyControls and SetEnableControl reapply it
        /// instead of taking a new value.
        /// </summary>
        private bool isEditing;
        /// <summary>
        /// Incremented at the start of each load; a load compares its own number with this field
        /// when its query finishes, so only the most recently started load binds its table.
        /// </summary>
        private int danhMucLoadVersion;
        /// <summary>
        /// Exception from the last CommitGridEdit, or null when that commit succeeded; SaveChanges
        /// refuses to write while it is set.
        /// </summary>
        private Exception commitError;

        private FlowLayoutPanel flpTables;
        public FlatGrid g;
        private ModernSearchBox txtLocDong;
        private NormalButton btnLamMoi;
        private Label lblTenDM;
        private Label lblCheDo;
        private FlowLayoutPanel flpTitle;
        protected NormalButton btnF7;
        protected NormalButton btnMoRong;
        private NormalButton btnHuy;
        private Panel pnlMenu;
        private Panel pnlTimDM;
        private ModernSearchBox txtTimDM;
        private Panel pnlMain;
        private FlowLayoutPanel flpToolbar;
        private Label lblTrangThai;

        /// <summary>
        /// Background colours painted by g_CellFormatting for rows whose RowState is Added or
        /// Modified, so pending rows stand out until they are saved or rejected.
        /// </summary>
        private static readonly Color AddedRowColor = Color.FromArgb(232, 246, 236);
        private static readonly Color ModifiedRowColor = Color.FromArgb(255, 244, 222);
        private static readonly Color StatusDirtyColor = Color.FromArgb(138, 75, 0);
        private static readonly Color StatusCleanColor = Color.FromArgb(70, 80, 91);
        /// <summary>
        /// Colour of the one-pixel separators created by NewSeparator.
        /// </summary>
        private static readonly Color BorderNeutral = Color.FromArgb(213, 219, 225);

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container before the base form; the same container is passed to
        /// UIBuilder.AttachContextMenu in btnMoRong_Click.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the title, sidebar, toolbar, FlatGrid and status label; SetupLayout later
        /// reorders flpToolbar and resets the captions, icons and margins of the toolbar buttons,
        /// so those settings here are partly overridden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.flpTables = new System.Windows.Forms.FlowLayoutPanel();
            this.g = new PrineVo.FlatGrid();
            this.txtLocDong = new PrineVo.Controls.ModernSearchBox();
            this.btnLamMoi = new FontAwesome.Sharp.NormalButton();
            this.lblTenDM = new System.Windows.Forms.Label();
            this.lblCheDo = new System.Windows.Forms.Label();
            this.flpTitle = new System.Windows.Forms.FlowLayoutPanel();
            this.btnF7 = new FontAwesome.Sharp.NormalButton();
            this.btnMoRong = new FontAwesome.Sharp.NormalButton();
            this.btnHuy = new FontAwesome.Sharp.NormalButton();
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.pnlTimDM = new System.Windows.Forms.Panel();
            this.txtTimDM = new PrineVo.Controls.ModernSearchBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.flpToolbar = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTrangThai = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpTitle.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.pnlTimDM.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.flpToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1161, 10);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Visible = false;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1241, 1);
            // 
            // flpTitle
            // 
            this.flpTitle.AutoSize = true;
            this.flpTitle.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpTitle.Controls.Add(this.lblTenDM);
            this.flpTitle.Controls.Add(this.lblCheDo);
            this.flpTitle.Location = new System.Drawing.Point(10, 8);
            this.flpTitle.Name = "flpTitle";
            this.flpTitle.Size = new System.Drawing.Size(180, 32);
            this.flpTitle.TabIndex = 1520;
            this.flpTitle.WrapContents = false;
            // 
            // lblTenDM
            // 
            this.lblTenDM.AutoSize = true;
            this.lblTenDM.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenDM.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.lblTenDM.Location = new System.Drawing.Point(0, 0);
            this.lblTenDM.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblTenDM.Name = "lblTenDM";
            this.lblTenDM.Size = new System.Drawing.Size(98, 25);
            this.lblTenDM.TabIndex = 105;
            this.lblTenDM.Tag = "n";
            this.lblTenDM.Text = "Danh mục";
            // 
            // lblCheDo
            // 
            this.lblCheDo.AutoSize = true;
            this.lblCheDo.BackColor = System.Drawing.Color.FromArgb(238, 241, 244);
            this.lblCheDo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCheDo.ForeColor = System.Drawing.Color.FromArgb(70, 80, 91);
            this.lblCheDo.Location = new System.Drawing.Point(108, 4);
            this.lblCheDo.Margin = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.lblCheDo.Name = "lblCheDo";
            this.lblCheDo.Padding = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.lblCheDo.Size = new System.Drawing.Size(66, 21);
            this.lblCheDo.TabIndex = 106;
            this.lblCheDo.Tag = "n";
            this.lblCheDo.Text = "Chỉ xem";
            // 
            // pnlMenu
            // 
            this.pnlMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlMenu.BackColor = System.Drawing.Color.FromArgb(244, 246, 248);
            this.pnlMenu.Controls.Add(this.flpTables);
            this.pnlMenu.Controls.Add(this.pnlTimDM);
            this.pnlMenu.Location = new System.Drawing.Point(0, 46);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(240, 548);
            this.pnlMenu.TabIndex = 1521;
            // 
            // pnlTimDM
            // 
            this.pnlTimDM.Controls.Add(this.txtTimDM);
            this.pnlTimDM.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTimDM.Location = new System.Drawing.Point(0, 0);
            this.pnlTimDM.Name = "pnlTimDM";
            this.pnlTimDM.Padding = new System.Windows.Forms.Padding(10, 10, 10, 6);
            this.pnlTimDM.Size = new System.Drawing.Size(240, 52);
            this.pnlTimDM.TabIndex = 0;
            // 
            // txtTimDM
            // 
            this.txtTimDM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTimDM.Location = new System.Drawing.Point(10, 10);
            this.txtTimDM.Name = "txtTimDM";
            this.txtTimDM.PlaceholderText = "Tìm danh mục...";
            this.txtTimDM.Size = new System.Drawing.Size(220, 36);
            this.txtTimDM.TabIndex = 0;
            this.txtTimDM.Tag = "n";
            // 
            // flpTables
            // 
            this.flpTables.AutoScroll = true;
            this.flpTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpTables.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpTables.Location = new System.Drawing.Point(0, 52);
            this.flpTables.Name = "flpTables";
            this.flpTables.Padding = new System.Windows.Forms.Padding(6, 0, 0, 8);
            this.flpTables.Size = new System.Drawing.Size(240, 496);
            this.flpTables.TabIndex = 101;
            this.flpTables.WrapContents = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Controls.Add(this.g);
            this.pnlMain.Controls.Add(this.flpToolbar);
            this.pnlMain.Controls.Add(this.lblTrangThai);
            this.pnlMain.Location = new System.Drawing.Point(242, 46);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(12, 6, 12, 0);
            this.pnlMain.Size = new System.Drawing.Size(991, 548);
            this.pnlMain.TabIndex = 1522;
            // 
            // flpToolbar
            // 
            this.flpToolbar.AutoSize = true;
            this.flpToolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpToolbar.Controls.Add(this.txtLocDong);
            this.flpToolbar.Controls.Add(this.btnLamMoi);
            this.flpToolbar.Controls.Add(this.btnHuy);
            this.flpToolbar.Controls.Add(this.btnF7);
            this.flpToolbar.Controls.Add(this.btnMoRong);
            this.flpToolbar.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpToolbar.Location = new System.Drawing.Point(8, 4);
            this.flpToolbar.Name = "flpToolbar";
            this.flpToolbar.Padding = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.flpToolbar.Size = new System.Drawing.Size(983, 46);
            this.flpToolbar.TabIndex = 0;
            // 
            // txtLocDong
            // 
            this.txtLocDong.Location = new System.Drawing.Point(0, 4);
            this.txtLocDong.Margin = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.txtLocDong.Name = "txtLocDong";
            this.txtLocDong.PlaceholderText = "Lọc dòng...";
            this.txtLocDong.Size = new System.Drawing.Size(240, 36);
            this.txtLocDong.TabIndex = 103;
            this.txtLocDong.Tag = "n";
            // 
            // btnLamMoi
            // 
            this.btnLamMoi.Location = new System.Drawing.Point(600, 6);
            this.btnLamMoi.Margin = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.btnLamMoi.Name = "btnLamMoi";
            this.btnLamMoi.Size = new System.Drawing.Size(100, 34);
            this.btnLamMoi.TabIndex = 1516;
            this.btnLamMoi.Text = "Làm mới";
            this.btnLamMoi.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnHuy
            // 
            this.btnHuy.BackColor = System.Drawing.Color.White;
            this.btnHuy.BorderRadius = 5;
            this.btnHuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHuy.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnHuy.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnHuy.IconChar = FontAwesome.Sharp.IconChar.RotateBack;
            this.btnHuy.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnHuy.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnHuy.IconSize = 20;
            this.btnHuy.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHuy.Location = new System.Drawing.Point(252, 6);
            this.btnHuy.Margin = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.btnHuy.Name = "btnHuy";
            this.btnHuy.Padding = new System.Windows.Forms.Padding(1);
            this.btnHuy.Size = new System.Drawing.Size(122, 34);
            this.btnHuy.TabIndex = 1517;
            this.btnHuy.Tag = "n";
            this.btnHuy.Text = "Hủy thay đổi";
            this.btnHuy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHuy.UseThemeColor = true;
            this.btnHuy.UseVisualStyleBackColor = false;
            this.btnHuy.Visible = false;
            this.btnHuy.Click += new System.EventHandler(this.btnHuy_Click);
            // 
            // btnF7
            // 
            this.btnF7.BackColor = System.Drawing.Color.White;
            this.btnF7.BorderColor = System.Drawing.Color.DodgerBlue;
            this.btnF7.BorderRadius = 5;
            this.btnF7.BorderSize = 1;
            this.btnF7.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF7.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF7.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 20;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF7.Kind = FontAwesome.Sharp.ButtonKind.BtnF7;
            this.btnF7.Location = new System.Drawing.Point(380, 6);
            this.btnF7.Margin = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1);
            this.btnF7.Size = new System.Drawing.Size(110, 34);
            this.btnF7.TabIndex = 1519;
            this.btnF7.Text = "Nhập Excel";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseThemeColor = true;
            this.btnF7.UseVisualStyleBackColor = false;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnMoRong
            // 
            this.btnMoRong.BackColor = System.Drawing.Color.White;
            this.btnMoRong.BorderRadius = 5;
            this.btnMoRong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoRong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnMoRong.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.Ellipsis;
            this.btnMoRong.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 20;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMoRong.Kind = FontAwesome.Sharp.ButtonKind.BtnMore;
            this.btnMoRong.Location = new System.Drawing.Point(496, 6);
            this.btnMoRong.Margin = new System.Windows.Forms.Padding(0, 4, 6, 4);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1);
            this.btnMoRong.Size = new System.Drawing.Size(93, 34);
            this.btnMoRong.TabIndex = 1518;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseThemeColor = true;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaKho";
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToOrderColumns = true;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.g.ColumnHeadersHeight = 32;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            this.g.DeleteRowAction = null;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(8, 50);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.g.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.g.RowHeadersWidth = 36;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.g.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(983, 470);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.AboveData;
            this.g.TabIndex = 102;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            this.g.AfterAddRow += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.g_AfterAddRow);
            this.g.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.g_CellFormatting);
            // 
            // lblTrangThai
            // 
            this.lblTrangThai.BackColor = System.Drawing.Color.FromArgb(250, 251, 252);
            this.lblTrangThai.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblTrangThai.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblTrangThai.ForeColor = System.Drawing.Color.FromArgb(70, 80, 91);
            this.lblTrangThai.Location = new System.Drawing.Point(8, 520);
            this.lblTrangThai.Name = "lblTrangThai";
            this.lblTrangThai.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblTrangThai.Size = new System.Drawing.Size(983, 28);
            this.lblTrangThai.TabIndex = 1;
            this.lblTrangThai.Tag = "n";
            this.lblTrangThai.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SydaraDMChung
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1233, 594);
            this.DisplayHeader = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlMenu);
            this.Controls.Add(this.flpTitle);
            this.Name = "SydaraDMChung";
            this.Text = "S00F_DMChung";
            this.Load += new System.EventHandler(this.S00F_DMChung_Load);
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTitle, 0);
            this.Controls.SetChildIndex(this.pnlMenu, 0);
            this.Controls.SetChildIndex(this.pnlMain, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpTitle.ResumeLayout(false);
            this.flpTitle.PerformLayout();
            this.pnlMenu.ResumeLayout(false);
            this.pnlTimDM.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.flpToolbar.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// A null loader leaves dicAllItem empty, so the sidebar shows no buttons and the status
        /// label keeps asking for a selection.
        /// </summary>
        public SydaraDMChung(DmChungLoader loader = null)
        {
            this.InitializeComponent();

            DisableEntity = true;
            if (loader != null)
            {
                // Entries are copied into the form's own dictionary, so a key that repeats keeps
                // its last value; MenuName is taken only from a loader.
                foreach (var item in loader.Items)
                {
                    this.dicAllItem[item.Key] = item.Value;
                }
                this.MenuName = loader.MenuName;
            }
            SetupLayout();
        }

        /// <summary>
        /// Same setup as the loader constructor without MenuName; a null dictionary gives an empty
        /// sidebar.
        /// </summary>
        public SydaraDMChung(IDictionary<string, ActionDMItem> items)
        {
            InitializeComponent();
            DisableEntity = true;
            if (items != null)
            {
                foreach (KeyValuePair<string, ActionDMItem> item in items)
                {
                    this.dicAllItem[item.Key] = item.Value;
                }
            }

            SetupLayout();
        }

        /// <summary>
        /// Runs once per construction, after InitializeComponent, so the inherited F-key buttons
        /// already exist when they are restyled and moved.
        /// </summary>
        private void SetupLayout()
        {
            // Only the four F-key buttons get showShortcut true; the other buttons show their
            // caption alone.
            SetupButton(btnF3, IconChar.Add, "Thêm dòng", ButtonVariant.Auto, true);
            SetupButton(btnF2, IconChar.Edit, "Sửa", ButtonVariant.Auto, true);
            SetupButton(btnF5, IconChar.TrashAlt, "Xóa", ButtonVariant.Auto, true);
            SetupButton(btnF4, IconChar.Check, "Lưu", ButtonVariant.Outline, true);
            SetupButton(btnHuy, IconChar.RotateBack, "Hủy thay đổi", ButtonVariant.Neutral, false);
            SetupButton(btnLamMoi, IconChar.Rotate, "Làm mới", ButtonVariant.Ghost, false);
            SetupButton(btnF7, IconChar.Upload, "Nhập Excel", ButtonVariant.Auto, false);
            SetupButton(btnMoRong, IconChar.Ellipsis, "New extend", ButtonVariant.Auto, false);

            this.flpToolbar.SuspendLayout();
            try
            {
                // Adding the inherited F-key buttons to flpToolbar moves them out of their
                // previous parent, because a WinForms control belongs to a single Controls
                // collection; AddRange fixes the visible order of search box, separator, F3, F2,
                // F5, F4, cancel, separator, refresh, import and more.
                flpToolbar.Controls.Clear();
                flpToolbar.Controls.AddRange(new Control[] { txtLocDong, NewSeparator(), btnF3, btnF2, btnF5, btnF4, btnHuy, NewSeparator(), btnLamMoi, btnF7, btnMoRong });
            }
            finally
            {
                // ResumeLayout runs in finally, so the toolbar is laid out again even if AddRange
                // throws.
                this.flpToolbar.ResumeLayout(true);
            }

            // The sidebar search filters buttons and the toolbar search filters grid rows; the
            // first category is selected in Shown rather than Load, after the form has become
            // visible.
            txtTimDM.TextChangedEvent += (s, e) => FilterMenu(txtTimDM.Text);
            txtLocDong.TextChangedEvent += (s, e) => ApplyRowFilter();
            Shown += SydaraDMChung_Shown;
        }

        /// <summary>
        /// Sets the caption and records it in toolbarTexts; FitWidthToText lets the button width
        /// follow the caption, which matters once UpdateStatus appends the change count to the save
        /// button.
        /// </summary>
        private void SetupButton(NormalButton button, IconChar icon, string caption, ButtonVariant variant, bool showShortcut)
        {
            button.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            button.Margin = new Padding(0, 5, 6, 5);
            button.Cursor = Cursors.Hand;
            button.IconChar = icon;
            button.FitWidthToText = true;
            button.Variant = variant;
            button.ShowShortcut = showShortcut;
            button.Text = caption;
            toolbarTexts[button] = caption;
        }

        /// <summary>
        /// Resets Text only when Caption differs. This also strips the count that UpdateStatus puts
        /// on btnF4; ApplyControls calls ApplyMode after restoring, and ApplyMode ends in
        /// UpdateStatus, so the count reappears.
        /// </summary>
        private void RestoreToolbarTexts()
        {
            foreach (KeyValuePair<NormalButton, string> pair in toolbarTexts)
            {
                if (pair.Key.Caption != pair.Value)
                {
                    pair.Key.Text = pair.Value;
                }
            }
        }

        /// <summary>
        /// Returns a new panel on every call because one control cannot sit in two places;
        /// SetupLayout needs two separators.
        /// </summary>
        private static Control NewSeparator()
        {
            return new Panel
            {
                BackColor = BorderNeutral,
                Size = new Size(1, 24),
                Margin = new Padding(4, 10, 10, 10),
                Tag = "n"
            };
        }

        /// <summary>
        /// Does nothing until a table is bound; an exception from ApplySearch is logged as a
        /// warning and not rethrown, so typing in the filter box does not raise an exception from
        /// the text-changed handler.
        /// </summary>
        private void ApplyRowFilter()
        {
            if (this.g.Table == null) return;
            try
            {
                this.g.ApplySearch(this.txtLocDong.Text);
            }
            catch (Exception ex)
            {
                log.Warn("SydaraDMChung row filter: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds one borderless sidebar button per item, captioned through I18n.GetTileText from
        /// the item's Name and Text; its width is computed once here from the current panel width.
        /// </summary>
        private Control BuildButton(ActionDMItem item)
        {
            ModernListButton btn = new ModernListButton();
            btn.Name = "btn_" + item.Name;
            btn.Margin = new Padding(0, 0, 0, 2);
            btn.Size = new Size(MenuButtonWidth(), 40);
            btn.Text = I18n.GetTileText(item.Name, item.Text);
            btn.ShowChevron = false;
            btn.Borderless = true;
            btn.Padding = new Padding(0);
            btn.Cursor = Cursors.Hand;
            btn.Font = new Font("Segoe UI", 10F, FontStyle.Regular);
            btn.IconChar = IconChar.None;
            btn.Tag = "n";
            return btn;
        }

        private int MenuButtonWidth()
        {
            // Leaves room for panel padding, a vertical scrollbar and 4 pixels, with a floor of
            // 120. For example, a 240-pixel panel with padding 6 and a 17-pixel scrollbar gives
            // 240 - 6 - 17 - 4 = 213.
            return Math.Max(120, flpTables.ClientSize.Width - flpTables.Padding.Horizontal - SystemInformation.VerticalScrollBarWidth - 4);
        }

        /// <summary>
        /// ApplyMode(false) with no active item hides every toolbar button that SetButton controls,
        /// hides the mode label, and shows the prompt to pick a category.
        /// </summary>
        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            LoadDanhMuc();
            ApplyMode(false);
        }

        /// <summary>
        /// Selects the first visible sidebar button; with an empty sidebar, first is null and
        /// nothing loads.
        /// </summary>
        private async void SydaraDMChung_Shown(object sender, EventArgs e)
        {
            Control first = flpTables.Controls.OfType<Control>().FirstOrDefault(c => c.Visible);
            if (first != null && menuItems.TryGetValue(first, out ActionDMItem act))
            {
                await SelectDanhMucAsync(first, act);
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// Adds one button per item unless the module registry has a menu named "lbl" plus the item
        /// Name with Enabled false. A name the registry lacks still gets a button, with enabled
        /// left at true. Both a missing name and a registered name with FormID &lt;= 0 are queued
        /// in menuUpdates and sent in a single UpdateMenu call after the loop. For example, an item
        /// named X with no "lblX" entry shows a button and queues "lblX" mapped to "X".
        /// </summary>
        private void LoadDanhMuc()
        {
            ModuleItem module = ModuleRegistry.Module(ModuleType.lblCN2DanhMuc);
            Dictionary<string, string> menuUpdates = new Dictionary<string, string>();
            flpTables.SuspendLayout();
            try
            {
                foreach (ActionDMItem act in dicAllItem.Values)
                {
                    bool enabled = true;
                    string name = "lbl" + act.Name;
                    if (module.Contains(name))
                    {
                        enabled = module.GetMenu(name).Enabled;
                        if (module.GetMenu(name).FormID <= 0)
                        {
                            menuUpdates[name] = act.Name;
                        }
                    }
                    else
                    {
                        menuUpdates[name] = act.Name;
                    }
                    if (!enabled)
                    {
                        continue;
                    }

                    Control btn = BuildButton(act);
                    menuItems[btn] = act;
                    flpTables.Controls.Add(btn);
                    // btn and act are declared inside the loop body, so each handler captures its
                    // own button and item.
                    btn.Click += async (ss, ee) => await SelectDanhMucAsync(btn, act);
                }
            }
            finally
            {
                flpTables.ResumeLayout(true);
            }

            if (menuUpdates.Count > 0)
            {
                ModuleRegistry.UpdateMenu(ModuleType.lblCN2DanhMuc, menuUpdates);
            }
        }

        /// <summary>
        /// Both the search text and each button's Text go through the same Normalize, so the match
        /// is a lowercase substring test; an empty key makes every button visible again.
        /// </summary>
        private void FilterMenu(string text)
        {
            string key = Normalize(text);
            flpTables.SuspendLayout();
            try
            {
                foreach (KeyValuePair<Control, ActionDMItem> pair in menuItems)
                {
                    pair.Key.Visible = key.Length == 0 || Normalize(pair.Key.Text).Contains(key);
                }
            }
            finally
            {
                flpTables.ResumeLayout(true);
            }
        }

        private static string Normalize(string text)
        {
            // Trims, applies StringUtils.RemoveVietnamese, then lowercases with the invariant
            // culture; null or whitespace becomes empty, which FilterMenu treats as showing
            // everything.
            return string.IsNullOrWhiteSpace(text) ? string.Empty : StringUtils.RemoveVietnamese(text.Trim()).ToLowerInvariant();
        }

        #endregion

        #region Loading / binding

        /// <summary>
        /// Order matters here. ConfirmLeave may save, discard or cancel before anything changes.
        /// activeBtn and activeAct are set before the old table is unbound so that a load still
        /// running sees the new selection. ApplyMode(false) with a selected item but no table makes
        /// UpdateStatus show the loading text.
        /// </summary>
        private async Task SelectDanhMucAsync(Control btn, ActionDMItem act)
        {
            if (ReferenceEquals(btn, activeBtn)) return;
            if (!ConfirmLeave()) return;

            activeBtn = btn;
            activeAct = act;
            RefreshButton(flpTables, btn);

            UnbindTable();
            g.DataSource = null;
            ApplyMode(false);

            await LoadDanhMucAsync(btn, act);
        }

        private async Task LoadDanhMucAsync(Control selectedButton, ActionDMItem act)
        {
            // Taken before any await, so a second selection made while this query runs raises the
            // counter and marks this load stale.
            int loadVersion = ++danhMucLoadVersion;
            string gridViewName = GetGridViewName(act);
            log.Info("SydaraDMChung load started: Version={0}, Menu={1}, GridView={2}", loadVersion, act.Name, gridViewName);
            await UIBlock.BlockAsync(this, async () =>
            {
                Func<DataTable> loadAsync = () =>
                {
                    // BeforeSelect and QueryTable run inside Task.Run on a thread-pool thread, so
                    // neither should touch controls of this form.
                    if (act.BeforeSelect != null)
                    {
                        act.BeforeSelect();
                    }
                    return act.QueryTable();
                };

                DataTable table = await Task.Run(loadAsync);

                // Both conditions must hold to bind. For example, if category A starts as version
                // 1 and B starts as version 2 before A's query returns, A sees 1 != 2, logs, and
                // leaves B's result to bind.
                if (loadVersion != danhMucLoadVersion || !ReferenceEquals(activeBtn, selectedButton))
                {
                    log.Info("SydaraDMChung stale load ignored: Version={0}, CurrentVersion={1}, Menu={2}, GridView={3}",
                        loadVersion, danhMucLoadVersion, act.Name, gridViewName);
                    return;
                }

                log.Info("SydaraDMChung binding result: Version={0}, Menu={1}, GridView={2}, Rows={3}, DataColumns={4}",
                    loadVersion, act.Name, gridViewName, table.Rows.Count, table.Columns.Count);
                BindDanhMuc(act, table);
            }, null);
        }

        /// <summary>
        /// Renames the form after the category, then picks the key column in the order ColNotNull,
        /// then ColID, then the table's first column. For example, an empty ColNotNull with ColID
        /// "MaKho" gives aaColNotNull = "MaKho". Combo editors are registered before the columns
        /// are rebuilt.
        /// </summary>
        private void BindDanhMuc(ActionDMItem act, DataTable table)
        {
            string groupCaption = I18n.GetTileText(act.Name, act.Text);
            Name = act.Name;
            Text = groupCaption;

            string pkCol = act.ColNotNull;
            if (string.IsNullOrEmpty(pkCol)) pkCol = act.ColID;
            if (string.IsNullOrEmpty(pkCol)) pkCol = DataUtil.GetColumns(table).FirstOrDefault();
            g.aaColNotNull = pkCol;
            if (!string.IsNullOrEmpty(act.ColID))
            {
                g.ColID = act.ColID;
            }
            foreach (KeyValuePair<string, string> pair in act.ComboEditors)
            {
                g.RegisterComboEditor(pair.Key, pair.Value);
            }

            // Redraw stays off while columns, data source and layout change, and finally turns it
            // back on even if binding throws.
            g.Redraw = false;
            try
            {
                g.ResetLayoutMetadata();
                // The snapshot is taken from the freshly queried rows before binding, so each
                // index maps to the ID as loaded, before any user edit.
                oldRowMap.Clear();
                if (!string.IsNullOrEmpty(act.ColID))
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        oldRowMap[i] = CoreCols.GetString(act.ColID, table.Rows[i]);
                    }
                }
                UnbindTable();
                g.DataSource = null; // New table → reset columns
                g.Columns.Clear();
                g.GridViewName = GetGridViewName(act);
                g.DataSource = table;
                // The row-change subscription is attached only after the table becomes the
                // DataSource.
                BindTable(table);
                ApplyGridLayout(act);
            }
            finally
            {
                g.Redraw = true;
            }

            // Permissions are applied after the layout so ApplyPermissionFor sees the buttons for
            // this category. The filter text is cleared so the previous category's filter does not
            // carry over.
            ApplyPermissionFor(act);
            lblTenDM.Text = string.IsNullOrEmpty(act.TenDM) ? groupCaption : act.TenDM;
            txtLocDong.PlaceholderText = "Lọc trong " + lblTenDM.Text + "...";
            if (!string.IsNullOrEmpty(txtLocDong.Text))
            {
                txtLocDong.Text = string.Empty;
            }
            // Binding always ends in view mode, including the reload that btnF4_Click starts after
            // a save.
            ApplyMode(false);
        }

        /// <summary>
        /// Shared by BindDanhMuc and the Excel import callback. SetFormatGrid runs again after
        /// AfterLoad so its format is reapplied on top of whatever AfterLoad changed; column and
        /// row locks come last so formatting does not follow them.
        /// </summary>
        private void ApplyGridLayout(ActionDMItem act)
        {
            string gridViewName = GetGridViewName(act);
            g.SetFormatGrid(gridViewName);

            if (act.AfterLoad != null)
            {
                act.AfterLoad(g);
                g.SetFormatGrid(gridViewName);
            }

            if (act.LockFieldGrid != null)
            {
                foreach (string field in act.LockFieldGrid)
                {
                    g.Column(field).AllowEdit(false);
                }
            }

            foreach (KeyValuePair<string, string> lockRow in act.LockRowGv)
            {
                g.LockRow(lockRow.Key, lockRow.Value);
            }

            log.Info("SydaraDMChung layout applied: Menu={0}, ExpectedGridView={1}, ActualGridView={2}, GridColumns={3}",
                act.Name, gridViewName, g.GridViewName, g.Columns.Count);
        }

        private static string GetGridViewName(ActionDMItem act)
        {
            // Falls back to the item Name plus ".g"; for example, an item named DMKho with no
            // GridView gives "DMKho.g".
            return string.IsNullOrEmpty(act.GridView) ? act.Name + ".g" : act.GridView;
        }

        /// <summary>
        /// Update the selected state of the buttons in order to highlight the active menu.
        /// </summary>
        public static void RefreshButton(Control control, Control active)
        {
            try
            {
                // Only ModernListButton children are touched, and selection is by reference, so
                // exactly the passed button is marked selected; any exception is logged rather
                // than thrown.
                foreach (ModernListButton btnLoop in control.Controls.OfType<ModernListButton>())
                    btnLoop.IsSelected = ReferenceEquals(btnLoop, active);
                control.Invalidate();
            }
            catch (Exception ex)
            {
                log.Error("Refreshbtn {0}", ex.Message, ex);
            }
        }

        #endregion

        #region Permission / mode

        /// <summary>
        /// A new array on each access; btnHuy is not in it, so Granted treats it as granted and
        /// ApplyMode sets it directly.
        /// </summary>
        private IconButton[] PermissionButtons => new IconButton[] { btnF2, btnF3, btnF4, btnF5, btnF7, btnLamMoi, btnMoRong };

        /// <summary>
        /// Resets every permission button to visible and enabled first so one category's
        /// restrictions do not carry into the next. It applies permissions under the same "lbl"
        /// plus Name key that LoadDanhMuc checks, then restores captions.
        /// </summary>
        private void ApplyPermissionFor(ActionDMItem act)
        {
            // Reset button
            foreach (IconButton btn in PermissionButtons) { btn.Visible = true; btn.Enabled = true; }

            // Use permission
            UIForms.ApplyPermission(this, "lbl" + act.Name);

            // Restore the toolbar captions
            RestoreToolbarTexts();

            // Remember which buttons this category's permissions allow
            foreach (IconButton b in PermissionButtons)
            {
                // The snapshot is taken before ApplyMode hides buttons for the current mode, so a
                // button hidden only because of view mode is not recorded as denied.
                grantedButtons[b] = b.Visible && b.Enabled;
            }
        }

        /// <summary>
        /// Check the rights button's granted state
        /// Buttons not registered in the dictionary → default "granted"
        /// </summary>
        private bool Granted(Control btn)
        {
            // Before the first category is bound the dictionary is empty, so every button counts
            // as granted and only ApplyMode's show flags decide.
            return !this.grantedButtons.TryGetValue(btn, out bool v) || v;
        }

        /// <summary>
        /// Runs the base logic first, then captions, then the active category's permissions and
        /// title, and finally the current mode, so the mode-based visibility is the last word.
        /// </summary>
        protected override void ApplyControls()
        {
            base.ApplyControls();
            RestoreToolbarTexts();
            if (activeAct != null)
            {
                ApplyPermissionFor(activeAct);
                lblTenDM.Text = string.IsNullOrEmpty(activeAct.TenDM) ? I18n.GetTileText(activeAct.Name, activeAct.Text) : activeAct.TenDM;
            }
            ApplyMode(isEditing);
        }

        /// <summary>
        /// Ignores IsEnable and reapplies the current mode, so button state still follows isEditing
        /// and the granted permissions.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            ApplyMode(isEditing);
        }

        private void ApplyMode(bool editing)
        {
            // Edit mode needs data; with no table, or an item whose VisibleCtr is false, editing
            // is forced off even when true is requested.
            bool hasData = activeAct != null && g.Table != null && activeAct.VisibleCtr;
            isEditing = editing && hasData;

            // View mode shows add, edit, delete and import; edit mode hides edit and shows save
            // and cancel. Add and delete stay available in view mode because their handlers switch
            // to edit mode themselves.
            SetButton(btnF3, hasData);
            SetButton(btnF2, hasData && !isEditing);
            SetButton(btnF5, hasData);
            SetButton(btnF4, hasData && isEditing);
            SetButton(btnF7, hasData);
            SetButton(btnLamMoi, activeAct != null);
            SetButton(btnMoRong, activeAct != null);
            btnHuy.Visible = hasData && isEditing;

            // Cell editing and the new-row placeholder are enabled only in edit mode.
            g.AllowEditing = isEditing;
            g.AllowAddNew = isEditing;

            if (isEditing)
            {
                lblCheDo.Text = "Đang sửa";
                lblCheDo.BackColor = Color.FromArgb(255, 240, 217);
                lblCheDo.ForeColor = StatusDirtyColor;
            }
            else
            {
                lblCheDo.Text = "Chỉ xem";
                lblCheDo.BackColor = Color.FromArgb(238, 241, 244);
                lblCheDo.ForeColor = StatusCleanColor;
            }
            // The mode badge appears only once a category is selected.
            lblCheDo.Visible = activeAct != null;

            UpdateStatus();
        }

        private void SetButton(Control btn, bool show)
        {
            // Visible and Enabled get the same value, so a denied or out-of-mode button is both
            // hidden and inert.
            bool visible = show && Granted(btn);
            btn.Visible = visible;
            btn.Enabled = visible;
        }

        #endregion

        #region Status / mode tracking

        /// <summary>
        /// RowChanged also fires when a row is added, so these two events cover add, edit and
        /// delete for the status line.
        /// </summary>
        private void BindTable(DataTable table)
        {
            boundTable = table;
            if (table != null)
            {
                table.RowChanged += BoundTable_Changed;
                table.RowDeleted += BoundTable_Changed;
            }
        }

        /// <summary>
        /// Detaches so a replaced table no longer updates the status; setting boundTable to null
        /// makes a second call harmless.
        /// </summary>
        private void UnbindTable()
        {
            if (boundTable != null)
            {
                boundTable.RowChanged -= BoundTable_Changed;
                boundTable.RowDeleted -= BoundTable_Changed;
                boundTable = null;
            }
        }

        /// <summary>
        /// A row event raised on another thread is marshalled to the UI thread with BeginInvoke
        /// before the status label is touched.
        /// </summary>
        private void BoundTable_Changed(object sender, DataRowChangeEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateStatus));
                return;
            }
            UpdateStatus();
        }

        /// <summary>
        /// Recounts every row on each call. For example, 10 rows in Rows with 2 Added, 1 Modified
        /// and 1 Deleted give rows = 9, changed = 4, the dirty status listing 2 additions, 1 edit
        /// and 1 deletion, and a save caption showing 4. Deleting an Added row removes it from
        /// Rows, so it is counted nowhere.
        /// </summary>
        private void UpdateStatus()
        {
            DataTable table = g.Table;
            if (activeAct == null || table == null)
            {
                lblTrangThai.Text = activeAct == null ? "Chọn một danh mục ở danh sách bên trái." : "Đang tải...";
                lblTrangThai.ForeColor = StatusCleanColor;
            }
            else
            {
                int added = 0;
                int modified = 0;
                int deleted = 0;
                foreach (DataRow dr in table.Rows)
                {
                    switch (dr.RowState)
                    {
                        case DataRowState.Added:
                            added++;
                            break;
                        case DataRowState.Modified:
                            modified++;
                            break;
                        case DataRowState.Deleted:
                            deleted++;
                            break;
                    }
                }

                int rows = table.Rows.Count - deleted; // Don’t count original rows marked to be deleted
                int changed = added + modified + deleted;
                if (changed == 0)
                {
                    lblTrangThai.Text = string.Format("{0:N0} dòng · Không có thay đổi chưa lưu      {1}", rows, "F3 thêm · F2 sửa · F5 xóa · F4 lưu");
                    lblTrangThai.ForeColor = StatusCleanColor;
                }
                else
                {
                    List<string> parts = new List<string>();
                    if (added > 0) parts.Add(string.Format("{0} thêm", added));
                    if (modified > 0) parts.Add(string.Format("{0} sửa", modified));
                    if (deleted > 0) parts.Add(string.Format("{0} xóa", deleted));
                    lblTrangThai.Text = string.Format("{0:N0} dòng · {1} thay đổi chưa lưu ({2}) – bấm Lưu (F4) hoặc Hủy thay đổi      {3}",
                        rows, changed, string.Join(", ", parts), "F3 thêm · F2 sửa · F5 xóa · F4 lưu");
                    lblTrangThai.ForeColor = StatusDirtyColor;
                }

                // Show the number of pending changes on the save button
                string caption = changed > 0 ? string.Format("Lưu ({0})", changed) : "Lưu";
                // Text is set only when the caption really changes.
                if (btnF4.Caption != caption)
                {
                    btnF4.Text = caption;
                }
                g.Invalidate(); // Refresh color of added/modified rows
            }
        }

        private void g_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Skips header cells and the new-row placeholder, which has no DataRow behind it yet.
            if (e.RowIndex < 0 || e.RowIndex == g.NewRowIndex || e.CellStyle == null) return;
            DataRow dr = g.GetDataRow(e.RowIndex);
            if (dr == null) return;
            if (dr.RowState == DataRowState.Added)
            {
                e.CellStyle.BackColor = AddedRowColor;
            }
            else if (dr.RowState == DataRowState.Modified)
            {
                e.CellStyle.BackColor = ModifiedRowColor;
            }
        }

        /// <summary>
        /// Commit pending edits to the DataRow (gridview cell edit)
        /// </summary>
        private void CommitGridEdit()
        {
            // Cleared first so an earlier failure does not block a later save. EndCurrentEdit
            // pushes a pending row edit into the DataRow so its RowState reflects the edit; a
            // failure such as a constraint violation is stored in commitError instead of being
            // thrown.
            commitError = null;
            if (g.Table == null) return;
            try
            {
                g.FinishEditing(true);
                if (g.DataSource != null && g.BindingContext != null)
                {
                    (g.BindingContext[g.DataSource] as CurrencyManager)?.EndCurrentEdit();
                }
            }
            catch (Exception ex)
            {
                commitError = ex;
                log.Warn("SydaraDMChung commit edit failed: {0}", ex.Message);
            }
        }

        private int PendingChangeCount()
        {
            // Commits the open cell first so an edit still in progress counts; GetChanges returns
            // null when nothing is pending, which maps to 0.
            CommitGridEdit();
            DataTable changes = g.Table?.GetChanges();
            return changes == null ? 0 : changes.Rows.Count;
        }

        private bool ConfirmLeave()
        {
            // Used before switching category, refreshing and closing. Yes returns whatever
            // SaveChanges returns, so a failed save keeps the user in place. No rolls back with
            // RejectChanges. Cancel or any other result means stay.
            int changed = PendingChangeCount();
            if (changed == 0) return true;

            DialogResult result = Msg.Ask(string.Format("Danh mục \"{0}\" có {1} thay đổi chưa lưu.\nBạn có muốn lưu trước khi tiếp tục?", lblTenDM.Text, changed),
                "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, "Lưu", "Không lưu", "Ở lại");
            if (result == DialogResult.Yes)
            {
                return SaveChanges();
            }
            if (result == DialogResult.No)
            {
                g.Table?.RejectChanges();
                ApplyMode(false);
                return true;
            }
            return false;
        }

        /// <inheritdoc />
        /// <summary>
        /// Asks whether to save pending changes before the form closes; cancels the close when the user stays.
        /// </summary>
        public override bool SydaraFormCancelClose(object sender, FormClosingEventArgs e)
        {
            return !ConfirmLeave();
        }

        /// <summary>
        /// Returns true when there is nothing to save or the save succeeded, and false to stop the
        /// caller from moving on.
        /// </summary>
        private bool SaveChanges()
        {
            ActionDMItem act = activeAct;
            DataTable table = g.Table;
            if (act == null || table == null) return true;

            CommitGridEdit();
            // A failed commit is reported before any validation, and nothing is written.
            if (commitError != null)
            {
                Msg.SaveError(commitError);
                return false;
            }
            try
            {
                // check ID
                if (!string.IsNullOrEmpty(act.ColID))
                {
                    foreach (DataRow dr in table.Rows)
                    {
                        // Rows for which DataUtil.CanAccess is false are skipped. The first ID
                        // that fails ValidateID stops the save and shows the message ValidateID
                        // put in s.
                        if (!DataUtil.CanAccess(dr)) continue;
                        string s = "";
                        string idNew = CoreCols.GetString(act.ColID, dr);
                        if (!DataUtil.ValidateID(idNew, ref s))
                        {
                            Msg.Warning(s);
                            return false;
                        }
                        // For a modified row whose ID differs from the value loaded at the same
                        // position, the old ID is looked up in TableName using ColID and
                        // ColCheckExists joined with ";". For example, if row 3 was loaded as K01
                        // and is now K02, a match for K01 blocks the save.
                        if (act.ShouldCheckRef && dr.RowState == DataRowState.Modified)
                        {
                            int index = table.Rows.IndexOf(dr);
                            if (oldRowMap.ContainsKey(index) && !CoreCols.Is(idNew, oldRowMap[index]))
                            {
                                string columns = act.ColID + ";" + act.ColCheckExists;
                                if (DataUtil.CheckExistData(act.TableName, columns, oldRowMap[index]) > 0)
                                {
                                    Msg.Warning(oldRowMap[index] + " đang được tham chiếu, không được chỉnh sửa thành: " + idNew);
                                    return false;
                                }
                            }
                        }
                    }
                }

                // Default values for new/updated rows
                foreach (DataRow dr in table.Rows)
                {
                    // DefaultValues are written into every Added or Modified row, overwriting what
                    // the row holds, whereas g_AfterAddRow fills only empty cells.
                    if (dr.RowState != DataRowState.Added && dr.RowState != DataRowState.Modified) continue;
                    foreach (KeyValuePair<string, string> pair in act.DefaultValues)
                    {
                        CoreCols.SetValue(pair.Key, dr, pair.Value);
                    }
                }

                g.aaDeleteRowNull();

                // When no changes remain, nothing is written and the form returns to view mode.
                if (table.GetChanges() == null)
                {
                    ApplyMode(false);
                    return true;
                }

                // AcceptChanges runs only after UpdateTable returns, so on an exception the rows
                // keep their pending state and the catch reports the error.
                Db.ExecTran(db => db.UpdateTable(act.QuerySave, table));
                table.AcceptChanges();
                Msg.SaveOk(null);
                ApplyMode(false);
                return true;
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
                return false;
            }
        }

        #endregion

        #region Toolbar events

        protected override void btnF3_Click(object sender, EventArgs e)
        {
            // Entering edit mode turns on AllowAddNew so a new-row placeholder exists. The cursor
            // then goes to the first visible, editable column by DisplayIndex on that row, and
            // editing starts. The method returns quietly when no such column or row exists.
            if (activeAct == null || g.Table == null) return;
            ApplyMode(true);

            DataGridViewColumn firstCol = g.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !c.ReadOnly)
                .OrderBy(c => c.DisplayIndex)
                .FirstOrDefault();
            if (firstCol == null || g.NewRowIndex < 0) return;

            try
            {
                g.Focus();
                g.CurrentCell = g.Rows[g.NewRowIndex].Cells[firstCol.Index];
                g.BeginEdit(true);
            }
            catch (Exception ex)
            {
                log.Warn("SydaraDMChung add row: {0}", ex.Message);
            }
        }

        protected override void btnF2_Click(object sender, EventArgs e)
        {
            // Only switches to edit mode and focuses the FlatGrid; no row or cell is chosen.
            if (activeAct == null) return;
            ApplyMode(true);
            g.Focus();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // After a successful save the category is queried again so the FlatGrid and the ID
            // snapshot match the stored data; a failed save keeps the edited table and edit mode.
            if (activeAct == null || activeBtn == null) return;
            if (SaveChanges())
            {
                // The reload task is not awaited; its version number still protects against a
                // newer selection.
                _ = LoadDanhMucAsync(activeBtn, activeAct);
            }
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            ActionDMItem act = activeAct;
            // Needs a current row that is not the new-row placeholder; the open cell edit is
            // committed before the row is read.
            if (act == null || g.Table == null || g.Row < 0 || g.Row == g.NewRowIndex) return;

            CommitGridEdit();
            DataRow dr = g.GetDataRow(g.Row);
            if (dr == null) return;

            // An Added row has never been stored, so Delete removes it immediately without any
            // reference check or question.
            if (dr.RowState == DataRowState.Added)
            {
                // Rows that have not been saved yet are deleted directly.
                dr.Delete();
                ApplyMode(true);
                return;
            }

            string id = string.IsNullOrEmpty(act.ColID) ? "" : CoreCols.GetString(act.ColID, dr);
            // A stored row that is still referenced is not deleted. If the table has a Huy column,
            // the user may mark it instead, with NgayHuy and UserHuy set when those columns exist;
            // without Huy, a warning is shown and the row is left alone.
            if (act.ShouldCheckRef && !string.IsNullOrEmpty(id) && DataUtil.CheckExistData(act.TableName, act.ColCheckExists, id) > 0)
            {
                if (!dr.Table.Columns.Contains("Huy"))
                {
                    Msg.Warning(id + " đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
                if (Msg.Question(id + " đang được tham chiếu trong chứng từ nên không xóa được.\nĐánh dấu hủy (ngừng dùng) thay vì xóa?") != DialogResult.Yes) return;
                CoreCols.SetValue("Huy", dr, true);
                if (dr.Table.Columns.Contains("NgayHuy")) CoreCols.SetValue("NgayHuy", dr, DateTime.Now);
                if (dr.Table.Columns.Contains("UserHuy")) CoreCols.SetValue("UserHuy", dr, CurrentUser.User);
            }
            else
            {
                // Delete only marks the row Deleted; it is written by the next save.
                dr.Delete();
            }
            // Edit mode makes save and cancel visible so the deletion or the cancel mark can be
            // stored or rejected.
            ApplyMode(true);
        }

        private void btnHuy_Click(object sender, EventArgs e)
        {
            // The question appears only when something is pending; RejectChanges restores modified
            // and deleted rows and drops added ones, and RowChanged and RowDeleted refresh the
            // status.
            int changed = PendingChangeCount();
            if (changed > 0 && Msg.Question(string.Format("Bỏ {0} thay đổi chưa lưu?", changed)) != DialogResult.Yes) return;
            g.Table?.RejectChanges();
            ApplyMode(false);
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            // Reloads the current category only after ConfirmLeave, so pending changes are saved,
            // discarded or kept as the user chooses.
            if (activeBtn == null || activeAct == null) return;
            if (!ConfirmLeave()) return;
            await LoadDanhMucAsync(activeBtn, activeAct);
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            ActionDMItem act = activeAct;
            if (act == null) return;
            // Opens the import dialog modally on the current table and prefers the key column and
            // ColID as primary columns.
            DorvoTixStepper dlg = new DorvoTixStepper(g, g.Table)
            {
                FormName = act.Name,
                VisibleTargetColumnsOnly = true,
                PreferredPrimaryColumns = new[] { g.aaColNotNull, act.ColID }
            };
            // When the dialog finishes with one table, that table replaces the DataSource, gets
            // the row-event subscription and the category layout, and the form enters edit mode so
            // the imported rows can be saved or cancelled.
            dlg.OnSingleTableDone = tbl =>
            {
                g.Redraw = false;
                try
                {
                    UnbindTable();
                    g.DataSource = tbl;
                    BindTable(tbl);
                    ApplyGridLayout(act);
                }
                finally
                {
                    g.Redraw = true;
                }
                ApplyMode(true);
                return true;
            };
            dlg.ShowDialog();
        }


        private void btnMoRong_Click(object sender, EventArgs e)
        {
            ActionDMItem act = activeAct;
            if (act == null) return;

            // Copies the item's ButtonEvents into a new list and builds a context menu under the
            // form's component container on each click, then shows it at btnMoRong.
            List<ButtonEvent> events = new List<ButtonEvent>();
            if (act.ButtonEvents.Count > 0)
            {
                events.AddRange(act.ButtonEvents);
            }

            ContextMenuStrip contextMenu = UIBuilder.AttachContextMenu(this, components, "ctm_" + btnMoRong.Name, events);
            UIForms.ShowContextMenu(btnMoRong, contextMenu);
        }
        #endregion

        #region Grid events

        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            ActionDMItem act = activeAct;
            // Fills only cells that are still empty, so values the user or the FlatGrid already
            // set are kept.
            if (act == null || g.Row < 0) return;

            foreach (KeyValuePair<string, string> pair in act.DefaultValues)
            {
                if (!string.IsNullOrEmpty(pair.Key) && string.IsNullOrEmpty(CoreCols.GetString(pair.Key, g)))
                {
                    CoreCols.SetValue(pair.Key, g, pair.Value);
                }
            }
            // Each Counter column gets ModCounter.GetID2 for its key, and then IncreID2 advances
            // that counter so the next new row receives the following ID.
            foreach (KeyValuePair<string, string> pair in act.Counter)
            {
                if (!string.IsNullOrEmpty(pair.Key) && string.IsNullOrEmpty(CoreCols.GetString(pair.Key, g)))
                {
                    CoreCols.SetValue(pair.Key, g, ModCounter.GetID2(pair.Value));
                    ModCounter.IncreID2(pair.Value);
                }
            }
        }

        #endregion
    }
}
