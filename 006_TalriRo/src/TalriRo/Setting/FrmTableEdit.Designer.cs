namespace TalriRo.Setting
{
    partial class FrmTableEdit
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTableEdit));
            this.cbTable = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnF4 = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gridTable = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            ((System.ComponentModel.ISupportInitialize)(this.gridTable)).BeginInit();
            this.SuspendLayout();
            // 
            // cbTable
            // 
            this.cbTable.FormattingEnabled = true;
            this.cbTable.Location = new System.Drawing.Point(50, 13);
            this.cbTable.Name = "cbTable";
            this.cbTable.Size = new System.Drawing.Size(300, 21);
            this.cbTable.TabIndex = 0;
            this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Bảng";
            // 
            // btnF4
            // 
            this.btnF4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnF4.Location = new System.Drawing.Point(370, 10);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new System.Drawing.Size(88, 24);
            this.btnF4.TabIndex = 2;
            this.btnF4.Text = "Lưu";
            this.btnF4.UseVisualStyleBackColor = true;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(464, 10);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 24);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gridTable
            // 
            this.gridTable.aaColNotNull = "";
            this.gridTable.aaOnlyNumber = false;
            this.gridTable.AllowAddNew = true;
            this.gridTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridTable.AutoClipboard = true;
            this.gridTable.BackColor = System.Drawing.Color.White;
            this.gridTable.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gridTable.ColumnInfo = "10,1,0,0,0,100,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gridTable.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gridTable.EditorText = "";
            this.gridTable.ExtendLastCol = true;
            this.gridTable.Font = new System.Drawing.Font("Arial", 10F);
            this.gridTable.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gridTable.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gridTable.Location = new System.Drawing.Point(14, 65);
            this.gridTable.Name = "gridTable";
            this.gridTable.Rows.DefaultSize = 20;
            this.gridTable.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gridTable.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gridTable.ShowCellLabels = true;
            this.gridTable.Size = new System.Drawing.Size(996, 409);
            this.gridTable.TabIndex = 5;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = PrineVo.Properties.Resources.btnZoom_Image;
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.gridTable;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(50, 37);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 26);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(300, 26);
            this.txtTimKiem.TabIndex = 9;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // FrmTableEdit
            // 
            this.AcceptButton = this.btnF4;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(1021, 486);
            this.Controls.Add(this.txtTimKiem);
            this.Controls.Add(this.gridTable);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbTable);
            this.Name = "FrmTableEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Thiết Lập Hệ Thống";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmTableEdit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbTable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnF4;
        private System.Windows.Forms.Button btnClose;
        private PrineVo.AdaGrid gridTable;
        public PrineVo.SydaraSearch txtTimKiem;
    }
}
