namespace PrineVo.Controls
{
    partial class WaitForm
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
            this.proIndicator = new ProgressIndicator();
            this.SuspendLayout();
            // 
            // proIndicator
            // 
            this.proIndicator.AnimationSpeed = 65;
            this.proIndicator.AutoStart = true;
            this.proIndicator.BackColor = System.Drawing.Color.White;
            this.proIndicator.CircleColor = System.Drawing.Color.DodgerBlue;
            this.proIndicator.CircleSize = 0.6F;
            this.proIndicator.Location = new System.Drawing.Point(62, 43);
            this.proIndicator.Name = "proIndicator";
            this.proIndicator.NumberOfCircles = 12;
            this.proIndicator.Percentage = 0F;
            this.proIndicator.Size = new System.Drawing.Size(121, 121);
            this.proIndicator.TabIndex = 0;
            this.proIndicator.TabStop = false;
            this.proIndicator.Text = "Loading";
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(257, 202);
            this.ControlBox = false;
            this.Controls.Add(this.proIndicator);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.Opacity = 0.5D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vui lòng đợi";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmProgressIndicator_FormClosing);
            this.Load += new System.EventHandler(this.FrmProgressIndicator_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private ProgressIndicator proIndicator;
    }
}
