namespace PrineVo.FormsConfig
{
    partial class FormSettingCombo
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
            this.components = new System.ComponentModel.Container();
            this.flpCombos = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnSaveThietLapCombo = new FontAwesome.Sharp.NormalButton();
            this.gCombo = new FlatGrid();
            this.lblSelected = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // flpCombos
            // 
            this.flpCombos.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flpCombos.AutoScroll = true;
            this.flpCombos.BackColor = System.Drawing.Color.White;
            this.flpCombos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpCombos.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpCombos.Location = new System.Drawing.Point(2, 32);
            this.flpCombos.Margin = new System.Windows.Forms.Padding(2);
            this.flpCombos.Name = "flpCombos";
            this.flpCombos.Padding = new System.Windows.Forms.Padding(2, 8, 2, 8);
            this.flpCombos.Size = new System.Drawing.Size(196, 525);
            this.flpCombos.TabIndex = 10023;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblTitle.Location = new System.Drawing.Point(3, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(110, 25);
            this.lblTitle.TabIndex = 10024;
            this.lblTitle.Text = "Loại combo";
            // 
            // btnSaveThietLapCombo
            // 
            this.btnSaveThietLapCombo.BackColor = System.Drawing.Color.White;
            this.btnSaveThietLapCombo.BorderRadius = 5;
            this.btnSaveThietLapCombo.BorderSize = 1;
            this.btnSaveThietLapCombo.Enabled = false;
            this.btnSaveThietLapCombo.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSaveThietLapCombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveThietLapCombo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveThietLapCombo.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveThietLapCombo.IconChar = FontAwesome.Sharp.IconChar.Cog;
            this.btnSaveThietLapCombo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveThietLapCombo.IconSize = 22;
            this.btnSaveThietLapCombo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveThietLapCombo.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnSaveThietLapCombo.Location = new System.Drawing.Point(202, 2);
            this.btnSaveThietLapCombo.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveThietLapCombo.Name = "btnSaveThietLapCombo";
            this.btnSaveThietLapCombo.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveThietLapCombo.Size = new System.Drawing.Size(123, 28);
            this.btnSaveThietLapCombo.TabIndex = 10021;
            this.btnSaveThietLapCombo.Text = "Lưu thiết lập combo";
            this.btnSaveThietLapCombo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveThietLapCombo.UseVisualStyleBackColor = false;
            this.btnSaveThietLapCombo.Click += new System.EventHandler(this.btnSaveThietLapCombo_Click);
            // 
            // gCombo
            // 
            this.gCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gCombo.BackColor = System.Drawing.Color.White;
            this.gCombo.Location = new System.Drawing.Point(202, 33);
            this.gCombo.Margin = new System.Windows.Forms.Padding(2);
            this.gCombo.Name = "gCombo";
            this.gCombo.Size = new System.Drawing.Size(672, 523);
            this.gCombo.TabIndex = 10020;
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelected.ForeColor = System.Drawing.Color.Orange;
            this.lblSelected.Location = new System.Drawing.Point(339, 7);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(59, 20);
            this.lblSelected.TabIndex = 10025;
            this.lblSelected.Text = "Combo";
            // 
            // FormSettingCombo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblSelected);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.flpCombos);
            this.Controls.Add(this.btnSaveThietLapCombo);
            this.Controls.Add(this.gCombo);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormSettingCombo";
            this.Size = new System.Drawing.Size(879, 562);
            this.Load += new System.EventHandler(this.FormSettingCombo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FontAwesome.Sharp.NormalButton btnSaveThietLapCombo;
        private FlatGrid gCombo;
        private System.Windows.Forms.FlowLayoutPanel flpCombos;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblSelected;
    }
}
