/*
 * Builds a dialog for ending an employment contract, where the user enters a last working day, a
 * reason code, an optional notice date and a note. The constructor picks a default last day inside
 * the contract's validity range and wires every input change to KiemTraBaoTruoc. KiemTraBaoTruoc
 * refreshes a hint comparing the notice given with the minimum from HopDongService.SoNgayBaoTruoc.
 * btnF4_Click validates the inputs, and callers read the public properties after an OK result.
 */
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Popup chấm dứt hợp đồng: ngày làm việc cuối, lý do, nhắc thời hạn báo trước. Trả <see cref="DialogResult.OK"/> nếu dữ liệu hợp lệ.</summary>
    public class S13F_ZenvitiaDutHopDong : SydaraForm
    {
        /// <summary>
        /// Contract and contract type are kept for the notice check and for the date bounds in
        /// btnF4_Click.
        /// </summary>
        private readonly HopDongInfo hopDong;
        private readonly LoaiHopDongInfo loai;
        private FlatLabel lblHopDong;
        private DateEditor dtpNgayKetThuc;
        private SydaraComboBox cboLyDo;
        private DateEditor dtpNgayBaoTruoc;
        private TextEditor txtGhiChu;
        private FlatLabel lblGoiY;
        private FlatLabel lblLoi;
        private System.ComponentModel.IContainer components = null;

        /// <summary>Ngày làm việc cuối.</summary>
        public DateTime NgayKetThuc => dtpNgayKetThuc.Value.Date;

        /// <summary>Mã lý do chấm dứt.</summary>
        public string LyDo => cboLyDo.SelectedValue ?? "";

        /// <summary>Ngày báo trước (null nếu chưa nhập).</summary>
        public DateTime? NgayBaoTruoc => NgayTuyChon.LaTrong(dtpNgayBaoTruoc) ? (DateTime?)null : dtpNgayBaoTruoc.Value.Date;

        public string GhiChu => (txtGhiChu.Text ?? "").Trim();

        /// <summary>
        /// With this constructor the contract starts today and has no end, and the contract type is
        /// null, which is passed as null to SoNgayBaoTruoc.
        /// </summary>
        public S13F_ZenvitiaDutHopDong()
            : this(new HopDongInfo { NgayHieuLuc = DateTime.Today }, null)
        {
        }

        public S13F_ZenvitiaDutHopDong(HopDongInfo hd, LoaiHopDongInfo loaiHD)
        {
            InitializeComponent();
            hopDong = hd;
            loai = loaiHD;

            btnF4Text = "Chấm dứt";
            cboLyDo.LookupKey = typeof(LookupNsLyDoZenvitiaDutHD);
            NgayTuyChon.Gan(dtpNgayBaoTruoc);

            lblHopDong.Text = $"Hợp đồng {hd.SoHopDong} · hiệu lực {hd.NgayHieuLuc:dd/MM/yyyy}" +
                              (hd.NgayCuoi.HasValue ? $" - {hd.NgayCuoi.Value:dd/MM/yyyy}" : " (không thời hạn)");

            // Clamps today into the contract's range. For example, if the contract ended ten days
            // ago, the default is that end date, and if it starts next week, the default is the
            // start date.
            DateTime ngayMac = DateTime.Today;
            if (hd.NgayCuoi.HasValue && ngayMac > hd.NgayCuoi.Value)
            {
                ngayMac = hd.NgayCuoi.Value;
            }
            if (ngayMac < hd.NgayHieuLuc)
            {
                ngayMac = hd.NgayHieuLuc;
            }
            dtpNgayKetThuc.Value = ngayMac;

            // Kiểm tra thời hạn báo trước khi đổi ngày / đổi lý do
            dtpNgayKetThuc.ValueChanged += (s, e) => KiemTraBaoTruoc();
            dtpNgayBaoTruoc.ValueChanged += (s, e) => KiemTraBaoTruoc();
            cboLyDo.ValueChanged += (s, e) => KiemTraBaoTruoc();

            Shown += (s, e) =>
            {
                // Resets the notice-date editor through NgayTuyChon before the first check runs.
                // If the contract's end date has already passed, the reason is preset before that
                // check.
                NgayTuyChon.DatTrong(dtpNgayBaoTruoc);
                if (hd.NgayCuoi.HasValue && hd.NgayCuoi.Value <= DateTime.Today)
                {
                    cboLyDo.SetValue("HH"); // hợp đồng đã đến ngày kết thúc → mặc định hết hạn
                }
                KiemTraBaoTruoc();
            };
        }

        /// <summary>Gợi ý/cảnh báo đủ ngày báo trước theo quy định đơn phương chấm dứt.</summary>
        private void KiemTraBaoTruoc()
        {
            int ngayToiThieu = HopDongService.SoNgayBaoTruoc(loai, hopDong);
            // Only the reason codes "NLD" and "NSD" with a positive minimum get the notice
            // comparison. Any other reason shows the neutral payroll hint.
            bool coCanCu = (LyDo == "NLD" || LyDo == "NSD") && ngayToiThieu > 0;
            if (!coCanCu)
            {
                lblGoiY.Text = "Khoản lương của hợp đồng dừng sau ngày làm việc cuối; hồ sơ chuyển \"Đã nghỉ việc\" nếu không còn hợp đồng sau đó.";
                lblGoiY.ForeColor = Color.FromArgb(91, 101, 115);
                return;
            }

            DateTime? ngayBaoTruoc = NgayBaoTruoc;
            // Counts whole days from notice to last day. With a 30-day minimum and a notice 20
            // days earlier, the notice is not enough. A notice date after the last day shows as 0
            // days through Math.Max.
            bool du = ngayBaoTruoc.HasValue &&
                      (NgayKetThuc - ngayBaoTruoc.Value).Days >= ngayToiThieu;
            lblGoiY.Text = $"Đơn phương chấm dứt phải báo trước ít nhất {ngayToiThieu} ngày (BLLĐ 2019)" +
                (ngayBaoTruoc.HasValue
                    ? $": đã báo trước {Math.Max(0, (NgayKetThuc - ngayBaoTruoc.Value).Days)} ngày."
                    : ": nhập ngày thông báo để đối chiếu.");
            lblGoiY.ForeColor = du ? Color.FromArgb(22, 163, 74) : Color.FromArgb(180, 83, 9);
        }

        /// <summary>
        /// Checks run in order and only the first failure appears in lblLoi, with the dialog left
        /// open. The notice shortfall is never a blocking error here, and GhiChu is not checked.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            lblLoi.Text = "";
            if (NgayKetThuc < hopDong.NgayHieuLuc.Date)
            {
                lblLoi.Text = "Ngày làm việc cuối phải từ ngày hiệu lực trở đi.";
                return;
            }
            if (hopDong.NgayCuoi.HasValue && NgayKetThuc > hopDong.NgayCuoi.Value.Date)
            {
                lblLoi.Text = "Ngày làm việc cuối sau ngày kết thúc hợp đồng.";
                return;
            }
            if (string.IsNullOrEmpty(LyDo))
            {
                lblLoi.Text = "Chưa chọn lý do chấm dứt.";
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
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
        /// Each SetChildIndex(x, 0) call brings its control to the front, so lblLoi ends up
        /// frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            lblHopDong = new FlatLabel();
            dtpNgayKetThuc = new DateEditor();
            cboLyDo = new SydaraComboBox();
            dtpNgayBaoTruoc = new DateEditor();
            txtGhiChu = new TextEditor();
            lblGoiY = new FlatLabel();
            lblLoi = new FlatLabel();
            SuspendLayout();
            //
            // lblHopDong
            //
            lblHopDong.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblHopDong.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            lblHopDong.ForeColor = Color.FromArgb(30, 41, 59);
            lblHopDong.Location = new Point(16, 60);
            lblHopDong.Name = "lblHopDong";
            lblHopDong.Size = new Size(528, 24);
            lblHopDong.TabIndex = 0;
            //
            // dtpNgayKetThuc
            //
            dtpNgayKetThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayKetThuc.BackColor = Color.White;
            dtpNgayKetThuc.Font = new Font("Segoe UI", 11.75F);
            dtpNgayKetThuc.Label = "Ngày làm việc cuối *";
            dtpNgayKetThuc.LabelHorizontal = true;
            dtpNgayKetThuc.Location = new Point(16, 92);
            dtpNgayKetThuc.Margin = new Padding(4);
            dtpNgayKetThuc.Name = "dtpNgayKetThuc";
            dtpNgayKetThuc.Size = new Size(260, 53);
            dtpNgayKetThuc.SkipInitValue = false;
            dtpNgayKetThuc.TabIndex = 1;
            dtpNgayKetThuc.UseCustomBackColor = false;
            //
            // cboLyDo
            //
            cboLyDo.aaCodeWidth = 60;
            cboLyDo.aaLabel = "Lý do *";
            cboLyDo.aaLabelWidth = 200;
            cboLyDo.aaParaNameFilter = null;
            cboLyDo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboLyDo.BackColor = Color.White;
            cboLyDo.FetchOnCascade = true;
            cboLyDo.Font = new Font("Segoe UI", 11.75F);
            cboLyDo.Label = "Lý do *";
            cboLyDo.LabelHorizontal = true;
            cboLyDo.Location = new Point(284, 92);
            cboLyDo.Name = "cboLyDo";
            cboLyDo.Size = new Size(260, 49);
            cboLyDo.TabIndex = 2;
            //
            // dtpNgayBaoTruoc
            //
            dtpNgayBaoTruoc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayBaoTruoc.BackColor = Color.White;
            dtpNgayBaoTruoc.Font = new Font("Segoe UI", 11.75F);
            dtpNgayBaoTruoc.Label = "Ngày thông báo";
            dtpNgayBaoTruoc.LabelHorizontal = true;
            dtpNgayBaoTruoc.Location = new Point(16, 150);
            dtpNgayBaoTruoc.Margin = new Padding(4);
            dtpNgayBaoTruoc.Name = "dtpNgayBaoTruoc";
            dtpNgayBaoTruoc.Size = new Size(260, 53);
            dtpNgayBaoTruoc.SkipInitValue = false;
            dtpNgayBaoTruoc.TabIndex = 3;
            dtpNgayBaoTruoc.UseCustomBackColor = false;
            //
            // txtGhiChu
            //
            txtGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtGhiChu.aaMultiline = true;
            txtGhiChu.BackColor = Color.White;
            txtGhiChu.Font = new Font("Segoe UI", 11.75F);
            txtGhiChu.Label = "Ghi chú";
            txtGhiChu.LabelHorizontal = true;
            txtGhiChu.Location = new Point(16, 210);
            txtGhiChu.Margin = new Padding(4);
            txtGhiChu.MaxLength = 1000;
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.Size = new Size(528, 80);
            txtGhiChu.TabIndex = 4;
            //
            // lblGoiY
            //
            lblGoiY.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblGoiY.Font = new Font("Segoe UI", 9F);
            lblGoiY.ForeColor = Color.FromArgb(91, 101, 115);
            lblGoiY.Location = new Point(16, 296);
            lblGoiY.Name = "lblGoiY";
            lblGoiY.Size = new Size(528, 40);
            lblGoiY.TabIndex = 5;
            //
            // lblLoi
            //
            lblLoi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblLoi.Font = new Font("Segoe UI", 9F);
            lblLoi.ForeColor = Color.FromArgb(180, 35, 24);
            lblLoi.Location = new Point(16, 338);
            lblLoi.Name = "lblLoi";
            lblLoi.Size = new Size(528, 40);
            lblLoi.TabIndex = 6;
            //
            // S13F_ZenvitiaDutHopDong
            //
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(560, 390);
            Controls.Add(lblLoi);
            Controls.Add(lblGoiY);
            Controls.Add(txtGhiChu);
            Controls.Add(dtpNgayBaoTruoc);
            Controls.Add(cboLyDo);
            Controls.Add(dtpNgayKetThuc);
            Controls.Add(lblHopDong);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "S13F_ZenvitiaDutHopDong";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Chấm dứt hợp đồng";
            Controls.SetChildIndex(lblHopDong, 0);
            Controls.SetChildIndex(dtpNgayKetThuc, 0);
            Controls.SetChildIndex(cboLyDo, 0);
            Controls.SetChildIndex(dtpNgayBaoTruoc, 0);
            Controls.SetChildIndex(txtGhiChu, 0);
            Controls.SetChildIndex(lblGoiY, 0);
            Controls.SetChildIndex(lblLoi, 0);
            ResumeLayout(false);
        }
    }
}
