/*
 * Edits a fund transfer voucher that moves an amount from one payment-method fund to another; the
 * voucher is a row of S05T_QuanLyNganQuy keyed by ID1. The constructor picks the voucher counter
 * and sets a LoadInfoAction that reads the row into dtInfo. Setupform wires the source fund and
 * posting date to LayTienQuy, which shows the source fund's balance for that day. BeforeSave
 * validates the input before Save writes dtInfo back and may mail a confirmation. F5 cancels a
 * voucher by setting Huy=1 rather than deleting it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FastReport;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("lblS109_NganQuy")]
    public class S05F_QuanLyNganQuy : SydaraFormEdit
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Each property binds to the column named in its FieldTLeft attribute, and the lookup type
        /// supplies the combo's list.
        /// </summary>
        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Ws50)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("ChiTuNganQuy", typeof(LookupHinhThucTT), Label = "Chi từ ngân quỹ", Width = FieldWidth.Ws50)]
        public SydaraComboBox cboChiTuNganQuy { get; set; }
        /// <summary>
        /// Holds the source fund's balance on NgayHT. LayTienQuy rewrites it whenever the source
        /// fund or NgayHT changes, and validation rejects a SoTienChi above it.
        /// </summary>
        [FieldTLeft("TienNganQuy", Label = "Tiền ngân quỹ", Width = FieldWidth.Ws50, Editable = false)]
        public SydaraNumber txtTienNganQuy { get; set; }
        [FieldTLeft("ChiDenNganQuy", typeof(LookupHinhThucTT), Label = "Chi đến ngân quỹ", Width = FieldWidth.Ws50)]
        public SydaraComboBox cboChiDenNganQuy { get; set; }
        [FieldTLeft("SoTienChi", Label = "Số tiền chi", Width = FieldWidth.Ws50)]
        public SydaraNumber txtSoTienChi { get; set; }
        [FieldTLeft("LyDo", Label = "Lý do chi", Width = FieldWidth.Ws50)]
        public TextEditor txtLyDo { get; set; }
        [FieldTLeft("ID2", Label = "Mã phiếu", Width = FieldWidth.Ws50)]
        public TextEditor txtID2 { get; set; }
        [FieldTLeft("NgayLap", Label = "Ngày lập", Width = FieldWidth.Ws50)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTLeft("NgayHT", Label = "Ngày HT", Width = FieldWidth.Ws50)]
        public DateEditor dtpNgayHT { get; set; }
        /// <summary>
        /// Display only. Closed books are enforced through Entity.CheckKhoaSo in BeforeSave and in
        /// F5.
        /// </summary>
        [FieldTLeft("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Ws50, Editable = false)]
        public AdaCheckBox chkKhoaSo { get; set; }

        protected override System.Collections.Generic.List<FieldCategory> GetPanels()
        {
            return new System.Collections.Generic.List<FieldCategory>
            {
                FieldCategory.Header
            };
        }

        public S05F_QuanLyNganQuy() : this("")
        {
        }

        /// <summary>
        /// An empty MaPhieu opens a new voucher. Any other value is taken as ID1 and opens that
        /// voucher for editing.
        /// </summary>
        public S05F_QuanLyNganQuy(string MaPhieu = "")
        {
            // Save later reads this counter's row for its SenEmail, EmailTo and EmailCC settings.
            base.Entity.Counter = ModCounter.ChiNganQuy;
            Entity.ID1 = MaPhieu;
            InitializeComponent();
            Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.New : Status_Form.Edit;
            // The load is deferred: the query runs when the entity invokes the action, using
            // whatever ID1 holds at that time.
            Entity.LoadInfoAction = delegate
            {
                dtInfo = Db.QueryReturnTable("select * from S05T_QuanLyNganQuy where ID1 = @ID1",
                    "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// Checks run in order: field checks first (shown as one warning), then the book-closing
        /// check for new vouchers only, then the base checks. Any failure returns false before the
        /// base is reached.
        /// </summary>
        protected override bool BeforeSave()
        {
            string checkResult = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(checkResult))
            {
                Msg.Warning(checkResult);
                return false;
            }

            if (IsNewForm && Entity.CheckKhoaSo())
            {
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// F5 cancels rather than deletes. It stops if the books are closed or the user declines
        /// the confirmation, which shows the voucher number; otherwise it sets Huy=1 inside a
        /// transaction.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (Entity.CheckKhoaSo())
            {
                return;
            }

            if (Msg.ConfirmDelete(txtID2.Text) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Db.ExecTranError(delegate(DbExecutor db)
                {
                    db.ExecNonQuery("Update S05T_QuanLyNganQuy set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, Entity.ID1);
                });

                Msg.DeleteOk();
                // The caller is reloaded with this ID1 and the form closed only after the update
                // succeeds. On failure the error is reported and the form stays open.
                this.OnReload(true, false, Entity.ID1);
                this.Close();
            }
            catch (Exception exception)
            {
                Msg.DeleteError(exception);
            }
        }

        /// <summary>
        /// Both dates start at now. The balance handlers are attached here, so a change to the
        /// source fund or NgayHT refreshes TienNganQuy.
        /// </summary>
        protected override void Setupform()
        {
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            cboChiTuNganQuy.aaItemChanged += cboChiTuNganQuy_aaItemChanged;
            dtpNgayHT.ValueChanged += dtpNgayHT_aaDateSelected;
        }

        protected override void SetEnableControl(bool IsEnable)
        {
        }

        /// <summary>
        /// Builds one newline-separated message listing every problem, empty when all checks pass.
        /// focusLevel records the first failing field in check order and moves focus to it; the
        /// same-fund and amount checks add text without setting focus. Example: an empty ID2 plus
        /// an empty source fund gives two lines and puts focus on txtID2.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            int focusLevel = 0;
            if (txtID2.IsEmpty)
            {
                result += "Chưa nhập mã phiếu.\r\n";
                if (focusLevel == 0) focusLevel = 2;
            }
            string message = "";
            if (!txtID2.IsValidNhapMa(ref message))
            {
                result = result + "Mã phiếu " + message + "\r\n";
                if (focusLevel == 0) focusLevel = 2;
            }
            if (cboChiTuNganQuy.IsEmpty)
            {
                result += "Chưa chọn ngân quỹ chi.\r\n";
                if (focusLevel == 0) focusLevel = 3;
            }
            if (cboChiDenNganQuy.IsEmpty)
            {
                result += "Chưa chọn ngân quỹ nhận.\r\n";
                if (focusLevel == 0) focusLevel = 4;
            }
            // The duplicate-fund error is reported only when a target fund is chosen. Two empty
            // combos therefore produce just the two "not chosen" lines.
            if (CoreCols.Is(cboChiTuNganQuy.SelectedValue, cboChiDenNganQuy.SelectedValue) && !cboChiDenNganQuy.IsEmpty)
            {
                result += "Ngân quỹ chi & ngân quỹ nhận không được trùng nhau.\r\n";
            }
            if (txtSoTienChi.GetDouble() <= 0d)
            {
                result += "Số tiền chi phải lớn hơn 0 \r\n";
            }
            // Example: a balance of 500,000 with an amount of 600,000 fails here. A zero or
            // negative amount is left to the check above.
            if (txtSoTienChi.GetDouble() > 0d & txtSoTienChi.GetDouble() > txtTienNganQuy.GetDouble())
            {
                result += "Số tiền chi phải nhỏ hơn số tiền trong ngân quỹ.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                result += "Ngày HT không được để trống.\r\n";
                if (focusLevel == 0) focusLevel = 6;
            }
            switch (focusLevel)
            {
                case 2: txtID2.Focus(); break;
                case 3: cboChiTuNganQuy.Focus(); break;
                case 4: cboChiDenNganQuy.Focus(); break;
                case 6: dtpNgayHT.Focus(); break;
            }
            return result;
        }

        /// <summary>
        /// Marks the row active with Huy=0 before it is written.
        /// </summary>
        private void GetDataForSave()
        {
            Fields.SetValue(Entity.drInfo, "Huy", 0);
        }

        /// <summary>
        /// Writes dtInfo through an update built from the table's select, then reads the counter's
        /// settings. The e-mail is sent only for a new voucher whose counter has SenEmail set.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from S05T_QuanLyNganQuy", dtInfo);
            // Rows[0] requires the counter query to return at least one row.
            DataRow drEmail = DbFuncs.GetDataCounter(Entity.Counter.MaCounter).Rows[0];
            if (Entity.IsNewMode && CoreCols.GetBool("SenEmail", drEmail))
            {
                // The mail is built and sent inside a delegate handed to Utils.Run. Any exception
                // inside it is caught and logged through LogError.
                Utils.Run(delegate
                {
                    try
                    {
                        DataRow drcty = DbFuncs.GetCompanyInfo().Rows[0];
                        // Amounts use the 0,000 format, which groups thousands and shows at least
                        // four digits: 1234567 prints as 1,234,567 and 5 prints as 0,005.
                        string text = "\r\n                      <html>\r\n                              <body>\r\n                              <p><b> Xác nhận đã chuyển ngân quỹ </b></p>\r\n" +
                            "                               <hr/>\r\n                              <p> Chi tiết chuyển ngân quỹ: </p>\r\n                              <p>      Số chứng từ: " + this.txtID2.Text +
                            " </p>\r\n                              <p>      Ngày chứng từ: " + this.dtpNgayLap.Value.ToString("dd/MM/yyyy") +
                            " </p>\r\n                              <p>      Từ quỹ: " + this.cboChiTuNganQuy.aaValueName +
                            " </p>\r\n                              <p>      Số tiền quỹ hiện tại: " + this.txtTienNganQuy.NumValue.ToString("0,000") +
                            " </p>\r\n                              <p>      Đến quỹ : " + this.cboChiDenNganQuy.aaValueName +
                            " </p>\r\n                              <p>      Tiền chuyển: " + this.txtSoTienChi.NumValue.ToString("0,000") +
                            " </p>\r\n                              <p>      Lý do: " + this.txtLyDo.Text +
                            " </p>\r\n\r\n                              <p>Trân trọng cám ơn</br></p>\r\n                              </body>\r\n                      </html>\r\n                        ";
                        // A null EmailTo or EmailCC is passed as an empty string.
                        Mailer.sendmail_smtpGmail("Xác nhận chuyển ngân quỹ số : " + Entity.ID2 + " ", text, CoreCols.GetString("EmailTo", drEmail) ?? "", CoreCols.GetString("EmailCC", drEmail) ?? "");
                    }
                    catch (Exception e)
                    {
                        LogError(e);
                    }
                });
            }
        }

        /// <summary>
        /// Returns the starting amount of fund HinhThuc for Ngay from the SQL function
        /// S10F_TonTien_SoQuy. A null HinhThuc is sent as empty, and no result row gives 0.
        /// </summary>
        private double LayTienDK(DateTime Ngay, string HinhThuc)
        {
            string text = "select dbo.S10F_TonTien_SoQuy(@Ngay, @HinhThuc)";
            DataTable dataTable = Db.QueryReturnTable(text, "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay), "@HinhThuc", SqlDbType.NVarChar, HinhThuc ?? "");
            if (dataTable.Rows.Count > 0)
            {
                return Fields.ToDouble(dataTable.Rows[0][0]);
            }
            return 0d;
        }

        /// <summary>
        /// The balance is LayTienDK for the day plus that day's PSNo minus PSCo, with TuNgay and
        /// DenNgay both set to Ngay. Example: a start of 1,000,000 with PSNo 300,000 and PSCo
        /// 100,000 gives 1,200,000. With no ledger rows the start is returned unchanged.
        /// </summary>
        private double LayTienQuy(string HinhThuc, DateTime Ngay)
        {
            double dauky = LayTienDK(Ngay, HinhThuc);
            DataTable soquy;
            // Cash funds use the cash ledger procedure and all others use the bank one. Both
            // receive the same parameters, including the form language lg.
            if (DbFuncs.IsTienMat(HinhThuc))
            {
                soquy = Db.FetchTable("S10S_SoQuyTienMat", "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay), "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay), "@HinhThuc", SqlDbType.NVarChar, HinhThuc, "@lang", SqlDbType.NVarChar, base.lg);
            }
            else
            {
                soquy = Db.FetchTable("S10S_SoQuyTienNH", "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay), "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay), "@HinhThuc", SqlDbType.NVarChar, HinhThuc, "@lang", SqlDbType.NVarChar, base.lg);
            }
            if (soquy.Rows.Count > 0)
            {
                dauky += DataUtil.Sum_Col(soquy, "PSNo") - DataUtil.Sum_Col(soquy, "PSCo");
            }
            return dauky;
        }

        /// <summary>
        /// Resets only the two dates to now; every other field keeps its value.
        /// </summary>
        public void RefeshDataControl()
        {
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
        }

        /// <summary>
        /// The voucher number is editable only when Entity.IsAutoID is false. The creator defaults
        /// to the current user.
        /// </summary>
        protected override void NewMode()
        {
            txtID2.Text = Entity.ID2;
            txtID2.AllowEdit = !Entity.IsAutoID;
            cboMaNV.SelectedValue = CurrentUser.EmpID;
            cboMaNV.AllowEdit = true;
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// An existing voucher keeps its number and both funds fixed. The creator stays selectable,
        /// and focus starts on NgayLap.
        /// </summary>
        protected override void EditMode()
        {
            this.txtID2.AllowEdit = false;
            this.dtpNgayLap.Focus();
            this.cboChiTuNganQuy.Enabled = false;
            this.cboChiDenNganQuy.Enabled = false;
            this.cboMaNV.Enabled = true;
        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Both handlers recompute the same balance, so it follows either input. The double is
        /// written as plain ToString text.
        /// </summary>
        private void cboChiTuNganQuy_aaItemChanged(object sender, EventArgs e)
        {
            this.txtTienNganQuy.Text = LayTienQuy(this.cboChiTuNganQuy.SelectedValue, this.dtpNgayHT.Value).ToString();
        }

        private void dtpNgayHT_aaDateSelected(object sender, EventArgs e)
        {
            this.txtTienNganQuy.Text = LayTienQuy(this.cboChiTuNganQuy.SelectedValue, this.dtpNgayHT.Value).ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions the inherited buttons, hides btnRefresh, sets the size and title, and hooks
        /// FormClosing. The SetChildIndex calls with 0 bring these controls to the front.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.btnF4.Location = new System.Drawing.Point(754, 6);
            this.btnESC.Location = new System.Drawing.Point(850, 6);
            this.btnF3.Location = new System.Drawing.Point(455, 6);
            this.btnF2.Location = new System.Drawing.Point(562, 6);
            this.btnF5.Location = new System.Drawing.Point(658, 6);
            this.btnRefresh.Location = new System.Drawing.Point(336, 6);
            this.btnRefresh.Visible = false;
            this.lblLineHeader.Size = new System.Drawing.Size(928, 1);
            this.ClientSize = new System.Drawing.Size(925, 480);
            this.MaximizeBox = false;
            this.Name = "S05F_QuanLyNganQuy";
            this.Text = "QUẢN LÝ NGÂN QUỸ";
            this.FormClosing += new FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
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
