/*
 * User control showing the rows returned by PosBaoCao.GetExpDateItem in grid g. On load it sets up
 * the goods-group lookup, the view-type list and a default day count of 30, then fills the grid
 * from a fixed first query. btnF6 queries again with the chosen group, day count and view type.
 * After each load, FormatGrid applies the saved grid layout and paints rows whose SoNgayCL is 30
 * or less orange-red. When rows exist, the grid then starts editing at cell (0, 0).
 */
using System;
using EvteRo.Lookup.Handlers;
using System.Windows.Forms;
using TalriRo.DataFuncs;
using EvteRo;
using EvteRo.Lookup;
using PrineVo;
using TalriRo;
using TalriRo;
using PrineVo.Core.DataFuncs;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Resources;
using System.ComponentModel;

namespace TalriRo.Home
{
    [System.ComponentModel.ToolboxItem(false)]
	public class FrmLotDate : MetroFramework.Controls.MetroUserControl
	{

        DataTable dtItem;
        string _NhomHang = "";
        int _SoNgayHH = 0;
        public FrmLotDate()
        {
             
			
			InitializeComponent();
		}

        private void FrmLotDate_Load(object sender, EventArgs e)
        {
            cboNhomHang.aaInsertRowNull = true;
            this.cboNhomHang.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhomHang);
            this.cbView.DataSource = SysList.GetCodeName_ValueList("L00002");
            this.cbView.ValueMember = "Code";
            this.cbView.DisplayMember = "Name";
            this.cbView.SelectedValue = "1";
            this.txtDateExp.NumValue = 30;
            this.LoadDataForGV();
        }
        private void GetData()
        {
            // The first load ignores the filter controls and asks with an empty group, 60 days and
            // mode 1; the 30 placed in txtDateExp only takes effect once btnF6 is clicked.
            dtItem = PosBaoCao.GetExpDateItem("", "", "", 60, 1, "v");
        }
        private void FormatGrid()
        {
            this.g.Redraw = false;
            this.g.Row = -1;

            this.g.SetFormatGrid("S10F_BC_Warning_lotDate.g", 5);
           
            // The threshold of 30 is fixed and does not follow txtDateExp; e.g. SoNgayCL 12 is
            // painted and 31 is not. Empty or non-numeric values read as 0 and are painted too.
            // The loop starts at index 0, so fixed rows are checked as well.
            for (int i = 0; i <= this.g.Rows.Count - 1; i++)
            {
                string soNgayCL = Fields.ToText(this.g[i, "SoNgayCL"], "");
                int check = Fields.ToInt(soNgayCL, 0);
                if(!(check> 30))
                {
                    CellStyle style1 = this.g.Styles.Add("st1");
                    style1.BackColor = System.Drawing.Color.OrangeRed;
                    for (int j = 0; j < g.Cols.Count; j++)
                    {
                        this.g.SetCellStyle(i, j, style1);
                    }
                }
             }
            this.g.Redraw = true;
          
        }

