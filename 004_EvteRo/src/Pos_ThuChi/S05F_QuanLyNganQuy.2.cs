/*
 * Edits one master-only record of S05T_QuanLyNganQuy that moves an amount from a source selection
 * to a different destination selection. The constructor sets the counter and ID1, opens in New
 * mode when no code is given and ReadOnly otherwise, and installs the action that loads the row
 * into dtInfo. Picking the source or changing NgayHT recomputes the read-only balance via
 * LayTienQuy. Saving runs CheckDataBeforeSave, then the KhoaSo check for new forms, then writes
 * dtInfo with Huy set to 0 and may queue a background notification email. F5 keeps the row and
 * sets Huy to 1.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using TalriRo;
using PrineVo;
using WelteRex;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("lblS109_NganQuy")]
    public class S05F_QuanLyNganQuy : SydaraFormEdit
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set to CurrentUser.EmpID in NewMode and enabled in EditMode.
        /// </summary>
        [PrineVo.Forms.FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = PrineVo.Forms.FieldWidth._2)]
        public SydaraComboBox cboMaNV { get; set; }
        /// <summary>
        /// Its selection drives the balance shown in txtTienNganQuy through
        /// cboChiTuNganQuy_aaItemChanged, wired in Setupform; EditMode disables it.
        /// </summary>
        [FieldTLeft("ChiTuNganQuy", typeof(LookupHinhThucTT), Label = "Chi từ ngân quỹ", Width = FieldWidth._2)]
        public SydaraComboBox cboChiTuNganQuy { get; set; }
        /// <summary>
        /// Not user-editable. The two change handlers fill it from LayTienQuy, and
        /// CheckDataBeforeSave uses it as the ceiling for txtSoTienChi.
        /// </summary>
        [FieldTLeft("TienNganQuy", Label = "Tiền ngân quỹ", Width = FieldWidth._2, Editable = false)]
        public SydaraNumber txtTienNganQuy { get; set; }
        [FieldTLeft("ChiDenNganQuy", typeof(LookupHinhThucTT), Label = "Chi đến ngân quỹ", Width = FieldWidth._2)]
        public SydaraComboBox cboChiDenNganQuy { get; set; }
        /// <summary>
        /// Must be above 0 and not above txtTienNganQuy, or CheckDataBeforeSave rejects the save.
        /// </summary>
        [FieldTLeft("SoTienChi", Label = "Số tiền chi", Width = FieldWidth._2)]
        public SydaraNumber txtSoTienChi { get; set; }
        [FieldTLeft("LyDo", Label = "Lý do chi", Width = FieldWidth._2)]
        public TextEditor txtLyDo { get; set; }
        /// <summary>
        /// Required and checked with IsValidNhapMa; it is editable only in NewMode when
        /// Entity.IsAutoID is false.
        /// </summary>
        [FieldTLeft("ID2", Label = "Mã phiếu", Width = FieldWidth._2)]
        public TextEditor txtID2 { get; set; }
        [FieldTLeft("NgayLap", Label = "Ngày lập", Width = FieldWidth._2)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTLeft("NgayHT", Label = "Ngày HT", Width = FieldWidth._2)]
        public DateEditor dtpNgayHT { get; set; }
        [FieldTLeft("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth._2, Editable = false)]
        public AdaCheckBox chkKhoaSo { get; set; }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.Master
            };
        }

        /// <summary>
        /// Delegates with an empty code, so the form opens in New mode.
        /// </summary>
        public S05F_QuanLyNganQuy() : this("")
        {
            
        }

        /// <summary>
        /// Entity.Counter and ID1 are set before InitializeComponent so the entity is ready when
        /// the base form reads it.
        /// </summary>
        public S05F_QuanLyNganQuy(string MaPhieu = "") 
		{
            Entity.Counter = ModCounter.ChiNganQuy;
            Entity.ID1 = MaPhieu;

			InitializeComponent();
            
            // An empty or null code means a new record; otherwise the form opens read-only. The
            // load lambda reads Entity.ID1 when it runs, not when it is created, so it follows any
            // later change to ID1.
            this.Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.New : Status_Form.ReadOnly;
            //Lấy dtInfo
            Entity.LoadInfoAction = () => { this.dtInfo = Db.QueryReturnTable("select * from S05T_QuanLyNganQuy where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, Entity.ID1); };
        }       

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }
               
        /// <summary>
        /// Returning false cancels the save. The validation message is shown first, and the KhoaSo
        /// check runs only for new forms, so edits of existing records skip it here.
        /// </summary>
        protected override bool BeforeSave()
        {
            String str_err = CheckDataBeforeSave();                

            if (!string.IsNullOrEmpty(str_err))
            {
                Msg.Warning(str_err);
                return false;
            }

            if (IsNewForm)
            {
                if (Entity.CheckKhoaSo()) return false;
            }
            return base.BeforeSave();
        }        

        /// <summary>
        /// The KhoaSo check runs before the confirmation prompt. The record is not removed; Huy is
        /// set to 1 inside ExecTranError. On success the form reloads with ID1 and closes, while on
        /// an exception it shows DeleteError and stays open.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (Entity.CheckKhoaSo()) return;

            if (Msg.ConfirmDelete(this.txtID2.Text) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Db.ExecTranError(db => db.ExecNonQuery("Update S05T_QuanLyNganQuy set Huy=1 where ID1=@ID1",
                    "@ID1", SqlDbType.NVarChar, Entity.ID1));

                Msg.DeleteOk();

                OnReload(true, false, Entity.ID1);
                this.Close();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }                  

        /// <summary>
        /// Both dates are set before the ValueChanged handler is attached, so these initial
        /// assignments do not trigger a balance lookup.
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

        #region Save Data
        /// <summary>
        /// Collects every failure into one message, with each line ending in \r\n, and returns an
        /// empty string when all checks pass. The focus variable keeps only the first field that
        /// sets it: 2 for the code, 3 for the source, 4 for the destination and 6 for NgayHT. For
        /// example, an empty code plus an empty destination gives two lines and focuses txtID2. The
        /// duplicate-selection and amount checks add text but never set focus.
        /// </summary>
        private String CheckDataBeforeSave()
        {
            string str_err = "";
            int focus = 0;

            if (txtID2.IsEmpty)
            {
                str_err += "Chưa nhập mã phiếu.\r\n"; if (focus == 0) focus = 2;
            }

            string msgMa = "";
            if (!txtID2.IsValidNhapMa(ref msgMa))
            {
                str_err += "Mã phiếu " + msgMa + "\r\n"; if (focus == 0) focus = 2;
            }

            if (cboChiTuNganQuy.IsEmpty)
            {
                str_err += "Chưa chọn ngân quỹ chi.\r\n"; if (focus == 0) focus = 3;
            }
            if (cboChiDenNganQuy.IsEmpty)
            {
                str_err += "Chưa chọn ngân quỹ nhận.\r\n"; if (focus == 0) focus = 4;
            }
            // The IsEmpty guard stops the duplicate message when the destination is empty, which
            // is already reported above.
            if (cboChiTuNganQuy.SelectedValue.Is(cboChiDenNganQuy.SelectedValue) && !cboChiDenNganQuy.IsEmpty)
            {
                str_err += "Ngân quỹ chi & ngân quỹ nhận không được trùng nhau.\r\n";
            }
            // These two amount checks exclude each other. With a balance of 500, an amount of 0
            // gives only the first message and 800 gives only the second.
            if (txtSoTienChi.GetDouble() <= 0)
            {
                str_err += "Số tiền chi phải lớn hơn 0" + " \r\n";
            }
            if (txtSoTienChi.GetDouble() > 0 & (txtSoTienChi.GetDouble() > txtTienNganQuy.GetDouble()))
            {
                str_err += "Số tiền chi phải nhỏ hơn số tiền trong ngân quỹ.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                str_err += "Ngày HT không được để trống.\r\n"; if (focus == 0) focus = 6;
            }

            switch (focus)
            {
                case 2:
                    txtID2.Focus();
                    break;
                case 3:
                    cboChiTuNganQuy.Focus();
                    break;
                case 4:
                    cboChiDenNganQuy.Focus();
                    break;
                case 6:
                    dtpNgayHT.Focus();
                    break;
            }
            return str_err;            
        }

        /// <summary>
        /// Writes Huy = 0 on Entity.drInfo so a saved record is active, the opposite of the 1
        /// written by btnF5_Click.
        /// </summary>
        private void GetDataForSave()
        {
            // Tab Master
            Entity.drInfo.SetValue("Huy", 0);
        }
   
        /// <summary>
        /// GetDataForSave must run before UpdateTable so Huy is included in what is written. The
        /// select text only tells UpdateTable which table dtInfo maps to.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            
            db.UpdateTable("select * from S05T_QuanLyNganQuy", this.dtInfo);

            // Row 0 of the counter data supplies the SenEmail switch and the EmailTo and EmailCC
            // addresses.
            var drEmail = DbFuncs.GetDataCounter(Entity.Counter.MaCounter).Rows[0];
            
            // Mail is sent only for new records, and only when SenEmail is true, which defaults to
            // false if missing. It runs through Utils.Run, and any exception inside is logged by
            // LogError and does not leave the lambda.
            if (Entity.IsNewMode && drEmail.GetBool("SenEmail", false))
            {
            Utils.Run(() =>
            {
                try
                {
                    DataRow drInfo = DbFuncs.GetCompanyInfo().Rows[0];

                    // Amounts use the custom format "0,000", which groups thousands and pads to at
                    // least four digits, so 1234567 becomes 1,234,567 and 5 becomes 0,005, with
                    // the group separator taken from the current culture.
                    string ndung = @"
                      <html>
                              <body>
                              <p><b> Xác nhận đã chuyển ngân quỹ </b></p>
                               <hr/>
                              <p> Chi tiết chuyển ngân quỹ: </p>
                              <p>      Số chứng từ: " + txtID2.Text + @" </p>
                              <p>      Ngày chứng từ: " + dtpNgayLap.Value.ToString("dd/MM/yyyy") + @" </p>
                              <p>      Từ quỹ: " + cboChiTuNganQuy.aaValueName + @" </p>
                              <p>      Số tiền quỹ hiện tại: " + txtTienNganQuy.NumValue.ToString("0,000")  + @" </p>
                              <p>      Đến quỹ : " + cboChiDenNganQuy.aaValueName + @" </p>
                              <p>      Tiền chuyển: " + txtSoTienChi.NumValue.ToString("0,000") + @" </p>
                              <p>      Lý do: " + txtLyDo.Text + @" </p>

                              <p>Trân trọng cám ơn</br></p>
                              </body>
                      </html>
                        ";

                    // The subject uses Entity.ID2, while the body uses the text of txtID2.
                    Mailer.sendmail_smtpGmail("Xác nhận chuyển ngân quỹ số : " + Entity.ID2 + " ",
                        ndung, 
                        drEmail.GetString("EmailTo") ?? "",
                        drEmail.GetString("EmailCC") ?? "");
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            });}
        }
        #endregion

        private double LayTienDK(DateTime Ngay, string HinhThuc)
        {
            string str = "select dbo.S10F_TonTien_SoQuy(@Ngay, @HinhThuc)";
            DataTable dt = Db.QueryReturnTable(str,
                "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                "@HinhThuc", SqlDbType.NVarChar, HinhThuc ?? "");
            if (dt.Rows.Count > 0)
            {
                return Fields.ToDouble(dt.Rows[0][0]);
            }
            return 0;
        }

        /// <summary>
        /// Balance is LayTienDK plus the sum of PSNo minus the sum of PSCo from a one-day ledger,
        /// since TuNgay and DenNgay are both Ngay. DbFuncs.IsTienMat picks S10S_SoQuyTienMat or
        /// S10S_SoQuyTienNH. For example, an opening value of 1,000 with PSNo 300 and PSCo 200
        /// gives 1,100.
        /// </summary>
        private double LayTienQuy(string HinhThuc, DateTime Ngay)
        {
            double du = LayTienDK(Ngay, HinhThuc);                
            DataTable dt;
            if (DbFuncs.IsTienMat(HinhThuc))
            {
                dt = PrineVo.Db.FetchTable("S10S_SoQuyTienMat",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@HinhThuc", SqlDbType.NVarChar, HinhThuc,
                    "@lang", SqlDbType.NVarChar, lg);
            }
            else
                dt = PrineVo.Db.FetchTable("S10S_SoQuyTienNH",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                    "@HinhThuc", SqlDbType.NVarChar, HinhThuc,
                    "@lang", SqlDbType.NVarChar, lg);
            if (dt.Rows.Count > 0)
            {
                du += dt.Sum_Col("PSNo") - dt.Sum_Col("PSCo");
            }
            return du;
        }
        /// <summary>
        /// Resets both dates to the current time. The NgayHT assignment goes through the
        /// ValueChanged handler wired in Setupform.
        /// </summary>
        public void RefeshDataControl()
        {
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
        }
        #region Mode
        /// <summary>
        /// The code can be edited only when it is not numbered automatically, and the creator
        /// defaults to the current user.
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
        /// The code and both selections are locked while the creator stays changeable, and focus
        /// starts on NgayLap.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            cboChiTuNganQuy.Enabled = false;
            cboChiDenNganQuy.Enabled = false;
            cboMaNV.Enabled = true;
        }

        #endregion

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// The balance depends only on the source selection and the NgayHT value; the destination
        /// has no effect on it.
        /// </summary>
        private void cboChiTuNganQuy_aaItemChanged(object sender, EventArgs e)
        {
            txtTienNganQuy.Text = LayTienQuy(cboChiTuNganQuy.SelectedValue,dtpNgayHT.Value).ToString();
        }

        private void dtpNgayHT_aaDateSelected(object sender, EventArgs e)
        {
            txtTienNganQuy.Text = LayTienQuy(cboChiTuNganQuy.SelectedValue,dtpNgayHT.Value).ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions the toolbar buttons, hides btnRefresh and hooks FormClosing. SetChildIndex(…,
        /// 0) moves each of those controls to the front of the z-order.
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
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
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
