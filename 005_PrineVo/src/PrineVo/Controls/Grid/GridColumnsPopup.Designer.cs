using PrineVo.Controls.Grid;
using PrineVo.Controls.Ada;

namespace PrineVo.Controls.Grid
{
    partial class GridColumnsPopup
    {
        private System.Windows.Forms.FlowLayoutPanel flpColumns;
        private FlatLabel flatLabel1;
        private FlatLabel flatLabel2;
        private FlatLabel flatLabel3;
        private string GridName { get; set; }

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
            this.flpColumns = new System.Windows.Forms.FlowLayoutPanel();
            this.flatLabel3 = new PrineVo.Controls.Ada.FlatLabel();
            this.flatLabel2 = new PrineVo.Controls.Ada.FlatLabel();
            this.flatLabel1 = new PrineVo.Controls.Ada.FlatLabel();
            this.SuspendLayout();
            // 
            // flpColumns
            // 
            this.flpColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flpColumns.AutoScroll = true;
            this.flpColumns.Location = new System.Drawing.Point(2, 32);
            this.flpColumns.Name = "flpColumns";
            this.flpColumns.Size = new System.Drawing.Size(523, 406);
            this.flpColumns.TabIndex = 0;
            // 
            // flatLabel3
            // 
            this.flatLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flatLabel3.AutoSize = true;
            this.flatLabel3.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.flatLabel3.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel3.FlatLinkable = false;
            this.flatLabel3.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.flatLabel3.Location = new System.Drawing.Point(471, 7);
            this.flatLabel3.Name = "flatLabel3";
            this.flatLabel3.Size = new System.Drawing.Size(33, 16);
            this.flatLabel3.TabIndex = 3;
            this.flatLabel3.Text = "Sửa";
            // 
            // flatLabel2
            // 
            this.flatLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flatLabel2.AutoSize = true;
            this.flatLabel2.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.flatLabel2.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel2.FlatLinkable = false;
            this.flatLabel2.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.flatLabel2.Location = new System.Drawing.Point(427, 7);
            this.flatLabel2.Name = "flatLabel2";
            this.flatLabel2.Size = new System.Drawing.Size(35, 16);
            this.flatLabel2.TabIndex = 2;
            this.flatLabel2.Text = "Xem";
            // 
            // flatLabel1
            // 
            this.flatLabel1.AutoSize = true;
            this.flatLabel1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.flatLabel1.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel1.FlatLinkable = false;
            this.flatLabel1.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.flatLabel1.Location = new System.Drawing.Point(158, 7);
            this.flatLabel1.Name = "flatLabel1";
            this.flatLabel1.Size = new System.Drawing.Size(59, 16);
            this.flatLabel1.TabIndex = 1;
            this.flatLabel1.Text = "Tên cột";
            // 
            // GridColumnsPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flatLabel3);
            this.Controls.Add(this.flatLabel2);
            this.Controls.Add(this.flatLabel1);
            this.Controls.Add(this.flpColumns);
            this.Name = "GridColumnsPopup";
            this.Size = new System.Drawing.Size(529, 442);
            this.Load += new System.EventHandler(this.GridColumnsPopup_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AdaGrid g;
    }
}