        private void LoadDataForGV()
        {
            GetData();
            this.g.Redraw = false;
            g.DataSource = dtItem;
            FormatGrid();
            this.g.Redraw = true;
            // Editing starts at the first cell only when the query returned rows.
            if (dtItem.Rows.Count <= 0) return;
            g.StartEdittingGrid(0, 0);
        }
        private void btnF6_Click(object sender, EventArgs e)
        {
            // A blank or non-numeric day count becomes 0. A cbView value of "2" queries in mode 2,
            // and any other value uses mode 1.
            _NhomHang = this.cboNhomHang.SelectedValue.ToString();
            _SoNgayHH = Fields.ToInt(this.txtDateExp.Text, 0);
            if (cbView.SelectedValue.ToString() == "2")
            {
                dtItem = PosBaoCao.GetExpDateItem(_NhomHang, "", "", _SoNgayHH, 2, "v");
            }
            else
            {
                dtItem = PosBaoCao.GetExpDateItem(_NhomHang, "", "", _SoNgayHH, 1, "v");
            }
            this.g.Redraw = false;
            g.DataSource = dtItem;
            FormatGrid();
            this.g.Redraw = true;
            if (dtItem.Rows.Count <= 0) return;
            g.StartEdittingGrid(0, 0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLotDate));
            this.spMain = new System.Windows.Forms.SplitContainer();
            this.cbView = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTImKiem = new PrineVo.SydaraSearch();
            this.g = new PrineVo.FlatGrid();
            this.txtDateExp = new PrineVo.SydaraNumber();
            this.cboNhomHang = new PrineVo.SydaraComboBox();
            this.btnF6 = new MetroFramework.Controls.MetroLink();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spMain)).BeginInit();
            this.spMain.Panel1.SuspendLayout();
            this.spMain.Panel2.SuspendLayout();
            this.spMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // spMain
            // 
            this.spMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spMain.Location = new System.Drawing.Point(0, 0);
            this.spMain.Name = "spMain";
            this.spMain.Panel1.Controls.Add(this.label1);
            this.spMain.Panel1.Controls.Add(this.cbView);
            this.spMain.Panel1.Controls.Add(this.label2);
            this.spMain.Panel1.Controls.Add(this.txtTImKiem);
            this.spMain.Panel1.Controls.Add(this.txtDateExp);
            this.spMain.Panel1.Controls.Add(this.cboNhomHang);
            this.spMain.Panel1.Controls.Add(this.btnF6);
            this.spMain.Panel2.Controls.Add(this.g);
            this.spMain.Size = new System.Drawing.Size(771, 478);
            this.spMain.SplitterDistance = 257;
            this.spMain.TabIndex = 0;
            // 
            // cbView
            // 
            this.cbView.FormattingEnabled = true;
            this.cbView.ItemHeight = 13;
            this.cbView.Location = new System.Drawing.Point(8, 112);
            this.cbView.Name = "cbView";
            this.cbView.Size = new System.Drawing.Size(242, 21);
            this.cbView.TabIndex = 95;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 13);
            this.label2.TabIndex = 94;
            this.label2.Text = "Tìm kiếm trên danh sách";
            // 
            // txtTImKiem
            // 
            this.txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(222, 1);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.FlatGrid = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(6, 24);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(244, 23);
            this.txtTImKiem.TabIndex = 93;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.BackColor = System.Drawing.Color.FromArgb(241, 250, 238);
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.Location = new System.Drawing.Point(0, 0);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(510, 478);
            this.g.TabIndex = 80;
            // 
            // txtDateExp
            // 
            this.txtDateExp.aaAllowNull = true;
            this.txtDateExp.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDateExp.aaLabelWidth = 324;
            this.txtDateExp.AllowEdit = true;
            this.txtDateExp.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDateExp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDateExp.BackColor = System.Drawing.Color.White;
            this.txtDateExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDateExp.Label = "Số ngày hết hạn";
            this.txtDateExp.LabelHorizontal = true;
            this.txtDateExp.Location = new System.Drawing.Point(6, 201);
            this.txtDateExp.Name = "txtDateExp";
            this.txtDateExp.NumValue = 0D;
            this.txtDateExp.Size = new System.Drawing.Size(244, 50);
            this.txtDateExp.TabIndex = 92;
            // 
            // cboNhomHang
            // 
            this.cboNhomHang.aaCodeWidth = 70;
            this.cboNhomHang.aaLabel = "Nhóm hàng hóa";
            this.cboNhomHang.aaLabelWidth = 100;
            this.cboNhomHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhomHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboNhomHang.Label = "Nhóm hàng hóa";
            this.cboNhomHang.LabelHorizontal = true;
            this.cboNhomHang.Location = new System.Drawing.Point(6, 145);
            this.cboNhomHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboNhomHang.Name = "cboNhomHang";
            this.cboNhomHang.Size = new System.Drawing.Size(244, 50);
            this.cboNhomHang.TabIndex = 91;
            // 
            // btnF6
            // 
            this.btnF6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF6.AutoSize = true;
            this.btnF6.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF6.Image = ((System.Drawing.Image)(resources.GetObject("btnF6.Image")));
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.ImageSize = 32;
            this.btnF6.Location = new System.Drawing.Point(114, 50);
            this.btnF6.Name = "btnF6";
            this.btnF6.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnF6.NoFocusImage")));
            this.btnF6.Size = new System.Drawing.Size(101, 37);
            this.btnF6.TabIndex = 5;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseSelectable = true;
            this.btnF6.UseStyleColors = true;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(11, 90);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 16);
            this.label1.TabIndex = 96;
            this.label1.Text = "Chọn loại xem";
            // 
            // FrmLotDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.spMain);
            this.Name = "FrmLotDate";
            this.Size = new System.Drawing.Size(771, 478);
            this.Load += new System.EventHandler(this.FrmLotDate_Load);
            this.spMain.Panel1.ResumeLayout(false);
            this.spMain.Panel1.PerformLayout();
            this.spMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spMain)).EndInit();
            this.spMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer spMain;
        public PrineVo.FlatGrid g;
        public MetroFramework.Controls.MetroLink btnF6;
        private PrineVo.SydaraComboBox cboNhomHang;
        private PrineVo.SydaraNumber txtDateExp;
        private PrineVo.SydaraSearch txtTImKiem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbView;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;
    }
}
