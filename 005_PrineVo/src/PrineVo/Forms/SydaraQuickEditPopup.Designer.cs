using PrineVo.Controls;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    partial class SydaraQuickEditPopup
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new SydaraLabel();
            this.txtKey = new TextEditor();
            this.txtOld = new TextEditor();
            this.txtNew = new TextEditor();
            this.numNew = new SydaraNumber();
            this.dtpNew = new DateEditor();
            this.lblNewBool = new SydaraLabel();
            this.chkNew = new MetroFramework.Controls.Toggle();
            this.lblError = new SydaraLabel();
            this.btnLuu = new NormalButton();
            this.btnHuy = new SecondaryButton();
            this.SuspendLayout();
            //
            // lblTitle
            //
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.lblTitle.IconSize = 18;
            this.lblTitle.Location = new System.Drawing.Point(12, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(376, 24);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TabStop = false;
            this.lblTitle.Text = "Sửa nhanh";
            //
            // txtKey
            //
            this.txtKey.aaLabelWidth = 110;
            this.txtKey.AllowEdit = false;
            this.txtKey.BackColor = System.Drawing.Color.White;
            this.txtKey.Label = "Mã";
            this.txtKey.Location = new System.Drawing.Point(12, 42);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(376, 26);
            this.txtKey.TabIndex = 1;
            this.txtKey.TabStop = false;
            //
            // txtOld
            //
            this.txtOld.aaLabelWidth = 110;
            this.txtOld.AllowEdit = false;
            this.txtOld.BackColor = System.Drawing.Color.White;
            this.txtOld.Label = "Giá trị hiện tại";
            this.txtOld.Location = new System.Drawing.Point(12, 74);
            this.txtOld.Name = "txtOld";
            this.txtOld.Size = new System.Drawing.Size(376, 26);
            this.txtOld.TabIndex = 2;
            this.txtOld.TabStop = false;
            //
            // txtNew
            //
            this.txtNew.aaLabelWidth = 110;
            this.txtNew.AllowEdit = true;
            this.txtNew.BackColor = System.Drawing.Color.White;
            this.txtNew.Label = "Giá trị mới";
            this.txtNew.Location = new System.Drawing.Point(12, 106);
            this.txtNew.Name = "txtNew";
            this.txtNew.Size = new System.Drawing.Size(376, 26);
            this.txtNew.TabIndex = 3;
            //
            // numNew
            //
            this.numNew.aaLabelWidth = 110;
            this.numNew.AllowEdit = true;
            this.numNew.BackColor = System.Drawing.Color.White;
            this.numNew.Label = "Giá trị mới";
            this.numNew.Location = new System.Drawing.Point(12, 106);
            this.numNew.Name = "numNew";
            this.numNew.Size = new System.Drawing.Size(376, 26);
            this.numNew.TabIndex = 4;
            this.numNew.Visible = false;
            //
            // dtpNew
            //
            this.dtpNew.aaLabelWidth = 110;
            this.dtpNew.AllowEdit = true;
            this.dtpNew.BackColor = System.Drawing.Color.White;
            this.dtpNew.Label = "Giá trị mới";
            this.dtpNew.Location = new System.Drawing.Point(12, 106);
            this.dtpNew.Name = "dtpNew";
            this.dtpNew.Size = new System.Drawing.Size(376, 26);
            this.dtpNew.TabIndex = 5;
            this.dtpNew.Visible = false;
            //
            // lblNewBool
            //
            this.lblNewBool.BackColor = System.Drawing.Color.Transparent;
            this.lblNewBool.Location = new System.Drawing.Point(12, 107);
            this.lblNewBool.Name = "lblNewBool";
            this.lblNewBool.Size = new System.Drawing.Size(110, 24);
            this.lblNewBool.TabIndex = 6;
            this.lblNewBool.TabStop = false;
            this.lblNewBool.Text = "Giá trị mới";
            this.lblNewBool.Visible = false;
            //
            // chkNew
            //
            this.chkNew.Location = new System.Drawing.Point(126, 108);
            this.chkNew.MinimumSize = new System.Drawing.Size(45, 22);
            this.chkNew.Name = "chkNew";
            this.chkNew.Size = new System.Drawing.Size(45, 22);
            this.chkNew.TabIndex = 7;
            this.chkNew.UseVisualStyleBackColor = true;
            this.chkNew.Visible = false;
            //
            // lblError
            //
            this.lblError.BackColor = System.Drawing.Color.Transparent;
            this.lblError.ForeColor = System.Drawing.Color.FromArgb(220, 38, 38);
            this.lblError.Location = new System.Drawing.Point(12, 138);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(376, 24);
            this.lblError.TabIndex = 8;
            this.lblError.TabStop = false;
            this.lblError.Text = "";
            this.lblError.UseThemeColor = false;
            this.lblError.Visible = false;
            //
            // btnLuu
            //
            this.btnLuu.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnLuu.IconSize = 18;
            this.btnLuu.Location = new System.Drawing.Point(222, 168);
            this.btnLuu.Name = "btnLuu";
            this.btnLuu.Size = new System.Drawing.Size(80, 32);
            this.btnLuu.TabIndex = 9;
            this.btnLuu.Text = "Lưu";
            this.btnLuu.Click += new System.EventHandler(this.btnLuu_Click);
            //
            // btnHuy
            //
            this.btnHuy.IconChar = FontAwesome.Sharp.IconChar.Close;
            this.btnHuy.IconSize = 18;
            this.btnHuy.Location = new System.Drawing.Point(308, 168);
            this.btnHuy.Name = "btnHuy";
            this.btnHuy.Size = new System.Drawing.Size(80, 32);
            this.btnHuy.TabIndex = 10;
            this.btnHuy.Text = "Hủy";
            this.btnHuy.Click += new System.EventHandler(this.btnHuy_Click);
            //
            // SydaraQuickEditPopup
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 212);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.txtOld);
            this.Controls.Add(this.txtNew);
            this.Controls.Add(this.numNew);
            this.Controls.Add(this.dtpNew);
            this.Controls.Add(this.lblNewBool);
            this.Controls.Add(this.chkNew);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.btnLuu);
            this.Controls.Add(this.btnHuy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "SydaraQuickEditPopup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Sửa nhanh";
            this.ResumeLayout(false);
        }

        #endregion

        private SydaraLabel lblTitle;
        private TextEditor txtKey;
        private TextEditor txtOld;
        private TextEditor txtNew;
        private SydaraNumber numNew;
        private DateEditor dtpNew;
        private SydaraLabel lblNewBool;
        private MetroFramework.Controls.Toggle chkNew;
        private SydaraLabel lblError;
        private NormalButton btnLuu;
        private SecondaryButton btnHuy;
    }
}
