namespace PrineVo.Reports
{
    partial class frmReport
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cboDSReport = new MetroFramework.Controls.MetroComboBox();
            this.lblSetPrinterDefault = new System.Windows.Forms.Label();
            this.lblCloseAfterPrint = new System.Windows.Forms.Label();
            this.numSoLanIn = new System.Windows.Forms.NumericUpDown();
            this.lblSoLanIn = new System.Windows.Forms.Label();
            this.btnPreview = new FontAwesome.Sharp.NormalButton();
            this.cboMayIn = new MetroFramework.Controls.MetroComboBox();
            this.btnClose = new FontAwesome.Sharp.SecondaryButton();
            this.btnEdit = new FontAwesome.Sharp.NormalButton();
            this.btnPrint = new FontAwesome.Sharp.NormalButton();
            this.btnExport = new FontAwesome.Sharp.NormalButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnExportPdf = new FontAwesome.Sharp.NormalButton();
            this.prvPreviewReport = new FastReport.Preview.PreviewControl();
            this.btnDefaultTemplate = new FontAwesome.Sharp.NormalButton();
            this.lblPagePrint = new System.Windows.Forms.Label();
            this.txtPagePrint = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.cboPaperSize = new MetroFramework.Controls.MetroComboBox();
            this.btnSenEmail = new FontAwesome.Sharp.NormalButton();
            this.btnSendZalo = new MetroFramework.Controls.MetroLink();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnUpload = new FontAwesome.Sharp.NormalButton();
            this.togCloseAfterPrint = new MetroFramework.Controls.Toggle();
            this.togSetPrinterDefault = new MetroFramework.Controls.Toggle();
            this.txtEmailNhan = new SydaraTextBox();
            this.cboChiNhanh = new SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboDSReport
            // 
            this.cboDSReport.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboDSReport.FormattingEnabled = true;
            this.cboDSReport.ItemHeight = 19;
            this.cboDSReport.Location = new System.Drawing.Point(294, 40);
            this.cboDSReport.Name = "cboDSReport";
            this.cboDSReport.Size = new System.Drawing.Size(350, 25);
            this.cboDSReport.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboDSReport.TabIndex = 1;
            this.cboDSReport.UseSelectable = true;
            this.cboDSReport.UseStyleColors = true;
            this.cboDSReport.SelectedIndexChanged += new System.EventHandler(this.cboDSReport_SelectedIndexChanged);
            // 
            // lblSetPrinterDefault
            // 
            this.lblSetPrinterDefault.AutoSize = true;
            this.lblSetPrinterDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSetPrinterDefault.Location = new System.Drawing.Point(17, 39);
            this.lblSetPrinterDefault.Name = "lblSetPrinterDefault";
            this.lblSetPrinterDefault.Size = new System.Drawing.Size(126, 16);
            this.lblSetPrinterDefault.TabIndex = 13;
            this.lblSetPrinterDefault.Text = "Đặt máy in mặc định";
            // 
            // lblCloseAfterPrint
            // 
            this.lblCloseAfterPrint.AutoSize = true;
            this.lblCloseAfterPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCloseAfterPrint.Location = new System.Drawing.Point(3, 12);
            this.lblCloseAfterPrint.Name = "lblCloseAfterPrint";
            this.lblCloseAfterPrint.Size = new System.Drawing.Size(140, 16);
            this.lblCloseAfterPrint.TabIndex = 11;
            this.lblCloseAfterPrint.Text = "Đóng cửa sổ sau khi in";
            // 
            // numSoLanIn
            // 
            this.numSoLanIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numSoLanIn.Location = new System.Drawing.Point(721, 9);
            this.numSoLanIn.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSoLanIn.Name = "numSoLanIn";
            this.numSoLanIn.Size = new System.Drawing.Size(56, 22);
            this.numSoLanIn.TabIndex = 2;
            this.numSoLanIn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSoLanIn.ValueChanged += new System.EventHandler(this.numSoLanIn_ValueChanged);
            // 
            // lblSoLanIn
            // 
            this.lblSoLanIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSoLanIn.AutoSize = true;
            this.lblSoLanIn.Location = new System.Drawing.Point(657, 13);
            this.lblSoLanIn.Name = "lblSoLanIn";
            this.lblSoLanIn.Size = new System.Drawing.Size(58, 16);
            this.lblSoLanIn.TabIndex = 2;
            this.lblSoLanIn.Text = "Số lần in";
            // 
            // btnPreview
            // 
            this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPreview.BackColor = System.Drawing.Color.White;
            this.btnPreview.BorderRadius = 5;
            this.btnPreview.BorderSize = 1;
            this.btnPreview.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPreview.ForeColor = System.Drawing.Color.Gray;
            this.btnPreview.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnPreview.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnPreview.IconSize = 22;
            this.btnPreview.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPreview.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnPreview.Location = new System.Drawing.Point(778, 37);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Padding = new System.Windows.Forms.Padding(1);
            this.btnPreview.Size = new System.Drawing.Size(91, 29);
            this.btnPreview.TabIndex = 5;
            this.btnPreview.Text = "Xem in";
            this.btnPreview.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPreview.UseVisualStyleBackColor = false;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // cboMayIn
            // 
            this.cboMayIn.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboMayIn.FormattingEnabled = true;
            this.cboMayIn.ItemHeight = 19;
            this.cboMayIn.Location = new System.Drawing.Point(294, 9);
            this.cboMayIn.Name = "cboMayIn";
            this.cboMayIn.Size = new System.Drawing.Size(350, 25);
            this.cboMayIn.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboMayIn.TabIndex = 0;
            this.cboMayIn.UseSelectable = true;
            this.cboMayIn.UseStyleColors = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.White;
            this.btnClose.BorderRadius = 5;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnClose.IconColor = System.Drawing.Color.DarkGray;
            this.btnClose.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnClose.IconSize = 22;
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnClose.Location = new System.Drawing.Point(1238, 9);
            this.btnClose.Name = "btnClose";
            this.btnClose.Padding = new System.Windows.Forms.Padding(1);
            this.btnClose.Size = new System.Drawing.Size(38, 33);
            this.btnClose.TabIndex = 9;
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.BackColor = System.Drawing.Color.White;
            this.btnEdit.BorderRadius = 5;
            this.btnEdit.BorderSize = 1;
            this.btnEdit.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEdit.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnEdit.ForeColor = System.Drawing.Color.Gray;
            this.btnEdit.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.btnEdit.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEdit.IconSize = 22;
            this.btnEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEdit.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            this.btnEdit.Location = new System.Drawing.Point(1136, 34);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Padding = new System.Windows.Forms.Padding(1);
            this.btnEdit.Size = new System.Drawing.Size(123, 33);
            this.btnEdit.TabIndex = 8;
            this.btnEdit.Text = "Sửa mẫu in";
            this.btnEdit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEdit.UseVisualStyleBackColor = false;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.BackColor = System.Drawing.Color.White;
            this.btnPrint.BorderRadius = 5;
            this.btnPrint.BorderSize = 1;
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.ForeColor = System.Drawing.Color.Gray;
            this.btnPrint.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnPrint.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnPrint.IconSize = 22;
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.Kind = FontAwesome.Sharp.ButtonKind.BtnF9;
            this.btnPrint.Location = new System.Drawing.Point(657, 36);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Padding = new System.Windows.Forms.Padding(1);
            this.btnPrint.Size = new System.Drawing.Size(112, 30);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "In ra máy in";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.BackColor = System.Drawing.Color.White;
            this.btnExport.BorderRadius = 5;
            this.btnExport.BorderSize = 1;
            this.btnExport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = System.Drawing.Color.Gray;
            this.btnExport.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnExport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExport.IconSize = 22;
            this.btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExport.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnExport.Location = new System.Drawing.Point(1011, 36);
            this.btnExport.Name = "btnExport";
            this.btnExport.Padding = new System.Windows.Forms.Padding(1);
            this.btnExport.Size = new System.Drawing.Size(119, 30);
            this.btnExport.TabIndex = 6;
            this.btnExport.Text = "Xuất Excel";
            this.btnExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(242, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Máy in";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(230, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 16);
            this.label3.TabIndex = 12;
            this.label3.Text = "Báo cáo";
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-26, 45);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(1332, 1);
            this.lblLine.TabIndex = 16;
            // 
            // btnExportPdf
            // 
            this.btnExportPdf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportPdf.BackColor = System.Drawing.Color.White;
            this.btnExportPdf.BorderRadius = 5;
            this.btnExportPdf.BorderSize = 1;
            this.btnExportPdf.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnExportPdf.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportPdf.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportPdf.ForeColor = System.Drawing.Color.Gray;
            this.btnExportPdf.IconChar = FontAwesome.Sharp.IconChar.FilePdf;
            this.btnExportPdf.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportPdf.IconSize = 22;
            this.btnExportPdf.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportPdf.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnExportPdf.Location = new System.Drawing.Point(896, 37);
            this.btnExportPdf.Name = "btnExportPdf";
            this.btnExportPdf.Padding = new System.Windows.Forms.Padding(1);
            this.btnExportPdf.Size = new System.Drawing.Size(101, 29);
            this.btnExportPdf.TabIndex = 18;
            this.btnExportPdf.Text = "Xuất Pdf";
            this.btnExportPdf.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExportPdf.UseVisualStyleBackColor = false;
            this.btnExportPdf.Click += new System.EventHandler(this.btnExportPdf_Click);
            // 
            // prvPreviewReport
            // 
            this.prvPreviewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.prvPreviewReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.prvPreviewReport.Buttons = ((FastReport.PreviewButtons)((((((((((( FastReport.PreviewButtons.Print | FastReport.PreviewButtons.Open) 
            | FastReport.PreviewButtons.Save) 
            | FastReport.PreviewButtons.Email) 
            | FastReport.PreviewButtons.Find) 
            | FastReport.PreviewButtons.Zoom) 
            | FastReport.PreviewButtons.Outline) 
            | FastReport.PreviewButtons.PageSetup) 
            | FastReport.PreviewButtons.Edit) 
            | FastReport.PreviewButtons.Watermark) 
            | FastReport.PreviewButtons.Navigator)));
            this.prvPreviewReport.FastScrolling = true;
            this.prvPreviewReport.Font = new System.Drawing.Font("Tahoma", 8F);
            this.prvPreviewReport.Location = new System.Drawing.Point(4, 120);
            this.prvPreviewReport.Margin = new System.Windows.Forms.Padding(4);
            this.prvPreviewReport.Name = "prvPreviewReport";
            this.prvPreviewReport.PageOffset = new System.Drawing.Point(10, 10);
            this.prvPreviewReport.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.prvPreviewReport.SaveInitialDirectory = null;
            this.prvPreviewReport.Size = new System.Drawing.Size(1270, 402);
            this.prvPreviewReport.TabIndex = 101;
            this.prvPreviewReport.UIStyle = (FastReport.Utils.UIStyle)3;
            // 
            // btnDefaultTemplate
            // 
            this.btnDefaultTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDefaultTemplate.BackColor = System.Drawing.Color.White;
            this.btnDefaultTemplate.BorderRadius = 5;
            this.btnDefaultTemplate.BorderSize = 1;
            this.btnDefaultTemplate.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnDefaultTemplate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefaultTemplate.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDefaultTemplate.ForeColor = System.Drawing.Color.Gray;
            this.btnDefaultTemplate.IconChar = FontAwesome.Sharp.IconChar.Star;
            this.btnDefaultTemplate.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDefaultTemplate.IconSize = 22;
            this.btnDefaultTemplate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDefaultTemplate.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnDefaultTemplate.Location = new System.Drawing.Point(1075, 10);
            this.btnDefaultTemplate.Name = "btnDefaultTemplate";
            this.btnDefaultTemplate.Padding = new System.Windows.Forms.Padding(1);
            this.btnDefaultTemplate.Size = new System.Drawing.Size(145, 30);
            this.btnDefaultTemplate.TabIndex = 18;
            this.btnDefaultTemplate.Text = "Mặc định mẫu in";
            this.btnDefaultTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDefaultTemplate.UseVisualStyleBackColor = false;
            this.btnDefaultTemplate.Click += new System.EventHandler(this.btnDefaultTemplate_Click);
            // 
            // lblPagePrint
            // 
            this.lblPagePrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPagePrint.AutoSize = true;
            this.lblPagePrint.Location = new System.Drawing.Point(796, 10);
            this.lblPagePrint.Name = "lblPagePrint";
            this.lblPagePrint.Size = new System.Drawing.Size(59, 16);
            this.lblPagePrint.TabIndex = 2;
            this.lblPagePrint.Text = "Trang in ";
            this.toolTip1.SetToolTip(this.lblPagePrint, "in nhiều trang vd in 3 trang 3, 5,7   : 3,5,7\r\nin danh sách trang vd từ 1 đến 12  :  1-12\r\n");
            // 
            // txtPagePrint
            // 
            this.txtPagePrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPagePrint.Location = new System.Drawing.Point(857, 7);
            this.txtPagePrint.Name = "txtPagePrint";
            this.txtPagePrint.Size = new System.Drawing.Size(59, 22);
            this.txtPagePrint.TabIndex = 102;
            this.toolTip1.SetToolTip(this.txtPagePrint, "in nhiều trang vd in 3 trang 3, 5,7   : 3,5,7\r\nin danh sách trang vd từ 1 đến 12  :  1-12");
            // 
            // toolTip1
            // 
            this.toolTip1.ForeColor = System.Drawing.Color.Red;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(925, 11);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 16);
            this.label4.TabIndex = 104;
            this.label4.Text = "Khổ giấy";
            this.label4.Visible = false;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // cboPaperSize
            // 
            this.cboPaperSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboPaperSize.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboPaperSize.FormattingEnabled = true;
            this.cboPaperSize.ItemHeight = 19;
            this.cboPaperSize.Items.AddRange(new object[] {
            "Mặc định",
            "A4",
            "A5"});
            this.cboPaperSize.Location = new System.Drawing.Point(990, 6);
            this.cboPaperSize.Name = "cboPaperSize";
            this.cboPaperSize.Size = new System.Drawing.Size(85, 25);
            this.cboPaperSize.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboPaperSize.TabIndex = 103;
            this.cboPaperSize.UseSelectable = true;
            this.cboPaperSize.UseStyleColors = true;
            this.cboPaperSize.Visible = false;
            this.cboPaperSize.SelectedIndexChanged += new System.EventHandler(this.cboPaperSize_SelectedIndexChanged);
            // 
            // btnSenEmail
            // 
            this.btnSenEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSenEmail.BackColor = System.Drawing.Color.White;
            this.btnSenEmail.BorderRadius = 5;
            this.btnSenEmail.BorderSize = 1;
            this.btnSenEmail.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSenEmail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSenEmail.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSenEmail.ForeColor = System.Drawing.Color.Gray;
            this.btnSenEmail.IconChar = FontAwesome.Sharp.IconChar.Envelope;
            this.btnSenEmail.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSenEmail.IconSize = 22;
            this.btnSenEmail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSenEmail.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnSenEmail.Location = new System.Drawing.Point(838, 9);
            this.btnSenEmail.Name = "btnSenEmail";
            this.btnSenEmail.Padding = new System.Windows.Forms.Padding(1);
            this.btnSenEmail.Size = new System.Drawing.Size(111, 30);
            this.btnSenEmail.TabIndex = 105;
            this.btnSenEmail.Text = "Gủi Email";
            this.btnSenEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSenEmail.UseVisualStyleBackColor = false;
            this.btnSenEmail.Click += new System.EventHandler(this.btnSenEmail_Click);
            // 
            // btnSendZalo
            // 
            this.btnSendZalo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendZalo.DisplayFocus = true;
            this.btnSendZalo.Image = global::PrineVo.Properties.Resources.zalo;
            this.btnSendZalo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSendZalo.ImageSize = 28;
            this.btnSendZalo.Location = new System.Drawing.Point(958, 10);
            this.btnSendZalo.Name = "btnSendZalo";
            this.btnSendZalo.NoFocusImage = global::PrineVo.Properties.Resources.zalo;
            this.btnSendZalo.Size = new System.Drawing.Size(88, 30);
            this.btnSendZalo.TabIndex = 105;
            this.btnSendZalo.Text = "Gủi Zalo";
            this.btnSendZalo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSendZalo.UseSelectable = true;
            this.btnSendZalo.Click += new System.EventHandler(this.btnSendZalo_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.btnUpload);
            this.panel1.Controls.Add(this.lblSetPrinterDefault);
            this.panel1.Controls.Add(this.lblSoLanIn);
            this.panel1.Controls.Add(this.togCloseAfterPrint);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.togSetPrinterDefault);
            this.panel1.Controls.Add(this.btnPrint);
            this.panel1.Controls.Add(this.lblCloseAfterPrint);
            this.panel1.Controls.Add(this.cboMayIn);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.cboDSReport);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnPreview);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.cboPaperSize);
            this.panel1.Controls.Add(this.lblPagePrint);
            this.panel1.Controls.Add(this.txtPagePrint);
            this.panel1.Controls.Add(this.numSoLanIn);
            this.panel1.Controls.Add(this.btnExportPdf);
            this.panel1.Location = new System.Drawing.Point(13, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1267, 69);
            this.panel1.TabIndex = 107;
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpload.BackColor = System.Drawing.Color.White;
            this.btnUpload.BorderRadius = 5;
            this.btnUpload.BorderSize = 1;
            this.btnUpload.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpload.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpload.ForeColor = System.Drawing.Color.Gray;
            this.btnUpload.IconChar = FontAwesome.Sharp.IconChar.Edit;
            this.btnUpload.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpload.IconSize = 22;
            this.btnUpload.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpload.Kind = FontAwesome.Sharp.ButtonKind.BtnF2;
            this.btnUpload.Location = new System.Drawing.Point(1135, 1);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Padding = new System.Windows.Forms.Padding(1);
            this.btnUpload.Size = new System.Drawing.Size(124, 31);
            this.btnUpload.TabIndex = 105;
            this.btnUpload.Text = "Upload mẫu in";
            this.btnUpload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnUpload.UseVisualStyleBackColor = false;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // togCloseAfterPrint
            // 
            this.togCloseAfterPrint.BackColor = System.Drawing.Color.Transparent;
            this.togCloseAfterPrint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togCloseAfterPrint.Location = new System.Drawing.Point(159, 9);
            this.togCloseAfterPrint.MinimumSize = new System.Drawing.Size(40, 22);
            this.togCloseAfterPrint.Name = "togCloseAfterPrint";
            this.togCloseAfterPrint.Size = new System.Drawing.Size(40, 22);
            this.togCloseAfterPrint.TabIndex = 4;
            this.togCloseAfterPrint.UseVisualStyleBackColor = false;
            this.togCloseAfterPrint.CheckedChanged += new System.EventHandler(this.togCloseAfterPrint_CheckedChanged);
            // 
            // togSetPrinterDefault
            // 
            this.togSetPrinterDefault.BackColor = System.Drawing.Color.Transparent;
            this.togSetPrinterDefault.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togSetPrinterDefault.Location = new System.Drawing.Point(159, 34);
            this.togSetPrinterDefault.MinimumSize = new System.Drawing.Size(40, 22);
            this.togSetPrinterDefault.Name = "togSetPrinterDefault";
            this.togSetPrinterDefault.Size = new System.Drawing.Size(40, 22);
            this.togSetPrinterDefault.TabIndex = 7;
            this.togSetPrinterDefault.UseVisualStyleBackColor = false;
            this.togSetPrinterDefault.CheckedChanged += new System.EventHandler(this.togSetPrinterDefault_CheckedChanged);
            // 
            // txtEmailNhan
            // 
            this.txtEmailNhan.aaForeColor = System.Drawing.Color.Black;
            this.txtEmailNhan.aaMultiline = false;
            this.txtEmailNhan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailNhan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmailNhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailNhan.BackColor = System.Drawing.Color.Transparent;
            this.txtEmailNhan.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailNhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailNhan.Label = "Email nhận";
            this.txtEmailNhan.Location = new System.Drawing.Point(413, 12);
            this.txtEmailNhan.MaxLength = 0;
            this.txtEmailNhan.Name = "txtEmailNhan";
            this.txtEmailNhan.PasswordChar = '\0';
            this.txtEmailNhan.Size = new System.Drawing.Size(419, 25);
            this.txtEmailNhan.TabIndex = 106;
            // 
            // cboChiNhanh
            // 
            this.cboChiNhanh.aaLabel = "Chi nhánh";
            this.cboChiNhanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboChiNhanh.BackColor = System.Drawing.Color.White;
            this.cboChiNhanh.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboChiNhanh.Label = "Chi nhánh";
            this.cboChiNhanh.Location = new System.Drawing.Point(197, 12);
            this.cboChiNhanh.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboChiNhanh.Name = "cboChiNhanh";
            this.cboChiNhanh.Size = new System.Drawing.Size(206, 25);
            this.cboChiNhanh.TabIndex = 14;
            // 
            // frmReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(1281, 529);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtEmailNhan);
            this.Controls.Add(this.btnSendZalo);
            this.Controls.Add(this.btnSenEmail);
            this.Controls.Add(this.btnDefaultTemplate);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.cboChiNhanh);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.prvPreviewReport);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = global::PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1081, 529);
            this.Name = "frmReport";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.Text = "Xem Báo Cáo";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReport_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private MetroFramework.Controls.MetroComboBox cboMayIn;
        private MetroFramework.Controls.MetroComboBox cboDSReport;
        private System.Windows.Forms.NumericUpDown numSoLanIn;
        private System.Windows.Forms.Label lblSoLanIn;
        private FontAwesome.Sharp.SecondaryButton btnClose;
        private FontAwesome.Sharp.NormalButton btnEdit;
        private FontAwesome.Sharp.NormalButton btnPrint;
        private FontAwesome.Sharp.NormalButton btnExport;
        private FontAwesome.Sharp.NormalButton btnPreview;
        private MetroFramework.Controls.Toggle togCloseAfterPrint;
        private System.Windows.Forms.Label lblCloseAfterPrint;
        private System.Windows.Forms.Label lblSetPrinterDefault;
        private MetroFramework.Controls.Toggle togSetPrinterDefault;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private SydaraComboBox cboChiNhanh;
        public System.Windows.Forms.Label lblLine;
        private FontAwesome.Sharp.NormalButton btnExportPdf;
        private FastReport.Preview.PreviewControl prvPreviewReport;
        private FontAwesome.Sharp.NormalButton btnDefaultTemplate;
        private System.Windows.Forms.Label lblPagePrint;
        private System.Windows.Forms.TextBox txtPagePrint;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label4;
        private MetroFramework.Controls.MetroComboBox cboPaperSize;
        private FontAwesome.Sharp.NormalButton btnSenEmail;
        private SydaraTextBox txtEmailNhan;
        private MetroFramework.Controls.MetroLink btnSendZalo;
        private System.Windows.Forms.Panel panel1;
        private FontAwesome.Sharp.NormalButton btnUpload;
    }
}
