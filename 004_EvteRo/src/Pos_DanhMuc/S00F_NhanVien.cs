/*
 * Edits one staff record kept as a row of dbo.S00T_KhachHang, keyed by MaKH. The constructor picks
 * Add or View mode from the code it is given and installs a loader that reads the row into dtInfo
 * by strID1. The base form's mode hooks (NewMode, EditMode, ReadOnlyMode) fill defaults and call
 * SetDataControl, which loads the picture; SetEnableControl then refreshes the compulsory-field
 * labels, the header badge and the creator line. Saving runs BeforeSave/CheckDataBeforeSave, then
 * Save stamps LoaiKH and IsNV, takes the final auto code if one was previewed by FetchIdAction,
 * and writes dtInfo back. Resize handlers keep each card stack pinned to the width of its
 * scrolling panel.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using EvteRo.Properties;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Danh mục nhân viên: thêm / xem / sửa / xóa một nhân viên.
    /// </summary>
    [MenuForm("lblS002_1NhanVien", "S00F_NhanVien")]
    public class S00F_NhanVien : SydaraFormEdit
    {
        /// <summary>
        /// Starts at 1, is re-read from the row's LoaiKH column (0 when absent) in view and edit
        /// mode, and is overwritten in Save before being written back to the row.
        /// </summary>
        private int LoaiKH = 1;

        /// <summary>
        /// The staff card that the lookups open for "add new" (an empty code opens a blank record).
        /// </summary>
        public static Form NewNhanVien(string MaNV = "") => new S00F_NhanVien(MaNV);

        /// <summary>
        /// Passing an empty code makes the form open in Add mode.
        /// </summary>
        public S00F_NhanVien()
            : this("") { }

        /// <param name="MaKH">mã NV cần mở; rỗng = thêm mới.</param>
        public S00F_NhanVien(string MaKH)
        {
            // Set before anything else, because both FetchIdAction and Save draw codes from
            // Entity.Counter.
            Entity.Counter = TalriRo.ModCounter.NhanVien;
            InitializeComponent();

            // strID1 is the key the loader queries by; Save replaces it with the saved code.
            this.strID1 = MaKH;

            // A null or empty code gives a blank new record; any other code opens that row
            // read-only.
            this.Mode = string.IsNullOrEmpty(MaKH) ? Status_Form.Add : Status_Form.View;
            // The lambda reads strID1 when it runs, not when it is created, so a reload after Save
            // fetches the row under its final code. dtInfo is also the table that Save writes
            // back.
            Entity.LoadInfoAction = () =>
            {
                this.dtInfo = Db.QueryReturnTable("select * from dbo.S00T_KhachHang where MaKH=@MaKH",
                      "@MaKH", SqlDbType.NVarChar, this.strID1);
            };

            // Keep the header's state badge and "mã · tên" label in sync.
            txtMaKH.aaTextChanged += (s, e) => CapNhatTieuDe();
            txtTenKH_V.aaTextChanged += (s, e) => CapNhatTieuDe();
            // Re-centre the middle label whenever the toolbar buttons move.
            foreach (Control c in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
                c.LocationChanged += (s, e) => CapNhatTieuDe();
            // A title change can shift the toolbar, so the header is laid out again.
            this.TextChanged += (s, e) => CapNhatTieuDe();

            // Keep each panel's stack tracking its panel width (and the host scroll area in sync).
            layNoiDung.Resize += (s, e) => DatTrongPanelCuon(layNoiDung, stkTrang);
            // Both the host's resize and the stack's own height change re-pin it; the SetBounds
            // inside DatTrongPanelCuon raises SizeChanged again, which the dangDatPanel guard
            // absorbs.
            stkTrang.SizeChanged += (s, e) => DatTrongPanelCuon(layNoiDung, stkTrang);
            layBen.Resize += (s, e) => DatTrongPanelCuon(layBen, stkBen);
            stkBen.SizeChanged += (s, e) => DatTrongPanelCuon(layBen, stkBen);
        }

        // Guard against re-entrant layout.
        private bool dangDatPanel = false;

        /// <summary>Pin the stack to its host panel's inner width and let the host (AutoScroll)
        /// scroll when it overflows.</summary>
        private void DatTrongPanelCuon(Panel host, Control noiDung)
        {
            // SetBounds and AutoScrollMinSize raise Resize/SizeChanged, which call straight back
            // here; the flag turns those nested calls into no-ops.
            if (dangDatPanel) return;
            dangDatPanel = true;
            try
            {
                // Example: layNoiDung is 907 wide with padding 6 + 2, giving 899, the designer
                // width of stkTrang. Math.Max keeps the width at 0 instead of negative when the
                // panel is narrower than its padding.
                int w = Math.Max(0, host.ClientSize.Width - host.Padding.Horizontal);
                // AutoScrollPosition.Y is zero or negative; after scrolling 100 px, top = 6 +
                // (-100) = -94, so the stack keeps its scrolled offset instead of jumping back to
                // the top.
                int top = host.Padding.Top + host.AutoScrollPosition.Y;
                // Bounds are only set when something differs, so a call that changes nothing
                // raises no further layout events.
                if (noiDung.Left != host.Padding.Left || noiDung.Top != top || noiDung.Width != w)
                    noiDung.SetBounds(host.Padding.Left, top, w, noiDung.Height);

                // Width 0 means no horizontal scrolling. Example: stkTrang is 540 high and
                // vertical padding is 6 + 6, so need is 552; the host is 668 high, so no scrollbar
                // appears.
                Size need = new Size(0, noiDung.Height + host.Padding.Vertical);
                if (host.AutoScrollMinSize != need)
                    host.AutoScrollMinSize = need;
            }
            finally
            {
                // Cleared in finally so that one exception cannot leave every later layout call
                // skipped.
                dangDatPanel = false;
            }
        }

        protected override void Setupform()
        {
            // The supervisor combo is filled by the staff lookup handler, so it lists staff codes.
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboSalesSupervisorID);

            // Adds an empty row so that a group can be left blank.
            cboNhomKH.aaInsertRowNull = true;
            cboNhomKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhomKhachHang);
            cboMaBoPhan.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBoPhan);
            cboSoXe.LookupKey = typeof(LookupGridDauXe);
        }

        #region === ID generation (ported; master-form pattern) ===

        protected override Action<DbExecutor> FetchIdAction
        {
            get
            {
                // Runs only for a new record. A non-empty code from the counter turns on auto
                // numbering and is written to ID1, ID2 and the MaKH column; an empty result leaves
                // the user to type the code. Save replaces this previewed code with
                // GetAndIncreID2.
                return delegate (DbExecutor db)
                {
                    if (!Entity.IsNewMode) return;
                    string s = this.Entity.Counter.GetID2(db, false);
                    Entity.IsAutoID = !String.IsNullOrEmpty(s);
                    if (Entity.IsAutoID)
                    {
                        Entity.ID1 = s;
                        Entity.ID2 = s;
                        Entity.drInfo["MaKH"] = s;
                    }
                };
            }
        }

        #endregion

        #region === UI ===

        /// <summary>
        /// Called from each of the three mode hooks.
        /// </summary>
        private void SetDataControl()
        {
            // Nhân viên mặc định bật luôn “Nhân viên nội bộ”.
            chkIsNV.Checked = true;

            // Only reload the image when the saved path actually changes.
            try
            {
                // Reads the ImagePath column of the current row through ToRowText.
                string anh = TalriRo.Fields.ToRowText(Entity.drInfo, "ImagePath", txtMaKH.Text);
                // The path comparison ignores case, so a difference in case alone does not reload
                // the same file.
                if (!String.IsNullOrEmpty(anh)
                    && !String.Equals(anhDaNap, anh, StringComparison.OrdinalIgnoreCase))
                {
                    string file = PrineVo.AttachmentFactory.BuildKhachHangImageFile(anh);
                    picImagePath.Image = PrineVo.FileSyncs.LoadImage(file, Resources.NoImages);
                    // Recorded only after a load that did not throw; on an exception anhDaNap
                    // keeps its old value, so the next call tries again.
                    anhDaNap = anh;
                }
            }
            catch (Exception ex) { log.Error("[{0}] Error load image {1}", txtMaKH.Text, ex.Message); }
        }

        // Path of the image currently shown, so SetDataControl can skip reloading the same image.
        private string anhDaNap = null;

        /// <summary>
        /// Defaults for a new record: active, the current user as creator, internal staff, and
        /// every role flag set.
        /// </summary>
        protected override void NewMode()
        {
            CoreCols.SetValue("SuDung", Entity.drInfo, true);
            this.SetDataControl();
            txtMaKH.AllowEdit = true; // new record: mã NV is editable
            CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.NguoiTao);
            CoreCols.SetValue("IsNV", Entity.drInfo, true);
            CoreCols.SetValue("IsNVBH", Entity.drInfo, true);
            CoreCols.SetValue("IsQLBanHang", Entity.drInfo, true);
            CoreCols.SetValue("IsTaiXe", Entity.drInfo, true);
        }

        protected override void ReadOnlyMode()
        {
            // 0 when the row has no LoaiKH value.
            LoaiKH = CoreCols.GetInt("LoaiKH", Entity.drInfo, 0);
            this.SetDataControl();
            txtMaKH.AllowEdit = false;
        }

        /// <summary>
        /// The code is locked while editing, so focus goes to the name field.
        /// </summary>
        protected override void EditMode()
        {
            LoaiKH = CoreCols.GetInt("LoaiKH", Entity.drInfo, 0);
            this.SetDataControl();
            txtMaKH.AllowEdit = false;
            // The creator is filled only when empty, so an existing creator is never overwritten.
            this.txtTenKH_V.Focus();
            // Fill the creator when the record has none.
            if (String.IsNullOrEmpty(CoreCols.GetString("NguoiTao", Entity.drInfo)))
                CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.User);
            
        }

        protected override void ApplyControls()
        {
            // The base method runs first, and the labels are then reset over whatever it set.
            base.ApplyControls();
            ApDungNhanMoi();
        }

        /// <summary>
        /// Mark compulsory fields with a “*” after their label. Any old trailing “*” or “:” is
        /// stripped first, so running it again never doubles the asterisk.
        /// </summary>
        private void ApDungNhanMoi()
        {
            // bocBat lists the compulsory fields that get an asterisk; tatCa lists every editor
            // whose label is cleaned.
            ITextEditor[] bocBat = { this.txtMaKH, this.txtTenKH_V };
            ITextEditor[] tatCa = { this.txtMaKH, this.txtTenKH_V, this.txtDiaChi, this.cboMaBoPhan,
                this.cboNhomKH, this.txtDienThoai, this.txtEmail, this.txtField1,
                this.cboSalesSupervisorID, this.cboSoXe };

            foreach (ITextEditor ed in tatCa)
            {
                string t = (ed.Label ?? "").Trim();
                if (t.Length == 0) continue;
                // Example: "Mã nhân viên *" becomes "Mã nhân viên", then gets " *" back; "Email:"
                // becomes "Email". Running this any number of times gives the same label.
                t = t.TrimEnd('*').TrimEnd().TrimEnd(':').TrimEnd();     // bóc “*” và “:” cũ
                if (Array.IndexOf(bocBat, ed) >= 0) t += " *";
                // Assigned only on a change, which avoids needless relabelling and layout.
                if (ed.Label != t) ed.Label = t;
            }

            // Only the main stack is walked; the side stack's editors are left as they are.
            GiuNhanMotDong(stkTrang);
        }

        /// <summary>Standard label height for horizontal editors.</summary>
        private const int ChieuCaoNhan = 24;

        /// <summary>Recursively cap every horizontal editor label at the standard height so they
        /// stay single-line.</summary>
        private static void GiuNhanMotDong(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                BaseEditor ed = child as BaseEditor;
                // Example: a horizontal label 40 high is cut to 24. A capped editor is not
                // searched further; any other control that has children is searched recursively.
                if (ed != null && ed.LabelHorizontal && ed.LabelHeight > ChieuCaoNhan)
                    ed.LabelHeight = ChieuCaoNhan;
                else if (child.HasChildren)
                    GiuNhanMotDong(child);
            }
        }
 

        protected override void SetEnableControl(bool IsEnable)
        {
            // The picture and its button follow the edit button.
            picImagePath.Enabled = btnF4.Enabled;
            picImagePath.Cursor = picImagePath.Enabled ? Cursors.Hand : Cursors.No;
            btnChonAnh.Visible = btnF4.Enabled;
            txtNguoiTao.AllowEdit = false;   // audit column: set once at creation, read-only
            dtpNgayTao.AllowEdit = false;    // audit column: set once at creation (or DB default), read-only
            // The code can be typed only while adding a new record.
            txtMaKH.AllowEdit = Entity.IsNewMode;

            // Re-apply the compulsory asterisks and label heights after a mode change.
            ApDungNhanMoi();
            CapNhatTieuDe();
            CapNhatNguoiTao();
        }

        /// <summary>Compact page header: state badge + muted "mã · tên" so the user
        /// always sees WHICH record they're editing.</summary>
        private void CapNhatTieuDe()
        {
            // New takes priority over Edit; any other state shows as viewing.
            lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới" : (Entity.IsEditMode ? "Đang sửa" : "Đang xem");
            // Place the context label in the space left by the visible toolbar buttons.
            TieuDeDanhMuc.CanhNhan(this, lblTrangThai, this.lblMaTen, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC);
            string ma = txtMaKH.Text.Trim(), ten = txtTenKH_V.Text.Trim();
            // Examples: "NV01" and "An" give "NV01 · An"; an empty name gives "NV01"; an empty
            // code gives "An"; both empty give "".
            this.lblMaTen.Text = string.IsNullOrEmpty(ten) ? ma : (string.IsNullOrEmpty(ma) ? ten : ma + " · " + ten);
        }

        /// <summary>Show the creator and the creation date as muted text.</summary>
        private void CapNhatNguoiTao()
        {
            string nguoiTao = txtNguoiTao.Text.Trim();
            this.lblNguoiTaoText.Text = "Người tạo: " + (string.IsNullOrEmpty(nguoiTao) ? "—" : nguoiTao);
            // DateTime.MinValue, or any year up to 1900 (the default the other date editors are
            // given), shows as "—".
            DateTime ngayTao = dtpNgayTao.Value;
            this.lblNgayTaoText.Text =
                "Ngày tạo: " + (ngayTao == DateTime.MinValue || ngayTao.Year <= 1900 ? "—" : ngayTao.ToShortDateString());
        }

        #endregion

        #region === Save ===

        /// <summary>
        /// Any problem text shows a warning and returns false without calling base.BeforeSave.
        /// </summary>
        protected override bool BeforeSave()
        {
            string s = this.CheckDataBeforeSave();
            if (!String.IsNullOrEmpty(s))
            {
                Views.Msg.Warning(s, null);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>Returns a user-facing problem list, or "" when valid: ID format + compulsory fields.</summary>
        private string CheckDataBeforeSave()
        {
            // xMove remembers the first failing field (1 = code, 2 = name) so that focus goes
            // there. Example: code and name both empty → both messages appear and the code gets
            // focus. An empty code can also add an IsValidNhapMa message.
            string msg = "";
            int xMove = 0;
            if (this.txtMaKH.IsEmpty) { msg = "Chưa nhập mã nhân viên.\r\n"; if (xMove == 0) xMove = 1; }
            string errID = "";
            if (!this.txtMaKH.IsValidNhapMa(ref errID)) { msg += "Mã nhân viên " + errID + "\r\n"; if (xMove == 0) xMove = 1; }
            if (this.txtTenKH_V.IsEmpty) { msg += "Chưa nhập tên nhân viên.\r\n"; if (xMove == 0) xMove = 2; }
            switch (xMove)
            {
                case 1: { this.txtMaKH.Focus(); break; }
                case 2: { this.txtTenKH_V.Focus(); break; }
            }
            return msg;
        }
        protected override void Save(DbExecutor db)
        {

            // LoaiKH is recomputed from fixed flags on each save, whatever was read from the row.
            LoaiKH = PrineVo.LoaiDoiTuong.ToNumber(true, false, false);
            Entity.drInfo["LoaiKH"] = LoaiKH;
            
            // Form nhân viên nên mặc định là true, nên gọi ra luôn thuộc tính chỉ cần gán là nv nội bộ luôn
             Entity.drInfo["IsNV"] = true;

            // The final code is taken only in Add mode when FetchIdAction turned on auto
            // numbering. It uses the same executor as the UpdateTable below and replaces the
            // previewed code in the editor and the row.
            if (this.Mode == Status_Form.Add && Entity.IsAutoID)
            {
                Entity.ID1 = Entity.Counter.GetAndIncreID2(db, true);
                this.txtMaKH.Text = Entity.ID1;
                Entity.drInfo["MaKH"] = Entity.ID1;
            }

            // Writes dtInfo, the table filled by LoadInfoAction, back through a select of every
            // column in the table.
            db.UpdateTable("select * from S00T_KhachHang", this.dtInfo);

            // After this, LoadInfoAction and the delete button work on the saved code.
            this.strID1 = this.txtMaKH.Text;
        }
        #endregion

        #region === Delete (F5) ===

        protected override void btnF5_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing happens unless the user confirms with Yes.
                if (Views.Msg.ConfirmDelete(this.txtMaKH.Text) != System.Windows.Forms.DialogResult.Yes)
                    return;

                DanhMucs.KhachHangDelete(this.txtMaKH.Text);

                Views.Msg.DeleteOk();
                // The form closes only after a successful delete; on an exception it stays open
                // and DeleteError reports the problem.
                this.Close();
            }
            catch (Exception ex)
            {
                Views.Msg.DeleteError(ex);
            }
        }

        #endregion

        #region === image  ===

        /// <summary>
        /// Used by both the picture's click and the "Chọn ảnh…" button.
        /// </summary>
        private void picImagePath_Click(object sender, System.EventArgs e)
        {
            // Needs a code, because the code is passed as the owner of the saved image file.
            if (String.IsNullOrEmpty(this.txtMaKH.Text)) return;
            if (!this.picImagePath.Enabled) return; // read-only
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
                if (ofd.ShowDialog() != DialogResult.OK) return;
                try
                {
                    // Saves the chosen file under the current code and shows the image from the
                    // path returned.
                    string path = PrineVo.AttachmentFactory.SaveKhachHangImageFile(ofd.FileName, this.txtMaKH.Text);
                    picImagePath.Image = PrineVo.FileSyncs.LoadImage(path);
                    picImagePath.Tag = this.txtMaKH.Text;
                    // Clearing this makes the next SetDataControl reload from the row, even if the
                    // path is the same.
                    anhDaNap = null; // force SetDataControl reload on next record change
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] Error save image {1}", ofd.FileName, ex.Message);
                    Views.Msg.Warning(ex.Message);
                }
            }
        }
        #endregion

        #region === Designer ===

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a header with a state badge and a code-and-name label, and pnlTrang below it.
        /// pnlTrang holds layNoiDung, filling the space with the two-column stack stkTrang, and
        /// layBen, docked right with the picture, settings, roles and creator cards. The toolbar
        /// buttons and lblLineHeader are inherited; here they are only positioned. chkIsNV,
        /// txtNguoiTao and dtpNgayTao are hidden, and CapNhatNguoiTao shows the creator fields as
        /// plain labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTrangThai = new System.Windows.Forms.Label();
            this.lblMaTen = new System.Windows.Forms.Label();
            this.pnlTrang = new System.Windows.Forms.Panel();
            this.layNoiDung = new System.Windows.Forms.Panel();
            this.stkTrang = new PrineVo.Controls.SydaraFieldStack();
            this.stkCot1 = new PrineVo.Controls.SydaraFieldStack();
            this.fgrChung = new PrineVo.Controls.SydaraFieldGrid();
            this.txtMaKH = new PrineVo.TextEditor();
            this.dtpSinhNhat = new PrineVo.DateEditor();
            this.txtTenKH_V = new PrineVo.TextEditor();
            this.cboMaBoPhan = new PrineVo.SydaraComboBox();
            this.cboNhomKH = new PrineVo.SydaraComboBox();
            this.txtDiaChi = new PrineVo.TextEditor();
            this.txtMoTa = new PrineVo.TextEditor();
            this.fgrCaNhan = new PrineVo.Controls.SydaraFieldGrid();
            this.txtSoCMND = new PrineVo.TextEditor();
            this.dtpNgayCap = new PrineVo.DateEditor();
            this.txtNoiCap = new PrineVo.TextEditor();
            this.stkCot2 = new PrineVo.Controls.SydaraFieldStack();
            this.fgrLienHe = new PrineVo.Controls.SydaraFieldGrid();
            this.txtDienThoai = new PrineVo.TextEditor();
            this.txtEmail = new PrineVo.TextEditor();
            this.txtField1 = new PrineVo.TextEditor();
            this.fgrCongViec = new PrineVo.Controls.SydaraFieldGrid();
            this.cboSalesSupervisorID = new PrineVo.SydaraComboBox();
            this.txtChiTieuDoanhSo = new PrineVo.SydaraNumber();
            this.cboSoXe = new PrineVo.SydaraComboBox();
            this.fgrBoSung = new PrineVo.Controls.SydaraFieldGrid();
            this.txtField2 = new PrineVo.TextEditor();
            this.txtField3 = new PrineVo.TextEditor();
            this.txtField4 = new PrineVo.TextEditor();
            this.layBen = new System.Windows.Forms.Panel();
            this.stkBen = new PrineVo.Controls.SydaraFieldStack();
            this.fgrAnh = new PrineVo.Controls.SydaraFieldGrid();
            this.picImagePath = new System.Windows.Forms.PictureBox();
            this.btnChonAnh = new FontAwesome.Sharp.NormalButton();
            this.fgrThietLap = new PrineVo.Controls.SydaraFieldGrid();
            this.chkSuDung = new MetroFramework.Controls.Toggle();
            this.fgrVaiTro = new PrineVo.Controls.SydaraFieldGrid();
            this.chkIsNVBH = new PrineVo.AdaCheckBox();
            this.chkIsQLBanHang = new PrineVo.AdaCheckBox();
            this.chkIsTaiXe = new PrineVo.AdaCheckBox();
            this.chkIsNV = new PrineVo.AdaCheckBox();
            this.fgrTaoBoi = new PrineVo.Controls.SydaraFieldGrid();
            this.lblNguoiTaoText = new System.Windows.Forms.Label();
            this.lblNgayTaoText = new System.Windows.Forms.Label();
            this.txtNguoiTao = new PrineVo.TextEditor();
            this.dtpNgayTao = new PrineVo.DateEditor();
            this.pnlTrang.SuspendLayout();
            this.layNoiDung.SuspendLayout();
            this.stkTrang.SuspendLayout();
            this.stkCot1.SuspendLayout();
            this.fgrChung.SuspendLayout();
            this.fgrCaNhan.SuspendLayout();
            this.stkCot2.SuspendLayout();
            this.fgrLienHe.SuspendLayout();
            this.fgrCongViec.SuspendLayout();
            this.fgrBoSung.SuspendLayout();
            this.layBen.SuspendLayout();
            this.stkBen.SuspendLayout();
            this.fgrAnh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picImagePath)).BeginInit();
            this.fgrThietLap.SuspendLayout();
            this.fgrVaiTro.SuspendLayout();
            this.fgrTaoBoi.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.AutoSize = true;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1141, 6);
            this.btnESC.Size = new System.Drawing.Size(69, 36);
            // 
            // btnF4
            // 
            this.btnF4.AutoSize = true;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(1053, 6);
            // 
            // btnF5
            // 
            this.btnF5.AutoSize = true;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(949, 6);
            // 
            // btnF2
            // 
            this.btnF2.AutoSize = true;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(845, 6);
            // 
            // btnF3
            // 
            this.btnF3.AutoSize = true;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(730, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(630, 6);
            this.btnRefresh.Size = new System.Drawing.Size(80, 36);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1218, 1);
            // 
            // lblTrangThai
            // 
            this.lblTrangThai.AutoSize = true;
            this.lblTrangThai.BackColor = System.Drawing.Color.FromArgb(232, 240, 253);
            this.lblTrangThai.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblTrangThai.ForeColor = System.Drawing.Color.FromArgb(29, 79, 168);
            this.lblTrangThai.Location = new System.Drawing.Point(160, 15);
            this.lblTrangThai.Name = "lblTrangThai";
            this.lblTrangThai.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.lblTrangThai.Size = new System.Drawing.Size(74, 19);
            this.lblTrangThai.TabIndex = 101;
            this.lblTrangThai.Text = "Đang xem";
            // 
            // lblMaTen
            // 
            this.lblMaTen.AutoEllipsis = true;
            this.lblMaTen.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblMaTen.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblMaTen.Location = new System.Drawing.Point(240, 14);
            this.lblMaTen.Name = "lblMaTen";
            this.lblMaTen.Size = new System.Drawing.Size(380, 22);
            this.lblMaTen.TabIndex = 102;
            this.lblMaTen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlTrang
            // 
            this.pnlTrang.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.pnlTrang.Controls.Add(this.layNoiDung);
            this.pnlTrang.Controls.Add(this.layBen);
            this.pnlTrang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlTrang.Location = new System.Drawing.Point(0, 48);
            this.pnlTrang.Name = "pnlTrang";
            this.pnlTrang.Size = new System.Drawing.Size(1215, 712);
            this.pnlTrang.TabIndex = 16;
            // 
            // layNoiDung
            // 
            this.layNoiDung.AutoScroll = true;
            this.layNoiDung.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layNoiDung.Controls.Add(this.stkTrang);
            this.layNoiDung.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layNoiDung.Location = new System.Drawing.Point(0, 0);
            this.layNoiDung.Name = "layNoiDung";
            this.layNoiDung.Padding = new System.Windows.Forms.Padding(6, 6, 2, 6);
            this.layNoiDung.Size = new System.Drawing.Size(907, 668);
            this.layNoiDung.TabIndex = 0;
            // 
            // stkTrang
            // 
            this.stkTrang.Columns = 2;
            this.stkTrang.Controls.Add(this.stkCot1);
            this.stkTrang.Controls.Add(this.stkCot2);
            this.stkTrang.Gap = 4;
            this.stkTrang.Location = new System.Drawing.Point(6, 6);
            this.stkTrang.MinColumnWidth = 380;
            this.stkTrang.Name = "stkTrang";
            this.stkTrang.Size = new System.Drawing.Size(899, 540);
            this.stkTrang.TabIndex = 0;
            // 
            // stkCot1
            // 
            this.stkCot1.Controls.Add(this.fgrChung);
            this.stkCot1.Controls.Add(this.fgrCaNhan);
            this.stkCot1.Gap = 4;
            this.stkCot1.Location = new System.Drawing.Point(0, 0);
            this.stkCot1.Name = "stkCot1";
            this.stkCot1.Size = new System.Drawing.Size(447, 540);
            this.stkCot1.TabIndex = 0;
            // 
            // fgrChung
            // 
            this.fgrChung.BackColor = System.Drawing.Color.Transparent;
            this.fgrChung.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrChung.CardColor = System.Drawing.Color.White;
            this.fgrChung.Controls.Add(this.txtMaKH);
            this.fgrChung.Controls.Add(this.dtpSinhNhat);
            this.fgrChung.Controls.Add(this.txtTenKH_V);
            this.fgrChung.Controls.Add(this.cboMaBoPhan);
            this.fgrChung.Controls.Add(this.cboNhomKH);
            this.fgrChung.Controls.Add(this.txtDiaChi);
            this.fgrChung.Controls.Add(this.txtMoTa);
            this.fgrChung.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrChung.Location = new System.Drawing.Point(0, 0);
            this.fgrChung.MinColumnWidth = 150;
            this.fgrChung.Name = "fgrChung";
            this.fgrChung.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrChung.Size = new System.Drawing.Size(447, 356);
            this.fgrChung.TabIndex = 0;
            this.fgrChung.Title = "Thông tin chung";
            this.fgrChung.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrChung.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtMaKH
            // 
            this.txtMaKH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaKH.aaLabelWidth = 112;
            this.txtMaKH.aaMultiline = false;
            this.txtMaKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaKH.BackColor = System.Drawing.Color.White;
            this.txtMaKH.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaKH.ForeColor = System.Drawing.Color.Black;
            this.txtMaKH.Label = "Mã nhân viên *";
            this.txtMaKH.LabelHorizontal = true;
            this.txtMaKH.Location = new System.Drawing.Point(16, 39);
            this.txtMaKH.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMaKH.MaxLength = 0;
            this.txtMaKH.Name = "txtMaKH";
            this.txtMaKH.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMaKH.PasswordChar = '\0';
            this.txtMaKH.Size = new System.Drawing.Size(199, 50);
            this.txtMaKH.TabIndex = 0;
            // 
            // dtpSinhNhat
            // 
            this.dtpSinhNhat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpSinhNhat.BackColor = System.Drawing.Color.White;
            this.dtpSinhNhat.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpSinhNhat.Label = "Sinh nhật";
            this.dtpSinhNhat.LabelHorizontal = true;
            this.dtpSinhNhat.Location = new System.Drawing.Point(231, 39);
            this.dtpSinhNhat.Name = "dtpSinhNhat";
            this.dtpSinhNhat.Size = new System.Drawing.Size(199, 50);
            this.dtpSinhNhat.TabIndex = 1;
            this.dtpSinhNhat.SkipInitValue = true;
            this.dtpSinhNhat.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTenKH_V
            // 
            this.txtTenKH_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKH_V.aaMultiline = false;
            this.txtTenKH_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH_V.BackColor = System.Drawing.Color.White;
            this.txtTenKH_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrChung.SetColumnSpan(this.txtTenKH_V, 2);
            this.txtTenKH_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH_V.ForeColor = System.Drawing.Color.Black;
            this.txtTenKH_V.Label = "Tên nhân viên *";
            this.txtTenKH_V.LabelHorizontal = true;
            this.txtTenKH_V.Location = new System.Drawing.Point(16, 95);
            this.txtTenKH_V.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtTenKH_V.MaxLength = 0;
            this.txtTenKH_V.Name = "txtTenKH_V";
            this.txtTenKH_V.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtTenKH_V.PasswordChar = '\0';
            this.txtTenKH_V.Size = new System.Drawing.Size(414, 50);
            this.txtTenKH_V.TabIndex = 2;
            // 
            // cboMaBoPhan
            // 
            this.cboMaBoPhan.aaCodeWidth = 100;
            this.cboMaBoPhan.aaLabel = "Bộ phận";
            this.cboMaBoPhan.aaLabelWidth = 200;
            this.cboMaBoPhan.aaParaNameFilter = null;
            this.cboMaBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBoPhan.BackColor = System.Drawing.Color.White;
            this.cboMaBoPhan.FetchOnCascade = true;
            this.cboMaBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaBoPhan.Label = "Bộ phận";
            this.cboMaBoPhan.LabelHorizontal = true;
            this.cboMaBoPhan.Location = new System.Drawing.Point(16, 151);
            this.cboMaBoPhan.Name = "cboMaBoPhan";
            this.cboMaBoPhan.Size = new System.Drawing.Size(199, 49);
            this.cboMaBoPhan.TabIndex = 3;
            // 
            // cboNhomKH
            // 
            this.cboNhomKH.aaCodeWidth = 130;
            this.cboNhomKH.aaLabel = "Nhóm nhân viên";
            this.cboNhomKH.aaLabelWidth = 200;
            this.cboNhomKH.aaParaNameFilter = null;
            this.cboNhomKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboNhomKH.BackColor = System.Drawing.Color.White;
            this.cboNhomKH.FetchOnCascade = true;
            this.cboNhomKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboNhomKH.Label = "Nhóm nhân viên";
            this.cboNhomKH.LabelHorizontal = true;
            this.cboNhomKH.Location = new System.Drawing.Point(231, 151);
            this.cboNhomKH.Name = "cboNhomKH";
            this.cboNhomKH.Size = new System.Drawing.Size(199, 49);
            this.cboNhomKH.TabIndex = 4;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiaChi.aaMultiline = false;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrChung.SetColumnSpan(this.txtDiaChi, 2);
            this.txtDiaChi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.ForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.LabelHorizontal = true;
            this.txtDiaChi.Location = new System.Drawing.Point(16, 207);
            this.txtDiaChi.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtDiaChi.MaxLength = 0;
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtDiaChi.PasswordChar = '\0';
            this.txtDiaChi.Size = new System.Drawing.Size(414, 50);
            this.txtDiaChi.TabIndex = 5;
            // 
            // txtMoTa
            // 
            this.txtMoTa.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMoTa.aaMultiline = true;
            this.txtMoTa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMoTa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMoTa.BackColor = System.Drawing.Color.White;
            this.txtMoTa.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrChung.SetColumnSpan(this.txtMoTa, 2);
            this.txtMoTa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMoTa.ForeColor = System.Drawing.Color.Black;
            this.txtMoTa.Label = "Mô tả";
            this.txtMoTa.LabelHorizontal = true;
            this.txtMoTa.Location = new System.Drawing.Point(16, 263);
            this.txtMoTa.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtMoTa.MaxLength = 0;
            this.txtMoTa.Name = "txtMoTa";
            this.txtMoTa.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtMoTa.PasswordChar = '\0';
            this.txtMoTa.Size = new System.Drawing.Size(414, 80);
            this.txtMoTa.TabIndex = 6;
            // 
            // fgrCaNhan
            // 
            this.fgrCaNhan.BackColor = System.Drawing.Color.Transparent;
            this.fgrCaNhan.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrCaNhan.CardColor = System.Drawing.Color.White;
            this.fgrCaNhan.Controls.Add(this.txtSoCMND);
            this.fgrCaNhan.Controls.Add(this.dtpNgayCap);
            this.fgrCaNhan.Controls.Add(this.txtNoiCap);
            this.fgrCaNhan.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrCaNhan.Location = new System.Drawing.Point(0, 360);
            this.fgrCaNhan.MinColumnWidth = 150;
            this.fgrCaNhan.Name = "fgrCaNhan";
            this.fgrCaNhan.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrCaNhan.Size = new System.Drawing.Size(447, 159);
            this.fgrCaNhan.TabIndex = 1;
            this.fgrCaNhan.Title = "Thông tin cá nhân";
            this.fgrCaNhan.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrCaNhan.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtSoCMND
            // 
            this.txtSoCMND.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoCMND.aaMultiline = false;
            this.txtSoCMND.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoCMND.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoCMND.BackColor = System.Drawing.Color.White;
            this.txtSoCMND.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoCMND.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoCMND.ForeColor = System.Drawing.Color.Black;
            this.txtSoCMND.Label = "Số CMND / CCCD";
            this.txtSoCMND.LabelHorizontal = true;
            this.txtSoCMND.Location = new System.Drawing.Point(16, 39);
            this.txtSoCMND.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSoCMND.MaxLength = 0;
            this.txtSoCMND.Name = "txtSoCMND";
            this.txtSoCMND.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSoCMND.PasswordChar = '\0';
            this.txtSoCMND.Size = new System.Drawing.Size(199, 50);
            this.txtSoCMND.TabIndex = 7;
            // 
            // dtpNgayCap
            // 
            this.dtpNgayCap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayCap.BackColor = System.Drawing.Color.White;
            this.dtpNgayCap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayCap.Label = "Ngày cấp";
            this.dtpNgayCap.LabelHorizontal = true;
            this.dtpNgayCap.Location = new System.Drawing.Point(231, 39);
            this.dtpNgayCap.Name = "dtpNgayCap";
            this.dtpNgayCap.Size = new System.Drawing.Size(199, 50);
            this.dtpNgayCap.TabIndex = 8;
            this.dtpNgayCap.SkipInitValue = true;
            this.dtpNgayCap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtNoiCap
            // 
            this.txtNoiCap.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNoiCap.aaMultiline = false;
            this.txtNoiCap.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNoiCap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiCap.BackColor = System.Drawing.Color.White;
            this.txtNoiCap.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrCaNhan.SetColumnSpan(this.txtNoiCap, 2);
            this.txtNoiCap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoiCap.ForeColor = System.Drawing.Color.Black;
            this.txtNoiCap.Label = "Nơi cấp";
            this.txtNoiCap.LabelHorizontal = true;
            this.txtNoiCap.Location = new System.Drawing.Point(16, 95);
            this.txtNoiCap.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtNoiCap.MaxLength = 0;
            this.txtNoiCap.Name = "txtNoiCap";
            this.txtNoiCap.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtNoiCap.PasswordChar = '\0';
            this.txtNoiCap.Size = new System.Drawing.Size(414, 50);
            this.txtNoiCap.TabIndex = 9;
            // 
            // stkCot2
            // 
            this.stkCot2.Controls.Add(this.fgrLienHe);
            this.stkCot2.Controls.Add(this.fgrCongViec);
            this.stkCot2.Controls.Add(this.fgrBoSung);
            this.stkCot2.Gap = 4;
            this.stkCot2.Location = new System.Drawing.Point(452, 0);
            this.stkCot2.Name = "stkCot2";
            this.stkCot2.Size = new System.Drawing.Size(447, 540);
            this.stkCot2.TabIndex = 1;
            // 
            // fgrLienHe
            // 
            this.fgrLienHe.BackColor = System.Drawing.Color.Transparent;
            this.fgrLienHe.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrLienHe.CardColor = System.Drawing.Color.White;
            this.fgrLienHe.Controls.Add(this.txtDienThoai);
            this.fgrLienHe.Controls.Add(this.txtEmail);
            this.fgrLienHe.Controls.Add(this.txtField1);
            this.fgrLienHe.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrLienHe.Location = new System.Drawing.Point(0, 0);
            this.fgrLienHe.MinColumnWidth = 150;
            this.fgrLienHe.Name = "fgrLienHe";
            this.fgrLienHe.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrLienHe.Size = new System.Drawing.Size(447, 159);
            this.fgrLienHe.TabIndex = 0;
            this.fgrLienHe.Title = "Liên hệ";
            this.fgrLienHe.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrLienHe.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoai.aaMultiline = false;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienThoai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.ForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.LabelHorizontal = true;
            this.txtDienThoai.Location = new System.Drawing.Point(16, 39);
            this.txtDienThoai.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtDienThoai.MaxLength = 0;
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtDienThoai.PasswordChar = '\0';
            this.txtDienThoai.Size = new System.Drawing.Size(199, 50);
            this.txtDienThoai.TabIndex = 10;
            // 
            // txtEmail
            // 
            this.txtEmail.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtEmail.aaMultiline = false;
            this.txtEmail.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmail.BackColor = System.Drawing.Color.White;
            this.txtEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmail.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmail.ForeColor = System.Drawing.Color.Black;
            this.txtEmail.Label = "Email";
            this.txtEmail.LabelHorizontal = true;
            this.txtEmail.Location = new System.Drawing.Point(231, 39);
            this.txtEmail.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmail.MaxLength = 0;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmail.PasswordChar = '\0';
            this.txtEmail.Size = new System.Drawing.Size(199, 50);
            this.txtEmail.TabIndex = 11;
            // 
            // txtField1
            // 
            this.txtField1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtField1.aaMultiline = false;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = System.Drawing.Color.White;
            this.txtField1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrLienHe.SetColumnSpan(this.txtField1, 2);
            this.txtField1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.ForeColor = System.Drawing.Color.Black;
            this.txtField1.Label = "Người liên hệ";
            this.txtField1.LabelHorizontal = true;
            this.txtField1.Location = new System.Drawing.Point(16, 95);
            this.txtField1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtField1.MaxLength = 0;
            this.txtField1.Name = "txtField1";
            this.txtField1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtField1.PasswordChar = '\0';
            this.txtField1.Size = new System.Drawing.Size(414, 50);
            this.txtField1.TabIndex = 12;
            // 
            // fgrCongViec
            // 
            this.fgrCongViec.BackColor = System.Drawing.Color.Transparent;
            this.fgrCongViec.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrCongViec.CardColor = System.Drawing.Color.White;
            this.fgrCongViec.Controls.Add(this.cboSalesSupervisorID);
            this.fgrCongViec.Controls.Add(this.txtChiTieuDoanhSo);
            this.fgrCongViec.Controls.Add(this.cboSoXe);
            this.fgrCongViec.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrCongViec.Location = new System.Drawing.Point(0, 163);
            this.fgrCongViec.MinColumnWidth = 150;
            this.fgrCongViec.Name = "fgrCongViec";
            this.fgrCongViec.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrCongViec.Size = new System.Drawing.Size(447, 159);
            this.fgrCongViec.TabIndex = 1;
            this.fgrCongViec.Title = "Công việc";
            this.fgrCongViec.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrCongViec.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // cboSalesSupervisorID
            // 
            this.cboSalesSupervisorID.aaCodeWidth = 130;
            this.cboSalesSupervisorID.aaLabel = "Giám sát bán hàng";
            this.cboSalesSupervisorID.aaLabelWidth = 200;
            this.cboSalesSupervisorID.aaParaNameFilter = null;
            this.cboSalesSupervisorID.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSalesSupervisorID.BackColor = System.Drawing.Color.White;
            this.cboSalesSupervisorID.FetchOnCascade = true;
            this.cboSalesSupervisorID.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSalesSupervisorID.Label = "Giám sát bán hàng";
            this.cboSalesSupervisorID.LabelHorizontal = true;
            this.cboSalesSupervisorID.Location = new System.Drawing.Point(16, 39);
            this.cboSalesSupervisorID.Name = "cboSalesSupervisorID";
            this.cboSalesSupervisorID.Size = new System.Drawing.Size(199, 49);
            this.cboSalesSupervisorID.TabIndex = 13;
            // 
            // txtChiTieuDoanhSo
            // 
            this.txtChiTieuDoanhSo.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChiTieuDoanhSo.aaLabelWidth = 160;
            this.txtChiTieuDoanhSo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChiTieuDoanhSo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChiTieuDoanhSo.BackColor = System.Drawing.Color.White;
            this.txtChiTieuDoanhSo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChiTieuDoanhSo.ForeColor = System.Drawing.Color.Black;
            this.txtChiTieuDoanhSo.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtChiTieuDoanhSo.Label = "Chỉ tiêu doanh số";
            this.txtChiTieuDoanhSo.LabelHorizontal = true;
            this.txtChiTieuDoanhSo.Location = new System.Drawing.Point(231, 39);
            this.txtChiTieuDoanhSo.Name = "txtChiTieuDoanhSo";
            this.txtChiTieuDoanhSo.Size = new System.Drawing.Size(199, 50);
            this.txtChiTieuDoanhSo.TabIndex = 14;
            // 
            // cboSoXe
            // 
            this.cboSoXe.aaCodeWidth = 130;
            this.cboSoXe.aaLabel = "Biển số xe thường lái";
            this.cboSoXe.aaLabelWidth = 200;
            this.cboSoXe.aaParaNameFilter = null;
            this.cboSoXe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSoXe.BackColor = System.Drawing.Color.White;
            this.fgrCongViec.SetColumnSpan(this.cboSoXe, 2);
            this.cboSoXe.FetchOnCascade = true;
            this.cboSoXe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSoXe.Label = "Biển số xe thường lái";
            this.cboSoXe.LabelHorizontal = true;
            this.cboSoXe.Location = new System.Drawing.Point(16, 95);
            this.cboSoXe.Name = "cboSoXe";
            this.cboSoXe.Size = new System.Drawing.Size(414, 49);
            this.cboSoXe.TabIndex = 15;
            // 
            // fgrBoSung
            // 
            this.fgrBoSung.BackColor = System.Drawing.Color.Transparent;
            this.fgrBoSung.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrBoSung.CardColor = System.Drawing.Color.White;
            this.fgrBoSung.Controls.Add(this.txtField2);
            this.fgrBoSung.Controls.Add(this.txtField3);
            this.fgrBoSung.Controls.Add(this.txtField4);
            this.fgrBoSung.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrBoSung.Location = new System.Drawing.Point(0, 326);
            this.fgrBoSung.MinColumnWidth = 150;
            this.fgrBoSung.Name = "fgrBoSung";
            this.fgrBoSung.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrBoSung.Size = new System.Drawing.Size(447, 159);
            this.fgrBoSung.TabIndex = 2;
            this.fgrBoSung.Title = "Thông tin bổ sung";
            this.fgrBoSung.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrBoSung.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtField2
            // 
            this.txtField2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtField2.aaMultiline = false;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = System.Drawing.Color.White;
            this.txtField2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.ForeColor = System.Drawing.Color.Black;
            this.txtField2.Label = "Thông tin bổ sung 1";
            this.txtField2.LabelHorizontal = true;
            this.txtField2.Location = new System.Drawing.Point(16, 39);
            this.txtField2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtField2.MaxLength = 0;
            this.txtField2.Name = "txtField2";
            this.txtField2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtField2.PasswordChar = '\0';
            this.txtField2.Size = new System.Drawing.Size(199, 50);
            this.txtField2.TabIndex = 16;
            // 
            // txtField3
            // 
            this.txtField3.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtField3.aaMultiline = false;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = System.Drawing.Color.White;
            this.txtField3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField3.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.ForeColor = System.Drawing.Color.Black;
            this.txtField3.Label = "Thông tin bổ sung 2";
            this.txtField3.LabelHorizontal = true;
            this.txtField3.Location = new System.Drawing.Point(231, 39);
            this.txtField3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtField3.MaxLength = 0;
            this.txtField3.Name = "txtField3";
            this.txtField3.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtField3.PasswordChar = '\0';
            this.txtField3.Size = new System.Drawing.Size(199, 50);
            this.txtField3.TabIndex = 17;
            // 
            // txtField4
            // 
            this.txtField4.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtField4.aaMultiline = false;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField4.BackColor = System.Drawing.Color.White;
            this.txtField4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrBoSung.SetColumnSpan(this.txtField4, 2);
            this.txtField4.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField4.ForeColor = System.Drawing.Color.Black;
            this.txtField4.Label = "Thông tin bổ sung 3";
            this.txtField4.LabelHorizontal = true;
            this.txtField4.Location = new System.Drawing.Point(16, 95);
            this.txtField4.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtField4.MaxLength = 0;
            this.txtField4.Name = "txtField4";
            this.txtField4.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtField4.PasswordChar = '\0';
            this.txtField4.Size = new System.Drawing.Size(414, 50);
            this.txtField4.TabIndex = 18;
            // 
            // layBen
            // 
            this.layBen.AutoScroll = true;
            this.layBen.BackColor = System.Drawing.Color.FromArgb(244, 246, 249);
            this.layBen.Controls.Add(this.stkBen);
            this.layBen.Dock = System.Windows.Forms.DockStyle.Right;
            this.layBen.Location = new System.Drawing.Point(907, 0);
            this.layBen.Name = "layBen";
            this.layBen.Padding = new System.Windows.Forms.Padding(2, 6, 6, 6);
            this.layBen.Size = new System.Drawing.Size(300, 668);
            this.layBen.TabIndex = 1;
            // 
            // stkBen
            // 
            this.stkBen.Controls.Add(this.fgrAnh);
            this.stkBen.Controls.Add(this.fgrThietLap);
            this.stkBen.Controls.Add(this.fgrVaiTro);
            this.stkBen.Controls.Add(this.fgrTaoBoi);
            this.stkBen.Gap = 4;
            this.stkBen.Location = new System.Drawing.Point(2, 6);
            this.stkBen.Name = "stkBen";
            this.stkBen.Size = new System.Drawing.Size(275, 560);
            this.stkBen.TabIndex = 0;
            // 
            // fgrAnh
            // 
            this.fgrAnh.BackColor = System.Drawing.Color.Transparent;
            this.fgrAnh.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrAnh.CardColor = System.Drawing.Color.White;
            this.fgrAnh.Columns = 1;
            this.fgrAnh.Controls.Add(this.picImagePath);
            this.fgrAnh.Controls.Add(this.btnChonAnh);
            this.fgrAnh.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrAnh.Location = new System.Drawing.Point(0, 0);
            this.fgrAnh.Name = "fgrAnh";
            this.fgrAnh.Padding = new System.Windows.Forms.Padding(14);
            this.fgrAnh.RowGap = 4;
            this.fgrAnh.Size = new System.Drawing.Size(275, 212);
            this.fgrAnh.TabIndex = 0;
            this.fgrAnh.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrAnh.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // picImagePath
            // 
            this.picImagePath.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.picImagePath.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picImagePath.Image = Resources.NoImages;
            this.picImagePath.Location = new System.Drawing.Point(14, 14);
            this.picImagePath.Name = "picImagePath";
            this.picImagePath.Size = new System.Drawing.Size(247, 150);
            this.picImagePath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picImagePath.TabIndex = 0;
            this.picImagePath.TabStop = false;
            this.picImagePath.Tag = "ImagePath";
            this.picImagePath.Click += new System.EventHandler(this.picImagePath_Click);
            // 
            // btnChonAnh
            // 
            this.btnChonAnh.BackColor = System.Drawing.Color.White;
            this.btnChonAnh.BorderColor = System.Drawing.Color.White;
            this.btnChonAnh.BorderRadius = 6;
            this.btnChonAnh.BorderSize = 0;
            this.btnChonAnh.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnChonAnh.FlatAppearance.BorderSize = 0;
            this.btnChonAnh.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnChonAnh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(243, 243, 244);
            this.btnChonAnh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonAnh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChonAnh.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnChonAnh.IconChar = FontAwesome.Sharp.IconChar.Image;
            this.btnChonAnh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonAnh.IconSize = 16;
            this.btnChonAnh.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnChonAnh.Location = new System.Drawing.Point(14, 168);
            this.btnChonAnh.Name = "btnChonAnh";
            this.btnChonAnh.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnChonAnh.Size = new System.Drawing.Size(247, 30);
            this.btnChonAnh.TabIndex = 1;
            this.btnChonAnh.Text = "Chọn ảnh…";
            this.btnChonAnh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChonAnh.UseVisualStyleBackColor = false;
            this.btnChonAnh.Variant = FontAwesome.Sharp.ButtonVariant.Light;
            this.btnChonAnh.Click += new System.EventHandler(this.picImagePath_Click);
            // 
            // fgrThietLap
            // 
            this.fgrThietLap.BackColor = System.Drawing.Color.Transparent;
            this.fgrThietLap.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrThietLap.CardColor = System.Drawing.Color.White;
            this.fgrThietLap.Columns = 1;
            this.fgrThietLap.Controls.Add(this.chkSuDung);
            this.fgrThietLap.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrThietLap.Location = new System.Drawing.Point(0, 216);
            this.fgrThietLap.Name = "fgrThietLap";
            this.fgrThietLap.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrThietLap.RowGap = 0;
            this.fgrThietLap.Size = new System.Drawing.Size(275, 85);
            this.fgrThietLap.TabIndex = 1;
            this.fgrThietLap.Title = "Thiết lập";
            this.fgrThietLap.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrThietLap.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // chkSuDung
            // 
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Checked = true;
            this.chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSuDung.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkSuDung.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkSuDung.Location = new System.Drawing.Point(16, 39);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.OffBackColor = System.Drawing.Color.Gray;
            this.chkSuDung.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkSuDung.OnBackColor = System.Drawing.Color.MediumSeaGreen;
            this.chkSuDung.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkSuDung.Size = new System.Drawing.Size(243, 32);
            this.chkSuDung.TabIndex = 0;
            this.chkSuDung.Text = "Có sử dụng";
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // fgrVaiTro
            // 
            this.fgrVaiTro.BackColor = System.Drawing.Color.Transparent;
            this.fgrVaiTro.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrVaiTro.CardColor = System.Drawing.Color.White;
            this.fgrVaiTro.Columns = 1;
            this.fgrVaiTro.Controls.Add(this.chkIsNVBH);
            this.fgrVaiTro.Controls.Add(this.chkIsQLBanHang);
            this.fgrVaiTro.Controls.Add(this.chkIsTaiXe);
            this.fgrVaiTro.Controls.Add(this.chkIsNV);
            this.fgrVaiTro.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrVaiTro.Location = new System.Drawing.Point(0, 305);
            this.fgrVaiTro.Name = "fgrVaiTro";
            this.fgrVaiTro.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrVaiTro.RowGap = 0;
            this.fgrVaiTro.Size = new System.Drawing.Size(275, 137);
            this.fgrVaiTro.TabIndex = 2;
            this.fgrVaiTro.Title = "Vai trò";
            this.fgrVaiTro.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrVaiTro.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // chkIsNVBH
            // 
            this.chkIsNVBH.aaLabel = "Là nhân viên bán hàng";
            this.chkIsNVBH.BackColor = System.Drawing.Color.White;
            this.chkIsNVBH.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkIsNVBH.Label = "Là nhân viên bán hàng";
            this.chkIsNVBH.Location = new System.Drawing.Point(16, 39);
            this.chkIsNVBH.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsNVBH.Name = "chkIsNVBH";
            this.chkIsNVBH.Size = new System.Drawing.Size(243, 28);
            this.chkIsNVBH.TabIndex = 0;
            this.chkIsNVBH.Text = "Là nhân viên bán hàng";
            this.chkIsNVBH.UseCustomBackColor = true;
            this.chkIsNVBH.UseCustomForeColor = true;
            this.chkIsNVBH.UseSelectable = true;
            this.chkIsNVBH.UseStyleColors = true;
            this.chkIsNVBH.UseVisualStyleBackColor = false;
            // 
            // chkIsQLBanHang
            // 
            this.chkIsQLBanHang.aaLabel = "Là quản lý bán hàng";
            this.chkIsQLBanHang.BackColor = System.Drawing.Color.White;
            this.chkIsQLBanHang.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkIsQLBanHang.Label = "Là quản lý bán hàng";
            this.chkIsQLBanHang.Location = new System.Drawing.Point(16, 67);
            this.chkIsQLBanHang.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsQLBanHang.Name = "chkIsQLBanHang";
            this.chkIsQLBanHang.Size = new System.Drawing.Size(243, 28);
            this.chkIsQLBanHang.TabIndex = 1;
            this.chkIsQLBanHang.Text = "Là quản lý bán hàng";
            this.chkIsQLBanHang.UseCustomBackColor = true;
            this.chkIsQLBanHang.UseCustomForeColor = true;
            this.chkIsQLBanHang.UseSelectable = true;
            this.chkIsQLBanHang.UseStyleColors = true;
            this.chkIsQLBanHang.UseVisualStyleBackColor = false;
            // 
            // chkIsTaiXe
            // 
            this.chkIsTaiXe.aaLabel = "Là tài xế";
            this.chkIsTaiXe.BackColor = System.Drawing.Color.White;
            this.chkIsTaiXe.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkIsTaiXe.Label = "Là tài xế";
            this.chkIsTaiXe.Location = new System.Drawing.Point(16, 95);
            this.chkIsTaiXe.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsTaiXe.Name = "chkIsTaiXe";
            this.chkIsTaiXe.Size = new System.Drawing.Size(243, 28);
            this.chkIsTaiXe.TabIndex = 2;
            this.chkIsTaiXe.Text = "Là tài xế";
            this.chkIsTaiXe.UseCustomBackColor = true;
            this.chkIsTaiXe.UseCustomForeColor = true;
            this.chkIsTaiXe.UseSelectable = true;
            this.chkIsTaiXe.UseStyleColors = true;
            this.chkIsTaiXe.UseVisualStyleBackColor = false;
            // 
            // chkIsNV
            // 
            this.chkIsNV.aaLabel = "Nhân viên nội bộ";
            this.chkIsNV.BackColor = System.Drawing.Color.White;
            this.chkIsNV.Checked = true;
            this.chkIsNV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIsNV.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkIsNV.Label = "Nhân viên nội bộ";
            this.chkIsNV.Location = new System.Drawing.Point(16, 123);
            this.chkIsNV.Margin = new System.Windows.Forms.Padding(4);
            this.chkIsNV.Name = "chkIsNV";
            this.chkIsNV.Size = new System.Drawing.Size(243, 28);
            this.chkIsNV.TabIndex = 3;
            this.chkIsNV.Text = "Nhân viên nội bộ";
            this.chkIsNV.UseCustomBackColor = true;
            this.chkIsNV.UseCustomForeColor = true;
            this.chkIsNV.UseSelectable = true;
            this.chkIsNV.UseStyleColors = true;
            this.chkIsNV.UseVisualStyleBackColor = false;
            this.chkIsNV.Visible = false;
            // 
            // fgrTaoBoi
            // 
            this.fgrTaoBoi.BackColor = System.Drawing.Color.Transparent;
            this.fgrTaoBoi.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrTaoBoi.CardColor = System.Drawing.Color.White;
            this.fgrTaoBoi.Columns = 1;
            this.fgrTaoBoi.Controls.Add(this.lblNguoiTaoText);
            this.fgrTaoBoi.Controls.Add(this.lblNgayTaoText);
            this.fgrTaoBoi.Controls.Add(this.txtNguoiTao);
            this.fgrTaoBoi.Controls.Add(this.dtpNgayTao);
            this.fgrTaoBoi.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrTaoBoi.Location = new System.Drawing.Point(0, 446);
            this.fgrTaoBoi.Name = "fgrTaoBoi";
            this.fgrTaoBoi.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.fgrTaoBoi.RowGap = 2;
            this.fgrTaoBoi.ShowCard = false;
            this.fgrTaoBoi.Size = new System.Drawing.Size(275, 95);
            this.fgrTaoBoi.TabIndex = 3;
            this.fgrTaoBoi.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrTaoBoi.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // lblNguoiTaoText
            // 
            this.lblNguoiTaoText.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblNguoiTaoText.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNguoiTaoText.Location = new System.Drawing.Point(4, 0);
            this.lblNguoiTaoText.Name = "lblNguoiTaoText";
            this.lblNguoiTaoText.Size = new System.Drawing.Size(267, 18);
            this.lblNguoiTaoText.TabIndex = 0;
            this.lblNguoiTaoText.Text = "Người tạo:";
            // 
            // lblNgayTaoText
            // 
            this.lblNgayTaoText.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblNgayTaoText.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNgayTaoText.Location = new System.Drawing.Point(4, 20);
            this.lblNgayTaoText.Name = "lblNgayTaoText";
            this.lblNgayTaoText.Size = new System.Drawing.Size(267, 18);
            this.lblNgayTaoText.TabIndex = 1;
            this.lblNgayTaoText.Text = "Ngày tạo:";
            // 
            // txtNguoiTao
            // 
            this.txtNguoiTao.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNguoiTao.aaMultiline = false;
            this.txtNguoiTao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiTao.AllowEdit = false;
            this.txtNguoiTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiTao.BackColor = System.Drawing.Color.White;
            this.txtNguoiTao.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNguoiTao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiTao.Label = "Người tạo";
            this.txtNguoiTao.Location = new System.Drawing.Point(4, 40);
            this.txtNguoiTao.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtNguoiTao.MaxLength = 0;
            this.txtNguoiTao.Name = "txtNguoiTao";
            this.txtNguoiTao.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtNguoiTao.PasswordChar = '\0';
            this.txtNguoiTao.Size = new System.Drawing.Size(267, 26);
            this.txtNguoiTao.TabIndex = 2;
            this.txtNguoiTao.Visible = false;
            // 
            // dtpNgayTao
            // 
            this.dtpNgayTao.AllowEdit = false;
            this.dtpNgayTao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTao.BackColor = System.Drawing.Color.White;
            this.dtpNgayTao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayTao.Label = "Ngày tạo";
            this.dtpNgayTao.Location = new System.Drawing.Point(4, 68);
            this.dtpNgayTao.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayTao.Name = "dtpNgayTao";
            this.dtpNgayTao.Size = new System.Drawing.Size(267, 27);
            this.dtpNgayTao.SkipInitValue = false;
            this.dtpNgayTao.TabIndex = 3;
            this.dtpNgayTao.UseCustomBackColor = false;
            this.dtpNgayTao.Visible = false;
            // 
            // S00F_NhanVien
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1215, 760);
            this.Controls.Add(this.lblMaTen);
            this.Controls.Add(this.lblTrangThai);
            this.Controls.Add(this.pnlTrang);
            this.Name = "S00F_NhanVien";
            this.Text = "Nhân viên";
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.pnlTrang, 0);
            this.Controls.SetChildIndex(this.lblTrangThai, 0);
            this.Controls.SetChildIndex(this.lblMaTen, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.pnlTrang.ResumeLayout(false);
            this.layNoiDung.ResumeLayout(false);
            this.stkTrang.ResumeLayout(false);
            this.stkCot1.ResumeLayout(false);
            this.fgrChung.ResumeLayout(false);
            this.fgrCaNhan.ResumeLayout(false);
            this.stkCot2.ResumeLayout(false);
            this.fgrLienHe.ResumeLayout(false);
            this.fgrCongViec.ResumeLayout(false);
            this.fgrBoSung.ResumeLayout(false);
            this.layBen.ResumeLayout(false);
            this.stkBen.ResumeLayout(false);
            this.fgrAnh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picImagePath)).EndInit();
            this.fgrThietLap.ResumeLayout(false);
            this.fgrVaiTro.ResumeLayout(false);
            this.fgrTaoBoi.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The two header labels are kept up to date by CapNhatTieuDe.
        /// </summary>
        private System.Windows.Forms.Label lblTrangThai;
        private System.Windows.Forms.Label lblMaTen;
        private System.Windows.Forms.Panel pnlTrang;
        private System.Windows.Forms.Panel layNoiDung;
        private PrineVo.Controls.SydaraFieldStack stkTrang;
        private PrineVo.Controls.SydaraFieldStack stkCot1;
        private PrineVo.Controls.SydaraFieldGrid fgrChung;
        private PrineVo.TextEditor txtMaKH;
        private PrineVo.DateEditor dtpSinhNhat;
        private PrineVo.TextEditor txtTenKH_V;
        private PrineVo.SydaraComboBox cboMaBoPhan;
        private PrineVo.SydaraComboBox cboNhomKH;
        private PrineVo.TextEditor txtDiaChi;
        private PrineVo.TextEditor txtMoTa;
        private PrineVo.Controls.SydaraFieldGrid fgrCaNhan;
        private PrineVo.TextEditor txtSoCMND;
        private PrineVo.DateEditor dtpNgayCap;
        private PrineVo.TextEditor txtNoiCap;
        private PrineVo.Controls.SydaraFieldStack stkCot2;
        private PrineVo.Controls.SydaraFieldGrid fgrLienHe;
        private PrineVo.TextEditor txtDienThoai;
        private PrineVo.TextEditor txtEmail;
        private PrineVo.TextEditor txtField1;
        private PrineVo.Controls.SydaraFieldGrid fgrCongViec;
        private PrineVo.SydaraComboBox cboSalesSupervisorID;
        private PrineVo.SydaraNumber txtChiTieuDoanhSo;
        private PrineVo.SydaraComboBox cboSoXe;
        private PrineVo.Controls.SydaraFieldGrid fgrBoSung;
        private PrineVo.TextEditor txtField2;
        private PrineVo.TextEditor txtField3;
        private PrineVo.TextEditor txtField4;
        private System.Windows.Forms.Panel layBen;
        private PrineVo.Controls.SydaraFieldStack stkBen;
        private PrineVo.Controls.SydaraFieldGrid fgrAnh;
        private System.Windows.Forms.PictureBox picImagePath;
        private FontAwesome.Sharp.NormalButton btnChonAnh;
        private PrineVo.Controls.SydaraFieldGrid fgrThietLap;
        private MetroFramework.Controls.Toggle chkSuDung;
        private PrineVo.Controls.SydaraFieldGrid fgrVaiTro;
        private PrineVo.AdaCheckBox chkIsNVBH;
        private PrineVo.AdaCheckBox chkIsQLBanHang;
        private PrineVo.AdaCheckBox chkIsTaiXe;
        private PrineVo.AdaCheckBox chkIsNV;
        private PrineVo.Controls.SydaraFieldGrid fgrTaoBoi;
        private System.Windows.Forms.Label lblNguoiTaoText;
        private System.Windows.Forms.Label lblNgayTaoText;
        /// <summary>
        /// Hidden editors whose text and date CapNhatNguoiTao copies into lblNguoiTaoText and
        /// lblNgayTaoText.
        /// </summary>
        private PrineVo.TextEditor txtNguoiTao;
        private PrineVo.DateEditor dtpNgayTao;

        #endregion
    }
}
