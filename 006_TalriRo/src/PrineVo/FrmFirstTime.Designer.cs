using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    partial class FrmFirstTime
    {
        private System.Windows.Forms.FlowLayoutPanel flpDatabases;
        private System.Windows.Forms.Label label1;
        private SydaraTextBox txtCompany;
        private SydaraTextBox txtEmail;
        private SydaraTextBox txtAddress;
        private SydaraTextBox txtTel;
        private MetroFramework.Controls.MetroGroupBox metroGroupBox1;
        private MetroFramework.Controls.MetroGroupBox metroGroupBox2;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.IContainer components = null;

        private FontAwesome.Sharp.NormalButton btnF4;
        private PictureBox picLoading;

        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmFirstTime));
            this.flpDatabases = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCompany = new SydaraTextBox();
            this.txtEmail = new SydaraTextBox();
            this.txtAddress = new SydaraTextBox();
            this.txtTel = new SydaraTextBox();
            this.metroGroupBox1 = new MetroFramework.Controls.MetroGroupBox();
            this.metroGroupBox2 = new MetroFramework.Controls.MetroGroupBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picLoading = new System.Windows.Forms.PictureBox();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.metroGroupBox1.SuspendLayout();
            this.metroGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // flpDatabases
            // 
            this.flpDatabases.Dock = DockStyle.Fill;
            this.flpDatabases.FlowDirection = FlowDirection.TopDown;
            this.flpDatabases.Location = new Point(3, 22); 
            this.flpDatabases.Name = "flpDatabases";
            this.flpDatabases.Padding = new Padding(11); 
            this.flpDatabases.Size = new Size(751, 339);
            this.flpDatabases.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = Color.White;
            this.label1.Font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163))); 
            this.label1.ForeColor = Color.FromArgb(255, 128, 0); 
            this.label1.Location = new Point(0, 1);
            this.label1.Name = "label1";
            this.label1.Size = new Size(768, 49);
            this.label1.TabIndex = 71;
            this.label1.Text = "Phần mềm quản lý Sydara";
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtCompany
            // 
            this.txtCompany.aaAllowNull = false;
            this.txtCompany.aaForeColor = SystemColors.WindowText;
            this.txtCompany.aaLabelWidth = 90;
            this.txtCompany.AllowEdit = true;
            this.txtCompany.aaTextAlign = HorizontalAlignment.Left;
            this.txtCompany.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtCompany.AutoSizeMode = AutoSizeMode.GrowAndShrink; 
            this.txtCompany.BackColor = Color.White;
            this.txtCompany.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); 
            this.txtCompany.Label = "Tên công ty";
            this.txtCompany.Location = new Point(5, 36); 
            this.txtCompany.Margin = new Padding(3, 2, 3, 2); 
            this.txtCompany.Name = "txtCompany";
            this.txtCompany.AllowEdit = true;
            this.txtCompany.Size = new Size(753, 28); 
            this.txtCompany.TabIndex = 0;
            // 
            // txtEmail
            // 
            this.txtEmail.aaAllowNull = false;
            this.txtEmail.aaForeColor = SystemColors.WindowText;
            this.txtEmail.aaLabelWidth = 90;
            this.txtEmail.AllowEdit = true;
            this.txtEmail.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmail.AutoSizeMode = AutoSizeMode.GrowAndShrink; 
            this.txtEmail.BackColor = Color.White;
            this.txtEmail.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); 
            this.txtEmail.Label = "Email";
            this.txtEmail.Location = new Point(5, 97);
            this.txtEmail.Margin = new Padding(3, 2, 3, 2); 
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.AllowEdit = true;
            this.txtEmail.Size = new Size(399, 27);
            this.txtEmail.TabIndex = 2;
            // 
            // txtAddress
            // 
            this.txtAddress.aaForeColor = SystemColors.WindowText;
            this.txtAddress.aaLabelWidth = 90;
            this.txtAddress.AllowEdit = true;
            this.txtAddress.aaTextAlign = HorizontalAlignment.Left;
            this.txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtAddress.AutoSizeMode = AutoSizeMode.GrowAndShrink; 
            this.txtAddress.BackColor = Color.White;
            this.txtAddress.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); 
            this.txtAddress.Label = "Địa chỉ";
            this.txtAddress.Location = new Point(5, 67); 
            this.txtAddress.Margin = new Padding(3, 2, 3, 2); 
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.AllowEdit = true;
            this.txtAddress.Size = new Size(753, 28); 
            this.txtAddress.TabIndex = 1;
            // 
            // txtTel
            // 
            this.txtTel.aaAllowNull = false;
            this.txtTel.aaForeColor = SystemColors.WindowText;
            this.txtTel.aaLabelWidth = 70;
            this.txtTel.AllowEdit = true;
            this.txtTel.aaTextAlign = HorizontalAlignment.Left;
            this.txtTel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTel.AutoSizeMode = AutoSizeMode.GrowAndShrink; 
            this.txtTel.BackColor = Color.White;
            this.txtTel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); 
            this.txtTel.Label = "Điện thoại";
            this.txtTel.Location = new Point(406, 96);
            this.txtTel.Margin = new Padding(3, 2, 3, 2); 
            this.txtTel.Name = "txtTel";
            this.txtTel.AllowEdit = true;
            this.txtTel.Size = new Size(352, 28);
            this.txtTel.TabIndex = 3;
            // 
            // metroGroupBox1
            // 
            this.metroGroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.metroGroupBox1.BackColor = Color.FromArgb(255, 255, 255);
            this.metroGroupBox1.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.UseThemeColors;
            this.metroGroupBox1.Controls.Add(this.txtCompany);
            this.metroGroupBox1.Controls.Add(this.txtEmail);
            this.metroGroupBox1.Controls.Add(this.txtTel);
            this.metroGroupBox1.Controls.Add(this.txtAddress);
            this.metroGroupBox1.DrawBottomLine = false;
            this.metroGroupBox1.DrawShadows = false;
            this.metroGroupBox1.Font = new Font("Segoe UI Light", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.metroGroupBox1.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.metroGroupBox1.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.metroGroupBox1.ForeColor = Color.FromArgb(0, 174, 219); 
            this.metroGroupBox1.Location = new Point(3, 52); 
            this.metroGroupBox1.Name = "metroGroupBox1";
            this.metroGroupBox1.PaintDefault = false;
            this.metroGroupBox1.Size = new Size(761, 131); 
            this.metroGroupBox1.Style = MetroFramework.MetroColorStyle.Blue;
            this.metroGroupBox1.StyleManager = null;
            this.metroGroupBox1.TabIndex = 1502;
            this.metroGroupBox1.TabStop = false;
            this.metroGroupBox1.Text = "Thông tin công ty";
            this.metroGroupBox1.Theme = MetroFramework.MetroThemeStyle.Light;
            this.metroGroupBox1.UseStyleColors = true;
            // 
            // metroGroupBox2
            // 
            this.metroGroupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.metroGroupBox2.BackColor = Color.FromArgb(255, 255, 255);
            this.metroGroupBox2.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Round;
            this.metroGroupBox2.Controls.Add(this.flpDatabases);
            this.metroGroupBox2.DrawBottomLine = true;
            this.metroGroupBox2.DrawShadows = true;
            this.metroGroupBox2.Font = new Font("Segoe UI Light", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.metroGroupBox2.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.metroGroupBox2.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.metroGroupBox2.ForeColor = Color.FromArgb(0, 174, 219); 
            this.metroGroupBox2.Location = new Point(6, 190); 
            this.metroGroupBox2.Name = "metroGroupBox2";
            this.metroGroupBox2.PaintDefault = false;
            this.metroGroupBox2.Size = new Size(757, 364); 
            this.metroGroupBox2.Style = MetroFramework.MetroColorStyle.Blue;
            this.metroGroupBox2.StyleManager = null;
            this.metroGroupBox2.TabIndex = 1503;
            this.metroGroupBox2.TabStop = false;
            this.metroGroupBox2.Text = "Chọn ngành hàng bạn muốn quản lý";
            this.metroGroupBox2.Theme = MetroFramework.MetroThemeStyle.Light;
            this.metroGroupBox2.UseStyleColors = true;
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new Font("Arial", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163))); 
            this.lblStatus.ForeColor = Color.FromArgb(255, 128, 0); 
            this.lblStatus.Location = new Point(15, 563); 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(644, 29);
            this.lblStatus.TabIndex = 1504;
            //
            // picLoading
            //
            this.picLoading.BackgroundImage = global::TalriRo.Properties.Resources.loading_new;
            this.picLoading.BackgroundImageLayout = ImageLayout.Zoom;
            this.picLoading.ErrorImage = null;
            this.picLoading.InitialImage = null;
            this.picLoading.Location = new Point(375, 350); 
            this.picLoading.Name = "picLoading";
            this.picLoading.Size = new Size(48, 38);
            this.picLoading.TabIndex = 1506;
            this.picLoading.TabStop = false; 
            this.picLoading.Visible = false; 
            //
            // btnF4
            //
            this.btnF4.BackColor = Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = Color.FromArgb(0, 122, 204); 
            this.btnF4.FlatStyle = FlatStyle.Flat;
            this.btnF4.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))); 
            this.btnF4.ForeColor = Color.Gray; 
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconColor = Color.FromArgb(0, 122, 204); 
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.Save;
            this.btnF4.Location = new Point(664, 560); 
            this.btnF4.Margin = new Padding(2, 0, 2, 1); 
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new Padding(1);
            this.btnF4.Size = new Size(79, 34); 
            this.btnF4.TabIndex = 1505;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // FrmFirstTime
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F); 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(767, 601); 
            this.Controls.Add(this.picLoading);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.metroGroupBox2);
            this.Controls.Add(this.metroGroupBox1);
            this.Controls.Add(this.label1);
            this.Font = new Font("Arial", 11F);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFirstTime";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmFirstTime_Load);
            this.metroGroupBox1.ResumeLayout(false);
            this.metroGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLoading)).EndInit(); 
            this.ResumeLayout(false);
        }
    }
}
