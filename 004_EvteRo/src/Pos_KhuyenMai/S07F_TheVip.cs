/*
 * Edits one VIP card row of S07T_TheVip by overriding the SydaraFormEdit hooks. The constructor
 * picks New or OpenFromGrid mode and sets a deferred loader that reads the row for strID1. NewMode
 * fills defaults, BeforeSave validates the input, and Save writes dtInfo back. Deleting only
 * clears the row's SuDung flag. Control events fill derived fields: a discount level found from
 * the loaded discount bands, defaults from the chosen card type, and contact data from the chosen
 * customer. On Load, ApplyVipLayout moves the designer group boxes' children into rounded cards
 * and repositions every input.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using TalriRo;
using FontAwesome.Sharp;
using WelteRex;
using PrineVo;
using PrineVo.Controls;

namespace EvteRo.Pos_KhuyenMai
{
    [global::PrineVo.MenuForm("lblS601_TheVIP")]
    public partial class S07F_TheVip : PrineVo.SydaraFormEdit, IFormAddTap
    {
        #region "Private members"

        /// <summary>
        /// Discount bands loaded once in Setupform; txtSoDiemMacDinh_Validated reads its TuGiaTri,
        /// DenGiaTri and ChietKhau columns, so Setupform must have run before that handler fires.
        /// </summary>
        private DataTable dtMucChietKhau;

        #endregion

        #region "Init form"

        /// <summary>
        /// Chains to the other constructor with an empty code, so the form opens in New mode.
        /// </summary>
        public S07F_TheVip()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// An empty or null code gives New mode; any other code opens that card as OpenFromGrid and
        /// becomes strID1.
        /// </summary>
        public S07F_TheVip(string maTheVip = "")
        {
            // Card codes come from the TheVip counter; NewMode asks this counter for the next
            // code.
            Entity.Counter = TalriRo.ModCounter.TheVip;

            InitializeComponent();
            strID1 = maTheVip;
            Mode = string.IsNullOrEmpty(maTheVip) ? PrineVo.Status_Form.New : PrineVo.Status_Form.OpenFromGrid;
            // The lambda reads strID1 when it runs, not when it is created, so after Save updates
            // strID1 a reload fetches the code just saved; the code is passed as a parameter.
            Entity.LoadInfoAction = () => dtInfo = Db.QueryReturnTable("select * from dbo.S07T_TheVip where MaThe=@MaThe", "@MaThe", SqlDbType.NVarChar, strID1);
        }

        #endregion


        #region "Events form"

        /// <summary>
        /// The form's own checks run first; any message is shown as a warning and returning false
        /// stops the save, so the base checks run only when every field check passed.
        /// </summary>
        protected override bool BeforeSave()
        {
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                PrineVo.Views.Msg.Warning(msg);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// The confirmation names the current code. After Delete the card list is reloaded with
        /// that code and the form closes; any exception only shows DeleteError and leaves the form
        /// open.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            try
            {
                if (PrineVo.Views.Msg.Question("Bạn có chắc muốn xoá: " + txtMaThe.Text + " ?", "") != DialogResult.Yes)
                    return;

                this.Delete();
                PrineVo.Views.Msg.DeleteOk();
                OnReload(true, false, txtMaThe.Text);
                this.Close();
            }
            catch (Exception ex)
            {
                PrineVo.Views.Msg.DeleteError(ex);
            }
        }

        #endregion


        #region "Protected methods"

        /// <summary>
        /// Binds both lookups and sets the default dates: issue and creation date are now, and
        /// expiry is December 31 five years ahead, so year Y gives December 31 of Y+5.
        /// </summary>
        protected override void Setupform()
        {
            this.cboField5.LookupKey = typeof(LookupKhachHang);
            // The blank row lets the card type be left unset; cboLoaiThe_aaItemChanged then finds
            // no selected row and changes nothing.
            this.cboLoaiThe.aaInsertRowNull = true; //Cho phép chọn dòng trống
            this.cboLoaiThe.LookupKey = typeof(LookupLoaiTheVip);
            dtpNgayPhatHanh.Value = DateTime.Now;
            dtpNgayTao.Value = DateTime.Now;
            dtpNgayHetHan.Value = new DateTime(DateTime.Now.Year + 5, 12, 31);
            dtMucChietKhau = PosKhuyenMais.GetDataMucChietKhau();
        }

        /// <summary>
        /// Left empty, so mode changes never toggle controls here; locking the card code is done in
        /// NewMode, EditMode and ReadOnlyMode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable) { }

        /// <summary>
        /// Gathers every failing check into one message, one line per problem. focusControl keeps
        /// the first failure in check order (1 code, 2 name, 4 issue date, 0 none). For example, an
        /// empty code and an empty name give two lines and focus on txtMaThe. An empty result means
        /// the data passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var message = "";
            var focusControl = 0;

            if (txtMaThe.IsEmpty)
            {
                // Plain assignment is enough because this is the first check and message is still
                // empty.
                message = "Chưa nhập mã thẻ.\r\n";
                if (focusControl == 0)
                    focusControl = 1;
            }

            var ma = "";
            // IsValidNhapMa fills ma with the text that follows "Mã thẻ " in the message.
            if (!txtMaThe.IsValidNhapMa(ref ma))
            {
                message += "Mã thẻ " + ma + "\r\n";
                if (focusControl == 0)
                    focusControl = 1;
            }

            if (txtTenThe_V.IsEmpty)
            {
                message += "Tên thẻ không được bỏ trống.\r\n";
                if (focusControl == 0)
                    focusControl = 2;
            }

            if (dtpNgayPhatHanh.IsEmpty)
            {
                // This last message ends without a line break, unlike the others.
                message += "Ngày phát hành không được bỏ trống.";
                if (focusControl == 0)
                    focusControl = 4;
            }

            switch (focusControl)
            {
                case 1:
                    txtMaThe.Focus();
                    break;
                case 2:
                    txtTenThe_V.Focus();
                    break;
                case 4:
                    dtpNgayPhatHanh.Focus();
                    break;
            }
            
            return message;
        }

        /// <summary>
        /// Writes the form's single row inside the DbExecutor the caller supplies.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (this.Mode == Status_Form.New && this.Entity.IsAutoID)
            {
                // On a new auto-numbered card, the code shown by NewMode is replaced by the one
                // that the entity's PreSave took in this save's transaction. It is written to both
                // the text box and the row so they agree with what is stored.
                this.Entity.ID1 = this.Entity.ID2;
                this.txtMaThe.Text = this.Entity.ID1;
                this.Entity.drInfo["MaThe"] = this.Entity.ID1;
            }

            // UpdateTable uses the select to know the table, then writes whatever changes dtInfo
            // holds.
            db.UpdateTable("select * from S07T_TheVip", this.dtInfo);
            // Keeping strID1 equal to the stored code lets LoadInfoAction reload this card after
            // saving.
            this.strID1 = txtMaThe.Text;
        }

        /// <summary>
        /// A soft delete run in its own transaction: the row stays in S07T_TheVip with SuDung set
        /// to 0.
        /// </summary>
        private void Delete()
        {
            Db.ExecTran(db =>
            {
                db.ExecNonQuery(
                    "update S07T_TheVip set SuDung = 0 where MaThe=@MaThe", "@MaThe",
                    SqlDbType.NVarChar, txtMaThe.Text);
            });
        }

        /// <summary>
        /// Takes the next code from the counter. IsAutoID is true only when that code is non-empty;
        /// in that case the code box is locked and Save swaps in ID2. Conversion factors default to
        /// 1 and the point fields to 0.
        /// </summary>
        protected override void NewMode()
        {
            this.Entity.ID1 = this.Entity.Counter.GetID2(Db.Executor());
            this.Entity.IsAutoID = !string.IsNullOrEmpty(this.Entity.ID1);            
            this.Entity.drInfo["MaThe"] = this.Entity.ID1;
            this.Entity.drInfo["SuDung"] = true;
            this.Entity.drInfo["HeSoQuyDoiDiem"] = 1;//1 tien =1 diem
            this.Entity.drInfo["HeSoQuyDoiDiem_SoDiem"] = 1;// 1 diem =1 tien  //Hệ số quy đổi theo số điểm  

            this.txtMaThe.Text = this.Entity.ID1;
            // With no automatic code the user must type one, so the box stays editable.
            this.txtMaThe.AllowEdit = !this.Entity.IsAutoID;
            this.dtpNgayTao.Value = DateTime.Now;
            txtMaThe2.Text = "";
            txtTenThe_V.Text = "";

            chkSuDung.Checked = true;
            txtDiemTichLuy.Text = "0";
            txtHeSoQuyDoiDiem.Text = "1";
            txtHeSoQuyDoiDiem_SoDiem.Text = "1";
            txtSoDiemMacDinh.Text = "0";
            txtMucChietKhau.Text = "0";

        }

        /// <summary>
        /// Read-only mode only locks the card code; other inputs keep their state.
        /// </summary>
        protected override void ReadOnlyMode() { txtMaThe.AllowEdit = false; }

        /// <summary>
        /// The code is the key used by LoadInfoAction and Delete, so it cannot change while
        /// editing; focus goes to the card name.
        /// </summary>
        protected override void EditMode()
        {
            txtMaThe.AllowEdit = false;
            txtTenThe_V.Focus();
        }

        #endregion

        #region "Control events"

        /// <summary>
        /// Adds the default points to the accumulated points and looks for the band where TuGiaTri
        /// &lt;= sum &lt; DenGiaTri. For example, 50 + 120 = 170 falls in a 100–200 band and shows
        /// that band's ChietKhau. No match, or more than one, sets 0; an empty band table returns
        /// early and leaves the discount unchanged.
        /// </summary>
        private void txtSoDiemMacDinh_Validated(object sender, EventArgs e)
        {
            if (dtMucChietKhau.Rows.Count == 0) return;

            var diem = txtSoDiemMacDinh.NumValue;
            var diemTichLuy = txtDiemTichLuy.NumValue;
            var diemCong = diem + diemTichLuy;
            // Tim mức chiết khấu theo số điểm mặc định
            var rows = dtMucChietKhau.Select(string.Format("{0} >= TuGiaTri and {1} < DenGiaTri", diemCong, diemCong));
            if (rows.Length == 1)
                txtMucChietKhau.Text = Convert.ToString(rows[0]["ChietKhau"]);
            else
                txtMucChietKhau.Text = "0";
        }

        /// <summary>
        /// Copies the chosen card type's default exchange points and money factor as integers; with
        /// no selected row, such as the blank row, both fields keep their values.
        /// </summary>
        private void cboLoaiThe_aaItemChanged(object sender, EventArgs e)
        {
            var drChon = cboLoaiThe.SelectedRow;
            if (drChon != null)
            {
                //Điểm quy đổi mặc định
                var diemQuyDoiMD = Fields.ToInt(CoreCols.GetString("DiemQuyDoiMD", drChon));
                //Hệ sô QĐ Tiền
                var heSoQuyDoiTien = Fields.ToInt(CoreCols.GetString("HeSoQuyDoiTien", drChon));
                txtDiemQuyDoiMD.NumValue = diemQuyDoiMD;
                txtHeSoQuyDoiTien.NumValue = heSoQuyDoiTien;
            }
        }

        #endregion

        /// <summary>
        /// Fills contact fields from the chosen customer row; clearing the choice empties name,
        /// address and phone but leaves the birthday.
        /// </summary>
        private void cboField5_aaItemChanged(object sender, EventArgs e)
        {
            var dr = cboField5.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }
            
            txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
            // The birthday is filled in only when the selected customer row carries a SinhNhat
            // value; otherwise it keeps its previous value.
            if (!Convert.IsDBNull(dr["SinhNhat"]))
                dtpSinhNhat.Value = Convert.ToDateTime(dr["SinhNhat"]);
            // The name comes from the combo's aaValueName, not from a column of the row.
            txtTenKH.Text = Convert.ToString(cboField5.aaValueName);
        }

        private void S07F_TheVip_Load(object sender, EventArgs e)
        {
            // The layout runs on Load, after InitializeComponent has built every control, because
            // it moves those controls.
            this.ApplyVipLayout();
        }

        /// <summary>
        /// Restyles and reflows the form between SuspendLayout and a ResumeLayout in finally.
        /// headerShift is 32 when the form is not top level, so buttonY is 8 or 40 and contentY is
        /// 50 or 82; every top position below adds this shift.
        /// </summary>
        private void ApplyVipLayout()
        {
            this.SuspendLayout();
            try
            {
                var panelBorder = Color.FromArgb(226, 232, 240);
                var iconControlBlue = Color.FromArgb(0, 122, 204);
                var cardTitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
                var headerShift = TopLevel ? 0 : 32;
                var buttonY = 8 + headerShift;
                var contentY = 50 + headerShift;

                this.BackColor = Color.FromArgb(241, 245, 249);
                this.Font = new Font("Segoe UI", 10F, FontStyle.Regular);
                this.ClientSize = new Size(1400, 700);
                this.MinimumSize = new Size(1120, 620);
                this.Padding = new Padding(12, 58 + headerShift, 12, 12);

                lblLineHeader.Location = new Point(0, 49 + headerShift);
                // Uses the 1400 width set just above, so the line spans the whole client area.
                lblLineHeader.Size = new Size(this.ClientSize.Width, 1);
                lblLineHeader.BackColor = panelBorder;

                ConfigureButton(btnF3, new Point(722, buttonY), new Size(92, 38), IconChar.Plus, iconControlBlue);
                ConfigureButton(btnF2, new Point(820, buttonY), new Size(92, 38), IconChar.Edit, iconControlBlue);
                ConfigureButton(btnF5, new Point(918, buttonY), new Size(92, 38), IconChar.TrashAlt, Color.Red);
                ConfigureButton(btnF4, new Point(1016, buttonY), new Size(92, 38), IconChar.Check, iconControlBlue);
                ConfigureButton(btnRefresh, new Point(1114, buttonY), new Size(104, 38), IconChar.SyncAlt, iconControlBlue);
                ConfigureButton(btnESC, new Point(1224, buttonY), new Size(92, 38), IconChar.ArrowLeft, iconControlBlue);

                var contentBackground = new Panel();
                contentBackground.Location = new Point(0, contentY);
                contentBackground.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - contentY);
                contentBackground.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                contentBackground.BackColor = Color.FromArgb(246, 248, 251);
                contentBackground.Margin = new Padding(0);
                contentBackground.Name = "pnlVipContentBackground";
                this.Controls.Add(contentBackground);
                // Sent to the back so the buttons and header line draw above the background.
                contentBackground.SendToBack();

                // Each card takes over the children of one designer group box. The ConfigureInput
                // calls below then set positions relative to the card, replacing the designer
                // coordinates.
                var panelPhatHanh = CreateCard("Thông tin phát hành thẻ", GroupBox1, new Point(12, 65 + headerShift), new Size(670, 430), AnchorStyles.Top | AnchorStyles.Left, cardTitleFont);
                var panelKhachHang = CreateCard("Thông tin Khách hàng", GroupBox2, new Point(694, 65 + headerShift), new Size(694, 430), AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, cardTitleFont);
                var panelQuyDoi = CreateCard("Quy đổi từ điểm tích lũy ra tiền mặt", groupBox3, new Point(12, 507 + headerShift), new Size(1376, 180), AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, cardTitleFont);

                this.Controls.Add(panelPhatHanh);
                this.Controls.Add(panelKhachHang);
                this.Controls.Add(panelQuyDoi);
                // Added controls go to the front, so the background is pushed back again and the
                // cards are raised in order.
                contentBackground.SendToBack();
                panelPhatHanh.BringToFront();
                panelKhachHang.BringToFront();
                panelQuyDoi.BringToFront();

                // One shared label width keeps the left card's input boxes aligned in a column.
                var leftLabelWidth = 145;
                ConfigureInput(cboLoaiThe, new Point(22, 42), new Size(620, 28), leftLabelWidth);
                ConfigureInput(txtMaThe, new Point(22, 82), new Size(330, 28), leftLabelWidth);
                ConfigureInput(txtMaThe2, new Point(22, 122), new Size(330, 28), leftLabelWidth);
                ConfigureInput(txtTenThe_V, new Point(22, 162), new Size(620, 28), leftLabelWidth);
                ConfigureInput(dtpNgayPhatHanh, new Point(22, 202), new Size(300, 28), leftLabelWidth);
                ConfigureInput(dtpNgayHetHan, new Point(342, 202), new Size(300, 28), 115);
                ConfigureInput(txtHeSoQuyDoiDiem, new Point(22, 242), new Size(330, 28), leftLabelWidth);
                ConfigureInput(txtSoDiemMacDinh, new Point(22, 282), new Size(330, 28), leftLabelWidth);
                ConfigureInput(txtDiemTichLuy, new Point(22, 322), new Size(330, 28), leftLabelWidth);
                ConfigureInput(txtMucChietKhau, new Point(342, 322), new Size(300, 28), 125);
                // These are set directly because the check box and marker labels have no label
                // width to pass to ConfigureInput.
                chkSuDung.Location = new Point(375, 125);
                chkSuDung.Font = new Font("Segoe UI", 10F);
                Label2.Location = new Point(357, 88);
                Label1.Location = new Point(646, 168);
                Label4.Location = new Point(326, 208);
                Label3.Location = new Point(370, 248);
                Label3.Text = "(VND -> quy ra số điểm)";
                Label3.Font = new Font("Segoe UI", 9.5f);

                ConfigureInput(cboField5, new Point(22, 42), new Size(644, 28), 115);
                ConfigureInput(txtTenKH, new Point(22, 82), new Size(644, 28), 115);
                ConfigureInput(txtDiaChi, new Point(22, 122), new Size(644, 88), 115);
                ConfigureInput(txtDienThoai, new Point(22, 226), new Size(390, 28), 115);
                ConfigureInput(dtpSinhNhat, new Point(430, 226), new Size(236, 28), 90);
                ConfigureInput(txtGhiChu, new Point(22, 270), new Size(644, 118), 115);

                ConfigureInput(txtDiemQuyDoiMD, new Point(22, 42), new Size(340, 28), leftLabelWidth);
                ConfigureInput(txtHeSoQuyDoiTien, new Point(22, 86), new Size(340, 28), leftLabelWidth);
                label7.Location = new Point(390, 47);
                label7.Font = new Font("Segoe UI", 9.5f);
                label6.Location = new Point(390, 91);
                label6.Font = new Font("Segoe UI", 9.5f);
                label6.MaximumSize = new Size(900, 55);

                // Hides controls this layout does not place, including the designer's title label.
                dtpNgayTao.Visible = false;
                txtHeSoQuyDoiDiem_SoDiem.Visible = false;
                Label5.Visible = false;
                Label8.Visible = false;
                lblTenFrm.Visible = false;
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Gives each toolbar button its icon on the left and text on the right, with a fixed
        /// 20-pixel icon.
        /// </summary>
        private static void ConfigureButton(FontAwesome.Sharp.IconButton button, Point location, Size size, IconChar icon, Color iconColor)
        {
            button.Location = location;
            button.Size = size;
            button.IconChar = icon;
            button.IconColor = iconColor;
            button.IconSize = 20;
            button.ImageAlign = ContentAlignment.MiddleLeft;
            button.TextAlign = ContentAlignment.MiddleRight;
            button.Font = new Font("Segoe UI", 10F);
        }

        /// <summary>
        /// Builds a white FlatPanel with 12-pixel rounded corners and a flat icon button as its
        /// title, then moves all of the source group box's controls into it.
        /// </summary>
        private static PrineVo.Controls.FlatPanel CreateCard(string title, GroupBox source, Point location, Size size, AnchorStyles anchor, Font titleFont)
        {
            var card = new PrineVo.Controls.FlatPanel();
            card.Location = location;
            card.Size = size;
            card.Anchor = anchor;
            card.BackColor = Color.White;
            card.BackColorStyle = global::PrineVo.Controls.FlatThemeStyle.White;
            card.Customizeable = true;
            card.UseBackColorStyle = false;
            card.FlatBorderRadius = 12;
            card.Padding = new Padding(20, 48, 20, 20);
            card.Margin = new Padding(0);

            var cardTitle = new FontAwesome.Sharp.IconButton();
            cardTitle.Location = new Point(20, 14);
            // Width minus 40 matches the 20-pixel left and right padding, so the title spans the
            // card's inner width.
            cardTitle.Size = new Size(size.Width - 40, 28);
            cardTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cardTitle.BackColor = Color.Transparent;
            cardTitle.FlatAppearance.BorderSize = 0;
            cardTitle.FlatStyle = FlatStyle.Flat;
            cardTitle.Font = titleFont;
            cardTitle.ForeColor = Color.FromArgb(30, 41, 59);
            cardTitle.IconChar = IconChar.IdCard;
            cardTitle.IconColor = Color.FromArgb(0, 122, 255);
            cardTitle.IconFont = FontAwesome.Sharp.IconFont.Auto;
            cardTitle.IconSize = 18;
            cardTitle.ImageAlign = ContentAlignment.MiddleLeft;
            cardTitle.Text = title;
            cardTitle.TextAlign = ContentAlignment.MiddleLeft;
            cardTitle.TextImageRelation = TextImageRelation.ImageBeforeText;
            cardTitle.UseVisualStyleBackColor = false;
            card.Controls.Add(cardTitle);

            // Always takes index 0: each removal shifts the rest down, so the loop moves every
            // child and ends when the box is empty.
            while (source.Controls.Count > 0)
            {
                var child = source.Controls[0];
                source.Controls.Remove(child);
                card.Controls.Add(child);
            }

            cardTitle.BringToFront();
            // The emptied group box stays in the form's Controls but is hidden.
            source.Visible = false;
            return card;
        }

        /// <summary>
        /// Places a control and sets its font; labelWidth applies only to the four PrineVo input
        /// types that have aaLabelWidth, and any other control ignores it.
        /// </summary>
        private static void ConfigureInput(Control control, Point location, Size size, int labelWidth)
        {
            control.Location = location;
            control.Size = size;
            control.Font = new Font("Segoe UI", 10F);

            if (control is PrineVo.SydaraTextBox textbox)
                textbox.aaLabelWidth = labelWidth;
            if (control is PrineVo.SydaraNumber number)
                number.aaLabelWidth = labelWidth;
            if (control is PrineVo.DateEditor date)
                date.aaLabelWidth = labelWidth;
            if (control is PrineVo.SydaraComboBox combo)
                combo.aaLabelWidth = labelWidth;
        }
    }
}
