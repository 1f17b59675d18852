using System;
using System.Windows.Forms;
using FontAwesome.Sharp;
using PrineVo;

namespace EvteRo.EInvoice.Forms
{
    partial class S04F_EInvoiceLog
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
            this.pnlBody = new System.Windows.Forms.Panel();
            this.grid = new PrineVo.FlatGrid();
            this.tblDetail = new System.Windows.Forms.TableLayoutPanel();
            this.txtRequest = new PrineVo.TextEditor();
            this.txtResponse = new PrineVo.TextEditor();
            this.flpTop = new System.Windows.Forms.FlowLayoutPanel();
            this.dtRange = new PrineVo.SydaraDateRangePickerEditor();
            this.chkOnlyError = new PrineVo.AdaCheckBox();
            this.btnLoad = new FontAwesome.Sharp.NormalButton();
            this.pnlBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.tblDetail.SuspendLayout();
            this.flpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.White;
            this.pnlBody.Controls.Add(this.grid);
            this.pnlBody.Controls.Add(this.tblDetail);
            this.pnlBody.Controls.Add(this.flpTop);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(12, 4, 12, 8);
            this.pnlBody.TabIndex = 0;
            // 
            // grid
            // 
            this.grid.Dock = DockStyle.Fill;
            this.grid.Name = "grid";
            this.grid.TabIndex = 1;
            // 
            // tblDetail
            // 
            this.tblDetail.ColumnCount = 2;
            this.tblDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblDetail.Controls.Add(this.txtRequest, 0, 0);
            this.tblDetail.Controls.Add(this.txtResponse, 1, 0);
            this.tblDetail.Dock = DockStyle.Bottom;
            this.tblDetail.Name = "tblDetail";
            this.tblDetail.RowCount = 1;
            this.tblDetail.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblDetail.Size = new System.Drawing.Size(1076, 240);
            this.tblDetail.TabIndex = 2;
            // 
            // txtRequest
            // 
            this.txtRequest.aaMultiline = true;
            this.txtRequest.AllowEdit = false;
            this.txtRequest.BackColor = System.Drawing.Color.White;
            this.txtRequest.Dock = DockStyle.Fill;
            this.txtRequest.Label = "Request";
            this.txtRequest.LabelHorizontal = true;
            this.txtRequest.Margin = new System.Windows.Forms.Padding(0, 6, 6, 0);
            this.txtRequest.Name = "txtRequest";
            this.txtRequest.TabIndex = 0;
            // 
            // txtResponse
            // 
            this.txtResponse.aaMultiline = true;
            this.txtResponse.AllowEdit = false;
            this.txtResponse.BackColor = System.Drawing.Color.White;
            this.txtResponse.Dock = DockStyle.Fill;
            this.txtResponse.Label = "Response";
            this.txtResponse.LabelHorizontal = true;
            this.txtResponse.Margin = new System.Windows.Forms.Padding(6, 6, 0, 0);
            this.txtResponse.Name = "txtResponse";
            this.txtResponse.TabIndex = 1;
            // 
            // flpTop
            // 
            this.flpTop.Controls.Add(this.dtRange);
            this.flpTop.Controls.Add(this.chkOnlyError);
            this.flpTop.Controls.Add(this.btnLoad);
            this.flpTop.Dock = DockStyle.Top;
            this.flpTop.Name = "flpTop";
            this.flpTop.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
            this.flpTop.Size = new System.Drawing.Size(1076, 46);
            this.flpTop.TabIndex = 0;
            this.flpTop.WrapContents = false;
            // 
            // dtRange
            // 
            this.dtRange.BackColor = System.Drawing.Color.White;
            this.dtRange.Label = "Ngày";
            this.dtRange.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.dtRange.Name = "dtRange";
            this.dtRange.Size = new System.Drawing.Size(360, 32);
            this.dtRange.TabIndex = 0;
            // 
            // chkOnlyError
            // 
            this.chkOnlyError.BackColor = System.Drawing.Color.White;
            this.chkOnlyError.Label = "Chỉ lỗi";
            this.chkOnlyError.Margin = new System.Windows.Forms.Padding(0, 4, 12, 0);
            this.chkOnlyError.Name = "chkOnlyError";
            this.chkOnlyError.Size = new System.Drawing.Size(100, 28);
            this.chkOnlyError.TabIndex = 1;
            // 
            // btnLoad
            // 
            this.btnLoad.BackColor = System.Drawing.Color.White;
            this.btnLoad.BorderRadius = 5;
            this.btnLoad.BorderSize = 1;
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoad.IconChar = FontAwesome.Sharp.IconChar.RotateRight;
            this.btnLoad.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoad.IconSize = 16;
            this.btnLoad.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoad.Margin = new System.Windows.Forms.Padding(0);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(130, 34);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "Lấy dữ liệu";
            this.btnLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoad.UseVisualStyleBackColor = false;
            this.btnLoad.Variant = FontAwesome.Sharp.ButtonVariant.Outlined;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // S04F_EInvoiceLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 720);
            this.Controls.Add(this.pnlBody);
            this.Name = "S04F_EInvoiceLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nhật ký gọi API hóa đơn điện tử";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.tblDetail.ResumeLayout(false);
            this.flpTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBody;
        private FlatGrid grid;
        private System.Windows.Forms.TableLayoutPanel tblDetail;
        private TextEditor txtRequest;
        private TextEditor txtResponse;
        private System.Windows.Forms.FlowLayoutPanel flpTop;
        private SydaraDateRangePickerEditor dtRange;
        private AdaCheckBox chkOnlyError;
        private NormalButton btnLoad;
    }
}
