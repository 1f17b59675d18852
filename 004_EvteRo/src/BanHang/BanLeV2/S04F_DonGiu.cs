/*
 * Dialogs and one owner-drawn list used by the retail sales screens, each built on BanLeDialog or
 * ListBox. The held-order dialog loads the stored held orders into a grid and exposes the row
 * picked with OK or a double-click. The note, QR and history dialogs are filled once in their
 * constructors. The history dialog reads the audit log and print history for one invoice key.
 * KhuyenMaiListBox draws DataRow items as promotion cards but does not change its own checked set:
 * it raises ToggleRequested and leaves that to its owner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// S04F_DonGiu - Dialog chung: danh sách đơn đang giữ.
    /// </summary>
    internal class S04F_DonGiu : BanLeDialog
    {
        private FlatGrid grid;
        private IconButton btnXoa;

        public HeldOrder Selected { get; private set; }
        private List<HeldOrder> orders = new List<HeldOrder>();

        public S04F_DonGiu()
        {
            // Controls must exist before styling and before Reload binds data into the grid.
            InitializeComponent();
            BanLeUI.StyleButton(btnXoa, false, BanLeTheme.Danger);
            BanLeGrid.Style(grid);
            BanLeGrid.AutoFit(grid);
            Reload();
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // A negative MouseRow means the double-click did not land on a grid row. OnOk must
            // find a matching order before the dialog closes with OK.
            if (grid.MouseRow >= 0 && OnOk())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnXoa_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is selected or the user declines the confirmation.
            HeldOrder order = Current();
            if (order == null) return;
            if (Msg.Question("Xóa đơn đang giữ này?", "") != DialogResult.Yes) return;
            HeldOrderStore.Delete(order.Id);
            // Reloading after the delete rebuilds both the grid and the orders list, so Current
            // never resolves an id that has already been removed.
            Reload();
        }

        private void Reload()
        {
            // orders is replaced here and Current looks ids up in it, so it must come from the
            // same Reload that built the grid rows.
            orders = HeldOrderStore.List();
            DataTable data = new DataTable();
            // Id is kept in the table for lookup but is not given a visible column in the Bind
            // call below.
            data.Columns.Add("Id");
            data.Columns.Add("ThoiGian", typeof(DateTime));
            data.Columns.Add("Khach");
            data.Columns.Add("SoLuong", typeof(double));
            data.Columns.Add("TongTien", typeof(double));
            data.Columns.Add("NguoiGiu");
            foreach (HeldOrder order in orders)
            {
                // The conditional operator binds looser than +, so the phone is appended only when
                // a name exists. A blank name shows just "Khách lẻ", even if a phone number is
                // stored.
                string khach = string.IsNullOrEmpty(order.TenKH) ? "Khách lẻ" : order.TenKH
                    + (string.IsNullOrEmpty(order.DienThoai) ? string.Empty : " - " + order.DienThoai);
                data.Rows.Add(order.Id, order.ThoiGian, khach, order.SoLuong, order.TongTien, order.NguoiGiu);
            }
            BanLeGrid.Bind(grid, data,
                BanLeGrid.Col("ThoiGian", "Thời gian", 130, "dd/MM HH:mm", TextAlignEnum.LeftCenter),
                BanLeGrid.Col("Khach", "Khách hàng", 220, align: TextAlignEnum.LeftCenter, fill: true),
                BanLeGrid.Col("SoLuong", "SL", 60, "#,##0.##"),
                BanLeGrid.Col("TongTien", "Tổng tiền", 120, "#,##0đ"),
                BanLeGrid.Col("NguoiGiu", "Người giữ", 110, align: TextAlignEnum.LeftCenter));
            // With no held orders, OK stays disabled. The dialog can then only be cancelled or
            // closed.
            BtnOk.Enabled = orders.Count > 0;
        }

        private HeldOrder Current()
        {
            DataRow row = BanLeGrid.SelectedRow(grid);
            string id = row == null ? null : CoreCols.GetString("Id", row);
            // The grid row is matched back to its HeldOrder by Id. With duplicate ids the first
            // one in the list wins, and a missing row or empty id gives null.
            return string.IsNullOrEmpty(id) ? null : orders.FirstOrDefault(o => o.Id == id);
        }

        protected override bool OnOk()
        {
            // Selected is set on every OK attempt, so it stays null when nothing is selected and
            // OK is refused.
            Selected = Current();
            return Selected != null;
        }

        private void InitializeComponent()
        {
            grid = new FlatGrid();
            btnXoa = new IconButton();
            Body.SuspendLayout();
            Footer.SuspendLayout();
            SuspendLayout();
            Body.Controls.Add(grid);
            Footer.Controls.Add(btnXoa);
            BtnOk.IconChar = IconChar.FolderOpen;
            BtnOk.Text = "Mở đơn";
            grid.Dock = DockStyle.Fill;
            grid.Name = "grid";
            grid.TabIndex = 0;
            grid.DoubleClick += grid_DoubleClick;
            btnXoa.IconChar = IconChar.TrashAlt;
            btnXoa.Margin = new Padding(0, 0, 10, 0);
            btnXoa.Name = "btnXoa";
            btnXoa.Size = new Size(120, 42);
            btnXoa.TabStop = false;
            btnXoa.Text = "Xóa đơn";
            btnXoa.Click += btnXoa_Click;
            ClientSize = new Size(760, 480);
            Name = "S04F_DonGiu";
            Title = "Đơn đang giữ";
            Body.ResumeLayout(false);
            Footer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }


    /// <summary>
    /// S04F_BanLeGhiChu - Dialog chung: ghi chú hóa đơn bán lẻ.
    /// </summary>
    internal class S04F_BanLeGhiChu : BanLeDialog
    {
        private TextEditor txtGhiChu;

        /// <summary>
        /// The text is trimmed on each read, so a note made only of whitespace comes back as an
        /// empty string.
        /// </summary>
        public string GhiChu { get { return txtGhiChu.Text.Trim(); } }

        public S04F_BanLeGhiChu() : this(string.Empty) { }

        public S04F_BanLeGhiChu(string ghiChu)
        {
            InitializeComponent();
            // A null note becomes an empty string, so the editor always starts with valid text.
            txtGhiChu.Text = ghiChu == null ? string.Empty : ghiChu;
        }

        private void S04F_BanLeGhiChu_Shown(object sender, EventArgs e)
        {
            // Focus is set in Shown rather than in the constructor because the editor is only
            // focusable once the form is visible.
            txtGhiChu.Select();
        }

        private void InitializeComponent()
        {
            txtGhiChu = new TextEditor();
            Body.SuspendLayout();
            SuspendLayout();
            Body.Controls.Add(txtGhiChu);
            BtnOk.Text = "Lưu";
            txtGhiChu.aaLabelWidth = 0;
            txtGhiChu.aaMultiline = true;
            txtGhiChu.Dock = DockStyle.Fill;
            txtGhiChu.Font = new Font("Segoe UI", 11.25f);
            txtGhiChu.Label = "";
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.TabIndex = 0;
            ClientSize = new Size(520, 300);
            Name = "S04F_BanLeGhiChu";
            Title = "Ghi chú hóa đơn";
            Shown += S04F_BanLeGhiChu_Shown;
            Body.ResumeLayout(false);
            Body.PerformLayout();
            ResumeLayout(false);
        }
    }


    /// <summary>
    /// S04F_BanLeQr - Dialog chung: QR chuyển khoản.
    /// </summary>
    internal class S04F_BanLeQr : BanLeDialog
    {
        private PictureBox picQr;
        private Label lblSoTien;
        private Label lblTaiKhoan;

        /// <summary>
        /// The parameterless form shows a zero amount, an empty account and no QR image.
        /// </summary>
        public S04F_BanLeQr() : this(string.Empty, 0, string.Empty) { }

        public S04F_BanLeQr(string payload, double soTien, string taiKhoan)
        {
            InitializeComponent();
            lblSoTien.ForeColor = BanLeTheme.Primary;
            lblSoTien.Text = BanLeTheme.Money(soTien);
            lblTaiKhoan.ForeColor = BanLeTheme.TextSecondary;
            lblTaiKhoan.Text = taiKhoan;
            // With no payload the picture is left empty, but the amount and account labels still
            // show.
            if (string.IsNullOrEmpty(payload)) return;
            try
            {
                // The image is drawn at 360x360 and the PictureBox in Zoom mode scales it to fit.
                // The bitmap is handed to picQr and is not disposed here.
                picQr.Image = RenderQr(payload, 360);
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Render QR: {0}", ex.Message);
                // On a render failure the amount label shows the error message instead of the
                // amount, and the dialog still opens.
                lblSoTien.Text = "Không tạo được ảnh QR";
            }
        }

        /// <summary>Vẽ QR payload bằng FastReport.Barcode ra ảnh vuông size x size.</summary>
        private static Image RenderQr(string payload, int size)
        {
            // The caller owns the returned bitmap. Only the Graphics and the FastReport cache are
            // disposed inside this method.
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (FastReport.GraphicCache cache = new FastReport.GraphicCache())
            {
                // The white clear provides the light background the QR modules are drawn on. A new
                // Bitmap starts transparent.
                g.Clear(Color.White);
                FastReport.Barcode.BarcodeObject barcode = new FastReport.Barcode.BarcodeObject
                {
                    Barcode = new FastReport.Barcode.BarcodeQR(),
                    ShowText = false,
                    AutoSize = false,
                    Text = payload,
                    Width = size,
                    Height = size
                };
                // Scale factors of 1 make the barcode fill exactly the size x size pixels set on
                // the object.
                barcode.Draw(new FastReport.Utils.FRPaintEventArgs(g, 1f, 1f, cache));
            }
            return bitmap;
        }

        private void InitializeComponent()
        {
            picQr = new PictureBox();
            lblSoTien = new Label();
            lblTaiKhoan = new Label();
            Body.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picQr).BeginInit();
            SuspendLayout();
            Body.Controls.Add(picQr);
            Body.Controls.Add(lblSoTien);
            Body.Controls.Add(lblTaiKhoan);
            BtnOk.Text = "Đã nhận tiền";
            BtnCancel.Text = "Hủy";
            picQr.BackColor = Color.White;
            picQr.Dock = DockStyle.Fill;
            picQr.Name = "picQr";
            picQr.SizeMode = PictureBoxSizeMode.Zoom;
            picQr.TabIndex = 0;
            picQr.TabStop = false;
            lblSoTien.Dock = DockStyle.Bottom;
            lblSoTien.Font = new Font("Segoe UI", 18f, FontStyle.Bold);
            lblSoTien.Name = "lblSoTien";
            lblSoTien.Size = new Size(380, 44);
            lblSoTien.TabIndex = 1;
            lblSoTien.TextAlign = ContentAlignment.MiddleCenter;
            lblTaiKhoan.Dock = DockStyle.Bottom;
            lblTaiKhoan.Font = new Font("Segoe UI", 9.75f);
            lblTaiKhoan.Name = "lblTaiKhoan";
            lblTaiKhoan.Size = new Size(380, 52);
            lblTaiKhoan.TabIndex = 2;
            lblTaiKhoan.TextAlign = ContentAlignment.MiddleCenter;
            ClientSize = new Size(420, 590);
            Name = "S04F_BanLeQr";
            Title = "Chuyển khoản (QR)";
            Body.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picQr).EndInit();
            ResumeLayout(false);
        }
    }


    /// <summary>
    /// S04F_BanLeLichSu - Dialog chung: lịch sử hóa đơn (audit log theo ID1
    /// + nhật ký in ấn).
    /// </summary>
    internal class S04F_BanLeLichSu : BanLeDialog
    {
        private readonly string id1;
        private readonly EntityTableType entityType;
        private readonly FormExtensions.FormEntity entity;

        private Label lblPhieu;
        private TabControl tabs;
        private TabPage pageSua;
        private FlatGrid gridSua;
        private TabPage pageIn;
        private FlatGrid gridIn;
        private Label lblInNote;
        private FlatTabStrip tabStrip;
        private IconButton btnChiTiet;

        /// <summary>
        /// InitTabs binds the tab strip and styles the grids. The data constructor chains here
        /// first, so this setup is done before LoadSua and LoadIn run.
        /// </summary>
        public S04F_BanLeLichSu() { InitializeComponent(); InitTabs(); }

        /// <summary>
        /// id1: khóa chính hóa đơn - khớp ID1 của audit log và nhật ký in;
        /// id2: mã hóa đơn hiển thị trên tiêu đề;
        /// entityType/entity: điều kiện lọc riêng của bảng khi xem chi tiết.
        /// </summary>
        public S04F_BanLeLichSu(string id1, string id2, EntityTableType entityType,
            FormExtensions.FormEntity entity) : this()
        {
            // id1 is kept for the detail form opened later. The parameterless constructor leaves
            // it null and loads nothing.
            this.id1 = id1;
            this.entityType = entityType;
            this.entity = entity;
            lblPhieu.Text = "Hóa đơn " + id2;
            LoadSua();
            LoadIn();
        }

        private void InitTabs()
        {
            tabStrip.Bind(tabs);
            BanLeUI.StyleButton(btnChiTiet);
            foreach (FlatGrid g in new[] { gridSua, gridIn })
            {
                BanLeGrid.Style(g);
                BanLeGrid.AutoFit(g);
            }
            lblInNote.ForeColor = BanLeTheme.Warning;
            // The detail button belongs to the edit-history tab only. This handler runs only on
            // tab changes, and the button starts visible because tab 0 is selected at first.
            tabs.SelectedIndexChanged += (s, e) => btnChiTiet.Visible = tabs.SelectedTab == pageSua;
        }

        /// <summary>Tab Lịch sử chỉnh sửa: đọc sys_AuditLog theo ID1.</summary>
        private void LoadSua()
        {
            try
            {
                DataTable data = Db.QueryReturnTable(
                    "SELECT a.Username, a.UserEmpId, a.Agent, a.ChangeTime, a.Action " +
                    "FROM dbo.sys_AuditLog a WHERE a.ID1 = @ID1 ORDER BY a.ID DESC",
                    "@ID1", System.Data.SqlDbType.NVarChar, id1);
                // ThaoTac is a display column computed from the numeric Action code below.
                data.Columns.Add("ThaoTac");
                foreach (DataRow row in data.Rows)
                {
                    switch (CoreCols.GetInt("Action", row, 0))
                    {
                        // Action 0 is shown as create and 1 as update. Every other value falls to
                        // the delete or cancel label.
                        case 0: row["ThaoTac"] = "Tạo mới"; break;
                        case 1: row["ThaoTac"] = "Cập nhật"; break;
                        default: row["ThaoTac"] = "Xóa / hủy"; break;
                    }
                }
                BanLeGrid.Bind(gridSua, data,
                    BanLeGrid.Col("ChangeTime", "Thời gian", 130, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
                    BanLeGrid.Col("ThaoTac", "Thao tác", 100, align: TextAlignEnum.LeftCenter),
                    BanLeGrid.Col("Username", "Người thực hiện", 140, align: TextAlignEnum.LeftCenter, fill: true),
                    BanLeGrid.Col("Agent", "Máy", 140, align: TextAlignEnum.LeftCenter));
                // TabPages[0] is pageSua, the first page added in InitializeComponent. The title
                // shows the row count, e.g. "Lịch sử chỉnh sửa (3)".
                tabs.TabPages[0].Text = string.Format("Lịch sử chỉnh sửa ({0})", data.Rows.Count);
            }
            catch (Exception ex)
            {
                // A failed query is only logged. The tab keeps its plain title and an empty grid,
                // and the dialog still opens.
                NLog.LogManager.GetCurrentClassLogger().Warn("Lịch sử chỉnh sửa {0}: {1}", id1, ex.Message);
            }
        }

        /// <summary>Tab Lịch sử in: đọc lịch sử in/xuất theo khóa hóa đơn.</summary>
        private void LoadIn()
        {
            // When print tracking is switched off, a warning note is shown, but the stored history
            // is still queried below.
            if (!ThamSoHeThong.IsTrackReportPrint)
            {
                lblInNote.Text = "Chưa bật thiết lập \"Lưu lịch sử in/xuất chứng từ\" nên không ghi nhận lịch sử in.";
                lblInNote.Visible = true;
            }
            try
            {
                DataTable data = PrineVo.Module.Reports.ReportAudits.GetHistory(id1);
                BanLeGrid.Bind(gridIn, data,
                    BanLeGrid.Col("NgayGio", "Thời gian", 130, "dd/MM/yyyy HH:mm", TextAlignEnum.LeftCenter),
                    BanLeGrid.Col("OutputMode", "Hình thức", 80, align: TextAlignEnum.LeftCenter),
                    BanLeGrid.Col("LanIn", "Lần in", 60, "#,##0"),
                    BanLeGrid.Col("UserID", "Người in", 120, align: TextAlignEnum.LeftCenter),
                    BanLeGrid.Col("ReportFile", "Mẫu in", 150, align: TextAlignEnum.LeftCenter, fill: true));
                // TabPages[1] is pageIn. Its title gets the print-history row count the same way
                // as the edit tab.
                tabs.TabPages[1].Text = string.Format("Lịch sử in ({0})", data.Rows.Count);
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Lịch sử in {0}: {1}", id1, ex.Message);
            }
        }

        private void gridSua_DoubleClick(object sender, EventArgs e)
        {
            // A double-click that is not on a row is ignored. Otherwise it acts the same as the
            // detail button.
            if (gridSua.MouseRow < 0) return;
            btnChiTiet_Click(sender, e);
        }

        /// <summary>
        /// Mở form audit-log chung, lọc theo chính hóa đơn này.
        /// </summary>
        private void btnChiTiet_Click(object sender, EventArgs e)
        {
            // The shared audit-log form is opened for this invoice's id1, with the entity type and
            // entity passed through as filters.
            TalriRo.MainUI.Show(new PrineVo.AuditLog.AuditLogForm(id1, entityType) { Entity = entity }, true);
        }

        private void InitializeComponent()
        {
            lblPhieu = new Label();
            tabs = new TabControl();
            pageSua = new TabPage();
            gridSua = new FlatGrid();
            pageIn = new TabPage();
            gridIn = new FlatGrid();
            lblInNote = new Label();
            tabStrip = new FlatTabStrip();
            btnChiTiet = new IconButton();
            Body.SuspendLayout();
            Footer.SuspendLayout();
            tabs.SuspendLayout();
            pageSua.SuspendLayout();
            pageIn.SuspendLayout();
            SuspendLayout();
            Body.Controls.Add(tabs);
            Body.Controls.Add(tabStrip);
            Body.Controls.Add(lblPhieu);
            Footer.Controls.Add(btnChiTiet);
            BtnOk.IconChar = IconChar.Check;
            BtnOk.Text = "Đóng";
            BtnCancel.Visible = false;
            lblPhieu.Dock = DockStyle.Top;
            lblPhieu.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            lblPhieu.Name = "lblPhieu";
            lblPhieu.Size = new Size(640, 32);
            lblPhieu.TabIndex = 0;
            lblPhieu.TextAlign = ContentAlignment.MiddleLeft;
            tabs.Controls.Add(pageSua);
            tabs.Controls.Add(pageIn);
            tabs.Dock = DockStyle.Fill;
            tabs.Name = "tabs";
            tabs.SelectedIndex = 0;
            tabs.TabIndex = 2;
            pageSua.BackColor = Color.White;
            pageSua.Controls.Add(gridSua);
            pageSua.Name = "pageSua";
            pageSua.Padding = new Padding(0, 8, 0, 0);
            pageSua.Text = "Lịch sử chỉnh sửa";
            gridSua.Dock = DockStyle.Fill;
            gridSua.Name = "gridSua";
            gridSua.TabIndex = 0;
            gridSua.DoubleClick += gridSua_DoubleClick;
            pageIn.BackColor = Color.White;
            pageIn.Controls.Add(gridIn);
            pageIn.Controls.Add(lblInNote);
            pageIn.Name = "pageIn";
            pageIn.Padding = new Padding(0, 8, 0, 0);
            pageIn.Text = "Lịch sử in";
            gridIn.Dock = DockStyle.Fill;
            gridIn.Name = "gridIn";
            gridIn.TabIndex = 0;
            lblInNote.Dock = DockStyle.Top;
            lblInNote.Name = "lblInNote";
            lblInNote.Size = new Size(640, 28);
            lblInNote.TabIndex = 1;
            lblInNote.TextAlign = ContentAlignment.MiddleLeft;
            lblInNote.Visible = false;
            tabStrip.Dock = DockStyle.Top;
            tabStrip.Name = "tabStrip";
            tabStrip.TabIndex = 1;
            btnChiTiet.IconChar = IconChar.History;
            btnChiTiet.Margin = new Padding(0, 0, 10, 0);
            btnChiTiet.Name = "btnChiTiet";
            btnChiTiet.Size = new Size(200, 42);
            btnChiTiet.TabStop = false;
            btnChiTiet.Text = "Xem chi tiết thay đổi";
            btnChiTiet.Click += btnChiTiet_Click;
            ClientSize = new Size(720, 500);
            Name = "S04F_BanLeLichSu";
            Title = "Lịch sử hóa đơn";
            Body.ResumeLayout(false);
            Footer.ResumeLayout(false);
            tabs.ResumeLayout(false);
            pageSua.ResumeLayout(false);
            pageIn.ResumeLayout(false);
            ResumeLayout(false);
        }
    }


    /// <summary>
    /// KhuyenMaiListBox - Dialog chung: vẽ card KM + nền/viền theo BanLeTheme + toggle chọn/hủy.
    /// </summary>
    internal class KhuyenMaiListBox : ListBox
    {
        /// <summary>
        /// Matching ignores case. Each id is compared with the ID1 column of a row when its card is
        /// drawn.
        /// </summary>
        public HashSet<string> CheckedIds { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Raised for a click on a card or for Space on the selected card. The owner must update
        /// CheckedIds and redraw, because this control does neither.
        /// </summary>
        public event Action<DataRow> ToggleRequested;

        public KhuyenMaiListBox()
        {
            // OwnerDrawFixed gives every item the same height, CardHeight, and routes all painting
            // through OnDrawItem.
            DrawMode = DrawMode.OwnerDrawFixed;
            ItemHeight = CardHeight;
            BorderStyle = BorderStyle.None;
            IntegralHeight = false;
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        private static int CardHeight
        {
            // The height is built from the font heights. With a Bold height of 19 and a Small
            // height of 15 it is 18+19+6+2*19+10 = 91. It is capped at 255 because
            // ListBox.ItemHeight rejects larger values.
            get { return Math.Min(255, 18 + BanLeTheme.Bold.Height + 6 + 2 * (BanLeTheme.Small.Height + 4) + 10); }
        }

        public static string FormatDate(DataRow row, string col)
        {
            // Returns "-" when the column is missing or its value is not a DateTime, such as
            // DBNull.
            return row.Table.Columns.Contains(col) && row[col] is DateTime ? ((DateTime)row[col]).ToString("dd/MM/yyyy") : "-";
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // IndexFromPoint gives a negative value below the last card, so clicks on empty space
            // raise nothing.
            int i = IndexFromPoint(e.Location);
            if (i >= 0) ToggleRequested?.Invoke((DataRow)Items[i]);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Handled is set so that Space is not processed further once it has toggled the card.
            if (e.KeyCode == Keys.Space && SelectedItem is DataRow r) { ToggleRequested?.Invoke(r); e.Handled = true; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The guard skips calls with no valid item, for example a -1 index when the list is
            // empty.
            if (e.Index < 0 || e.Index >= Items.Count) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The whole item area is cleared first, so rounded corners and earlier selection
            // borders do not leave marks.
            using (SolidBrush clear = new SolidBrush(BackColor)) g.FillRectangle(clear, e.Bounds);

            DataRow row = (DataRow)Items[e.Index];
            bool chk = CheckedIds.Contains(CoreCols.GetString("ID1", row));
            bool sel = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // The card is inset from the item bounds: 2 px left, 4 px top, 6 px narrower and 8 px
            // shorter. A 300x91 item gives a 294x83 card.
            Rectangle r2 = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 4, e.Bounds.Width - 6, e.Bounds.Height - 8);
            using (System.Drawing.Drawing2D.GraphicsPath path = BanLeTheme.RoundedRect(r2, 8))
            using (SolidBrush fill = new SolidBrush(chk ? BanLeTheme.PrimarySoft : BanLeTheme.Surface))
            using (Pen edge = new Pen(chk || sel ? BanLeTheme.Primary : BanLeTheme.Border, sel ? 2 : 1))
            { g.FillPath(fill, path); g.DrawPath(edge, path); }

            // The 18 px checkbox is centred vertically: for an 83 px card its top is at r2.Y + 32.
            Rectangle box = new Rectangle(r2.X + 14, r2.Y + (r2.Height - 18) / 2, 18, 18);
            using (System.Drawing.Drawing2D.GraphicsPath box2 = BanLeTheme.RoundedRect(box, 3))
            using (SolidBrush fill = new SolidBrush(chk ? BanLeTheme.Primary : BanLeTheme.Surface))
            using (Pen edge = new Pen(chk ? BanLeTheme.Primary : BanLeTheme.TextMuted))
            { g.FillPath(fill, box2); g.DrawPath(edge, box2); }
            if (chk) g.DrawImage(BanLeIcons.Get(IconChar.Check, Color.White, 12), box.X + 3, box.Y + 3);

            Rectangle iconCircle = new Rectangle(r2.X + 44, r2.Y + (r2.Height - 34) / 2, 34, 34);
            using (SolidBrush b = new SolidBrush(BanLeTheme.Tint(BanLeTheme.Danger, 0.10))) g.FillEllipse(b, iconCircle);
            g.DrawImage(BanLeIcons.Get(IconChar.Gift, BanLeTheme.Danger, 18), iconCircle.X + 8, iconCircle.Y + 8);

            string loai = CoreCols.GetString("TenLoaiKM", row);
            int badgeW = TextRenderer.MeasureText(loai, BanLeTheme.Small).Width + 14;
            int titleH = BanLeTheme.Bold.Height + 6, miniH = BanLeTheme.Small.Height + 4;
            // The badge is right-aligned 12 px from the card edge. Its width is the measured text
            // plus 14 px, and its height is at least 22 px.
            Rectangle badge = new Rectangle(r2.Right - badgeW - 12, r2.Y + 10, badgeW, Math.Max(22, miniH + 2));
            BanLeTheme.DrawBadge(g, badge, loai, BanLeTheme.Success, BanLeTheme.Small);

            int x = iconCircle.Right + 12, y = r2.Y + 10;
            // The title box stops 8 px before the badge, so a long name ends in an ellipsis
            // instead of running under the badge.
            TextRenderer.DrawText(g, CoreCols.GetString("TenKM", row), BanLeTheme.Bold, new Rectangle(x, y, badge.X - x - 8, titleH), BanLeTheme.Text, TextFormatFlags.EndEllipsis);
            y += titleH;
            // The code and validity lines sit under the title, one miniH apart, and use the full
            // width up to 12 px from the card edge.
            TextRenderer.DrawText(g, "Mã: " + CoreCols.GetString("ID2", row), BanLeTheme.Small, new Rectangle(x, y, r2.Right - x - 12, miniH), BanLeTheme.TextSecondary, TextFormatFlags.EndEllipsis);
            y += miniH;
            TextRenderer.DrawText(g, "Còn hạn: " + FormatDate(row, "NgayBatDau") + " - " + FormatDate(row, "NgayKetThuc"), BanLeTheme.Small, new Rectangle(x, y, r2.Right - x - 12, miniH), BanLeTheme.TextMuted, TextFormatFlags.EndEllipsis);
        }
    }
}
