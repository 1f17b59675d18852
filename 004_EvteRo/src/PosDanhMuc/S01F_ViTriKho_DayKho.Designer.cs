namespace EvteRo.PosDanhMuc
{
    partial class S01F_ViTriKho_DayKho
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S01F_ViTriKho_DayKho));
            this.g = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.lblTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.AllowEditing = false;
            this.g.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.Both;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.ColumnInfo = "10,1,0,0,0,-1,Columns:1{AllowDragging:False;AllowEditing:False;}\t";
            this.g.Location = new System.Drawing.Point(7, 34);
            this.g.Margin = new System.Windows.Forms.Padding(4);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(1385, 597);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 0;
            this.g.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.White;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.Orange;
            this.lblTitle.Location = new System.Drawing.Point(16, 11);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(37, 18);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Dãy";
            // 
            // S01F_ViTriKho_DayKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "S00F_ViTriKho_DayKho";
            this.Size = new System.Drawing.Size(1399, 639);
            this.Load += new System.EventHandler(this.S00F_ViTriKho_DayKho_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private C1.Win.C1FlexGrid.C1FlexGrid g;
        private System.Windows.Forms.Label lblTitle;
    }
}
