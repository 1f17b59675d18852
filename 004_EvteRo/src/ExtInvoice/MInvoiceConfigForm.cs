/*
 * Windows form for editing the M-Invoice connection setting. On load it copies the stored setting
 * from its adapter into the checkbox and text boxes. On save it reads them back, persists them
 * through the same adapter and shows a confirmation. Toggling the production checkbox overwrites
 * the query API box with the matching preset endpoint, so a hand-typed value there is lost.
 */
using Newtonsoft.Json;

using PrineVo;
using static PrineVo.Views;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.ExtInvoice
{
    public class MInvoiceConfigForm : SydaraForm
    {
        private Label lblTokenGetInvoice;
        private TextBox txtTokenGetInvoice;
        private TextBox txtTokenCreateInvoice;
        private Label lblTokenCreateInvoice;
        private GroupBox grpGetInvoice;
        private GroupBox grpCreateInvoice;
        private FontAwesome.Sharp.NormalButton btnSave;
        private FontAwesome.Sharp.SecondaryButton btnTest;
        private TextBox txtApiGetInvoice;
        private Label label1;
        private TextBox txtApiCreateInvoice;
        private Label lblApiCreateInvoice;
        private AdaCheckBox chkProd;
        /// <summary>
        /// The adapter keeps no instance state, so every GetSetting call reads storage again.
        /// </summary>
        private MInvoiceSettingAdapter adapter = new MInvoiceSettingAdapter();
        private System.ComponentModel.IContainer components = null;
        public MInvoiceConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Every property is overwritten from the controls, so the stored values fetched first
        /// never survive into the result.
        /// </summary>
        private MInvoiceSetting GetFromControl()
        {
            var setting = adapter.GetSetting();
            setting.Prod = chkProd.Checked;
            setting.ApiGet = txtApiGetInvoice.Text;
            setting.TokenGet = txtTokenGetInvoice.Text;
            setting.ApiCreate = txtApiCreateInvoice.Text;
            setting.TokenCreate = txtTokenCreateInvoice.Text;
            return setting;
        }

        private void MInvoiceConfig_Load(object sender, EventArgs e)
        {
            var setting = adapter.GetSetting();
            // This runs before the text boxes are filled. If it changes the checkbox, its handler
            // writes the preset query API, and the next line then replaces that with the stored
            // value.
            chkProd.Checked = setting.Prod;
            txtApiGetInvoice.Text = setting.ApiGet;
            txtTokenGetInvoice.Text = setting.TokenGet;
            txtApiCreateInvoice.Text = setting.ApiCreate;
            txtTokenCreateInvoice.Text = setting.TokenCreate;
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            var setting = GetFromControl();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
             OnSaveData();
        }

        /// <summary>
        /// Save's return value is ignored, so the confirmation shows whenever Save returns without
        /// throwing.
        /// </summary>
        public override void OnSaveData()
        {
            var setting = GetFromControl();
            adapter.Save(setting);
            Msg.SaveOk();
        }

        /// <summary>
        /// This also fires during load whenever the stored Prod flips the checkbox.
        /// </summary>
        private void chkProd_CheckedChanged(object sender, EventArgs e)
        {
            txtApiGetInvoice.Text = MInvoiceSetting.BuildApiGet(chkProd.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTokenGetInvoice = new Label();
            this.txtTokenGetInvoice = new TextBox();
            this.txtTokenCreateInvoice = new TextBox();
            this.lblTokenCreateInvoice = new Label();
            this.grpGetInvoice = new GroupBox();
            this.grpCreateInvoice = new GroupBox();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.btnTest = new FontAwesome.Sharp.SecondaryButton();
            this.txtApiGetInvoice = new TextBox();
            this.label1 = new Label();
            this.txtApiCreateInvoice = new TextBox();
            this.lblApiCreateInvoice = new Label();
            this.chkProd = new AdaCheckBox();
            this.grpGetInvoice.SuspendLayout();
            this.grpCreateInvoice.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTokenGetInvoice
            // 
            this.lblTokenGetInvoice.AutoSize = true;
            this.lblTokenGetInvoice.Location = new Point(20, 60);
            this.lblTokenGetInvoice.Name = "lblTokenGetInvoice";
            this.lblTokenGetInvoice.Size = new Size(136, 15);
            this.lblTokenGetInvoice.TabIndex = 1504;
            this.lblTokenGetInvoice.Text = "Token truy vấn hóa đơn:";
            // 
            // txtTokenGetInvoice
            // 
            this.txtTokenGetInvoice.Location = new Point(164, 57);
            this.txtTokenGetInvoice.Name = "txtTokenGetInvoice";
            this.txtTokenGetInvoice.PasswordChar = '*';
            this.txtTokenGetInvoice.Size = new Size(489, 21);
            this.txtTokenGetInvoice.TabIndex = 1505;
            // 
            // txtTokenCreateInvoice
            // 
            this.txtTokenCreateInvoice.Location = new Point(145, 59);
            this.txtTokenCreateInvoice.Name = "txtTokenCreateInvoice";
            this.txtTokenCreateInvoice.PasswordChar = '*';
            this.txtTokenCreateInvoice.Size = new Size(508, 21);
            this.txtTokenCreateInvoice.TabIndex = 1507;
            // 
            // lblTokenCreateInvoice
            // 
            this.lblTokenCreateInvoice.AutoSize = true;
            this.lblTokenCreateInvoice.Location = new Point(25, 62);
            this.lblTokenCreateInvoice.Name = "lblTokenCreateInvoice";
            this.lblTokenCreateInvoice.Size = new Size(112, 15);
            this.lblTokenCreateInvoice.TabIndex = 1506;
            this.lblTokenCreateInvoice.Text = "Token tạo hóa đơn:";
            // 
            // grpGetInvoice
            // 
            this.grpGetInvoice.Controls.Add(this.txtApiGetInvoice);
            this.grpGetInvoice.Controls.Add(this.label1);
            this.grpGetInvoice.Controls.Add(this.txtTokenGetInvoice);
            this.grpGetInvoice.Controls.Add(this.lblTokenGetInvoice);
            this.grpGetInvoice.Location = new Point(16, 73);
            this.grpGetInvoice.Name = "grpGetInvoice";
            this.grpGetInvoice.Size = new Size(659, 92);
            this.grpGetInvoice.TabIndex = 1508;
            this.grpGetInvoice.TabStop = false;
            this.grpGetInvoice.Text = "Quản lý hóa đơn";
            // 
            // grpCreateInvoice
            // 
            this.grpCreateInvoice.Controls.Add(this.txtApiCreateInvoice);
            this.grpCreateInvoice.Controls.Add(this.lblApiCreateInvoice);
            this.grpCreateInvoice.Controls.Add(this.txtTokenCreateInvoice);
            this.grpCreateInvoice.Controls.Add(this.lblTokenCreateInvoice);
            this.grpCreateInvoice.Location = new Point(16, 182);
            this.grpCreateInvoice.Name = "grpCreateInvoice";
            this.grpCreateInvoice.Size = new Size(659, 100);
            this.grpCreateInvoice.TabIndex = 1509;
            this.grpCreateInvoice.TabStop = false;
            this.grpCreateInvoice.Text = "Hệ thống M-Invoice";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = Color.White;
            this.btnSave.BorderRadius = 5;
            this.btnSave.BorderSize = 1;
            this.btnSave.FlatAppearance.BorderColor = Color.FromArgb(0, 122, 204);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatStyle = FlatStyle.Flat;
            this.btnSave.ForeColor = Color.Gray;
            this.btnSave.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSave.IconColor = Color.FromArgb(0, 122, 204);
            this.btnSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSave.IconSize = 22;
            this.btnSave.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSave.Kind = FontAwesome.Sharp.ButtonKind.Save;
            this.btnSave.Location = new Point(584, 296);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new Padding(1);
            this.btnSave.Size = new Size(85, 34);
            this.btnSave.TabIndex = 1510;
            this.btnSave.Text = "Lưu";
            this.btnSave.TextAlign = ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnTest
            // 
            this.btnTest.BackColor = Color.White;
            this.btnTest.BorderRadius = 5;
            this.btnTest.FlatAppearance.BorderColor = Color.FromArgb(0, 122, 204);
            this.btnTest.FlatAppearance.BorderSize = 0;
            this.btnTest.FlatStyle = FlatStyle.Flat;
            this.btnTest.ForeColor = SystemColors.ActiveCaptionText;
            this.btnTest.IconChar = FontAwesome.Sharp.IconChar.SyncAlt;
            this.btnTest.IconColor = Color.DarkGray;
            this.btnTest.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTest.IconSize = 22;
            this.btnTest.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTest.Kind = FontAwesome.Sharp.ButtonKind.Refresh;
            this.btnTest.Location = new Point(431, 296);
            this.btnTest.Name = "btnTest";
            this.btnTest.Padding = new Padding(1);
            this.btnTest.Size = new Size(131, 34);
            this.btnTest.TabIndex = 1511;
            this.btnTest.Text = "Kiểm tra kết nối";
            this.btnTest.TextAlign = ContentAlignment.MiddleRight;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // txtApiGetInvoice
            // 
            this.txtApiGetInvoice.Location = new Point(164, 30);
            this.txtApiGetInvoice.Name = "txtApiGetInvoice";
            this.txtApiGetInvoice.PasswordChar = '*';
            this.txtApiGetInvoice.Size = new Size(489, 21);
            this.txtApiGetInvoice.TabIndex = 1507;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(37, 33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(119, 15);
            this.label1.TabIndex = 1506;
            this.label1.Text = "Api truy vấn hóa đơn:";
            // 
            // txtApiCreateInvoice
            // 
            this.txtApiCreateInvoice.Location = new Point(145, 26);
            this.txtApiCreateInvoice.Name = "txtApiCreateInvoice";
            this.txtApiCreateInvoice.PasswordChar = '*';
            this.txtApiCreateInvoice.Size = new Size(508, 21);
            this.txtApiCreateInvoice.TabIndex = 1509;
            // 
            // lblApiCreateInvoice
            // 
            this.lblApiCreateInvoice.AutoSize = true;
            this.lblApiCreateInvoice.Location = new Point(45, 29);
            this.lblApiCreateInvoice.Name = "lblApiCreateInvoice";
            this.lblApiCreateInvoice.Size = new Size(92, 15);
            this.lblApiCreateInvoice.TabIndex = 1508;
            this.lblApiCreateInvoice.Text = "Api tạo hóa đơn";
            // 
            // chkProd
            // 
            this.chkProd.aaLabel = "Môi trường PRO";
            this.chkProd.AutoSize = true;
            this.chkProd.BackColor = Color.White;
            this.chkProd.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkProd.Label = "Môi trường PRO";
            this.chkProd.Location = new Point(553, 54);
            this.chkProd.Margin = new Padding(4);
            this.chkProd.Name = "chkProd";
            this.chkProd.Size = new Size(120, 20);
            this.chkProd.TabIndex = 1512;
            this.chkProd.Text = "Môi trường PRO";
            this.chkProd.UseCustomBackColor = false;
            this.chkProd.UseCustomForeColor = false;
            this.chkProd.UseSelectable = false;
            this.chkProd.UseStyleColors = false;
            this.chkProd.UseVisualStyleBackColor = false;
            this.chkProd.CheckedChanged += new EventHandler(this.chkProd_CheckedChanged);
            // 
            // MInvoiceConfigForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(690, 348);
            this.Controls.Add(this.chkProd);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpCreateInvoice);
            this.Controls.Add(this.grpGetInvoice);
            this.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MInvoiceConfigForm";
            this.Padding = new Padding(12, 58, 12, 12);
            this.Text = "M Invoice - thiết lập kết nối";
            this.Load += new EventHandler(this.MInvoiceConfig_Load);
            this.Controls.SetChildIndex(this.grpGetInvoice, 0);
            this.Controls.SetChildIndex(this.grpCreateInvoice, 0);
            this.Controls.SetChildIndex(this.btnSave, 0);
            this.Controls.SetChildIndex(this.btnTest, 0);
            this.Controls.SetChildIndex(this.chkProd, 0);
            this.grpGetInvoice.ResumeLayout(false);
            this.grpGetInvoice.PerformLayout();
            this.grpCreateInvoice.ResumeLayout(false);
            this.grpCreateInvoice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
