namespace EvteRo.PosDanhMuc
{
    partial class ViTriKhoCell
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
            this.lblViTri = new PrineVo.Controls.FlatLabel();
            this.pgbPhanTram = new MetroFramework.Controls.MetroProgressBar();
            this.SuspendLayout();
            // 
            // lblViTri
            // 
            this.lblViTri.BackColor = System.Drawing.Color.SandyBrown;
            this.lblViTri.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblViTri.FlatLabelStyle = PrineVo.Controls.FlatLabelStyles.Default;
            this.lblViTri.FlatLinkable = false;
            this.lblViTri.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblViTri.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.lblViTri.Location = new System.Drawing.Point(0, 0);
            this.lblViTri.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.lblViTri.Name = "lblViTri";
            this.lblViTri.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.lblViTri.Size = new System.Drawing.Size(70, 40);
            this.lblViTri.TabIndex = 0;
            this.lblViTri.Text = "A01";
            this.lblViTri.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblViTri.Click += new System.EventHandler(this.flatLabel1_Click);
            // 
            // pgbPhanTram
            // 
            this.pgbPhanTram.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgbPhanTram.FontSize = MetroFramework.MetroProgressBarSize.Tall;
            this.pgbPhanTram.HideProgressText = false;
            this.pgbPhanTram.Location = new System.Drawing.Point(70, 0);
            this.pgbPhanTram.Margin = new System.Windows.Forms.Padding(0);
            this.pgbPhanTram.Name = "pgbPhanTram";
            this.pgbPhanTram.Size = new System.Drawing.Size(70, 40);
            this.pgbPhanTram.TabIndex = 1;
            this.pgbPhanTram.UseCustomBackColor = true;
            this.pgbPhanTram.Value = 60;
            this.pgbPhanTram.Click += new System.EventHandler(this.pgbPhanTram_Click);
            // 
            // ViTriKhoCell
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblViTri);
            this.Controls.Add(this.pgbPhanTram);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(0, 40);
            this.Name = "ViTriKhoCell";
            this.Size = new System.Drawing.Size(140, 40);
            this.Load += new System.EventHandler(this.ViTriKhoCell_Load);
            this.ResumeLayout(false);
        }

        private PrineVo.Controls.FlatLabel lblViTri;
        private MetroFramework.Controls.MetroProgressBar pgbPhanTram;
    }
}
