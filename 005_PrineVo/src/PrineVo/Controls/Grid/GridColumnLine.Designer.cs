namespace PrineVo.Controls.Grid
{
    partial class GridColumnLine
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblColName = new MetroFramework.Controls.MetroLabel();
            this.togEditable = new MetroFramework.Controls.Toggle();
            this.togVisible = new MetroFramework.Controls.Toggle();
            this.SuspendLayout();
            // 
            // lblColName
            // 
            this.lblColName.Location = new System.Drawing.Point(1, 1);
            this.lblColName.Name = "lblColName";
            this.lblColName.Size = new System.Drawing.Size(350, 27);
            this.lblColName.TabIndex = 0;
            this.lblColName.Text = "Cột";
            this.lblColName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // togEditable
            // 
            this.togEditable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.togEditable.AutoSize = true;
            this.togEditable.Location = new System.Drawing.Point(430, 4);
            this.togEditable.MinimumSize = new System.Drawing.Size(45, 22);
            this.togEditable.Name = "togEditable";
            this.togEditable.OffBackColor = System.Drawing.Color.Gray;
            this.togEditable.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.togEditable.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.togEditable.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.togEditable.Size = new System.Drawing.Size(45, 22);
            this.togEditable.TabIndex = 2;
            this.togEditable.UseVisualStyleBackColor = true;
            this.togEditable.CheckedChanged += new System.EventHandler(this.togEditable_CheckedChanged);
            // 
            // togVisible
            // 
            this.togVisible.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.togVisible.AutoSize = true;
            this.togVisible.Location = new System.Drawing.Point(366, 4);
            this.togVisible.MinimumSize = new System.Drawing.Size(45, 22);
            this.togVisible.Name = "togVisible";
            this.togVisible.OffBackColor = System.Drawing.Color.Gray;
            this.togVisible.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.togVisible.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.togVisible.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.togVisible.Size = new System.Drawing.Size(45, 22);
            this.togVisible.TabIndex = 1;
            this.togVisible.UseVisualStyleBackColor = true;
            this.togVisible.CheckedChanged += new System.EventHandler(this.togVisible_CheckedChanged);
            // 
            // GridColumnLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.togEditable);
            this.Controls.Add(this.togVisible);
            this.Controls.Add(this.lblColName);
            this.Name = "GridColumnLine";
            this.Size = new System.Drawing.Size(480, 31);
            this.Load += new System.EventHandler(this.GridColumnLine_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroLabel lblColName;
        private MetroFramework.Controls.Toggle togVisible;
        private MetroFramework.Controls.Toggle togEditable;
    }
}
