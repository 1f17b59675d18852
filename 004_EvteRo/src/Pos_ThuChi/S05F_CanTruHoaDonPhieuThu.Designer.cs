namespace EvteRo.Pos_ThuChi
{
    partial class S05F_CanTruHoaDonPhieuThu
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S05F_CanTruHoaDonPhieuThu));
            this.g = new PrineVo.FlatGrid();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(10, 50);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(1212, 416);
            this.g.TabIndex = 70;
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // S05F_CanTruHoaDonPhieuThu
            // 
            this.ClientSize = new System.Drawing.Size(1232, 476);
            this.Controls.Add(this.g);
            this.Name = "S05F_CanTruHoaDonPhieuThu";
            this.Text = "Danh Sách Hóa Đơn đã cấn trừ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_CanTruHoaDonPhieuThu_FormClosing);
            this.Load += new System.EventHandler(this.S05F_CanTruHoaDonPhieuThu_Load);
            this.Controls.SetChildIndex(this.g, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
