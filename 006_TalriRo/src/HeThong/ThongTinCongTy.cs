// The company-information screen HeThong.ThongTinCongTy that ModuleHeThong lists (menu
// lblS501_ThongTinCongTy): edits the one row of dbo.CompanyInfo, the row that the print settings
// panel and the licence checker read.
using System;
using System.Data;
using System.Windows.Forms;

using PrineVo;
using static PrineVo.Views;

namespace HeThong
{
    [MenuForm("lblS501_ThongTinCongTy")]
    public class ThongTinCongTy : SydaraForm
    {
        private SydaraTextBox txtCompany;
        private SydaraTextBox txtDonViKinhDoanh;
        private SydaraTextBox txtMST;
        private SydaraTextBox txtAddress;
        private SydaraTextBox txtTel;
        private SydaraTextBox txtEmail;
        /// <summary>
        /// Holds the row read on Load. btnF4_Click writes that same row back, so nothing can be
        /// saved unless a row was loaded.
        /// </summary>
        private DataTable dtCompany;

        public ThongTinCongTy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lays the six boxes out in one column, 32 pixels apart from y 60, so txtMST (index 2)
        /// sits at y 124. Boxes, names and labels are matched by array index, and TabIndex follows
        /// that order.
        /// </summary>
        void InitializeComponent()
        {
            this.txtCompany = new PrineVo.SydaraTextBox();
            this.txtDonViKinhDoanh = new PrineVo.SydaraTextBox();
            this.txtMST = new PrineVo.SydaraTextBox();
            this.txtAddress = new PrineVo.SydaraTextBox();
            this.txtTel = new PrineVo.SydaraTextBox();
            this.txtEmail = new PrineVo.SydaraTextBox();
            this.SuspendLayout();
            // 
            // text boxes: the name after "txt" is the CompanyInfo column (UIForms maps them)
            // 
            SydaraTextBox[] boxes = { txtCompany, txtDonViKinhDoanh, txtMST, txtAddress, txtTel, txtEmail };
            string[] names = { "txtCompany", "txtDonViKinhDoanh", "txtMST", "txtAddress", "txtTel", "txtEmail" };
            string[] labels = { "Tên công ty", "Đơn vị kinh doanh", "Mã số thuế", "Địa chỉ", "Điện thoại", "Email" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
                boxes[i].BackColor = System.Drawing.Color.White;
                boxes[i].Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
                boxes[i].Label = labels[i];
                boxes[i].Location = new System.Drawing.Point(15, 60 + i * 32);
                boxes[i].Name = names[i];
                boxes[i].Size = new System.Drawing.Size(560, 25);
                boxes[i].TabIndex = i;
                this.Controls.Add(boxes[i]);
            }
            // 
            // ThongTinCongTy
            // 
            this.ClientSize = new System.Drawing.Size(600, 270);
            this.MaximizeBox = false;
            this.Name = "ThongTinCongTy";
            this.Text = "THÔNG TIN CÔNG TY";
            this.Load += new System.EventHandler(this.ThongTinCongTy_Load);
            this.ResumeLayout(false);
        }

        private void ThongTinCongTy_Load(object sender, EventArgs e)
        {
            // Only the first row is read. When the table is empty, the boxes stay blank and saving
            // is refused.
            dtCompany = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            if (dtCompany.Rows.Count > 0)
                UIForms.SetRowToControl(this, dtCompany.Rows[0]);
        }

        /// <summary>
        /// Writes the boxes back into the loaded row; like the print settings panel, it never
        /// inserts a CompanyInfo row.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            if (dtCompany == null || dtCompany.Rows.Count <= 0) { Msg.Warning("Không tìm thấy thông tin công ty"); return; }
            UIForms.GetDataFromControl(this, dtCompany.Rows[0]);
            // The edited table is sent back through Db.QueryUpdateTable together with its select
            // text.
            Db.QueryUpdateTable("select * from CompanyInfo", dtCompany);
            Msg.SaveOk();
        }
    }
}
