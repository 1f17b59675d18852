/*
 * Creates, edits, shows and deletes a task assigned to an employee against an invoice, with a side
 * panel of the invoice's score figures. An invoice is chosen through the combo or the search
 * dialog. Both paths set selectedHoaDon and id1hds, then call LoadThongTinDonHang to show customer
 * data and fetch scores on a background task, and CapNhatTongTienDo to propose the measured total
 * for DO jobs. On save, BeforeSave validates the form and Save fills Entity.drInfo through
 * GetDataForSave, writes it through the repository and fetches the RowID of a new record.
 * AfterSave then reloads the scores with recalculation, and a version counter discards results
 * from superseded requests.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using DataFuncs = PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Reports;
using static PrineVo.Views;
using FontAwesome.Sharp;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;

namespace EvteRo.Crm
{
    [MenuForm("S12_TaskCongViec")]
    public class S12_TaskCongViec : SydaraFormEdit
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Optional callback invoked with this form at the end of NewMode, after the invoice reset,
        /// so nothing it sets is cleared by that reset.
        /// </summary>
        public Action<S12_TaskCongViec> DoOnLoad;

        /// <summary>
        /// ID1 of the chosen invoice, or empty when there is none (empty makes LoadThongTinDonHang
        /// clear the panel). It keys score loading, is the fallback ID1 when saving and is the
        /// invoice key passed when deleting.
        /// </summary>
        private string id1hds = "";
        /// <summary>
        /// Row of the chosen invoice, read in preference to cboID2.SelectedRow for customer data,
        /// TongTien and IDs; NewMode sets it back to null.
        /// </summary>
        private DataRow selectedHoaDon;
        /// <summary>
        /// Bumped once per score request; a finished request touches the UI only if its captured
        /// version is still the latest, so a slower old reply cannot overwrite a newer one.
        /// </summary>
        private int diemRequestVersion;

        /// <summary>
        /// Job type code for which the measured total is editable and saved; IsLoaiCVDo compares it
        /// case-insensitively.
        /// </summary>
        private const string LoaiCVDo = "DO";

        /// <summary>
        /// Tổng tiền đơn đã tự gợi ý vào Tổng tiền đo (nếu chưa gợi ý / khác đơn hiện tại thì không tự ghi đè khi đổi loại công việc).
        /// </summary>
        private double? tongTienDoGoiY;

        private IContainer components = null;
        private FlatPanel pnlBackground;
        private FlatPanel pnlDonHang;
        private SydaraLabel lblSecDonHang;
        private SydaraComboBox cboID2;
        private NormalButton btnTimDonHang;
        private FlatPanel pnlKhachHang;
        private Label lblcKhachHang;
        private Label lblvKhachHang;
        private Label lblcDiaChi;
        private Label lblvDiaChi;
        private Label lblcNgayCT;
        private Label lblvNgayCT;
        private FlatPanel pnlPhanCong;
        private SydaraLabel lblSecPhanCong;
        private SydaraComboBox cboLoaiCV;
        private SydaraComboBox cboMaNVPhuTrach;
        private DateEditor dtpNgayThucHien;
        private SydaraComboBox cboCaLV;
        private SydaraComboBox cboTrangThai;
        private SydaraNumber txtHeSoVatVa;
        private SydaraNumber txtTongTienDo;
        private IconPictureBox icoTongTienDoInfo;
        private IconPictureBox icoNoiDiemLapInfo;
        private ToolTip ttDiem;
        private TextEditor txtGhiChu;
        private FlatPanel pnlKetQuaDiem;
        private SydaraLabel lblSecDiem;
        private SydaraCard crdTongTien_v;
        private SydaraCard crdHeSoDoanhThu_v;
        private SydaraCard crdNoiDiemLap_v;
        private SydaraCard crdTongLuotLap_v;
        private SydaraCard crdTongLuotDo_v;
        private Label lblDiemGhiChu;

        public S12_TaskCongViec() : this("")
        {
        }

        /// <summary>
        /// A non-empty code opens the stored task read-only, an empty one starts New mode.
        /// LoadInfoAction reads dtInfo by Entity.ID1, which Save replaces with the RowID of a newly
        /// inserted task.
        /// </summary>
        public S12_TaskCongViec(string maPhieu)
        {
            Entity.ID1 = maPhieu;
            InitializeComponent();
            this.Mode = string.IsNullOrEmpty(maPhieu) ? Status_Form.New : Status_Form.ReadOnly;
            Entity.LoadInfoAction = () => { dtInfo = TaskCongViecRepository.LayThongTin(Entity.ID1); };
        }

        /// <summary>
        /// Binds every combo's list and its default selections, then attaches the job-type change
        /// handler and starts with the invoice panel cleared.
        /// </summary>
        protected override void Setupform()
        {
            if (Entity.IsNewMode)
            {
                dtpNgayThucHien.Value = DateTime.Now;
                // Only new mode gets the unfiltered invoice list here; read-only and edit modes
                // bind the combo to the stored invoice key themselves.
                cboID2.WithFetchTable(() => TaskCongViecRepository.LayDSHoaDon(""));
            }

            cboLoaiCV.WithFetchTable(() => DataFuncs.SysList.GetListLoaiCongViec());
            cboLoaiCV.WithColumns("Name", "Công việc", "250");
            cboLoaiCV.HideCode = true;

            cboTrangThai.WithFetchTable(() => DataFuncs.SysList.GetListTrangThaiCV());
            cboTrangThai.WithColumns("Name", "Trạng thái", "250");
            cboTrangThai.HideCode = true;
            cboTrangThai.SelectedValue = "HT";

            cboMaNVPhuTrach.LookupKey = typeof(LookupNhanVien);

            cboCaLV.WithFetchTable(() => DataFuncs.SysList.GetListCaLV());
            cboCaLV.SelectedValue = "S";

            cboLoaiCV.aaItemChanged += cboLoaiCV_aaItemChanged;

            ClearThongTinDonHang();
        }

        /// <summary>
        /// Drops any earlier invoice and re-enables choosing one, so a new task always starts
        /// without an invoice.
        /// </summary>
        protected override void NewMode()
        {
            id1hds = "";
            selectedHoaDon = null;
            btnTimDonHang.Enabled = true;
            btnTimDonHang.Visible = true;
            cboID2.Enabled = true;
            ClearThongTinDonHang();
            DoOnLoad?.Invoke(this);
        }

        /// <summary>
        /// Restores the stored invoice key and selection, then shows its customer data and scores
        /// without recalculating them.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            id1hds = CoreCols.GetString("ID1HDS", Entity.drInfo);
            cboID2.WithFetchTable(() => TaskCongViecRepository.LayDSHoaDon(id1hds));
            cboID2.SelectedValue = CoreCols.GetString("ID2", Entity.drInfo);
            LoadThongTinDonHang(false);
        }

        /// <summary>
        /// Same as ReadOnlyMode, except that a task with no stored ID2 gets the unfiltered list, so
        /// an invoice can still be chosen.
        /// </summary>
        protected override void EditMode()
        {
            id1hds = CoreCols.GetString("ID1HDS", Entity.drInfo);
            string id2 = CoreCols.GetString("ID2", Entity.drInfo);
            cboID2.WithFetchTable(() => TaskCongViecRepository.LayDSHoaDon(StringUtils.IsNullOrEmpty(id2) ? "" : id1hds));
            cboID2.SelectedValue = id2;
            LoadThongTinDonHang(false);
        }

        /// <summary>
        /// The invoice stays changeable only while none is set: a filled combo locks both the combo
        /// and the search button. In edit mode CapNhatTongTienDo only toggles whether the measured
        /// total is editable.
        /// </summary>
        protected override void AfterEditMode()
        {
            bool isNew = cboID2.IsEmpty;
            cboID2.Enabled = isNew;
            cboID2.EnableControl(isNew);
            btnTimDonHang.Enabled = isNew;
            btnTimDonHang.Visible = isNew;
            tongTienDoGoiY = null;
            CapNhatTongTienDo();
        }

        /// <summary>
        /// Forgets any earlier suggestion, so the measured total is filled in again from the
        /// invoice only if the field reads 0.
        /// </summary>
        protected override void AfterNewMode()
        {
            tongTienDoGoiY = null;
            CapNhatTongTienDo();
        }

        /// <summary>
        /// Forced off here because CapNhatTongTienDo does nothing outside new and edit modes.
        /// </summary>
        protected override void AfterReadOnlyMode()
        {
            btnTimDonHang.Enabled = false;
            txtTongTienDo.AllowEdit = false;
        }

        /// <summary>
        /// A null selection never equals the code, so having no job type counts as not DO.
        /// </summary>
        private bool IsLoaiCVDo => LoaiCVDo.Equals(cboLoaiCV.SelectedValue, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Shared by both info icons: shows the sender's tooltip text in a message box; an icon
        /// without a tooltip does nothing.
        /// </summary>
        private void icoDiemInfo_Click(object sender, EventArgs e)
        {
            string tip = ttDiem.GetToolTip((Control)sender);
            if (!StringUtils.IsNullOrEmpty(tip))
            {
                Msg.Info(tip, "Cách tính điểm");
            }
        }

        private void cboLoaiCV_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsNewMode || Entity.IsEditMode)
            {
                CapNhatTongTienDo();
            }
        }

        /// <summary>
        /// Keeps the measured total in step with the job type: it is editable only for DO jobs. In
        /// new mode a non-DO job zeroes it and drops the suggestion, while edit mode keeps the
        /// stored value. For a DO job in new mode, the invoice's TongTien is written in only if the
        /// field is 0 or still equals the last suggestion, so a typed amount survives. Example:
        /// 50,000,000 is suggested, the user types 60,000,000 and picks another invoice; 60,000,000
        /// ≠ 50,000,000, so nothing changes.
        /// </summary>
        private void CapNhatTongTienDo(DataRow drTongTien = null)
        {
            if (!Entity.IsNewMode && !Entity.IsEditMode) return;

            bool isDo = IsLoaiCVDo;
            txtTongTienDo.AllowEdit = isDo;

            if (!isDo)
            {
                if (Entity.IsNewMode)
                {
                    txtTongTienDo.NumValue = 0;
                    tongTienDoGoiY = null;
                }
                return;
            }

            if (!Entity.IsNewMode) return;

            double dangCo = txtTongTienDo.NumValue;
            bool coTheDienGoiY = dangCo == 0 || (tongTienDoGoiY.HasValue && tongTienDoGoiY.Value == dangCo);
            // Row priority is the explicit score row, then the chosen invoice, then the combo row;
            // a row without a TongTien column is skipped rather than read as 0.
            DataRow drHD = drTongTien ?? selectedHoaDon ?? cboID2.SelectedRow;
            if (!coTheDienGoiY || drHD == null || !drHD.Table.Columns.Contains("TongTien")) return;

            double tongTien = CoreCols.GetDouble("TongTien", drHD);
            txtTongTienDo.NumValue = tongTien;
            tongTienDoGoiY = tongTien;
        }

        /// <summary>
        /// Adds one line for each missing required field; an empty result means the form may be
        /// saved.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            if (cboID2.IsEmpty) msg += "Chưa chọn đơn hàng.\r\n";
            if (cboLoaiCV.IsEmpty) msg += "Chưa chọn loại công việc.\r\n";
            if (cboMaNVPhuTrach.IsEmpty) msg += "Chưa chọn nhân viên phụ trách.\r\n";
            return msg;
        }

        /// <summary>
        /// Must run before TaskCongViecRepository.Luu, which writes dtInfo. It copies the audit
        /// fields and every value taken from the invoice and the lookups into Entity.drInfo.
        /// </summary>
        private void GetDataForSave()
        {
            if (Entity.IsNewMode)
            {
                Fields.SetValue(Entity.drInfo, "NgayTao", DateTime.Now);
                Fields.SetValue(Entity.drInfo, "NguoiTao", CurrentUser.User);
            }
            else if (Entity.IsEditMode)
            {
                Fields.SetValue(Entity.drInfo, "NgayCapNhat", DateTime.Now);
                Fields.SetValue(Entity.drInfo, "UserCapNhat", CurrentUser.User);
            }

            // ID1 falls back from the invoice row to id1hds and then to the stored ID1HDS; ID2
            // falls back to the combo value. id1hds is then set to the result, so AfterSave and
            // delete use the same key.
            DataRow drHD = selectedHoaDon ?? cboID2.SelectedRow;
            string id1 = CoreCols.GetString("ID1", drHD);
            string id2 = CoreCols.GetString("ID2", drHD);
            if (StringUtils.IsNullOrEmpty(id1)) id1 = id1hds;
            if (StringUtils.IsNullOrEmpty(id1)) id1 = CoreCols.GetString("ID1HDS", Entity.drInfo);
            if (StringUtils.IsNullOrEmpty(id2)) id2 = cboID2.SelectedValue;
            id1hds = id1;

            Fields.SetValue(Entity.drInfo, "ID1", id1);
            Fields.SetValue(Entity.drInfo, "ID2", id2);
            Fields.SetValue(Entity.drInfo, "TenNVPhuTrach", cboMaNVPhuTrach.SelectedName);
            Fields.SetValue(Entity.drInfo, "TenCongViec", cboLoaiCV.SelectedName);
            Fields.SetValue(Entity.drInfo, "LoaiCT", "HDBH");
            Fields.SetValue(Entity.drInfo, "DcGiaoHang", CoreCols.GetString("DcGiaoHang", drHD));
            // The invoice's total and date go with the task: CRM_TinhAllDiemCV takes the revenue
            // factor from the row's own TongTien. The date is the combo row's (LayDSHoaDon: NgayLap as NgayChungTu).
            Fields.SetValue(Entity.drInfo, "TongTien", drHD?["TongTien"]);
            Fields.SetValue(Entity.drInfo, "NgayChungTu", cboID2.SelectedRow?["NgayChungTu"]);

            // A shift value of "SC" stores two turns; any other shift stores one.
            int luotTuTinh = cboCaLV.SelectedValue == "SC" ? 2 : 1;
            Fields.SetValue(Entity.drInfo, "LuotTuTinh", luotTuTinh);

            // Only DO jobs store a measured total; other types store DBNull rather than 0.
            if (IsLoaiCVDo)
            {
                Fields.SetValue(Entity.drInfo, "TongTienDo", txtTongTienDo.NumValue);
            }
            else
            {
                Fields.SetValue(Entity.drInfo, "TongTienDo", DBNull.Value);
            }
        }

        /// <summary>
        /// Stops the save with one warning listing all missing fields; otherwise the base checks
        /// decide.
        /// </summary>
        protected override bool BeforeSave()
        {
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Runs on the caller's DbExecutor. For a new task, the RowID is looked up by invoice IDs,
        /// employee and job type and becomes Entity.ID1, so reload and delete address the new
        /// record. If no RowID comes back, Entity.ID1 is left unchanged.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            TaskCongViecRepository.Luu(db, dtInfo);

            if (Entity.IsNewMode)
            {
                string rowID = TaskCongViecRepository.LayRowIDMoi(
                    db,
                    CoreCols.GetString("ID1", Entity.drInfo),
                    CoreCols.GetString("ID2", Entity.drInfo),
                    CoreCols.GetString("MaNVPhuTrach", Entity.drInfo),
                    CoreCols.GetString("LoaiCV", Entity.drInfo));
                if (!StringUtils.IsNullOrEmpty(rowID))
                {
                    Fields.SetValue(Entity.drInfo, "RowID", rowID);
                    Entity.ID1 = rowID;
                }
            }
        }

        /// <summary>
        /// Recalculates and reloads the invoice scores so the cards reflect the saved task.
        /// </summary>
        protected override void AfterSave()
        {
            if (StringUtils.IsNullOrEmpty(id1hds)) id1hds = CoreCols.GetString("ID1HDS", Entity.drInfo);
            LoadThongTinDonHang(true);
        }

        /// <summary>
        /// Does nothing for a task without ID1. Otherwise it asks for confirmation, then deletes
        /// with the invoice key from id1hds or the stored ID1HDS. A failure is logged and shown,
        /// and the form stays open; on success OnReload gets the deleted ID and the form closes.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(Entity.ID1)) return;

            string msgHoi = "Bạn có chắc muốn xóa: " + CoreCols.GetString("TenCongViec", Entity.drInfo) +
                            ", của " + CoreCols.GetString("TenNVPhuTrach", Entity.drInfo) + "?";
            if (Msg.Question(msgHoi, "") != DialogResult.Yes) return;

            string id1 = StringUtils.IsNullOrEmpty(id1hds) ? CoreCols.GetString("ID1HDS", Entity.drInfo) : id1hds;
            try
            {
                TaskCongViecRepository.Xoa(Entity.ID1, id1);
            }
            catch (Exception ex)
            {
                logger.Error("Xóa công việc {0} lỗi: {1}", Entity.ID1, ex.ToString());
                Msg.Warning(ex.Message);
                return;
            }

            OnReload(true, false, Entity.ID1);
            this.Close();
        }

        /// <summary>
        /// Opens a search for a single invoice of type PosBKMasterType.HoaDonBanSi. OnCanSelect
        /// allows exactly one row, and OnSelected runs ChonHoaDon on the UI thread through Invoke
        /// inside UIBlock.
        /// </summary>
        private void btnTimDonHang_Click(object sender, EventArgs e)
        {
            ReportDef reportMaster = ReportDef.New("")
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam(true, true, true)
                .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(LookupTrangThaiCT))
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .ComboNhanVien("NVKD", "NV KD", "", true)
                .AddHidden("MaCN", SqlDbType.NVarChar, "")
                .AddHidden("MaBP", SqlDbType.NVarChar, "")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi);

            SearchChungTuSingle frm = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = false,
                ReportMaster = reportMaster,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = ctx => UIBlock.Block(this, () => Invoke(new MethodInvoker(() => ChonHoaDon(ctx.rowsItem[0])))),
                OnCanSelect = selectedRows => selectedRows.Count == 1,
                SetParam = setParam => { },
            });
            // Show is non-modal, so this returns at once and the selection arrives later through
            // OnSelected.
            frm.Owner = this;
            frm.Show();
        }

        /// <summary>
        /// Stores the search row first, so LoadThongTinDonHang and CapNhatTongTienDo read it rather
        /// than the combo row, then re-binds the combo to that invoice's key and selects its ID2.
        /// </summary>
        private void ChonHoaDon(DataRow drHDS)
        {
            selectedHoaDon = drHDS;
            id1hds = CoreCols.GetString("ID1", drHDS);
            string id2 = CoreCols.GetString("ID2", drHDS);
            cboID2.WithFetchTable(() => TaskCongViecRepository.LayDSHoaDon(id1hds));
            cboID2.SelectedValue = id2;
            LoadThongTinDonHang(false);
            CapNhatTongTienDo();
        }

        /// <summary>
        /// An empty selection is ignored, so clearing the combo keeps the previous invoice state.
        /// </summary>
        private void cboID2_aaItemChanged(object sender, EventArgs e)
        {
            if (cboID2.SelectedRow == null || cboID2.IsEmpty) return;
            selectedHoaDon = cboID2.SelectedRow;
            id1hds = CoreCols.GetString("ID1", selectedHoaDon);
            LoadThongTinDonHang(false);
            CapNhatTongTienDo();
        }

        /// <summary>
        /// The dashes mark missing values, and HienDiem(null) resets every score card to 0.
        /// </summary>
        private void ClearThongTinDonHang()
        {
            lblvKhachHang.Text = "—";
            lblvDiaChi.Text = "—";
            lblvNgayCT.Text = "—";
            HienDiem(null);
        }

        /// <summary>
        /// Shows customer data from the local row at once, then reads scores off the UI thread,
        /// recalculating first when tinhLai is set. Results go back through BeginInvoke only if the
        /// form still exists and no newer request has started; errors are logged and shown as a
        /// warning. Example: choosing invoice A and then B gives versions 1 and 2; if A's reply
        /// arrives last, 1 ≠ 2 and it is dropped.
        /// </summary>
        private void LoadThongTinDonHang(bool tinhLai)
        {
            // Copied into a local so the background task keeps this request's key even if id1hds
            // changes meanwhile.
            string id1HoaDon = id1hds;
            if (StringUtils.IsNullOrEmpty(id1HoaDon))
            {
                ClearThongTinDonHang();
                return;
            }

            HienKhachHang(selectedHoaDon ?? cboID2.SelectedRow);

            int version = Interlocked.Increment(ref diemRequestVersion);
            Task.Run(() =>
            {
                if (tinhLai) TaskCongViecRepository.TinhLaiDiem(id1HoaDon);
                return TaskCongViecRepository.LayDiemDonHang(id1HoaDon);
            })
            .ContinueWith(t =>
            {
                // Checked before BeginInvoke, which needs a window handle, and again on the UI
                // thread because the form may close in between.
                if (IsDisposed || !IsHandleCreated) return;
                BeginInvoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || version != diemRequestVersion) return;
                    if (t.IsFaulted)
                    {
                        Exception ex = t.Exception?.GetBaseException();
                        logger.Error("Tính điểm đơn hàng {0} lỗi: {1}", id1HoaDon, ex?.ToString());
                        Msg.Warning(ex?.Message);
                        return;
                    }

                    DataRow dr = t.Result;
                    HienDiem(dr);
                    if (dr != null)
                    {
                        HienKhachHang(dr);
                        // After a recalculation the measured total is not suggested again from the
                        // score row.
                        if (!tinhLai) CapNhatTongTienDo(dr);
                    }
                }));
            });
        }

        /// <summary>
        /// Ignores a null row. The date label changes only when the row has a non-null NgayChungTu;
        /// otherwise the earlier date stays.
        /// </summary>
        private void HienKhachHang(DataRow dr)
        {
            if (dr == null) return;
            string tenKH = CoreCols.GetString("TenKH", dr);
            string diaChi = CoreCols.GetString("DcGiaoHang", dr);
            lblvKhachHang.Text = StringUtils.IsNullOrEmpty(tenKH) ? "—" : tenKH;
            lblvDiaChi.Text = StringUtils.IsNullOrEmpty(diaChi) ? "—" : diaChi;
            if (dr.Table.Columns.Contains("NgayChungTu") && dr["NgayChungTu"] != DBNull.Value)
            {
                lblvNgayCT.Text = CoreCols.GetDateTime("NgayChungTu", dr).ToString("dd/MM/yyyy");
            }
        }

        private void HienDiem(DataRow dr)
        {
            crdTongTien_v.ValueText = FormatNum(dr, "TongTien", "#,##0");
            crdHeSoDoanhThu_v.ValueText = FormatNum(dr, "HeSoDoanhThu", "#,##0.##");
            crdNoiDiemLap_v.ValueText = FormatNum(dr, "NoiDiemLap", "#,##0.##");
            crdTongLuotLap_v.ValueText = FormatNum(dr, "TongLuotLap", "#,##0");
            crdTongLuotDo_v.ValueText = FormatNum(dr, "TongLuotDo", "#,##0");
        }

        /// <summary>
        /// Returns "0" when there is no row. Otherwise it formats with the current culture; for
        /// example, 1234567.5 with "#,##0" gives 1,234,568 under an English culture.
        /// </summary>
        private static string FormatNum(DataRow dr, string col, string format)
        {
            if (dr == null) return "0";
            return CoreCols.GetDouble(col, dr).ToString(format);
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
        /// Lays out the invoice panel with its search button and customer strip, the assignment
        /// panel below it, and the score cards on the right. Both info icons carry their scoring
        /// rules as ttDiem tooltips and share icoDiemInfo_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pnlBackground = new FlatPanel();
            this.pnlDonHang = new FlatPanel();
            this.lblSecDonHang = new SydaraLabel();
            this.cboID2 = new SydaraComboBox();
            this.btnTimDonHang = new NormalButton();
            this.pnlKhachHang = new FlatPanel();
            this.lblcKhachHang = new Label();
            this.lblvKhachHang = new Label();
            this.lblcDiaChi = new Label();
            this.lblvDiaChi = new Label();
            this.lblcNgayCT = new Label();
            this.lblvNgayCT = new Label();
            this.pnlPhanCong = new FlatPanel();
            this.lblSecPhanCong = new SydaraLabel();
            this.cboLoaiCV = new SydaraComboBox();
            this.cboMaNVPhuTrach = new SydaraComboBox();
            this.dtpNgayThucHien = new DateEditor();
            this.cboCaLV = new SydaraComboBox();
            this.cboTrangThai = new SydaraComboBox();
            this.txtHeSoVatVa = new SydaraNumber();
            this.txtTongTienDo = new SydaraNumber();
            this.icoTongTienDoInfo = new IconPictureBox();
            this.icoNoiDiemLapInfo = new IconPictureBox();
            this.ttDiem = new ToolTip(this.components);
            this.txtGhiChu = new TextEditor();
            this.pnlKetQuaDiem = new FlatPanel();
            this.lblSecDiem = new SydaraLabel();
            this.crdTongTien_v = new SydaraCard();
            this.crdHeSoDoanhThu_v = new SydaraCard();
            this.crdNoiDiemLap_v = new SydaraCard();
            this.crdTongLuotLap_v = new SydaraCard();
            this.crdTongLuotDo_v = new SydaraCard();
            this.lblDiemGhiChu = new Label();
            this.pnlBackground.SuspendLayout();
            this.pnlDonHang.SuspendLayout();
            this.pnlKhachHang.SuspendLayout();
            this.pnlPhanCong.SuspendLayout();
            this.pnlKetQuaDiem.SuspendLayout();
            ((ISupportInitialize)(this.icoTongTienDoInfo)).BeginInit();
            ((ISupportInitialize)(this.icoNoiDiemLapInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new Point(849, 11);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new Point(778, 11);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new Point(696, 11);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new Point(623, 11);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new Point(539, 11);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new Point(437, 11);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(926, 1);
            this.lblLineHeader.Visible = false;
            // 
            // pnlBackground
            // 
            this.pnlBackground.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBackground.BackColor = Color.FromArgb(245, 248, 253);
            this.pnlBackground.Controls.Add(this.pnlDonHang);
            this.pnlBackground.Controls.Add(this.pnlPhanCong);
            this.pnlBackground.Controls.Add(this.pnlKetQuaDiem);
            this.pnlBackground.Customizeable = true;
            this.pnlBackground.Location = new Point(0, 48);
            this.pnlBackground.Name = "pnlBackground";
            this.pnlBackground.Size = new Size(940, 562);
            this.pnlBackground.TabIndex = 1;
            // 
            // pnlDonHang
            // 
            this.pnlDonHang.BackColor = Color.White;
            this.pnlDonHang.Controls.Add(this.lblSecDonHang);
            this.pnlDonHang.Controls.Add(this.cboID2);
            this.pnlDonHang.Controls.Add(this.btnTimDonHang);
            this.pnlDonHang.Controls.Add(this.pnlKhachHang);
            this.pnlDonHang.Customizeable = true;
            this.pnlDonHang.FlatBorderRadius = 6;
            this.pnlDonHang.Location = new Point(12, 12);
            this.pnlDonHang.Name = "pnlDonHang";
            this.pnlDonHang.Size = new Size(620, 160);
            this.pnlDonHang.TabIndex = 1;
            // 
            // lblSecDonHang
            // 
            this.lblSecDonHang.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSecDonHang.ForeColor = Color.FromArgb(10, 111, 168);
            this.lblSecDonHang.IconChar = IconChar.FileInvoiceDollar;
            this.lblSecDonHang.IconSize = 18;
            this.lblSecDonHang.Location = new Point(12, 8);
            this.lblSecDonHang.Name = "lblSecDonHang";
            this.lblSecDonHang.Size = new Size(300, 24);
            this.lblSecDonHang.TabIndex = 0;
            this.lblSecDonHang.Text = "ĐƠN HÀNG";
            // 
            // cboID2
            // 
            this.cboID2.aaLabel = "Đơn hàng (*)";
            this.cboID2.aaLabelWidth = 120;
            this.cboID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboID2.BackColor = Color.White;
            this.cboID2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboID2.Label = "Đơn hàng (*)";
            this.cboID2.LabelHorizontal = true;
            this.cboID2.Location = new Point(8, 34);
            this.cboID2.Margin = new Padding(7, 6, 9, 6);
            this.cboID2.Name = "cboID2";
            this.cboID2.Size = new Size(440, 56);
            this.cboID2.TabIndex = 1;
            this.cboID2.Tag = "1";
            this.cboID2.aaItemChanged += new EventHandler(this.cboID2_aaItemChanged);
            // 
            // btnTimDonHang
            // 
            this.btnTimDonHang.BackColor = Color.White;
            this.btnTimDonHang.BorderRadius = 5;
            this.btnTimDonHang.BorderSize = 1;
            this.btnTimDonHang.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnTimDonHang.FlatStyle = FlatStyle.Flat;
            this.btnTimDonHang.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnTimDonHang.ForeColor = Color.Gray;
            this.btnTimDonHang.IconChar = IconChar.MagnifyingGlass;
            this.btnTimDonHang.IconFont = IconFont.Auto;
            this.btnTimDonHang.IconSize = 20;
            this.btnTimDonHang.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTimDonHang.Kind = ButtonKind.Search;
            this.btnTimDonHang.Location = new Point(458, 58);
            this.btnTimDonHang.Name = "btnTimDonHang";
            this.btnTimDonHang.Padding = new Padding(1, 0, 1, 0);
            this.btnTimDonHang.Size = new Size(150, 32);
            this.btnTimDonHang.TabIndex = 2;
            this.btnTimDonHang.Text = "Tìm đơn hàng";
            this.btnTimDonHang.TextAlign = ContentAlignment.MiddleRight;
            this.btnTimDonHang.UseVisualStyleBackColor = false;
            this.btnTimDonHang.Click += new EventHandler(this.btnTimDonHang_Click);
            // 
            // pnlKhachHang
            // 
            this.pnlKhachHang.BackColor = Color.FromArgb(247, 249, 250);
            this.pnlKhachHang.Controls.Add(this.lblcKhachHang);
            this.pnlKhachHang.Controls.Add(this.lblvKhachHang);
            this.pnlKhachHang.Controls.Add(this.lblcDiaChi);
            this.pnlKhachHang.Controls.Add(this.lblvDiaChi);
            this.pnlKhachHang.Controls.Add(this.lblcNgayCT);
            this.pnlKhachHang.Controls.Add(this.lblvNgayCT);
            this.pnlKhachHang.Customizeable = true;
            this.pnlKhachHang.FlatBorderRadius = 4;
            this.pnlKhachHang.Location = new Point(12, 100);
            this.pnlKhachHang.Name = "pnlKhachHang";
            this.pnlKhachHang.Size = new Size(596, 48);
            this.pnlKhachHang.TabIndex = 3;
            // 
            // lblcKhachHang
            // 
            this.lblcKhachHang.AutoSize = true;
            this.lblcKhachHang.BackColor = Color.Transparent;
            this.lblcKhachHang.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblcKhachHang.ForeColor = Color.FromArgb(91, 103, 114);
            this.lblcKhachHang.Location = new Point(10, 5);
            this.lblcKhachHang.Name = "lblcKhachHang";
            this.lblcKhachHang.Size = new Size(66, 13);
            this.lblcKhachHang.TabIndex = 0;
            this.lblcKhachHang.Text = "Khách hàng";
            // 
            // lblvKhachHang
            // 
            this.lblvKhachHang.AutoEllipsis = true;
            this.lblvKhachHang.BackColor = Color.Transparent;
            this.lblvKhachHang.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblvKhachHang.Location = new Point(10, 21);
            this.lblvKhachHang.Name = "lblvKhachHang";
            this.lblvKhachHang.Size = new Size(200, 20);
            this.lblvKhachHang.TabIndex = 1;
            this.lblvKhachHang.Text = "—";
            // 
            // lblcDiaChi
            // 
            this.lblcDiaChi.AutoSize = true;
            this.lblcDiaChi.BackColor = Color.Transparent;
            this.lblcDiaChi.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblcDiaChi.ForeColor = Color.FromArgb(91, 103, 114);
            this.lblcDiaChi.Location = new Point(220, 5);
            this.lblcDiaChi.Name = "lblcDiaChi";
            this.lblcDiaChi.Size = new Size(99, 13);
            this.lblcDiaChi.TabIndex = 2;
            this.lblcDiaChi.Text = "Địa chỉ giao hàng";
            // 
            // lblvDiaChi
            // 
            this.lblvDiaChi.AutoEllipsis = true;
            this.lblvDiaChi.BackColor = Color.Transparent;
            this.lblvDiaChi.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblvDiaChi.Location = new Point(220, 21);
            this.lblvDiaChi.Name = "lblvDiaChi";
            this.lblvDiaChi.Size = new Size(250, 20);
            this.lblvDiaChi.TabIndex = 3;
            this.lblvDiaChi.Text = "—";
            // 
            // lblcNgayCT
            // 
            this.lblcNgayCT.AutoSize = true;
            this.lblcNgayCT.BackColor = Color.Transparent;
            this.lblcNgayCT.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblcNgayCT.ForeColor = Color.FromArgb(91, 103, 114);
            this.lblcNgayCT.Location = new Point(482, 5);
            this.lblcNgayCT.Name = "lblcNgayCT";
            this.lblcNgayCT.Size = new Size(83, 13);
            this.lblcNgayCT.TabIndex = 4;
            this.lblcNgayCT.Text = "Ngày chứng từ";
            // 
            // lblvNgayCT
            // 
            this.lblvNgayCT.BackColor = Color.Transparent;
            this.lblvNgayCT.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblvNgayCT.Location = new Point(482, 21);
            this.lblvNgayCT.Name = "lblvNgayCT";
            this.lblvNgayCT.Size = new Size(105, 20);
            this.lblvNgayCT.TabIndex = 5;
            this.lblvNgayCT.Text = "—";
            // 
            // pnlPhanCong
            // 
            this.pnlPhanCong.BackColor = Color.White;
            this.pnlPhanCong.Controls.Add(this.icoTongTienDoInfo);
            this.pnlPhanCong.Controls.Add(this.lblSecPhanCong);
            this.pnlPhanCong.Controls.Add(this.cboLoaiCV);
            this.pnlPhanCong.Controls.Add(this.cboMaNVPhuTrach);
            this.pnlPhanCong.Controls.Add(this.dtpNgayThucHien);
            this.pnlPhanCong.Controls.Add(this.cboCaLV);
            this.pnlPhanCong.Controls.Add(this.cboTrangThai);
            this.pnlPhanCong.Controls.Add(this.txtHeSoVatVa);
            this.pnlPhanCong.Controls.Add(this.txtTongTienDo);
            this.pnlPhanCong.Controls.Add(this.txtGhiChu);
            this.pnlPhanCong.Customizeable = true;
            this.pnlPhanCong.FlatBorderRadius = 6;
            this.pnlPhanCong.Location = new Point(12, 182);
            this.pnlPhanCong.Name = "pnlPhanCong";
            this.pnlPhanCong.Size = new Size(620, 368);
            this.pnlPhanCong.TabIndex = 2;
            // 
            // lblSecPhanCong
            // 
            this.lblSecPhanCong.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSecPhanCong.ForeColor = Color.FromArgb(10, 111, 168);
            this.lblSecPhanCong.IconChar = IconChar.UserCheck;
            this.lblSecPhanCong.IconSize = 18;
            this.lblSecPhanCong.Location = new Point(12, 8);
            this.lblSecPhanCong.Name = "lblSecPhanCong";
            this.lblSecPhanCong.Size = new Size(300, 24);
            this.lblSecPhanCong.TabIndex = 0;
            this.lblSecPhanCong.Text = "PHÂN CÔNG";
            // 
            // cboLoaiCV
            // 
            this.cboLoaiCV.aaLabel = "Công việc (*)";
            this.cboLoaiCV.aaLabelWidth = 120;
            this.cboLoaiCV.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboLoaiCV.BackColor = Color.White;
            this.cboLoaiCV.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiCV.Label = "Công việc (*)";
            this.cboLoaiCV.LabelHorizontal = true;
            this.cboLoaiCV.Location = new Point(8, 34);
            this.cboLoaiCV.Margin = new Padding(7, 6, 9, 6);
            this.cboLoaiCV.Name = "cboLoaiCV";
            this.cboLoaiCV.Size = new Size(296, 56);
            this.cboLoaiCV.TabIndex = 1;
            this.cboLoaiCV.Tag = "2";
            // 
            // cboMaNVPhuTrach
            // 
            this.cboMaNVPhuTrach.aaLabel = "NV phụ trách (*)";
            this.cboMaNVPhuTrach.aaLabelWidth = 140;
            this.cboMaNVPhuTrach.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaNVPhuTrach.BackColor = Color.White;
            this.cboMaNVPhuTrach.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVPhuTrach.Label = "NV phụ trách (*)";
            this.cboMaNVPhuTrach.LabelHeight = 27;
            this.cboMaNVPhuTrach.LabelHorizontal = true;
            this.cboMaNVPhuTrach.Location = new Point(314, 34);
            this.cboMaNVPhuTrach.Margin = new Padding(7, 6, 9, 6);
            this.cboMaNVPhuTrach.Name = "cboMaNVPhuTrach";
            this.cboMaNVPhuTrach.Size = new Size(296, 56);
            this.cboMaNVPhuTrach.TabIndex = 2;
            this.cboMaNVPhuTrach.Tag = "3";
            // 
            // dtpNgayThucHien
            // 
            this.dtpNgayThucHien.aaLabelWidth = 146;
            this.dtpNgayThucHien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayThucHien.BackColor = Color.White;
            this.dtpNgayThucHien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayThucHien.ForeColor = Color.Black;
            this.dtpNgayThucHien.Label = "Ngày thực hiện";
            this.dtpNgayThucHien.LabelHeight = 27;
            this.dtpNgayThucHien.LabelHorizontal = true;
            this.dtpNgayThucHien.Location = new Point(8, 96);
            this.dtpNgayThucHien.Margin = new Padding(4);
            this.dtpNgayThucHien.Name = "dtpNgayThucHien";
            this.dtpNgayThucHien.Size = new Size(296, 59);
            this.dtpNgayThucHien.SkipInitValue = false;
            this.dtpNgayThucHien.TabIndex = 3;
            this.dtpNgayThucHien.Tag = "7";
            this.dtpNgayThucHien.UseCustomBackColor = false;
            // 
            // cboCaLV
            // 
            this.cboCaLV.aaLabel = "Ca làm việc";
            this.cboCaLV.aaLabelWidth = 119;
            this.cboCaLV.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboCaLV.BackColor = Color.White;
            this.cboCaLV.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboCaLV.Label = "Ca làm việc";
            this.cboCaLV.LabelHeight = 27;
            this.cboCaLV.LabelHorizontal = true;
            this.cboCaLV.Location = new Point(314, 96);
            this.cboCaLV.Margin = new Padding(7, 6, 9, 6);
            this.cboCaLV.Name = "cboCaLV";
            this.cboCaLV.Size = new Size(296, 56);
            this.cboCaLV.TabIndex = 4;
            this.cboCaLV.Tag = "5";
            // 
            // cboTrangThai
            // 
            this.cboTrangThai.aaLabel = "Trạng thái";
            this.cboTrangThai.aaLabelWidth = 102;
            this.cboTrangThai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboTrangThai.BackColor = Color.White;
            this.cboTrangThai.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboTrangThai.Label = "Trạng thái";
            this.cboTrangThai.LabelHorizontal = true;
            this.cboTrangThai.Location = new Point(8, 160);
            this.cboTrangThai.Margin = new Padding(7, 6, 9, 6);
            this.cboTrangThai.Name = "cboTrangThai";
            this.cboTrangThai.Size = new Size(296, 56);
            this.cboTrangThai.TabIndex = 5;
            this.cboTrangThai.Tag = "4";
            // 
            // txtHeSoVatVa
            // 
            this.txtHeSoVatVa.aaForeColor = Color.FromArgb(0, 174, 219);
            this.txtHeSoVatVa.aaLabelWidth = 182;
            this.txtHeSoVatVa.aaTextAlign = HorizontalAlignment.Right;
            this.txtHeSoVatVa.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtHeSoVatVa.BackColor = Color.White;
            this.txtHeSoVatVa.Enabled = false;
            this.txtHeSoVatVa.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoVatVa.Label = "Hệ số vất vả";
            this.txtHeSoVatVa.LabelHeight = 27;
            this.txtHeSoVatVa.LabelHorizontal = true;
            this.txtHeSoVatVa.Location = new Point(318, 158);
            this.txtHeSoVatVa.Margin = new Padding(4);
            this.txtHeSoVatVa.Name = "txtHeSoVatVa";
            this.txtHeSoVatVa.Size = new Size(288, 60);
            this.txtHeSoVatVa.TabIndex = 6;
            // 
            // txtTongTienDo
            // 
            this.txtTongTienDo.aaForeColor = Color.FromArgb(0, 174, 219);
            this.txtTongTienDo.aaLabelWidth = 182;
            this.txtTongTienDo.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTienDo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTienDo.BackColor = Color.White;
            this.txtTongTienDo.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienDo.FormatType = AdaTxtFormat.Number;
            this.txtTongTienDo.Label = "Tổng tiền đo";
            this.txtTongTienDo.LabelHeight = 27;
            this.txtTongTienDo.LabelHorizontal = true;
            this.txtTongTienDo.Location = new Point(12, 222);
            this.txtTongTienDo.Margin = new Padding(4);
            this.txtTongTienDo.Name = "txtTongTienDo";
            this.txtTongTienDo.Size = new Size(288, 60);
            this.txtTongTienDo.TabIndex = 7;
            // 
            // icoTongTienDoInfo
            // 
            this.icoTongTienDoInfo.BackColor = Color.Transparent;
            this.icoTongTienDoInfo.Cursor = Cursors.Hand;
            this.icoTongTienDoInfo.ForeColor = Color.FromArgb(10, 111, 168);
            this.icoTongTienDoInfo.IconChar = IconChar.CircleInfo;
            this.icoTongTienDoInfo.IconColor = Color.FromArgb(10, 111, 168);
            this.icoTongTienDoInfo.IconFont = IconFont.Auto;
            this.icoTongTienDoInfo.IconSize = 18;
            this.icoTongTienDoInfo.Location = new Point(306, 252);
            this.icoTongTienDoInfo.Name = "icoTongTienDoInfo";
            this.icoTongTienDoInfo.Size = new Size(18, 18);
            this.icoTongTienDoInfo.TabIndex = 9;
            this.icoTongTienDoInfo.TabStop = false;
            this.ttDiem.SetToolTip(this.icoTongTienDoInfo, "Cách tính điểm công việc ĐO (theo Tổng tiền đo của công việc này):\r\n• Dưới 70.000.000đ: 5 điểm / lượt.\r\n• Từ 70.000.000đ: 5 điểm + 1 điểm cho mỗi 10.000.000đ vượt 70tr\r\n   (vd: 80tr = 6 điểm, 95tr = 7 điểm).\r\n• Ca sáng + chiều tính 2 lượt: điểm cơ bản = điểm 1 lượt × số lượt.\r\n• Điểm thực nhận = điểm cơ bản + hệ số vất vả (khi công việc đã hoàn thành).\r\nKhông chia điểm với các công việc ĐO khác của đơn.");
            this.icoTongTienDoInfo.Click += new EventHandler(this.icoDiemInfo_Click);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = Color.FromArgb(0, 174, 219);
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = Color.White;
            this.txtGhiChu.CharacterCasing = CharacterCasing.Normal;
            this.txtGhiChu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.ForeColor = Color.Black;
            this.txtGhiChu.Label = "Mô tả";
            this.txtGhiChu.LabelHeight = 27;
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new Point(8, 288);
            this.txtGhiChu.Margin = new Padding(4);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new Size(602, 72);
            this.txtGhiChu.TabIndex = 8;
            this.txtGhiChu.Tag = "6";
            // 
            // pnlKetQuaDiem
            // 
            this.pnlKetQuaDiem.BackColor = Color.White;
            this.pnlKetQuaDiem.Controls.Add(this.lblSecDiem);
            this.pnlKetQuaDiem.Controls.Add(this.crdTongTien_v);
            this.pnlKetQuaDiem.Controls.Add(this.crdHeSoDoanhThu_v);
            this.pnlKetQuaDiem.Controls.Add(this.crdNoiDiemLap_v);
            this.pnlKetQuaDiem.Controls.Add(this.crdTongLuotLap_v);
            this.pnlKetQuaDiem.Controls.Add(this.crdTongLuotDo_v);
            this.pnlKetQuaDiem.Controls.Add(this.lblDiemGhiChu);
            this.pnlKetQuaDiem.Customizeable = true;
            this.pnlKetQuaDiem.FlatBorderRadius = 6;
            this.pnlKetQuaDiem.Location = new Point(644, 12);
            this.pnlKetQuaDiem.Name = "pnlKetQuaDiem";
            this.pnlKetQuaDiem.Size = new Size(284, 538);
            this.pnlKetQuaDiem.TabIndex = 3;
            // 
            // lblSecDiem
            // 
            this.lblSecDiem.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSecDiem.ForeColor = Color.FromArgb(10, 111, 168);
            this.lblSecDiem.IconChar = IconChar.Calculator;
            this.lblSecDiem.IconSize = 18;
            this.lblSecDiem.Location = new Point(12, 8);
            this.lblSecDiem.Name = "lblSecDiem";
            this.lblSecDiem.Size = new Size(260, 24);
            this.lblSecDiem.TabIndex = 0;
            this.lblSecDiem.Text = "ĐIỂM ĐƠN HÀNG";
            // 
            // crdTongTien_v
            // 
            this.crdTongTien_v.BackColor = Color.Transparent;
            this.crdTongTien_v.IconChar = IconChar.MoneyBillWave;
            this.crdTongTien_v.IconSize = 20;
            this.crdTongTien_v.Location = new Point(12, 40);
            this.crdTongTien_v.Name = "crdTongTien_v";
            this.crdTongTien_v.Size = new Size(260, 80);
            this.crdTongTien_v.TabIndex = 1;
            this.crdTongTien_v.TabStop = false;
            this.crdTongTien_v.Title = "Tổng tiền";
            this.crdTongTien_v.ValueText = "0";
            // 
            // crdHeSoDoanhThu_v
            // 
            this.crdHeSoDoanhThu_v.BackColor = Color.Transparent;
            this.crdHeSoDoanhThu_v.IconChar = IconChar.Percent;
            this.crdHeSoDoanhThu_v.IconSize = 20;
            this.crdHeSoDoanhThu_v.Location = new Point(12, 130);
            this.crdHeSoDoanhThu_v.Name = "crdHeSoDoanhThu_v";
            this.crdHeSoDoanhThu_v.Size = new Size(260, 80);
            this.crdHeSoDoanhThu_v.TabIndex = 2;
            this.crdHeSoDoanhThu_v.TabStop = false;
            this.crdHeSoDoanhThu_v.Title = "Hệ số doanh thu";
            this.crdHeSoDoanhThu_v.ValueText = "0";
            // 
            // crdNoiDiemLap_v
            // 
            this.crdNoiDiemLap_v.BackColor = Color.Transparent;
            this.crdNoiDiemLap_v.Controls.Add(this.icoNoiDiemLapInfo);
            this.crdNoiDiemLap_v.Controls.SetChildIndex(this.icoNoiDiemLapInfo, 0);
            this.crdNoiDiemLap_v.IconChar = IconChar.Wrench;
            this.crdNoiDiemLap_v.IconSize = 16;
            this.crdNoiDiemLap_v.Location = new Point(12, 220);
            this.crdNoiDiemLap_v.Name = "crdNoiDiemLap_v";
            this.crdNoiDiemLap_v.Size = new Size(126, 76);
            this.crdNoiDiemLap_v.TabIndex = 3;
            this.crdNoiDiemLap_v.TabStop = false;
            this.crdNoiDiemLap_v.Title = "Nồi điểm lắp";
            this.crdNoiDiemLap_v.ValueText = "0";
            // 
            // icoNoiDiemLapInfo
            // 
            this.icoNoiDiemLapInfo.BackColor = Color.Transparent;
            this.icoNoiDiemLapInfo.Cursor = Cursors.Hand;
            this.icoNoiDiemLapInfo.ForeColor = Color.FromArgb(10, 111, 168);
            this.icoNoiDiemLapInfo.IconChar = IconChar.CircleInfo;
            this.icoNoiDiemLapInfo.IconColor = Color.FromArgb(10, 111, 168);
            this.icoNoiDiemLapInfo.IconFont = IconFont.Auto;
            this.icoNoiDiemLapInfo.IconSize = 16;
            this.icoNoiDiemLapInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.icoNoiDiemLapInfo.Location = new Point(102, 52);
            this.icoNoiDiemLapInfo.Name = "icoNoiDiemLapInfo";
            this.icoNoiDiemLapInfo.Size = new Size(16, 16);
            this.icoNoiDiemLapInfo.TabIndex = 8;
            this.icoNoiDiemLapInfo.TabStop = false;
            this.ttDiem.SetToolTip(this.icoNoiDiemLapInfo, "Cách tính điểm công việc LẮP (theo tổng tiền đơn hàng):\r\n• Hệ số doanh thu: đơn dưới 70.000.000đ lấy theo bảng hệ số doanh thu;\r\n   từ 70.000.000đ = 7 + 1 cho mỗi 10.000.000đ vượt 70tr.\r\n• Nồi điểm lắp = hệ số doanh thu × 20.\r\n• Điểm 1 lượt = nồi điểm lắp ÷ tổng lượt lắp của đơn (chia đều cho mọi người lắp).\r\n• Ca sáng + chiều tính 2 lượt: điểm cơ bản = điểm 1 lượt × số lượt.\r\n• Điểm thực nhận = điểm cơ bản + hệ số vất vả (khi công việc đã hoàn thành).");
            this.icoNoiDiemLapInfo.Click += new EventHandler(this.icoDiemInfo_Click);
            // 
            // ttDiem
            // 
            this.ttDiem.AutoPopDelay = 30000;
            this.ttDiem.InitialDelay = 200;
            this.ttDiem.ReshowDelay = 100;
            // 
            // crdTongLuotLap_v
            // 
            this.crdTongLuotLap_v.BackColor = Color.Transparent;
            this.crdTongLuotLap_v.IconChar = IconChar.Hashtag;
            this.crdTongLuotLap_v.IconSize = 16;
            this.crdTongLuotLap_v.Location = new Point(146, 220);
            this.crdTongLuotLap_v.Name = "crdTongLuotLap_v";
            this.crdTongLuotLap_v.Size = new Size(126, 76);
            this.crdTongLuotLap_v.TabIndex = 4;
            this.crdTongLuotLap_v.TabStop = false;
            this.crdTongLuotLap_v.Title = "Tổng lượt lắp";
            this.crdTongLuotLap_v.ValueText = "0";
            // 
            // crdTongLuotDo_v
            // 
            this.crdTongLuotDo_v.BackColor = Color.Transparent;
            this.crdTongLuotDo_v.IconChar = IconChar.RulerCombined;
            this.crdTongLuotDo_v.IconSize = 16;
            this.crdTongLuotDo_v.Location = new Point(12, 304);
            this.crdTongLuotDo_v.Name = "crdTongLuotDo_v";
            this.crdTongLuotDo_v.Size = new Size(260, 76);
            this.crdTongLuotDo_v.TabIndex = 6;
            this.crdTongLuotDo_v.TabStop = false;
            this.crdTongLuotDo_v.Title = "Tổng lượt đo";
            this.crdTongLuotDo_v.ValueText = "0";
            // 
            // lblDiemGhiChu
            // 
            this.lblDiemGhiChu.BackColor = Color.Transparent;
            this.lblDiemGhiChu.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDiemGhiChu.ForeColor = Color.FromArgb(91, 103, 114);
            this.lblDiemGhiChu.Location = new Point(12, 392);
            this.lblDiemGhiChu.Name = "lblDiemGhiChu";
            this.lblDiemGhiChu.Size = new Size(260, 36);
            this.lblDiemGhiChu.TabIndex = 7;
            this.lblDiemGhiChu.Text = "Các chỉ số được tính lại theo đơn hàng sau mỗi lần lưu.";
            // 
            // S12_TaskCongViec
            // 
            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(940, 610);
            this.Controls.Add(this.pnlBackground);
            this.Name = "S12_TaskCongViec";
            this.Text = "Tạo công việc";
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBackground, 0);
            this.pnlBackground.ResumeLayout(false);
            this.pnlDonHang.ResumeLayout(false);
            this.pnlKhachHang.ResumeLayout(false);
            this.pnlKhachHang.PerformLayout();
            this.pnlPhanCong.ResumeLayout(false);
            this.pnlKetQuaDiem.ResumeLayout(false);
            ((ISupportInitialize)(this.icoTongTienDoInfo)).EndInit();
            ((ISupportInitialize)(this.icoNoiDiemLapInfo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
