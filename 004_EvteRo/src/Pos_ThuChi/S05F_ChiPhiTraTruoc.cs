/*
 * Edit form for one row of S05T_KhauHaoTS, looked up by its MaTS code. The constructor takes the
 * code, opens in New mode when the code is empty and in ReadOnly mode otherwise, and stores a load
 * action that fills dtInfo. Save writes dtInfo back to the table after BeforeSave has passed the
 * field checks. Delete (F5) sets the Huy flag on the row. Edits to months, start date or total
 * recompute the end date and the per-month amount through tinhkh.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("S05F_ChiPhiTraTruoc")]
    public class S05F_ChiPhiTraTruoc : SydaraFormEdit
    {
        private System.ComponentModel.IContainer components;
        private PrineVo.SydaraTextBox txtMaTS;
        private PrineVo.DateEditor dtpNgayLap;
        private PrineVo.SydaraComboBox cboBoPhan;
        private PrineVo.SydaraTextBox txtDienGiai;
        private PrineVo.SydaraNumber txtSoThang;
        private PrineVo.AdaCheckBox chkKhoaSo;
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.SydaraTextBox txtTenTS_V;
        private PrineVo.DateEditor dtpNgayBD;
        private PrineVo.DateEditor dtpNgayKT;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienKhauHao;
        private PrineVo.SydaraTextBox txtID2Ref;
        private PrineVo.SydaraTextBox txtMaPhi;
        private PrineVo.SydaraTextBox txtTenTS_E;
        private PrineVo.AdaCheckBox chkHuy;
        private PrineVo.SydaraComboBox cboMaNVLap;

        /// <summary>
        /// Passing an empty code makes the form start in New mode.
        /// </summary>
        public S05F_ChiPhiTraTruoc() : this("")
        {
            
        }
        public S05F_ChiPhiTraTruoc(
          string MaPhieu = ""
        )
        {
            this.components = (IContainer) null;
            this.Entity.Counter = ModCounter.ChiNganQuy;
            this.Entity.ID1 = MaPhieu;
            this.Entity.ID2 = MaPhieu;
            this.InitializeComponent();
            // A null or empty code gives New mode, and any other value gives ReadOnly mode.
            this.Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.New : Status_Form.ReadOnly;
            // Only a delegate is stored here, so the query runs when the action is invoked. The
            // rows it selects become dtInfo, which Save later writes back.
            this.Entity.LoadInfoAction = (Action)(() => this.dtInfo = Db.QueryReturnTable("select * from S05T_KhauHaoTS where MaTS = @ID1", "@ID1", SqlDbType.NVarChar, (object)this.Entity.ID1));
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            string checkDataBeforeSave = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(checkDataBeforeSave))
            {
                Msg.Warning(checkDataBeforeSave, (Exception)null);
                return false;
            }
            // CheckKhoaSo blocks only new records at this step. Existing records go straight on to
            // the base checks.
            return this.IsNewForm && this.Entity.CheckKhoaSo() ? false : base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Returns with no message when CheckKhoaSo is true. Otherwise the user must confirm
            // before anything changes.
            if (this.Entity.CheckKhoaSo()) return;
            if (!(Msg.ConfirmDelete(txtMaTS.Text) == DialogResult.Yes)) return;
            try
            {
                Db.ExecTranError((System.Action<DbExecutor>)(db =>
                {
                    // Sets Huy=1 and records the current user and time on the row whose ID1 equals
                    // the code box text.
                    db.ExecNonQuery("Update S05T_KhauHaoTS set Huy=1,UserHuy = @UserHuy,NgayHuy = @NgayHuy  where ID1=@ID1", "@UserHuy", SqlDbType.NVarChar, (object)CurrentUser.User, "@NgayHuy", SqlDbType.DateTime, (object)DateTime.Now, "@ID1", SqlDbType.NVarChar, (object)this.txtMaTS.Text);
                }), (System.Action<Exception>)null);
                Msg.DeleteOk((string)null);
                // Reload and close happen only if the update did not throw. On an exception the
                // error is shown and the form stays open.
                this.OnReload(true, false, this.txtMaTS.Text);
                this.Close();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        protected override void Setupform()
        {
            this.cboBoPhan.LookupKey = typeof(LookupBoPhan);
            this.cboMaNV.LookupKey = typeof(LookupNhanVien);
            this.cboMaNVLap.LookupKey = typeof(LookupNhanVien);
        }
        protected override void SetEnableControl(bool IsEnable)
        {
        }

        private string CheckDataBeforeSave()
        {
            string str = "";

            // Records which control should take focus after the checks. The only value set in this
            // method is 2, the code box.
            var focusControl = 0;

            // Errors build up as lines ending in CRLF. An empty result means the data passed and
            // saving may go on.
            if (this.txtMaTS.IsEmpty)
            {
                str = str + "Chưa nhập mã tài sản.\r\n";
                if (focusControl <= 2) focusControl = 2;
            }

            string errMessage = "";
            // IsValidNhapMa fills errMessage, and the text is shown after the "Mã ts " prefix.
            if (!this.txtMaTS.IsValidNhapMa(ref errMessage))
            {
                str = str + "Mã ts " + errMessage + "\r\n";
                if (focusControl <= 2) focusControl = 2;
            }


            switch (focusControl)
            {
                case 2:
                    txtMaTS.Focus();
                    break;
                case 3:
                    cboBoPhan.Focus();
                    break;
                default:
                    break;
            }
            return str;

        }

        private void GetDataForSave()
        {

        }

        protected override void Save(DbExecutor db)
        {
            this.GetDataForSave();
            // Writes dtInfo back through the executor supplied by the base class.
            db.UpdateTable("select * from S05T_KhauHaoTS", dtInfo);
        }

        public void RefeshDataControl()
        {
        }

        protected override void NewMode()
        {
            // The new code comes from Entity.ID2, which the constructor set from its argument.
            this.txtMaTS.Text = this.Entity.ID2;
            // The code box can be edited only when Entity.IsAutoID is not set.
            this.txtMaTS.AllowEdit = !this.Entity.IsAutoID;
        }

        protected override void ReadOnlyMode()
        {
            this.txtMaTS.AllowEdit = false;
        }

        protected override void EditMode()
        {
            this.txtMaTS.AllowEdit = false;

        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        private void S05F_ChiPhiTraTruoc_Load(object sender, EventArgs e)
        {
        }

        private void dtpNgayKT_Validated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The months, start-date and total handlers all call tinhkh, so a change to any of them
        /// recomputes the derived fields.
        /// </summary>
        private void txtSoThang_aaTextChanged(object sender, EventArgs e)
        {
            tinhkh();
        }

        /// <summary>
        /// With a total of zero, nothing changes. With 0 months, the end date equals the start date
        /// and the per-month amount equals the total. Otherwise the end date is start plus months
        /// minus one, and the amount is total divided by months, rounded by RoundThanhTien.
        /// Example: start 15 Jan, 12 months, total 1,200,000 gives an end of 15 Dec and 100,000 per
        /// month.
        /// </summary>
        public void tinhkh()
        {
            if (this.txtTongTien.NumValue == 0.0) return;
            int inti = Fields.ToInt((object)this.txtSoThang.NumValue, 0);
            if (inti == 0)
            {
                this.dtpNgayKT.Value = this.dtpNgayBD.Value;
                this.txtTienKhauHao.NumValue = this.txtTongTien.NumValue;
            }
            else
            {
                this.dtpNgayKT.Value = this.dtpNgayBD.Value.AddMonths(Fields.ToInt((object)this.txtSoThang.NumValue, 0) - 1);
                // NumValue is a double, so dividing by the int count is floating-point division
                // before rounding.
                this.txtTienKhauHao.NumValue = Fields.ToDouble(this.txtTongTien.NumValue / inti, ThamSoHeThong.RoundThanhTien);
            }
        }

        private void dtpNgayBD_Validated(object sender, EventArgs e)
        {
            tinhkh();
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            tinhkh();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only on explicit disposal, then lets the base form release its
            // own resources.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The end date, reference voucher and fee code are set
        /// not editable, so tinhkh or code sets the end date. This method also wires the recompute
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtMaTS = new PrineVo.SydaraTextBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtDienGiai = new PrineVo.SydaraTextBox();
            this.txtSoThang = new PrineVo.SydaraNumber();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtTenTS_V = new PrineVo.SydaraTextBox();
            this.dtpNgayBD = new PrineVo.DateEditor();
            this.dtpNgayKT = new PrineVo.DateEditor();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienKhauHao = new PrineVo.SydaraNumber();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.txtMaPhi = new PrineVo.SydaraTextBox();
            this.txtTenTS_E = new PrineVo.SydaraTextBox();
            this.chkHuy = new PrineVo.AdaCheckBox();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.cboBoPhan = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new Point(971, 6);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new Point(875, 6);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new Point(779, 6);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new Point(683, 6);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new Point(576, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new Point(457, 6);
            this.btnRefresh.Visible = false;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1049, 1);
            // 
            // txtMaTS
            // 
            this.txtMaTS.aaAllowNull = false;
            this.txtMaTS.aaForeColor = SystemColors.WindowText;
            this.txtMaTS.aaLabelWidth = 150;
            this.txtMaTS.aaMultiline = false;
            this.txtMaTS.aaTextAlign = HorizontalAlignment.Left;
            this.txtMaTS.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMaTS.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMaTS.BackColor = Color.White;
            this.txtMaTS.CharacterCasing = CharacterCasing.Normal;
            this.txtMaTS.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtMaTS.Label = "Mã TS";
            this.txtMaTS.LabelHeight = 25;
            this.txtMaTS.Location = new Point(33, 53);
            this.txtMaTS.MaxLength = 0;
            this.txtMaTS.Name = "txtMaTS";
            this.txtMaTS.Size = new Size(619, 25);
            this.txtMaTS.TabIndex = 0;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 120;
            this.dtpNgayLap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgayLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = Color.White;
            this.dtpNgayLap.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new Point(683, 50);
            this.dtpNgayLap.Margin = new Padding(4);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new Size(318, 33);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.UseCustomBackColor = false;
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.aaForeColor = SystemColors.WindowText;
            this.txtDienGiai.aaLabelWidth = 150;
            this.txtDienGiai.aaMultiline = true;
            this.txtDienGiai.aaTextAlign = HorizontalAlignment.Left;
            this.txtDienGiai.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDienGiai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDienGiai.BackColor = Color.White;
            this.txtDienGiai.CharacterCasing = CharacterCasing.Normal;
            this.txtDienGiai.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtDienGiai.Label = "Diễn giải";
            this.txtDienGiai.LabelHeight = 25;
            this.txtDienGiai.Location = new Point(34, 212);
            this.txtDienGiai.MaxLength = 0;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.Size = new Size(618, 82);
            this.txtDienGiai.TabIndex = 6;
            // 
            // txtSoThang
            // 
            this.txtSoThang.aaForeColor = SystemColors.WindowText;
            this.txtSoThang.aaLabelWidth = 120;
            this.txtSoThang.aaTextAlign = HorizontalAlignment.Right;
            this.txtSoThang.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtSoThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtSoThang.BackColor = Color.White;
            this.txtSoThang.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtSoThang.Label = "Số tháng";
            this.txtSoThang.Location = new Point(683, 124);
            this.txtSoThang.Name = "txtSoThang";
            this.txtSoThang.Size = new Size(318, 26);
            this.txtSoThang.TabIndex = 7;
            this.txtSoThang.Tag = "";
            this.txtSoThang.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtSoThang_aaTextChanged);
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = Color.White;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new Point(838, 301);
            this.chkKhoaSo.Margin = new Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new Size(161, 24);
            this.chkKhoaSo.TabIndex = 163;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // txtTenTS_V
            // 
            this.txtTenTS_V.aaAllowNull = false;
            this.txtTenTS_V.aaForeColor = SystemColors.WindowText;
            this.txtTenTS_V.aaLabelWidth = 150;
            this.txtTenTS_V.aaMultiline = false;
            this.txtTenTS_V.aaTextAlign = HorizontalAlignment.Left;
            this.txtTenTS_V.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTenTS_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTenTS_V.BackColor = Color.White;
            this.txtTenTS_V.CharacterCasing = CharacterCasing.Normal;
            this.txtTenTS_V.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtTenTS_V.Label = "Tên TS";
            this.txtTenTS_V.LabelHeight = 25;
            this.txtTenTS_V.Location = new Point(33, 84);
            this.txtTenTS_V.MaxLength = 0;
            this.txtTenTS_V.Name = "txtTenTS_V";
            this.txtTenTS_V.Size = new Size(619, 25);
            this.txtTenTS_V.TabIndex = 1;
            // 
            // dtpNgayBD
            // 
            this.dtpNgayBD.aaLabelWidth = 120;
            this.dtpNgayBD.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgayBD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayBD.BackColor = Color.White;
            this.dtpNgayBD.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.dtpNgayBD.Label = "Ngày BĐ";
            this.dtpNgayBD.Location = new Point(683, 84);
            this.dtpNgayBD.Margin = new Padding(4);
            this.dtpNgayBD.Name = "dtpNgayBD";
            this.dtpNgayBD.Size = new Size(318, 33);
            this.dtpNgayBD.TabIndex = 1;
            this.dtpNgayBD.UseCustomBackColor = false;
            this.dtpNgayBD.Validated += new EventHandler(this.dtpNgayBD_Validated);
            // 
            // dtpNgayKT
            // 
            this.dtpNgayKT.aaLabelWidth = 120;
            this.dtpNgayKT.AllowEdit = false;
            this.dtpNgayKT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgayKT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayKT.BackColor = Color.White;
            this.dtpNgayKT.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.dtpNgayKT.Label = "Ngày KT";
            this.dtpNgayKT.Location = new Point(683, 222);
            this.dtpNgayKT.Margin = new Padding(4);
            this.dtpNgayKT.Name = "dtpNgayKT";
            this.dtpNgayKT.Size = new Size(318, 33);
            this.dtpNgayKT.TabIndex = 1;
            this.dtpNgayKT.UseCustomBackColor = false;
            this.dtpNgayKT.Validated += new EventHandler(this.dtpNgayKT_Validated);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = SystemColors.WindowText;
            this.txtTongTien.aaLabelWidth = 120;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = Color.White;
            this.txtTongTien.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new Point(683, 157);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new Size(318, 26);
            this.txtTongTien.TabIndex = 8;
            this.txtTongTien.Tag = "";
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhauHao
            // 
            this.txtTienKhauHao.aaForeColor = SystemColors.WindowText;
            this.txtTienKhauHao.aaLabelWidth = 120;
            this.txtTienKhauHao.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienKhauHao.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtTienKhauHao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienKhauHao.BackColor = Color.White;
            this.txtTienKhauHao.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtTienKhauHao.Label = "Tiền KH";
            this.txtTienKhauHao.Location = new Point(683, 189);
            this.txtTienKhauHao.Name = "txtTienKhauHao";
            this.txtTienKhauHao.Size = new Size(318, 26);
            this.txtTienKhauHao.TabIndex = 5;
            this.txtTienKhauHao.Tag = "";
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaAllowNull = false;
            this.txtID2Ref.aaForeColor = SystemColors.WindowText;
            this.txtID2Ref.aaLabelWidth = 150;
            this.txtID2Ref.aaMultiline = false;
            this.txtID2Ref.aaTextAlign = HorizontalAlignment.Left;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtID2Ref.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = Color.White;
            this.txtID2Ref.CharacterCasing = CharacterCasing.Normal;
            this.txtID2Ref.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtID2Ref.Label = "Phiếu chi";
            this.txtID2Ref.LabelHeight = 25;
            this.txtID2Ref.Location = new Point(33, 301);
            this.txtID2Ref.MaxLength = 0;
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.Size = new Size(619, 25);
            this.txtID2Ref.TabIndex = 0;
            // 
            // txtMaPhi
            // 
            this.txtMaPhi.aaAllowNull = false;
            this.txtMaPhi.aaForeColor = SystemColors.WindowText;
            this.txtMaPhi.aaLabelWidth = 150;
            this.txtMaPhi.aaMultiline = false;
            this.txtMaPhi.aaTextAlign = HorizontalAlignment.Left;
            this.txtMaPhi.AllowEdit = false;
            this.txtMaPhi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMaPhi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMaPhi.BackColor = Color.White;
            this.txtMaPhi.CharacterCasing = CharacterCasing.Normal;
            this.txtMaPhi.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtMaPhi.Label = "Mã phí";
            this.txtMaPhi.LabelHeight = 25;
            this.txtMaPhi.Location = new Point(33, 332);
            this.txtMaPhi.MaxLength = 0;
            this.txtMaPhi.Name = "txtMaPhi";
            this.txtMaPhi.Size = new Size(619, 25);
            this.txtMaPhi.TabIndex = 1000;
            // 
            // txtTenTS_E
            // 
            this.txtTenTS_E.aaAllowNull = false;
            this.txtTenTS_E.aaForeColor = SystemColors.WindowText;
            this.txtTenTS_E.aaLabelWidth = 150;
            this.txtTenTS_E.aaMultiline = false;
            this.txtTenTS_E.aaTextAlign = HorizontalAlignment.Left;
            this.txtTenTS_E.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTenTS_E.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTenTS_E.BackColor = Color.White;
            this.txtTenTS_E.CharacterCasing = CharacterCasing.Normal;
            this.txtTenTS_E.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.txtTenTS_E.Label = "Tên E";
            this.txtTenTS_E.LabelHeight = 25;
            this.txtTenTS_E.Location = new Point(33, 115);
            this.txtTenTS_E.MaxLength = 0;
            this.txtTenTS_E.Name = "txtTenTS_E";
            this.txtTenTS_E.Size = new Size(619, 25);
            this.txtTenTS_E.TabIndex = 0;
            // 
            // chkHuy
            // 
            this.chkHuy.aaLabel = "Hủy";
            this.chkHuy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkHuy.AutoSize = true;
            this.chkHuy.BackColor = Color.White;
            this.chkHuy.Enabled = false;
            this.chkHuy.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.chkHuy.Label = "Hủy";
            this.chkHuy.Location = new Point(838, 333);
            this.chkHuy.Margin = new Padding(4);
            this.chkHuy.Name = "chkHuy";
            this.chkHuy.Size = new Size(61, 24);
            this.chkHuy.TabIndex = 163;
            this.chkHuy.Text = "Hủy";
            this.chkHuy.UseCustomBackColor = false;
            this.chkHuy.UseCustomForeColor = false;
            this.chkHuy.UseSelectable = false;
            this.chkHuy.UseStyleColors = false;
            this.chkHuy.UseVisualStyleBackColor = false;
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 160;
            this.cboMaNV.aaLabel = "Nhân viên";
            this.cboMaNV.aaLabelWidth = 150;
            this.cboMaNV.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaNV.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaNV.BackColor = Color.White;
            this.cboMaNV.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new Point(33, 179);
            this.cboMaNV.Margin = new Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new Size(619, 25);
            this.cboMaNV.TabIndex = 5;
            // 
            // cboBoPhan
            // 
            this.cboBoPhan.aaCodeWidth = 160;
            this.cboBoPhan.aaLabel = "Bộ phận";
            this.cboBoPhan.aaLabelWidth = 150;
            this.cboBoPhan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboBoPhan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBoPhan.BackColor = Color.White;
            this.cboBoPhan.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.cboBoPhan.Label = "Bộ phận";
            this.cboBoPhan.Location = new Point(33, 144);
            this.cboBoPhan.Margin = new Padding(5, 5, 7, 5);
            this.cboBoPhan.Name = "cboBoPhan";
            this.cboBoPhan.Size = new Size(619, 25);
            this.cboBoPhan.TabIndex = 4;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 160;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 150;
            this.cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = Color.White;
            this.cboMaNVLap.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new Point(34, 365);
            this.cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new Size(619, 25);
            this.cboMaNVLap.TabIndex = 3;
            // 
            // S05F_ChiPhiTraTruoc
            // 
            this.ClientSize = new Size(1046, 527);
            this.Controls.Add(this.cboMaNVLap);
            this.Controls.Add(this.cboMaNV);
            this.Controls.Add(this.chkHuy);
            this.Controls.Add(this.chkKhoaSo);
            this.Controls.Add(this.txtTienKhauHao);
            this.Controls.Add(this.txtTongTien);
            this.Controls.Add(this.txtSoThang);
            this.Controls.Add(this.txtDienGiai);
            this.Controls.Add(this.cboBoPhan);
            this.Controls.Add(this.txtMaPhi);
            this.Controls.Add(this.txtID2Ref);
            this.Controls.Add(this.txtTenTS_E);
            this.Controls.Add(this.txtTenTS_V);
            this.Controls.Add(this.txtMaTS);
            this.Controls.Add(this.dtpNgayKT);
            this.Controls.Add(this.dtpNgayBD);
            this.Controls.Add(this.dtpNgayLap);
            this.MaximizeBox = false;
            this.Name = "S05F_ChiPhiTraTruoc";
            this.Text = "PHÂN BỔ CHI PHÍ";
            this.FormClosing += new FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new EventHandler(this.S05F_ChiPhiTraTruoc_Load);
            this.Controls.SetChildIndex(this.dtpNgayLap, 0);
            this.Controls.SetChildIndex(this.dtpNgayBD, 0);
            this.Controls.SetChildIndex(this.dtpNgayKT, 0);
            this.Controls.SetChildIndex(this.txtMaTS, 0);
            this.Controls.SetChildIndex(this.txtTenTS_V, 0);
            this.Controls.SetChildIndex(this.txtTenTS_E, 0);
            this.Controls.SetChildIndex(this.txtID2Ref, 0);
            this.Controls.SetChildIndex(this.txtMaPhi, 0);
            this.Controls.SetChildIndex(this.cboBoPhan, 0);
            this.Controls.SetChildIndex(this.txtDienGiai, 0);
            this.Controls.SetChildIndex(this.txtSoThang, 0);
            this.Controls.SetChildIndex(this.txtTongTien, 0);
            this.Controls.SetChildIndex(this.txtTienKhauHao, 0);
            this.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.Controls.SetChildIndex(this.chkHuy, 0);
            this.Controls.SetChildIndex(this.cboMaNV, 0);
            this.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
