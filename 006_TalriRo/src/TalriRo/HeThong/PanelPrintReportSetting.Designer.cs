using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    partial class PanelPrintReportSetting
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtGiamDoc = new PrineVo.TextEditor();
            this.txtKeToanTruong = new PrineVo.TextEditor();
            this.txtThuKho = new PrineVo.TextEditor();
            this.txtThuQuy = new PrineVo.TextEditor();
            this.txtNguoiInPhieu = new PrineVo.TextEditor();
            this.grpCompanyInfo = new PrineVo.Controls.SydaraFieldGrid();
            this.txtField1 = new PrineVo.TextEditor();
            this.txtField2 = new PrineVo.TextEditor();
            this.txtField3 = new PrineVo.TextEditor();
            this.txtField4 = new PrineVo.TextEditor();
            this.txtField5 = new PrineVo.TextEditor();
            this.lblCompanyHint = new System.Windows.Forms.Label();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.pnlCompanyActions = new System.Windows.Forms.Panel();
            this.grpCompanyInfoExtra = new PrineVo.Controls.SydaraFieldGrid();
            this.stkLeft = new PrineVo.Controls.SydaraFieldStack();
            this.picLogoR = new System.Windows.Forms.PictureBox();
            this.btnChonLogo = new FontAwesome.Sharp.SecondaryButton();
            this.lblLogoHint = new System.Windows.Forms.Label();
            this.pnlLogo = new System.Windows.Forms.Panel();
            this.grpLogo = new PrineVo.Controls.SydaraFieldGrid();
            this.lblBaoCaoRoot = new System.Windows.Forms.Label();
            this.txtBaoCaoRoot = new PrineVo.TextEditor();
            this.btnSharedBaoCaoRoot = new FontAwesome.Sharp.SecondaryButton();
            this.pnlBaoCaoRoot = new System.Windows.Forms.Panel();
            this.lblImageRoot = new System.Windows.Forms.Label();
            this.txtImageRoot = new PrineVo.TextEditor();
            this.btnImageRoot = new FontAwesome.Sharp.SecondaryButton();
            this.pnlImageRoot = new System.Windows.Forms.Panel();
            this.btnSysReport = new FontAwesome.Sharp.SecondaryButton();
            this.btnSaveSharedFolder = new FontAwesome.Sharp.NormalButton();
            this.pnlFolderActions = new System.Windows.Forms.Panel();
            this.grpSharedFolder = new PrineVo.Controls.SydaraFieldGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFileZalo = new PrineVo.TextEditor();
            this.btnOpenFileZalo = new FontAwesome.Sharp.SecondaryButton();
            this.pnlFileZalo = new System.Windows.Forms.Panel();
            this.lblZaloHint = new System.Windows.Forms.Label();
            this.grpZalo = new PrineVo.Controls.SydaraFieldGrid();
            this.stkRight = new PrineVo.Controls.SydaraFieldStack();
            this.stkMain = new PrineVo.Controls.SydaraFieldStack();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.grpCompanyInfo.SuspendLayout();
            this.pnlCompanyActions.SuspendLayout();
            this.grpCompanyInfoExtra.SuspendLayout();
            this.stkLeft.SuspendLayout();
            this.pnlLogo.SuspendLayout();
            this.grpLogo.SuspendLayout();
            this.pnlBaoCaoRoot.SuspendLayout();
            this.pnlImageRoot.SuspendLayout();
            this.pnlFolderActions.SuspendLayout();
            this.grpSharedFolder.SuspendLayout();
            this.pnlFileZalo.SuspendLayout();
            this.grpZalo.SuspendLayout();
            this.stkRight.SuspendLayout();
            this.stkMain.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtGiamDoc
            // 
            this.txtGiamDoc.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtGiamDoc.aaMultiline = false;
            this.txtGiamDoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGiamDoc.BackColor = System.Drawing.Color.White;
            this.txtGiamDoc.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGiamDoc.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtGiamDoc.Label = "Giám đốc";
            this.txtGiamDoc.LabelHorizontal = true;
            this.txtGiamDoc.MaxLength = 0;
            this.txtGiamDoc.Name = "txtGiamDoc";
            this.txtGiamDoc.PasswordChar = '\0';
            this.txtGiamDoc.Size = new System.Drawing.Size(200, 52);
            this.txtGiamDoc.TabIndex = 1;
            // 
            // txtKeToanTruong
            // 
            this.txtKeToanTruong.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtKeToanTruong.aaMultiline = false;
            this.txtKeToanTruong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtKeToanTruong.BackColor = System.Drawing.Color.White;
            this.txtKeToanTruong.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtKeToanTruong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtKeToanTruong.Label = "Kế toán trưởng";
            this.txtKeToanTruong.LabelHorizontal = true;
            this.txtKeToanTruong.MaxLength = 0;
            this.txtKeToanTruong.Name = "txtKeToanTruong";
            this.txtKeToanTruong.PasswordChar = '\0';
            this.txtKeToanTruong.Size = new System.Drawing.Size(200, 52);
            this.txtKeToanTruong.TabIndex = 2;
            // 
            // txtThuKho
            // 
            this.txtThuKho.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtThuKho.aaMultiline = false;
            this.txtThuKho.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThuKho.BackColor = System.Drawing.Color.White;
            this.txtThuKho.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtThuKho.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtThuKho.Label = "Thủ kho";
            this.txtThuKho.LabelHorizontal = true;
            this.txtThuKho.MaxLength = 0;
            this.txtThuKho.Name = "txtThuKho";
            this.txtThuKho.PasswordChar = '\0';
            this.txtThuKho.Size = new System.Drawing.Size(200, 52);
            this.txtThuKho.TabIndex = 3;
            // 
            // txtThuQuy
            // 
            this.txtThuQuy.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtThuQuy.aaMultiline = false;
            this.txtThuQuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThuQuy.BackColor = System.Drawing.Color.White;
            this.txtThuQuy.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtThuQuy.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtThuQuy.Label = "Thủ quỹ";
            this.txtThuQuy.LabelHorizontal = true;
            this.txtThuQuy.MaxLength = 0;
            this.txtThuQuy.Name = "txtThuQuy";
            this.txtThuQuy.PasswordChar = '\0';
            this.txtThuQuy.Size = new System.Drawing.Size(200, 52);
            this.txtThuQuy.TabIndex = 4;
            // 
            // txtNguoiInPhieu
            // 
            this.txtNguoiInPhieu.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtNguoiInPhieu.aaMultiline = false;
            this.txtNguoiInPhieu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiInPhieu.BackColor = System.Drawing.Color.White;
            this.txtNguoiInPhieu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNguoiInPhieu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtNguoiInPhieu.Label = "Người lập phiếu (mặc định)";
            this.txtNguoiInPhieu.LabelHorizontal = true;
            this.txtNguoiInPhieu.MaxLength = 0;
            this.txtNguoiInPhieu.Name = "txtNguoiInPhieu";
            this.txtNguoiInPhieu.PasswordChar = '\0';
            this.txtNguoiInPhieu.Size = new System.Drawing.Size(200, 52);
            this.txtNguoiInPhieu.TabIndex = 5;
            //
            // grpCompanyInfo
            //
            this.grpCompanyInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpCompanyInfo.Controls.Add(this.txtGiamDoc);
            this.grpCompanyInfo.Controls.Add(this.txtKeToanTruong);
            this.grpCompanyInfo.Controls.Add(this.txtThuKho);
            this.grpCompanyInfo.Controls.Add(this.txtThuQuy);
            this.grpCompanyInfo.Controls.Add(this.txtNguoiInPhieu);
            this.grpCompanyInfo.Columns = 2;
            this.grpCompanyInfo.MinColumnWidth = 120;
            this.grpCompanyInfo.Name = "grpCompanyInfo";
            this.grpCompanyInfo.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpCompanyInfo.RowGap = 2;
            this.grpCompanyInfo.ShowCard = true;
            this.grpCompanyInfo.Size = new System.Drawing.Size(300, 200);
            this.grpCompanyInfo.TabIndex = 6;
            this.grpCompanyInfo.Title = "Người ký trên báo cáo";
            this.grpCompanyInfo.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpCompanyInfo.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpCompanyInfo.SetColumnSpan(this.txtNguoiInPhieu, 2);
            //
            // txtField1
            //
            this.txtField1.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtField1.aaMultiline = false;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.BackColor = System.Drawing.Color.White;
            this.txtField1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtField1.Label = "Trường 1";
            this.txtField1.LabelHorizontal = true;
            this.txtField1.MaxLength = 0;
            this.txtField1.Name = "txtField1";
            this.txtField1.PasswordChar = '\0';
            this.txtField1.Size = new System.Drawing.Size(200, 52);
            this.txtField1.TabIndex = 7;
            //
            // txtField2
            //
            this.txtField2.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtField2.aaMultiline = false;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.BackColor = System.Drawing.Color.White;
            this.txtField2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtField2.Label = "Trường 2";
            this.txtField2.LabelHorizontal = true;
            this.txtField2.MaxLength = 0;
            this.txtField2.Name = "txtField2";
            this.txtField2.PasswordChar = '\0';
            this.txtField2.Size = new System.Drawing.Size(200, 52);
            this.txtField2.TabIndex = 8;
            //
            // txtField3
            //
            this.txtField3.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtField3.aaMultiline = false;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.BackColor = System.Drawing.Color.White;
            this.txtField3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtField3.Label = "Trường 3";
            this.txtField3.LabelHorizontal = true;
            this.txtField3.MaxLength = 0;
            this.txtField3.Name = "txtField3";
            this.txtField3.PasswordChar = '\0';
            this.txtField3.Size = new System.Drawing.Size(200, 52);
            this.txtField3.TabIndex = 9;
            //
            // txtField4
            //
            this.txtField4.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtField4.aaMultiline = false;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField4.BackColor = System.Drawing.Color.White;
            this.txtField4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtField4.Label = "Trường 4";
            this.txtField4.LabelHorizontal = true;
            this.txtField4.MaxLength = 0;
            this.txtField4.Name = "txtField4";
            this.txtField4.PasswordChar = '\0';
            this.txtField4.Size = new System.Drawing.Size(200, 52);
            this.txtField4.TabIndex = 10;
            //
            // txtField5
            //
            this.txtField5.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtField5.aaMultiline = false;
            this.txtField5.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField5.BackColor = System.Drawing.Color.White;
            this.txtField5.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField5.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtField5.Label = "Trường 5";
            this.txtField5.LabelHorizontal = true;
            this.txtField5.MaxLength = 0;
            this.txtField5.Name = "txtField5";
            this.txtField5.PasswordChar = '\0';
            this.txtField5.Size = new System.Drawing.Size(200, 52);
            this.txtField5.TabIndex = 11;
            //
            // lblCompanyHint
            //
            this.lblCompanyHint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCompanyHint.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblCompanyHint.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblCompanyHint.Name = "lblCompanyHint";
            this.lblCompanyHint.Size = new System.Drawing.Size(200, 34);
            this.lblCompanyHint.TabIndex = 12;
            this.lblCompanyHint.Text = "Lưu người ký, trường phụ và logo.";
            this.lblCompanyHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnF4
            //
            this.btnF4.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnF4.ForeColor = System.Drawing.Color.Gray;
            this.btnF4.UseThemeColor = true;
            this.btnF4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Save;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 16;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnF4.Location = new System.Drawing.Point(0, 4);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnF4.Size = new System.Drawing.Size(100, 34);
            this.btnF4.TabIndex = 13;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnF4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            //
            // pnlCompanyActions
            //
            this.pnlCompanyActions.Controls.Add(this.lblCompanyHint);
            this.pnlCompanyActions.Controls.Add(this.btnF4);
            this.pnlCompanyActions.Name = "pnlCompanyActions";
            this.pnlCompanyActions.Size = new System.Drawing.Size(300, 36);
            this.pnlCompanyActions.TabIndex = 14;
            //
            // grpCompanyInfoExtra
            //
            this.grpCompanyInfoExtra.BackColor = System.Drawing.Color.Transparent;
            this.grpCompanyInfoExtra.Controls.Add(this.txtField1);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField2);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField3);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField4);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField5);
            this.grpCompanyInfoExtra.Controls.Add(this.pnlCompanyActions);
            this.grpCompanyInfoExtra.Columns = 2;
            this.grpCompanyInfoExtra.MinColumnWidth = 120;
            this.grpCompanyInfoExtra.Name = "grpCompanyInfoExtra";
            this.grpCompanyInfoExtra.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpCompanyInfoExtra.RowGap = 2;
            this.grpCompanyInfoExtra.ShowCard = true;
            this.grpCompanyInfoExtra.Size = new System.Drawing.Size(300, 200);
            this.grpCompanyInfoExtra.TabIndex = 15;
            this.grpCompanyInfoExtra.Title = "Trường phụ";
            this.grpCompanyInfoExtra.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpCompanyInfoExtra.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpCompanyInfoExtra.SetColumnSpan(this.txtField5, 2);
            this.grpCompanyInfoExtra.SetColumnSpan(this.pnlCompanyActions, 2);
            this.grpCompanyInfoExtra.SetBreakBefore(this.pnlCompanyActions, true);
            //
            // stkLeft
            //
            this.stkLeft.Controls.Add(this.grpCompanyInfo);
            this.stkLeft.Controls.Add(this.grpCompanyInfoExtra);
            this.stkLeft.MinColumnWidth = 260;
            this.stkLeft.Name = "stkLeft";
            this.stkLeft.Size = new System.Drawing.Size(340, 600);
            this.stkLeft.TabIndex = 16;
            //
            // picLogoR
            //
            this.picLogoR.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.picLogoR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picLogoR.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLogoR.Image = global::TalriRo.Properties.Resources.sydara_logo64x64;
            this.picLogoR.Location = new System.Drawing.Point(0, 0);
            this.picLogoR.Name = "picLogoR";
            this.picLogoR.Size = new System.Drawing.Size(120, 120);
            this.picLogoR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogoR.TabIndex = 17;
            this.picLogoR.TabStop = false;
            this.picLogoR.Tag = "ImagePath";
            this.picLogoR.Click += new System.EventHandler(this.picLogo_Click);
            //
            // btnChonLogo
            //
            this.btnChonLogo.BackColor = System.Drawing.Color.White;
            this.btnChonLogo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnChonLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChonLogo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonLogo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnChonLogo.IconChar = FontAwesome.Sharp.IconChar.Image;
            this.btnChonLogo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonLogo.IconSize = 16;
            this.btnChonLogo.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnChonLogo.Location = new System.Drawing.Point(136, 0);
            this.btnChonLogo.Name = "btnChonLogo";
            this.btnChonLogo.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnChonLogo.Size = new System.Drawing.Size(120, 34);
            this.btnChonLogo.TabIndex = 18;
            this.btnChonLogo.Text = "Chọn ảnh...";
            this.btnChonLogo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnChonLogo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChonLogo.UseVisualStyleBackColor = false;
            this.btnChonLogo.Click += new System.EventHandler(this.picLogo_Click);
            //
            // lblLogoHint
            //
            this.lblLogoHint.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblLogoHint.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblLogoHint.Name = "lblLogoHint";
            this.lblLogoHint.Size = new System.Drawing.Size(220, 48);
            this.lblLogoHint.TabIndex = 19;
            this.lblLogoHint.Text = "PNG hoặc JPG. Bấm Lưu ở thẻ Trường phụ để ghi logo.";
            this.lblLogoHint.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblLogoHint.Location = new System.Drawing.Point(136, 42);
            //
            // pnlLogo
            //
            this.pnlLogo.Controls.Add(this.picLogoR);
            this.pnlLogo.Controls.Add(this.btnChonLogo);
            this.pnlLogo.Controls.Add(this.lblLogoHint);
            this.pnlLogo.Name = "pnlLogo";
            this.pnlLogo.Size = new System.Drawing.Size(300, 122);
            this.pnlLogo.TabIndex = 20;
            //
            // grpLogo
            //
            this.grpLogo.BackColor = System.Drawing.Color.Transparent;
            this.grpLogo.Controls.Add(this.pnlLogo);
            this.grpLogo.Columns = 1;
            this.grpLogo.MinColumnWidth = 120;
            this.grpLogo.Name = "grpLogo";
            this.grpLogo.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpLogo.RowGap = 2;
            this.grpLogo.ShowCard = true;
            this.grpLogo.Size = new System.Drawing.Size(300, 200);
            this.grpLogo.TabIndex = 21;
            this.grpLogo.Title = "Logo";
            this.grpLogo.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpLogo.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            //
            // lblBaoCaoRoot
            //
            this.lblBaoCaoRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblBaoCaoRoot.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblBaoCaoRoot.Name = "lblBaoCaoRoot";
            this.lblBaoCaoRoot.Size = new System.Drawing.Size(200, 24);
            this.lblBaoCaoRoot.TabIndex = 22;
            this.lblBaoCaoRoot.Text = "Báo cáo";
            this.lblBaoCaoRoot.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtBaoCaoRoot
            //
            this.txtBaoCaoRoot.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtBaoCaoRoot.aaLabelWidth = 0;
            this.txtBaoCaoRoot.aaMultiline = false;
            this.txtBaoCaoRoot.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtBaoCaoRoot.BackColor = System.Drawing.Color.White;
            this.txtBaoCaoRoot.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtBaoCaoRoot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBaoCaoRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtBaoCaoRoot.Label = "";
            this.txtBaoCaoRoot.MaxLength = 0;
            this.txtBaoCaoRoot.Name = "txtBaoCaoRoot";
            this.txtBaoCaoRoot.PasswordChar = '\0';
            this.txtBaoCaoRoot.Size = new System.Drawing.Size(200, 30);
            this.txtBaoCaoRoot.TabIndex = 23;
            //
            // btnSharedBaoCaoRoot
            //
            this.btnSharedBaoCaoRoot.BackColor = System.Drawing.Color.White;
            this.btnSharedBaoCaoRoot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSharedBaoCaoRoot.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSharedBaoCaoRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSharedBaoCaoRoot.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSharedBaoCaoRoot.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.btnSharedBaoCaoRoot.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSharedBaoCaoRoot.IconSize = 18;
            this.btnSharedBaoCaoRoot.Name = "btnSharedBaoCaoRoot";
            this.btnSharedBaoCaoRoot.Size = new System.Drawing.Size(36, 30);
            this.btnSharedBaoCaoRoot.TabIndex = 24;
            this.btnSharedBaoCaoRoot.UseVisualStyleBackColor = false;
            this.btnSharedBaoCaoRoot.Click += new System.EventHandler(this.txtSharedBaoCaoRoot_ButtonClick);
            //
            // pnlBaoCaoRoot
            //
            this.pnlBaoCaoRoot.BackColor = System.Drawing.Color.White;
            this.pnlBaoCaoRoot.Controls.Add(this.txtBaoCaoRoot);
            this.pnlBaoCaoRoot.Controls.Add(this.btnSharedBaoCaoRoot);
            this.pnlBaoCaoRoot.Name = "pnlBaoCaoRoot";
            this.pnlBaoCaoRoot.Size = new System.Drawing.Size(300, 30);
            this.pnlBaoCaoRoot.TabIndex = 25;
            //
            // lblImageRoot
            //
            this.lblImageRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblImageRoot.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblImageRoot.Name = "lblImageRoot";
            this.lblImageRoot.Size = new System.Drawing.Size(200, 24);
            this.lblImageRoot.TabIndex = 26;
            this.lblImageRoot.Text = "Hình ảnh";
            this.lblImageRoot.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtImageRoot
            //
            this.txtImageRoot.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtImageRoot.aaLabelWidth = 0;
            this.txtImageRoot.aaMultiline = false;
            this.txtImageRoot.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtImageRoot.BackColor = System.Drawing.Color.White;
            this.txtImageRoot.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtImageRoot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtImageRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtImageRoot.Label = "";
            this.txtImageRoot.MaxLength = 0;
            this.txtImageRoot.Name = "txtImageRoot";
            this.txtImageRoot.PasswordChar = '\0';
            this.txtImageRoot.Size = new System.Drawing.Size(200, 30);
            this.txtImageRoot.TabIndex = 27;
            //
            // btnImageRoot
            //
            this.btnImageRoot.BackColor = System.Drawing.Color.White;
            this.btnImageRoot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnImageRoot.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnImageRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImageRoot.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnImageRoot.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.btnImageRoot.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImageRoot.IconSize = 18;
            this.btnImageRoot.Name = "btnImageRoot";
            this.btnImageRoot.Size = new System.Drawing.Size(36, 30);
            this.btnImageRoot.TabIndex = 28;
            this.btnImageRoot.UseVisualStyleBackColor = false;
            this.btnImageRoot.Click += new System.EventHandler(this.txtImageRoot_ButtonClick);
            //
            // pnlImageRoot
            //
            this.pnlImageRoot.BackColor = System.Drawing.Color.White;
            this.pnlImageRoot.Controls.Add(this.txtImageRoot);
            this.pnlImageRoot.Controls.Add(this.btnImageRoot);
            this.pnlImageRoot.Name = "pnlImageRoot";
            this.pnlImageRoot.Size = new System.Drawing.Size(300, 30);
            this.pnlImageRoot.TabIndex = 29;
            //
            // btnSysReport
            //
            this.btnSysReport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSysReport.BackColor = System.Drawing.Color.White;
            this.btnSysReport.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSysReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSysReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSysReport.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSysReport.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnSysReport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSysReport.IconSize = 16;
            this.btnSysReport.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSysReport.Location = new System.Drawing.Point(18, 4);
            this.btnSysReport.Name = "btnSysReport";
            this.btnSysReport.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnSysReport.Size = new System.Drawing.Size(174, 34);
            this.btnSysReport.TabIndex = 30;
            this.btnSysReport.Text = "Quản lý mẫu in";
            this.btnSysReport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSysReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSysReport.UseVisualStyleBackColor = false;
            this.btnSysReport.Click += new System.EventHandler(this.btnSysReport_Click);
            //
            // btnSaveSharedFolder
            //
            this.btnSaveSharedFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSaveSharedFolder.BackColor = System.Drawing.Color.White;
            this.btnSaveSharedFolder.BorderRadius = 5;
            this.btnSaveSharedFolder.BorderSize = 1;
            this.btnSaveSharedFolder.FlatAppearance.BorderSize = 0;
            this.btnSaveSharedFolder.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnSaveSharedFolder.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveSharedFolder.UseThemeColor = true;
            this.btnSaveSharedFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveSharedFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveSharedFolder.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSaveSharedFolder.IconChar = FontAwesome.Sharp.IconChar.Save;
            this.btnSaveSharedFolder.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveSharedFolder.IconSize = 16;
            this.btnSaveSharedFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveSharedFolder.Location = new System.Drawing.Point(198, 4);
            this.btnSaveSharedFolder.Name = "btnSaveSharedFolder";
            this.btnSaveSharedFolder.Padding = new System.Windows.Forms.Padding(6, 1, 6, 1);
            this.btnSaveSharedFolder.Size = new System.Drawing.Size(100, 34);
            this.btnSaveSharedFolder.TabIndex = 31;
            this.btnSaveSharedFolder.Text = "Lưu";
            this.btnSaveSharedFolder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSaveSharedFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSaveSharedFolder.UseVisualStyleBackColor = false;
            this.btnSaveSharedFolder.Click += new System.EventHandler(this.btnSaveSharedFolder_Click);
            //
            // pnlFolderActions
            //
            this.pnlFolderActions.Controls.Add(this.btnSysReport);
            this.pnlFolderActions.Controls.Add(this.btnSaveSharedFolder);
            this.pnlFolderActions.Name = "pnlFolderActions";
            this.pnlFolderActions.Size = new System.Drawing.Size(300, 42);
            this.pnlFolderActions.TabIndex = 32;
            //
            // grpSharedFolder
            //
            this.grpSharedFolder.BackColor = System.Drawing.Color.Transparent;
            this.grpSharedFolder.Controls.Add(this.lblBaoCaoRoot);
            this.grpSharedFolder.Controls.Add(this.pnlBaoCaoRoot);
            this.grpSharedFolder.Controls.Add(this.lblImageRoot);
            this.grpSharedFolder.Controls.Add(this.pnlImageRoot);
            this.grpSharedFolder.Controls.Add(this.pnlFolderActions);
            this.grpSharedFolder.Columns = 1;
            this.grpSharedFolder.MinColumnWidth = 120;
            this.grpSharedFolder.Name = "grpSharedFolder";
            this.grpSharedFolder.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpSharedFolder.RowGap = 2;
            this.grpSharedFolder.ShowCard = true;
            this.grpSharedFolder.Size = new System.Drawing.Size(300, 200);
            this.grpSharedFolder.TabIndex = 33;
            this.grpSharedFolder.Title = "Thư mục dùng chung";
            this.grpSharedFolder.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpSharedFolder.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpSharedFolder.SetBreakBefore(this.pnlFolderActions, true);
            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 24);
            this.label1.TabIndex = 34;
            this.label1.Text = "Đường dẫn ZALO để gửi file";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtFileZalo
            //
            this.txtFileZalo.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtFileZalo.aaLabelWidth = 0;
            this.txtFileZalo.aaMultiline = false;
            this.txtFileZalo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtFileZalo.AllowEdit = false;
            this.txtFileZalo.BackColor = System.Drawing.Color.White;
            this.txtFileZalo.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtFileZalo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtFileZalo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.txtFileZalo.Label = "";
            this.txtFileZalo.MaxLength = 0;
            this.txtFileZalo.Name = "txtFileZalo";
            this.txtFileZalo.PasswordChar = '\0';
            this.txtFileZalo.Size = new System.Drawing.Size(200, 30);
            this.txtFileZalo.TabIndex = 35;
            //
            // btnOpenFileZalo
            //
            this.btnOpenFileZalo.BackColor = System.Drawing.Color.White;
            this.btnOpenFileZalo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpenFileZalo.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOpenFileZalo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFileZalo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnOpenFileZalo.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.btnOpenFileZalo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpenFileZalo.IconSize = 18;
            this.btnOpenFileZalo.Name = "btnOpenFileZalo";
            this.btnOpenFileZalo.Size = new System.Drawing.Size(36, 30);
            this.btnOpenFileZalo.TabIndex = 36;
            this.btnOpenFileZalo.UseVisualStyleBackColor = false;
            this.btnOpenFileZalo.Click += new System.EventHandler(this.btnOpenFileZalo_Click);
            //
            // pnlFileZalo
            //
            this.pnlFileZalo.BackColor = System.Drawing.Color.White;
            this.pnlFileZalo.Controls.Add(this.txtFileZalo);
            this.pnlFileZalo.Controls.Add(this.btnOpenFileZalo);
            this.pnlFileZalo.Name = "pnlFileZalo";
            this.pnlFileZalo.Size = new System.Drawing.Size(300, 30);
            this.pnlFileZalo.TabIndex = 37;
            //
            // lblZaloHint
            //
            this.lblZaloHint.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblZaloHint.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblZaloHint.Name = "lblZaloHint";
            this.lblZaloHint.Size = new System.Drawing.Size(200, 22);
            this.lblZaloHint.TabIndex = 38;
            this.lblZaloHint.Text = "Lưu riêng trên máy tính này.";
            this.lblZaloHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // grpZalo
            //
            this.grpZalo.BackColor = System.Drawing.Color.Transparent;
            this.grpZalo.Controls.Add(this.label1);
            this.grpZalo.Controls.Add(this.pnlFileZalo);
            this.grpZalo.Controls.Add(this.lblZaloHint);
            this.grpZalo.Columns = 1;
            this.grpZalo.MinColumnWidth = 120;
            this.grpZalo.Name = "grpZalo";
            this.grpZalo.Padding = new System.Windows.Forms.Padding(16, 14, 16, 16);
            this.grpZalo.RowGap = 2;
            this.grpZalo.ShowCard = true;
            this.grpZalo.Size = new System.Drawing.Size(300, 200);
            this.grpZalo.TabIndex = 39;
            this.grpZalo.Title = "Zalo";
            this.grpZalo.TitleColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.grpZalo.TitleFont = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            //
            // stkRight
            //
            this.stkRight.Controls.Add(this.grpLogo);
            this.stkRight.Controls.Add(this.grpSharedFolder);
            this.stkRight.Controls.Add(this.grpZalo);
            this.stkRight.MinColumnWidth = 260;
            this.stkRight.Name = "stkRight";
            this.stkRight.Size = new System.Drawing.Size(340, 600);
            this.stkRight.TabIndex = 40;
            //
            // stkMain
            //
            this.stkMain.Columns = 2;
            this.stkMain.Controls.Add(this.stkLeft);
            this.stkMain.Controls.Add(this.stkRight);
            this.stkMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.stkMain.MinColumnWidth = 320;
            this.stkMain.Name = "stkMain";
            this.stkMain.Padding = new System.Windows.Forms.Padding(8, 0, 8, 8);
            this.stkMain.Size = new System.Drawing.Size(340, 600);
            this.stkMain.TabIndex = 41;
            //
            // pnlBody
            //
            this.pnlBody.AutoScroll = true;
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.stkMain);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(920, 640);
            this.pnlBody.TabIndex = 42;
            //
            // PanelPrintReportSetting
            //
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.pnlBody);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Name = "PanelPrintReportSetting";
            this.Size = new System.Drawing.Size(920, 640);
            this.Load += new System.EventHandler(this.AppReportSetting_Load);
            this.pnlBody.ResumeLayout(false);
            this.stkMain.ResumeLayout(false);
            this.stkRight.ResumeLayout(false);
            this.grpZalo.ResumeLayout(false);
            this.pnlFileZalo.ResumeLayout(false);
            this.grpSharedFolder.ResumeLayout(false);
            this.pnlFolderActions.ResumeLayout(false);
            this.pnlImageRoot.ResumeLayout(false);
            this.pnlBaoCaoRoot.ResumeLayout(false);
            this.grpLogo.ResumeLayout(false);
            this.pnlLogo.ResumeLayout(false);
            this.stkLeft.ResumeLayout(false);
            this.grpCompanyInfoExtra.ResumeLayout(false);
            this.pnlCompanyActions.ResumeLayout(false);
            this.grpCompanyInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TextEditor txtGiamDoc;
        private TextEditor txtKeToanTruong;
        private TextEditor txtThuKho;
        private TextEditor txtThuQuy;
        private TextEditor txtNguoiInPhieu;
        private SydaraFieldGrid grpCompanyInfo;
        private TextEditor txtField1;
        private TextEditor txtField2;
        private TextEditor txtField3;
        private TextEditor txtField4;
        private TextEditor txtField5;
        private Label lblCompanyHint;
        private NormalButton btnF4;
        private Panel pnlCompanyActions;
        private SydaraFieldGrid grpCompanyInfoExtra;
        private SydaraFieldStack stkLeft;
        private PictureBox picLogoR;
        private SecondaryButton btnChonLogo;
        private Label lblLogoHint;
        private Panel pnlLogo;
        private SydaraFieldGrid grpLogo;
        private Label lblBaoCaoRoot;
        private TextEditor txtBaoCaoRoot;
        private SecondaryButton btnSharedBaoCaoRoot;
        private Panel pnlBaoCaoRoot;
        private Label lblImageRoot;
        private TextEditor txtImageRoot;
        private SecondaryButton btnImageRoot;
        private Panel pnlImageRoot;
        private SecondaryButton btnSysReport;
        private NormalButton btnSaveSharedFolder;
        private Panel pnlFolderActions;
        private SydaraFieldGrid grpSharedFolder;
        private Label label1;
        private TextEditor txtFileZalo;
        private SecondaryButton btnOpenFileZalo;
        private Panel pnlFileZalo;
        private Label lblZaloHint;
        private SydaraFieldGrid grpZalo;
        private SydaraFieldStack stkRight;
        private SydaraFieldStack stkMain;
        private Panel pnlBody;
    }
}
