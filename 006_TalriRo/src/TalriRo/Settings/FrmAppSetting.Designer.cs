namespace TalriRo.Settings
{
    using global::TalriRo.HeThong;
    using global::TalriRo.Invoices;
    using global::PrineVo.Forms;
    using global::PrineVo.Controls;
    using global::PrineVo.Module.Settings;
    using global::PrineVo.Reports;
    using global::MetroFramework.Controls;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    partial class FrmAppSetting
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
            this.btnMenuForm = new MetroFramework.Controls.MetroLink();
            this.flpSettingItem = new System.Windows.Forms.FlowLayoutPanel();
            this.radCommon = new PrineVo.Controls.FlatRadioButton();
            this.radPrintReport = new PrineVo.Controls.FlatRadioButton();
            this.radSysList = new PrineVo.Controls.FlatRadioButton();
            this.radTemplateReport = new PrineVo.Controls.FlatRadioButton();
            this.radMenuFormSetting = new PrineVo.Controls.FlatRadioButton();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.radEInvoice = new PrineVo.Controls.FlatRadioButton();
            this.flpSettingItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMenuForm
            // 
            this.btnMenuForm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMenuForm.BackColor = System.Drawing.Color.Transparent;
            this.btnMenuForm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMenuForm.ImageSize = 24;
            this.btnMenuForm.Location = new System.Drawing.Point(809, 12);
            this.btnMenuForm.Name = "btnMenuForm";
            this.btnMenuForm.Size = new System.Drawing.Size(109, 27);
            this.btnMenuForm.Style = MetroFramework.MetroColorStyle.Orange;
            this.btnMenuForm.TabIndex = 242;
            this.btnMenuForm.Text = "Thiết lập Form";
            this.btnMenuForm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMenuForm.Theme = MetroFramework.MetroThemeStyle.Light;
            this.btnMenuForm.UseCustomBackColor = true;
            this.btnMenuForm.UseSelectable = true;
            this.btnMenuForm.UseStyleColors = true;
            this.btnMenuForm.Click += new System.EventHandler(this.btnMenuForm_Click);
            // 
            // flpSettingItem
            // 
            this.flpSettingItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.flpSettingItem.AutoScroll = true;
            this.flpSettingItem.BackColor = System.Drawing.Color.White;
            this.flpSettingItem.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpSettingItem.Controls.Add(this.radCommon);
            this.flpSettingItem.Controls.Add(this.radPrintReport);
            this.flpSettingItem.Controls.Add(this.radSysList);
            this.flpSettingItem.Controls.Add(this.radTemplateReport);
            this.flpSettingItem.Controls.Add(this.radMenuFormSetting);
            this.flpSettingItem.Controls.Add(this.radEInvoice);
            this.flpSettingItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpSettingItem.Location = new System.Drawing.Point(3, 51);
            this.flpSettingItem.Name = "flpSettingItem";
            this.flpSettingItem.Padding = new System.Windows.Forms.Padding(2, 10, 2, 5);
            this.flpSettingItem.Size = new System.Drawing.Size(171, 692);
            this.flpSettingItem.TabIndex = 1504;
            // 
            // radCommon
            // 
            this.radCommon.AutoSize = true;
            this.radCommon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radCommon.Customizeable = false;
            this.radCommon.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radCommon.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radCommon.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radCommon.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radCommon.Location = new System.Drawing.Point(5, 15);
            this.radCommon.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.radCommon.MinimumSize = new System.Drawing.Size(0, 21);
            this.radCommon.Name = "radCommon";
            this.radCommon.Size = new System.Drawing.Size(91, 22);
            this.radCommon.TabIndex = 0;
            this.radCommon.TabStop = true;
            this.radCommon.Text = "Cơ bản";
            this.radCommon.UseVisualStyleBackColor = true;
            this.radCommon.CheckedChanged += new System.EventHandler(this.radCommon_CheckedChanged);
            // 
            // radPrintReport
            // 
            this.radPrintReport.AutoSize = true;
            this.radPrintReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radPrintReport.Customizeable = false;
            this.radPrintReport.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radPrintReport.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radPrintReport.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radPrintReport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radPrintReport.Location = new System.Drawing.Point(7, 45);
            this.radPrintReport.Margin = new System.Windows.Forms.Padding(5, 3, 3, 5);
            this.radPrintReport.MinimumSize = new System.Drawing.Size(0, 21);
            this.radPrintReport.Name = "radPrintReport";
            this.radPrintReport.Size = new System.Drawing.Size(117, 22);
            this.radPrintReport.TabIndex = 1;
            this.radPrintReport.TabStop = true;
            this.radPrintReport.Text = "In báo cáo";
            this.radPrintReport.UseVisualStyleBackColor = true;
            this.radPrintReport.CheckedChanged += new System.EventHandler(this.radReport_CheckedChanged);
            // 
            // radSysList
            // 
            this.radSysList.AutoSize = true;
            this.radSysList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radSysList.Customizeable = false;
            this.radSysList.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radSysList.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radSysList.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radSysList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radSysList.Location = new System.Drawing.Point(7, 75);
            this.radSysList.Margin = new System.Windows.Forms.Padding(5, 3, 3, 5);
            this.radSysList.MinimumSize = new System.Drawing.Size(0, 21);
            this.radSysList.Name = "radSysList";
            this.radSysList.Size = new System.Drawing.Size(148, 22);
            this.radSysList.TabIndex = 2;
            this.radSysList.TabStop = true;
            this.radSysList.Text = "Loại danh sách";
            this.radSysList.UseVisualStyleBackColor = true;
            this.radSysList.CheckedChanged += new System.EventHandler(this.radSysList_CheckedChanged);
            // 
            // radTemplateReport
            // 
            this.radTemplateReport.AutoSize = true;
            this.radTemplateReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radTemplateReport.Customizeable = false;
            this.radTemplateReport.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radTemplateReport.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radTemplateReport.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radTemplateReport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radTemplateReport.Location = new System.Drawing.Point(7, 105);
            this.radTemplateReport.Margin = new System.Windows.Forms.Padding(5, 3, 3, 5);
            this.radTemplateReport.MinimumSize = new System.Drawing.Size(0, 21);
            this.radTemplateReport.Name = "radTemplateReport";
            this.radTemplateReport.Size = new System.Drawing.Size(86, 22);
            this.radTemplateReport.TabIndex = 3;
            this.radTemplateReport.TabStop = true;
            this.radTemplateReport.Text = "Mẫu in";
            this.radTemplateReport.UseVisualStyleBackColor = true;
            this.radTemplateReport.CheckedChanged += new System.EventHandler(this.radTemplateReport_CheckedChanged);
            // 
            // radMenuFormSetting
            // 
            this.radMenuFormSetting.AutoSize = true;
            this.radMenuFormSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radMenuFormSetting.Customizeable = false;
            this.radMenuFormSetting.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radMenuFormSetting.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radMenuFormSetting.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radMenuFormSetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radMenuFormSetting.Location = new System.Drawing.Point(7, 135);
            this.radMenuFormSetting.Margin = new System.Windows.Forms.Padding(5, 3, 3, 5);
            this.radMenuFormSetting.MinimumSize = new System.Drawing.Size(0, 21);
            this.radMenuFormSetting.Name = "radMenuFormSetting";
            this.radMenuFormSetting.Size = new System.Drawing.Size(141, 22);
            this.radMenuFormSetting.TabIndex = 4;
            this.radMenuFormSetting.TabStop = true;
            this.radMenuFormSetting.Text = "Thiết lập form";
            this.radMenuFormSetting.UseVisualStyleBackColor = true;
            this.radMenuFormSetting.CheckedChanged += new System.EventHandler(this.radMenuFormSetting_CheckedChanged);
            // 
            // pnlContainer
            // 
            this.pnlContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlContainer.AutoScroll = true;
            this.pnlContainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlContainer.Location = new System.Drawing.Point(177, 51);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Padding = new System.Windows.Forms.Padding(2);
            this.pnlContainer.Size = new System.Drawing.Size(1017, 692);
            this.pnlContainer.TabIndex = 1505;
            // 
            // radEInvoice
            // 
            this.radEInvoice.AutoSize = true;
            this.radEInvoice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radEInvoice.Customizeable = false;
            this.radEInvoice.FlatInnerBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(97)))), ((int)(((byte)(212)))));
            this.radEInvoice.FlatUnCheckedColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(110)))), ((int)(((byte)(134)))));
            this.radEInvoice.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radEInvoice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
            this.radEInvoice.Location = new System.Drawing.Point(7, 165);
            this.radEInvoice.Margin = new System.Windows.Forms.Padding(5, 3, 3, 5);
            this.radEInvoice.MinimumSize = new System.Drawing.Size(0, 21);
            this.radEInvoice.Name = "radEInvoice";
            this.radEInvoice.Size = new System.Drawing.Size(157, 22);
            this.radEInvoice.TabIndex = 5;
            this.radEInvoice.TabStop = true;
            this.radEInvoice.Text = "Hóa đơn điện tử";
            this.radEInvoice.UseVisualStyleBackColor = true;
            this.radEInvoice.CheckedChanged += new System.EventHandler(this.radEInvoice_CheckedChanged);
            // 
            // FrmAppSetting
            // 
            this.ClientSize = new System.Drawing.Size(1200, 750);
            this.Controls.Add(this.pnlContainer);
            this.Controls.Add(this.flpSettingItem);
            this.Controls.Add(this.btnMenuForm);
            this.Name = "FrmAppSetting";
            this.Text = "Thiết Lập Hệ Thống";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAppSetting_FormClosing);
            this.Load += new System.EventHandler(this.FrmAppSetting_Load);
            this.Controls.SetChildIndex(this.btnMenuForm, 0);
            this.Controls.SetChildIndex(this.flpSettingItem, 0);
            this.Controls.SetChildIndex(this.pnlContainer, 0);
            this.flpSettingItem.ResumeLayout(false);
            this.flpSettingItem.PerformLayout();
            this.ResumeLayout(false);

        }

        private MetroFramework.Controls.MetroLink btnMenuForm;
        private System.Windows.Forms.FlowLayoutPanel flpSettingItem;
        private System.Windows.Forms.Panel pnlContainer;
        private PrineVo.Controls.FlatRadioButton radCommon;
        private PrineVo.Controls.FlatRadioButton radPrintReport;
        private PrineVo.Controls.FlatRadioButton radSysList;
        private PrineVo.Controls.FlatRadioButton radTemplateReport;
        private PrineVo.Controls.FlatRadioButton radMenuFormSetting;
        private PrineVo.Controls.FlatRadioButton radEInvoice;
    }
}
