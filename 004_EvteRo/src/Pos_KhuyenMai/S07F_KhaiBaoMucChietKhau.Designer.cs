namespace EvteRo.Pos_KhuyenMai
{
    partial class S07F_KhaiBaoMucChietKhau
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S07F_KhaiBaoMucChietKhau));
            this.g = new PrineVo.AdaGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.btnF5 = new MetroFramework.Controls.MetroLink();


            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "TuGiaTri,DenGiaTri";
            this.g.AllowAddNew = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;            
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(1, 83);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowScrollLimits | C1.Win.C1FlexGrid.ScrollFlags.Extended)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Interactive;
            this.g.Size = new System.Drawing.Size(1091, 390);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 93;
            this.g.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.g_KeyDownEdit);          
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(10, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(427, 24);
            this.label1.TabIndex = 89;
            this.label1.Tag = "s";
            this.label1.Text = "Nhập thông tin Khai báo chiết khấu vào lưới";
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Image = ((System.Drawing.Image)(resources.GetObject("btnF5.Image")));
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF5.ImageSize = 32;
            this.btnF5.Location = new System.Drawing.Point(865, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnF5.NoFocusImage")));
            this.btnF5.Size = new System.Drawing.Size(59, 36);
            this.btnF5.TabIndex = 94;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.UseSelectable = true;
            this.btnF5.UseStyleColors = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            

            // 
            // S07F_KhaiBaoMucChietKhau
            // 
            this.ClientSize = new System.Drawing.Size(1094, 476);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.g);
            this.MaximizeBox = false;
            this.Name = "S07F_KhaiBaoMucChietKhau";
            this.Text = "KHAI BÁO MỤC CHIẾT KHẤU";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S07F_KhaiBaoMucChietKhau_FormClosing);
            this.Load += new System.EventHandler(this.S07F_KhaiBaoMucChietKhau_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);

            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private PrineVo.AdaGrid g;
        private System.Windows.Forms.Label label1;       
        public MetroFramework.Controls.MetroLink btnF5;
    }
}
