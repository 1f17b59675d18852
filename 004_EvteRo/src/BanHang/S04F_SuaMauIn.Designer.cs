namespace EvteRo.BanHang
{
    partial class S04F_SuaMauIn : PrineVo.SydaraForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_SuaMauIn));
            this.cboMayIn = new MetroFramework.Controls.MetroComboBox();
            this.numSoLanIn = new System.Windows.Forms.NumericUpDown();
            this.Label1 = new System.Windows.Forms.Label();
            this.btnEdit = new MetroFramework.Controls.MetroLink();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).BeginInit();
            this.SuspendLayout();
            // 
            // cboMayIn
            // 
            this.cboMayIn.FormattingEnabled = true;
            this.cboMayIn.ItemHeight = 24;
            this.cboMayIn.Location = new System.Drawing.Point(27, 120);
            this.cboMayIn.Name = "cboMayIn";
            this.cboMayIn.Size = new System.Drawing.Size(403, 30);
            this.cboMayIn.TabIndex = 0;
            this.cboMayIn.UseSelectable = true;
            // 
            // numSoLanIn
            // 
            this.numSoLanIn.Location = new System.Drawing.Point(110, 169);
            this.numSoLanIn.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numSoLanIn.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSoLanIn.Name = "numSoLanIn";
            this.numSoLanIn.Size = new System.Drawing.Size(55, 26);
            this.numSoLanIn.TabIndex = 1;
            this.numSoLanIn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(27, 175);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(74, 20);
            this.Label1.TabIndex = 6;
            this.Label1.Text = "Số lần in";
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnEdit.DisplayFocus = true;
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.ImageSize = 32;
            this.btnEdit.Location = new System.Drawing.Point(188, 10);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnEdit.NoFocusImage")));
            this.btnEdit.Size = new System.Drawing.Size(110, 33);
            this.btnEdit.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnEdit.TabIndex = 10;
            this.btnEdit.Text = "Sửa mẫu in";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEdit.UseSelectable = true;
            this.btnEdit.UseStyleColors = true;
            this.btnEdit.Click += new System.EventHandler(this.btnSuaMauIn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 20);
            this.label2.TabIndex = 11;
            this.label2.Text = "Chọn máy in mặc định";
            // 
            // S04F_SuaMauIn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 234);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboMayIn);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.numSoLanIn);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S04F_SuaMauIn";
            this.Text = "In Ấn";
            this.Load += new System.EventHandler(this.S04F_SuaMauIn_Load);
            this.Controls.SetChildIndex(this.numSoLanIn, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.btnEdit, 0);
            this.Controls.SetChildIndex(this.cboMayIn, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroComboBox cboMayIn;
        private System.Windows.Forms.NumericUpDown numSoLanIn;
        private System.Windows.Forms.Label Label1;
        private MetroFramework.Controls.MetroLink btnEdit;
        private System.Windows.Forms.Label label2;
    }
}
