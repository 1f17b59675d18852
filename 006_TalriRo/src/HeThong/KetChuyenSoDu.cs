/*
 * Runs one of four period-end balance carry-over stored procedures for a chosen date. On load the
 * date picker is set to the current date; pressing the Thực hiện button reads the radio group and
 * calls the matching KetChuyen_ method. Each of those methods wraps a single stored procedure call
 * in a Db transaction helper and passes the picker's SqlValue as @Ngay. Errors are caught in the
 * click handler, which restores the cursor and reports them, so no success message is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelteRex;
using static PrineVo.Views;
using PrineVo;

namespace HeThong
{
    public class KetChuyenSoDu : SydaraForm
    {
        #region Khai bao mo ta _public

        #endregion

        #region Khai bao _private
        private GroupBox GroupBox1;
        private RadioButton radCNPhaiThu;
        private RadioButton radTonKhoDK;
        private RadioButton radTien;
        private RadioButton radCNPhaiTra;
        private AdaDateTimePicker dtpNgay;
        #endregion

        #region [ Windown Form Designer Generated Code ]
        void InitializeComponent()
        {
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.radTien = new System.Windows.Forms.RadioButton();
            this.radCNPhaiTra = new System.Windows.Forms.RadioButton();
            this.radCNPhaiThu = new System.Windows.Forms.RadioButton();
            this.radTonKhoDK = new System.Windows.Forms.RadioButton();
            this.dtpNgay = new PrineVo.AdaDateTimePicker();
            this.GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(403, 7);
            this.btnF4.Size = new System.Drawing.Size(94, 36);
            this.btnF4.Text = "Thực hiện";
            this.btnF4.Click += new System.EventHandler(this.btnThucHien_Click);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.radTien);
            this.GroupBox1.Controls.Add(this.radCNPhaiTra);
            this.GroupBox1.Controls.Add(this.radCNPhaiThu);
            this.GroupBox1.Controls.Add(this.radTonKhoDK);
            this.GroupBox1.Location = new System.Drawing.Point(45, 141);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(471, 87);
            this.GroupBox1.TabIndex = 69;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Chọn loại kết chuyển";
            // 
            // radTien
            // 
            this.radTien.AutoSize = true;
            this.radTien.Location = new System.Drawing.Point(14, 58);
            this.radTien.Name = "radTien";
            this.radTien.Size = new System.Drawing.Size(128, 17);
            this.radTien.TabIndex = 3;
            this.radTien.Text = "Kết chuyển số dư tiền";
            this.radTien.UseVisualStyleBackColor = true;
            // 
            // radCNPhaiTra
            // 
            this.radCNPhaiTra.AutoSize = true;
            this.radCNPhaiTra.Location = new System.Drawing.Point(224, 58);
            this.radCNPhaiTra.Name = "radCNPhaiTra";
            this.radCNPhaiTra.Size = new System.Drawing.Size(188, 17);
            this.radCNPhaiTra.TabIndex = 2;
            this.radCNPhaiTra.Text = "Kết chuyển số dư công nợ phải trả";
            this.radCNPhaiTra.UseVisualStyleBackColor = true;
            // 
            // radCNPhaiThu
            // 
            this.radCNPhaiThu.AutoSize = true;
            this.radCNPhaiThu.Location = new System.Drawing.Point(224, 21);
            this.radCNPhaiThu.Name = "radCNPhaiThu";
            this.radCNPhaiThu.Size = new System.Drawing.Size(191, 17);
            this.radCNPhaiThu.TabIndex = 1;
            this.radCNPhaiThu.Text = "Kết chuyển số dư công nợ phải thu";
            this.radCNPhaiThu.UseVisualStyleBackColor = true;
            // 
            // radTonKhoDK
            // 
            this.radTonKhoDK.AutoSize = true;
            this.radTonKhoDK.Checked = true;
            this.radTonKhoDK.Location = new System.Drawing.Point(14, 21);
            this.radTonKhoDK.Name = "radTonKhoDK";
            this.radTonKhoDK.Size = new System.Drawing.Size(155, 17);
            this.radTonKhoDK.TabIndex = 0;
            this.radTonKhoDK.TabStop = true;
            this.radTonKhoDK.Text = "Kết chuyển tồn kho cuối kỳ";
            this.radTonKhoDK.UseVisualStyleBackColor = true;
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaAcceptNextControl = true;
            this.dtpNgay.aaAllowNull = true;
            this.dtpNgay.aaBorderLine = false;
            this.dtpNgay.aaForeColorLabel = System.Drawing.Color.Black;
            this.dtpNgay.aaLabel = "Ngày kết chuyển";
            this.dtpNgay.aaLabelWidth = 120;
            this.dtpNgay.aaSeSelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2018, 5, 13, 0, 0, 0, 0), new System.DateTime(2018, 5, 13, 0, 0, 0, 0));
            this.dtpNgay.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpNgay.aaVisibleText = true;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.dtpNgay.Location = new System.Drawing.Point(45, 100);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.Size = new System.Drawing.Size(240, 24);
            this.dtpNgay.TabIndex = 5;
            this.dtpNgay.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // KetChuyenSoDu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(580, 304);
            this.Controls.Add(this.GroupBox1);
            this.Controls.Add(this.dtpNgay);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KetChuyenSoDu";
            this.Text = "KẾT CHUYỂN SỐ DƯ CUỐI KỲ";
            this.Load += new System.EventHandler(this.KetChuyenSoDu_Load);
            this.Controls.SetChildIndex(this.dtpNgay, 0);
            this.Controls.SetChildIndex(this.GroupBox1, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Ham khoi tao
        public KetChuyenSoDu()
        {
            InitializeComponent();
        }
        #endregion

        #region Cac su kien control

        /// <summary>
        /// If loading fails, the error is logged and the form closes instead of staying open
        /// half-initialised.
        /// </summary>
        private void KetChuyenSoDu_Load(object sender, EventArgs e)
        {
            try
            {
                LoadForm();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
                Close();
            }
        }
        #endregion

        #region Cac Ham thao thac voi bien co db
        /// <summary>
        /// Uses Db.ExecTran, while the other three carry-over methods use Db.ExecTranError.
        /// </summary>
        private void KetChuyen_Kho()
        {
            Db.ExecTran(delegate(DbExecutor db)
            {
                db.ExecProc_NonQuery("S00S_ChuyenSoDu_Kho",
                                     new object[] { "@Ngay", SqlDbType.NVarChar, dtpNgay.SqlValue });
            });
        }

        private void KetChuyen_CNPhaiThu()
        {
            Db.ExecTranError(delegate(DbExecutor db)
            {
                db.ExecProc_NonQuery("S00S_ChuyenSoDu_CNPhaiThu",
                                     new object[] { "@Ngay", SqlDbType.NVarChar, dtpNgay.SqlValue });
            });
        }

        private void KetChuyen_CNPhaiTra()
        {
            Db.ExecTranError(delegate(DbExecutor db)
            {
                db.ExecProc_NonQuery("S00S_ChuyenSoDu_CNPhaiTra",
                                     new object[] { "@Ngay", SqlDbType.NVarChar, dtpNgay.SqlValue });
            });
        }

        private void KetChuyen_Tien()
        {
            Db.ExecTranError(delegate(DbExecutor db)
            {
                db.ExecProc_NonQuery("S00S_ChuyenSoDu_Tien",
                                     new object[] { "@Ngay", SqlDbType.NVarChar, dtpNgay.SqlValue });
            });
        }
        #endregion

        #region Cac Ham thao tác trên form
        /// <summary>
        /// Load du lieu vao form
        /// </summary>
        void LoadForm()
        {
            // Replaces the 1900-01-01 designer value, so the picker opens on today's date.
            dtpNgay.Value = DateTime.Now;
        }
        #endregion

        private void btnThucHien_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                // Checks the radios in a fixed order and runs only the first one that is checked;
                // radTonKhoDK starts checked.
                if (radTonKhoDK.Checked)
                {
                    KetChuyen_Kho();
                } 
                else if (radCNPhaiThu.Checked)
                {
                    KetChuyen_CNPhaiThu();
                }
                else if (radCNPhaiTra.Checked)
                {
                    KetChuyen_CNPhaiTra();
                }
                else if (radTien.Checked)
                {
                    KetChuyen_Tien();
                }

                // The success message depends only on there being no exception, so it also appears
                // if no branch ran.
                Cursor = Cursors.Default;
                Msg.Info("Kết chuyển thành công.");
            }
            catch (Exception ex)
            {
                // Restored here too, because the reset above is skipped when a procedure throws.
                Cursor = Cursors.Default;
                Msg.CommonError(ex);
            }
        }
    }
}
