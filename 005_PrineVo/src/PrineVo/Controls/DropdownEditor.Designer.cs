using TalriRo;
using PrineVo.Controls.Dropdown;

namespace PrineVo.Controls
{
    partial class DropdownEditor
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
            this.lblLabel = new System.Windows.Forms.Label();
            this.ctmOptions = new FlatContextMenuStrip(this.components);
            this.btnSelected = new FontAwesome.Sharp.IconButton();
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblLabel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblLabel.Location = new System.Drawing.Point(4, -1);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(73, 23);
            this.lblLabel.TabIndex = 5;
            this.lblLabel.Text = "label1";
            this.lblLabel.Click += new System.EventHandler(this.lblLabel_Click);
            // 
            // ctmOptions
            // 
            this.ctmOptions.BackColor = System.Drawing.Color.White;
            this.ctmOptions.FlatMenuButtonOwner = false;
            this.ctmOptions.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctmOptions.UseCustomStyle = true;
            this.ctmOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctmOptions.Name = "ctmOptions";
            this.ctmOptions.ShowImageMargin = false;
            this.ctmOptions.Size = new System.Drawing.Size(36, 4);
            this.ctmOptions.TabStop = true;
            this.ctmOptions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ctmOptions_ItemClicked);
            // 
            // btnSelected
            // 
            this.btnSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelected.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSelected.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnSelected.IconColor = System.Drawing.Color.DeepSkyBlue;
            this.btnSelected.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSelected.IconSize = 22;
            this.btnSelected.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSelected.Location = new System.Drawing.Point(84, 0);
            this.btnSelected.Margin = new System.Windows.Forms.Padding(0);
            this.btnSelected.Name = "btnSelected";
            this.btnSelected.Size = new System.Drawing.Size(196, 25);
            this.btnSelected.TabIndex = 6;
            this.btnSelected.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSelected.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnSelected.UseVisualStyleBackColor = true;
            this.btnSelected.Click += new System.EventHandler(this.iconButton1_Click);
            // 
            // DropdownEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ContextMenuStrip = this.ctmOptions;
            this.Controls.Add(this.btnSelected);
            this.Controls.Add(this.lblLabel);
            this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.MinimumSize = new System.Drawing.Size(0, 24);
            this.Name = "DropdownEditor";
            this.Size = new System.Drawing.Size(285, 25);
            this.Load += new System.EventHandler(this.DropdownEditor_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DropdownEditor_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DropdownEditor_KeyUp);
            this.ResumeLayout(false);

        }
    }
}
