/*
 * Shows items by expiry date in a grid, with filters on the left and the grid on the right. On
 * load the view and days fields get defaults, and data is fetched with fixed arguments: no group,
 * 60 days, view 1. The filter button refetches with the chosen group, day count and view. Both
 * paths bind the table, then FormatGrid applies the saved grid layout and colours rows with
 * SoNgayCL of 30 or less.
 */
using PrineVo;
using EvteRo;
using TalriRo;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.Home
{
    [ToolboxItem(false)]
    public class FrmLotDate : MetroUserControl
    {
        private System.Data.DataTable dtItem;
        private string _NhomHang;
        private int _SoNgayHH;
        private SplitContainer spMain;
        public AdaGrid g;
        public MetroLink btnF6;
        private SydaraComboBox cboNhomHang;
        private SydaraNumber txtDateExp;
        private SydaraSearch txtTImKiem;
        private Label label2;
        private ComboBox cbView;
        private Label label1;
        private IContainer components = null;

        public FrmLotDate()
        {
            this.InitializeComponent();
        }

        private void FrmLotDate_Load(object sender, EventArgs e)
        {
            cboNhomHang.aaInsertRowNull = true;
            cboNhomHang.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhomHang);
            ComboBox comboBox = cbView;
            string sysColCode = "L00002";
            comboBox.DataSource = PrineVo.Core.DataFuncs.SysList.GetCodeName_ValueList(sysColCode);
            cbView.ValueMember = "Code";
            cbView.DisplayMember = "Name";
            cbView.SelectedValue = "1";
            // The field shows 30, but the first fetch in GetData passes 60; the field is read only
            // when the filter button is clicked.
            txtDateExp.NumValue = 30d;
            this.LoadDataForGV();
        }
        private void GetData()
        {
            this.dtItem = EvteRo.PosBaoCao.GetExpDateItem("", "", "", 60, 1, "v");
        }
        private void FormatGrid()
        {
            g.Redraw = false;
            g.Row = -1;
            // Update display column format for Grid
            g.SetFormatGrid("S10F_BC_Warning_lotDate.g", 5);

            // Check data create warning
            int startRowIndex = g.Rows.Fixed;
            int lastRowIndex = g.Rows.Count - 1;
            for (int rowIndex = startRowIndex; rowIndex <= lastRowIndex; rowIndex++)
            {
                string issuedate = Fields.ToText(g[rowIndex, "SoNgayCL"]);
                // The 30-day red threshold is fixed and does not follow txtDateExp. Empty or
                // non-numeric SoNgayCL goes through Fields.ToInt, and the row is red if that
                // result is 30 or less.
                if (Fields.ToInt(issuedate) <= 30)
                {
                    int startColIndex = g.Cols.Fixed;
                    int lastColIndex = g.Cols.Count - 1;

                    CellStyle styRed = g.Styles.Add("st1");
                    styRed.BackColor = Color.OrangeRed;
                    for (int colIndex = startColIndex; colIndex <= lastColIndex; colIndex++)
                    {
                        g.SetCellStyle(rowIndex, colIndex, styRed);
                    }
                }
            }
            g.Redraw = true;
        }
        private void LoadDataForGV()
        {
            this.GetData();
            g.Redraw = false;
            g.DataSource = this.dtItem;
            this.FormatGrid();
            g.Redraw = true;
            if (this.dtItem.Rows.Count <= 0)
                return;
            // Editing starts at cell (1,1) only when there are rows, since an empty grid has no
            // data cell there.
            g.StartEdittingGrid(1, 1, char.MinValue);
        }
        private void btnF6_Click(object sender, EventArgs e)
        {
            // SelectedValue is converted with ToString, which throws if nothing is selected.
            this._NhomHang = this.cboNhomHang.SelectedValue.ToString();
            this._SoNgayHH = Fields.ToInt(this.txtDateExp.Text);
            // View code "2" maps to mode 2; every other value, including the default "1", maps to
            // mode 1.
            if (this.cbView.SelectedValue.ToString() == "2")
            {
                this.dtItem = EvteRo.PosBaoCao.GetExpDateItem(this._NhomHang, "", "", this._SoNgayHH, 2, "v");
            }
            else
            {
                this.dtItem = EvteRo.PosBaoCao.GetExpDateItem(this._NhomHang, "", "", this._SoNgayHH, 1, "v");
            }
            g.Redraw = false;
            g.DataSource = this.dtItem;
            this.FormatGrid();
            g.Redraw = true;
            if (this.dtItem.Rows.Count <= 0)
                return;
            g.StartEdittingGrid(1, 1, char.MinValue);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmLotDate));
            this.spMain = new SplitContainer();
            this.cbView = new ComboBox();
            this.label2 = new Label();
            this.txtTImKiem = new SydaraSearch();
            this.g = new AdaGrid();
            this.txtDateExp = new SydaraNumber();
            this.cboNhomHang = new SydaraComboBox();
            this.btnF6 = new MetroLink();
            this.label1 = new Label();
            ((ISupportInitialize)this.spMain).BeginInit();
            this.spMain.Panel1.SuspendLayout();
            this.spMain.Panel2.SuspendLayout();
            this.spMain.SuspendLayout();
            ((ISupportInitialize)this.g).BeginInit();
            base.SuspendLayout();
            this.spMain.Dock = DockStyle.Fill;
            this.spMain.FixedPanel = FixedPanel.Panel1;
            this.spMain.Location = new Point(0, 0);
            this.spMain.Name = "spMain";

            // panel 1
            this.spMain.Panel1.Controls.Add(this.label1);
            this.spMain.Panel1.Controls.Add(this.cbView);
            this.spMain.Panel1.Controls.Add(this.label2);
            this.spMain.Panel1.Controls.Add(this.txtTImKiem);
            this.spMain.Panel1.Controls.Add(this.txtDateExp);
            this.spMain.Panel1.Controls.Add(this.cboNhomHang);
            this.spMain.Panel1.Controls.Add(this.btnF6);

            // panel 2
            this.spMain.Panel2.Controls.Add(this.g);

            this.spMain.Size = new Size(771, 478);
            this.spMain.SplitterDistance = 257;
            this.spMain.TabIndex = 0;
            this.cbView.FormattingEnabled = true;
            this.cbView.ItemHeight = 13;
            this.cbView.Location = new Point(8, 112);
            this.cbView.Name = "cbView";
            this.cbView.Size = new Size(242, 21);
            this.cbView.TabIndex = 95;

            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(5, 8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(123, 13);
            this.label2.TabIndex = 94;
            this.label2.Text = "Tìm kiếm trên danh sách";

            // txtTImKiem
            this.txtTImKiem.CustomButton.Image = (Image)resources.GetObject("resource.Image");
            ((Control)this.txtTImKiem.CustomButton).Location = new Point(222, 1);
            ((Control)this.txtTImKiem.CustomButton).Name = "";
            ((Control)this.txtTImKiem.CustomButton).Size = new Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((Control)this.txtTImKiem.CustomButton).TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new Point(6, 24);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.PasswordChar = char.MinValue;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new Size(244, 23);
            this.txtTImKiem.TabIndex = 93;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtTImKiem.WaterMarkFont = new Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Pixel);

            // g
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.FromArgb(241, 250, 238);
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.Dock = DockStyle.Fill;
            this.g.DragMode = DragModeEnum.AutomaticMove;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Arial", 10f);
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(0, 0);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = SelectionModeEnum.RowRange;
            g.ShowCellLabels = true;
            this.g.Size = new Size(510, 478);
            this.g.TabIndex = 80;

            // txtDateExp
            this.txtDateExp.aaAllowNull = true;
            this.txtDateExp.aaForeColor = SystemColors.WindowText;
            this.txtDateExp.aaLabelWidth = 324;
            this.txtDateExp.AllowEdit = true;
            this.txtDateExp.aaTextAlign = HorizontalAlignment.Left;
            this.txtDateExp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDateExp.BackColor = Color.White;
            this.txtDateExp.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtDateExp.Label = "Số ngày hết hạn";
            this.txtDateExp.LabelHorizontal = true;
            this.txtDateExp.Location = new Point(6, 201);
            this.txtDateExp.Name = "txtDateExp";
            this.txtDateExp.NumValue = 0d;
            this.txtDateExp.Size = new Size(244, 50);
            this.txtDateExp.TabIndex = 92;
            // cboNhomHang
            this.cboNhomHang.aaCodeWidth = 70;
            this.cboNhomHang.aaLabel = "Nhóm hàng hóa";
            this.cboNhomHang.aaLabelWidth = 100;
            this.cboNhomHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboNhomHang.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.cboNhomHang.Label = "Nhóm hàng hóa";
            this.cboNhomHang.LabelHorizontal = true;
            this.cboNhomHang.Location = new Point(6, 145);
            this.cboNhomHang.Margin = new Padding(5, 5, 7, 5);
            this.cboNhomHang.Name = "cboNhomHang";
            this.cboNhomHang.Size = new Size(244, 50);
            this.cboNhomHang.TabIndex = 91;
            // btnF6
            this.btnF6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnF6.AutoSize = true;
            this.btnF6.DialogResult = DialogResult.Cancel;
            this.btnF6.Image = (Image)resources.GetObject("btnF6.Image");
            this.btnF6.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF6.ImageSize = 32;
            this.btnF6.Location = new Point(114, 50);
            this.btnF6.Name = "btnF6";
            this.btnF6.NoFocusImage = (Image)resources.GetObject("btnF6.NoFocusImage");
            this.btnF6.Size = new Size(101, 37);
            this.btnF6.TabIndex = 5;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = ContentAlignment.MiddleRight;
            this.btnF6.UseSelectable = true;
            this.btnF6.UseStyleColors = true;
            this.btnF6.Click += new EventHandler(btnF6_Click);

            // label1
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(11, 90);
            this.label1.Name = "label1";
            this.label1.Size = new Size(92, 16);
            this.label1.TabIndex = 96;
            this.label1.Text = "Chọn loại xem";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.spMain);
            base.Name = "FrmLotDate";
            base.Size = new Size(771, 478);
            this.Load += new EventHandler(this.FrmLotDate_Load);
            this.spMain.Panel1.ResumeLayout(false);
            this.spMain.Panel1.PerformLayout();
            this.spMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.spMain).EndInit();
            this.spMain.ResumeLayout(false);
            ((ISupportInitialize)this.g).EndInit();
            base.ResumeLayout(false);
        }
    }
}
