/*
 * Edits one CRM_PhanBoCongViec row, which assigns a work type and a staff member to a sales
 * invoice. The invoice comes either from the cboID2 combo or from a search window. Both paths set
 * selectedHoaDon and id1hds, then SetDataToConTrolChangeID2 fills the read-only totals from the
 * CRM_TinhAllDiemCV procedure. ReadOnlyMode and EditMode reload the combo narrowed to the saved
 * invoice. Saving validates three required combos, copies control values into drInfo, writes
 * dtInfo and recovers the new RowID. AfterSave and delete then rerun the procedure so the
 * invoice's points are recomputed.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;

#endregion

namespace EvteRo.Crm
{
    [MenuForm("S12_TaskCongViec")]
    public class S12_TaskCongViec : SydaraFormEdit
    {
        /// <summary>
        /// ID đơn hàng được chọn - biến này dùng để cách ly . không dùng chung với ID hóa đơn lấy ở controls
        /// </summary>
        private string id1hds = "";
        /// <summary>
        /// Invoice row picked last, by the search window or by the combo; GetDataForSave prefers it
        /// over cboID2.SelectedRow and reads ID1, ID2 and DcGiaoHang from it.
        /// </summary>
        private DataRow selectedHoaDon;
        /// <summary>
        /// Callback run by NewMode with this form, so a caller can preset controls before the
        /// enable rules are reapplied.
        /// </summary>
        public Action<S12_TaskCongViec> DoOnLoad;

        private System.ComponentModel.IContainer components = null;
        private SydaraComboBox cboTrangThai;
        private SydaraComboBox cboLoaiCV;
        private SydaraNumber txtNoiDiemLap1;
        private SydaraComboBox cboMaNVPhuTrach;
        private SydaraTextBox txtGhiChu;
        private SydaraComboBox cboID2;
        private DateEditor dtpNgayThucHien;
        private SydaraNumber txtTongLuotLap1;
        private SydaraNumber txtHeSoDoanhThu1;
        private SydaraNumber txtTongTien1;
        private SydaraNumber txtTongLuotDo1;
        private SydaraNumber txtNoiDiemDo1;
        private FontAwesome.Sharp.NormalButton btnTimDonHang;
        private System.Windows.Forms.Label lblTenKH;
        private DateEditor dtpNgayChungTu1;
        private SydaraComboBox cboHeSoVatVa_old;
        private SydaraComboBox cboCaLV;
        private SydaraNumber txtHeSoVatVa;

        public S12_TaskCongViec() : this("")
        {
        }

        /// <summary>
        /// An empty MaPhieu opens a blank new record; any other value opens that record read-only.
        /// Entity.ID1 holds the task's RowID here, not an invoice key.
        /// </summary>
        public S12_TaskCongViec(string MaPhieu = "")
        {
            Entity.ID1 = MaPhieu;
            InitializeComponent();
            Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.NewMode : Status_Form.ReadOnly;

            // ID1 is aliased as ID1HDS so the invoice key can be read from ID1HDS, while
            // Entity.ID1 keeps naming the task row by RowID.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.QueryReturnTable(
                    "select *,ID1 as ID1HDS from CRM_PhanBoCongViec where RowID = @ID1 ",
                    "@ID1", SqlDbType.NVarChar, Entity.ID1);
            };
        }


        #region Protected Methods

        protected override void Setupform()
        {
            // Only new records get the unfiltered invoice list; existing records load a
            // one-invoice list in ReadOnlyMode or EditMode.
            if (Entity.IsNewMode)
            {
                dtpNgayThucHien.Value = DateTime.Now;
                cboID2.WithFetchTable(() => LayDSHoaDon());
            }
            cboLoaiCV.WithFetchTable(() => Core.DataFuncs.SysList.GetListLoaiCongViec());
            cboLoaiCV.WithColumns("Name", "Công việc", "250");
            cboLoaiCV.HideCode = true;

            cboTrangThai.WithFetchTable(() => Core.DataFuncs.SysList.GetListTrangThaiCV());
            cboTrangThai.WithColumns("Name", "Trạng thái", "250");
            cboTrangThai.HideCode = true;
            cboTrangThai.SelectedValue = "HT";

            cboMaNVPhuTrach.LookupKey = typeof(LookupNhanVien);
            cboCaLV.WithFetchTable(() => Core.DataFuncs.SysList.GetListCaLV());
            cboCaLV.SelectedValue = "S";
            // Each value goes into the list twice in a row: "", "", then "5","5" through "45","45"
            // (i*5 for i = 1..9), giving 20 entries for DtCodeName.
            var maxPercent = 9;
            List<string> options = new List<string>();
            options.Add("");
            options.Add("");
            for (var i = 1; i <= maxPercent; i++)
            {
                options.Add((i * 5).ToString());
                options.Add((i * 5).ToString());
            }

            // This combo is hidden in the designer, so the list is loaded but not shown.
            cboHeSoVatVa_old.WithFetchTable(
                () => DbFuncs.DtCodeName(options.ToArray()));

            DoSetEnableControl();
        }

        /// <summary>
        /// With no id1, returns non-cancelled invoices dated on or after 1 January of the previous
        /// year, newest first; in year Y the cutoff is 1 January of Y-1. With id1, returns at most
        /// that one invoice, and none if it is cancelled. id2 is aliased as Code and DcGiaoHang as
        /// Name for the combo's columns.
        /// </summary>
        public DataTable LayDSHoaDon(string id1 = "")
        {
            var dateStart = DateUtils.GetFirstDayOfYear(DateTime.Today.Year - 1);
            var sqlPhieuThu = "";
            if (StringUtils.IsNullOrEmpty(id1))
            {
                sqlPhieuThu =
                    "SELECT  id1,id2,NgayLap as NgayChungTu,id2 as Code,DcGiaoHang as Name,DcGiaoHang,TongTien,TenKH,LoaiCT FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and NgayLap >= @NgayLap order by NgayLap DESC";
                // The cutoff date is sent as an NVarChar string built by DateUtils.SqlValue, not
                // as a date parameter.
                return Db.FetchTable(sqlPhieuThu, "@NgayLap", SqlDbType.NVarChar, DateUtils.SqlValue(dateStart));
            }

            sqlPhieuThu =
                " SELECT  id1,id2,NgayLap as NgayChungTu,id2 as Code,DcGiaoHang as Name,DcGiaoHang,TongTien,TenKH,LoaiCT FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and ID1 = @ID1 ";
            return Db.FetchTable(sqlPhieuThu, "@ID1", SqlDbType.NVarChar, id1);
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// IsEnable is ignored, so the computed fields stay locked whatever state the base form
        /// asks for.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            DoSetEnableControl();
        }

        /// <summary>
        /// The totals come only from SetDataToConTrolChangeID2, so these fields are disabled and
        /// not editable in every mode.
        /// </summary>
        private void DoSetEnableControl()
        {
            txtHeSoDoanhThu1.Enabled = false;
            txtHeSoDoanhThu1.AllowEdit = false;
            txtNoiDiemDo1.Enabled = false;
            txtNoiDiemDo1.AllowEdit = false;
            txtNoiDiemLap1.Enabled = false;
            txtNoiDiemLap1.AllowEdit = false;
            txtTongLuotDo1.Enabled = false;
            txtTongLuotDo1.AllowEdit = false;
            txtTongLuotLap1.Enabled = false;
            txtTongLuotLap1.AllowEdit = false;
            txtTongTien1.Enabled = false;
            txtTongLuotLap1.AllowEdit = false;
            txtTongTien1.FormatType = AdaTxtFormat.Money;
        }

        protected override void AfterNewMode()
        {
            DoSetEnableControl();
        }

        /// <summary>
        ///     kiểm tra dữ liệu trước khi save trả về string báo lỗi
        /// </summary>
        private string CheckDataBeforeSave()
        {
            // Collects every missing field rather than stopping at the first. Each message ends in
            // CRLF, and an empty result means the data is valid.
            var sError = "";
            if (cboID2.IsEmpty)
            {
                sError += "Chưa chọn đơn hàng.\r\n";
            }

            if (cboLoaiCV.IsEmpty)
            {
                sError += "Chưa chọn loại công việc.\r\n";
            }

            if (cboMaNVPhuTrach.IsEmpty)
            {
                sError += "Chưa chọn nhân viên phụ trách.\r\n";
            }
            
            return sError;
        }

        /// <summary>
        /// trích xuất dữ liệu từ control hoặc tra ra biến golab
        /// lưu vào tham số truyền vào
        /// </summary>
        private void GetDataForSave()
        {
            if (Entity.IsNewMode)
            {
                drInfo.SetValue(Col.NgayTao, DateTime.Now);
                drInfo.SetValue(Col.NguoiTao, CurrentUser.User);
            }
            else if (Entity.IsEditMode)
            {
                drInfo.SetValue("NgayCapNhat", DateTime.Now);
                drInfo.SetValue(Col.UserCapNhat, CurrentUser.User);
            }
            // Prefers the row stored at selection time. If neither it nor the combo row is set,
            // the GetString calls below run on null.
            var selectRow = this.selectedHoaDon ?? cboID2.SelectedRow;
            var id1hds = selectRow.GetString(Col.ID1);
            var id2 = selectRow.GetString(Col.ID2);
            // The invoice key is taken from the first non-empty of: the selected row, the id1hds
            // field, then the saved ID1HDS of an existing record.
            if (id1hds.IsNullOrEmpty())
            {
                id1hds = this.id1hds;
            }
            if (id1hds.IsNullOrEmpty())
            {
                id1hds = drInfo.GetString(Col.ID1HDS);
            }

            if (id2.IsNullOrEmpty())
            {
                id2 = cboID2.SelectedValue;
            }
            // Written back so AfterSave recomputes points for the same invoice that was saved.
            this.id1hds = id1hds;
            // The task row's ID1 column stores the invoice ID1; LoadInfoAction reads it back as
            // ID1HDS.
            drInfo.SetValue(Col.ID1, id1hds);
            drInfo.SetValue(Col.ID2, id2);
            drInfo.SetValue(Col.TenNVPhuTrach, cboMaNVPhuTrach.SelectedName);
            drInfo.SetValue(Col.TenCongViec, cboLoaiCV.SelectedName);
            drInfo.SetValue(Col.LoaiCT, "HDBH");
            drInfo.SetValue(Col.DcGiaoHang, selectRow.GetString(Col.DcGiaoHang));
            // The count is 1 per task, or 2 when the shift code is "SC".
            var luotTuTinh = 1;
            if (cboCaLV.SelectedValue == "SC") luotTuTinh = 2;
            drInfo.SetValue(Col.LuotTuTinh, luotTuTinh);
        }

        protected override bool BeforeSave()
        {
            var Error = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(Error))
            {
                Msg.Warning(Error);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// GetDataForSave must run before UpdateTable, or dtInfo would be written without the
        /// invoice keys and audit values.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from CRM_PhanBoCongViec", dtInfo);
            // The RowID of an inserted row is not known here. It is looked up by ID1, ID2,
            // MaNVPhuTrach and LoaiCV, newest NgayTao first, so if several rows match, the latest
            // created wins. Entity.ID1 is updated so later reloads and deletes target that row.
            if (Entity.IsNewMode)
            {
                var id1 = drInfo.GetString(Col.ID1);
                var id2 = drInfo.GetString(Col.ID2);
                var maNvPhuTrach = drInfo.GetString(Col.MaNVPhuTrach);
                var loaiCV = drInfo.GetString(Col.LoaiCV);
                string query = @"
            SELECT TOP 1 RowID
            FROM CRM_PhanBoCongViec
            WHERE ID1 = @ID1
                AND ID2 = @ID2
                AND MaNVPhuTrach = @MaNVPhuTrach
                AND LoaiCV = @LoaiCV
            ORDER BY NgayTao DESC";
                var dt = db.FetchTable(query,
                    "@ID1", SqlDbType.NVarChar, id1,
                    "@ID2", SqlDbType.NVarChar, id2,
                    "@MaNVPhuTrach", SqlDbType.NVarChar, maNvPhuTrach,
                    "@LoaiCV", SqlDbType.NVarChar, loaiCV);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // lấy dòng đầu tiên
                    string rowId = dt.Rows[0].GetString(Col.RowID);
                    drInfo.SetValue(Col.RowID, rowId);
                    Entity.ID1 = rowId;
                }
            }
        }
        /// <summary>
        /// Recomputes the invoice's points with Type 0, then refreshes the totals shown on the
        /// form. Falls back to the loaded ID1HDS when the field is empty.
        /// </summary>
        protected override void AfterSave()
        {
            var id1HDS = this.id1hds;
            if (id1HDS.IsNullOrEmpty())
            {
                id1HDS = drInfo.GetString(Col.ID1HDS);
            }
            Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, id1HDS,
                "@LoaiCV", SqlDbType.NVarChar, "",
                "@Type", SqlDbType.SmallInt, 0);
            SetDataToConTrolChangeID2();
        }

        /// <summary>
        /// After confirmation, deletes the task by RowID, recomputes points for its invoice with
        /// Type 0 and closes the form.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (Msg.Question(
                    "Bạn có chác muốn xoá: " + drInfo.GetString(Col.TenCongViec) + " , của" +
                    drInfo.GetString(Col.TenNVPhuTrach) + " ?") != DialogResult.Yes)
                return;
            Db.ExecNonQuery("DELETE dbo.CRM_PhanBoCongViec WHERE RowID = @RowID", "@RowID", SqlDbType.NVarChar,
                Entity.ID1);
            Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, id1hds,
                "@LoaiCV", SqlDbType.NVarChar, "",
                "@Type", SqlDbType.SmallInt, 0);
            Close();
        }

        protected override void NewMode()
        {
            btnTimDonHang.Enabled = true;
            DoOnLoad?.Invoke(this);
            DoSetEnableControl();
        }

        /// <summary>
        /// Loads a one-invoice list before setting SelectedValue, so the saved ID2 can match an
        /// item in the combo.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            id1hds = drInfo.GetString(Col.ID1HDS);
            cboID2.WithFetchTable(() => LayDSHoaDon(id1hds));
            cboID2.SelectedValue = drInfo.GetString(Col.ID2);
            SetDataToConTrolChangeID2();
        }

        protected override void EditMode()
        {
            id1hds = drInfo.GetString(Col.ID1HDS);
            var id2 = drInfo.GetString(Col.ID2);
            // A record with no saved ID2 gets the full recent list; otherwise the list holds only
            // its own invoice.
            cboID2.WithFetchTable(() => LayDSHoaDon(StringUtils.IsNullOrEmpty(id2) ? "" : id1hds));
            cboID2.SelectedValue = id2;
            SetDataToConTrolChangeID2();
        }

        /// <summary>
        /// Once an invoice is set, the combo and search button are disabled and the button hidden.
        /// Only records still without an invoice can pick one.
        /// </summary>
        protected override void AfterEditMode()
        {
            var enable = cboID2.IsEmpty;
            cboID2.Enabled = enable;
            cboID2.EnableControl(enable);
            btnTimDonHang.Enabled = enable;
            btnTimDonHang.Visible = enable;
        }

        #endregion

        #region Codes Methods

        private void btnTimDonHang_Click(object sender, EventArgs e)
        {
            // Search criteria for sales invoices. The hidden Type parameter fixes the document
            // kind to HoaDonBanSi, and Huy 0 filters on the cancel flag.
            var parameters = ReportDef.New("")
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam(true, true, true)
                .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(LookupTrangThaiCT))
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .ComboNhanVien("NVKD", "NV KD")
                .AddHidden("MaCN", SqlDbType.NVarChar, "")
                .AddHidden("MaBP", SqlDbType.NVarChar, "")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
                ;
            var frm = new SearchChungTuSingle(new SearchRequest()
            {
                Multiple = false,
                ReportMaster = parameters,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (ctx) =>
                {
                    // The selection is handled through Invoke on this form's thread inside
                    // UIBlock.Block, so the control updates run on the UI thread.
                    UIBlock.Block(this, () => { Invoke((MethodInvoker)(() => { frmHDS_SelectItem(ctx); })); });
                },
                OnCanSelect = selectedRows => selectedRows.Count == 1
                ,

                SetParam = (setParam) =>
                {
                }
            });
            frm.Owner = this;
            frm.Show();
        }

        /// <summary>
        /// Uses the first selected row; OnCanSelect allows selection only when exactly one row is
        /// picked.
        /// </summary>
        private void frmHDS_SelectItem(SearchContext ctx)
        {
            var drItem = ctx.rowsItem[0];
            selectedHoaDon = drItem;
            cboID2.SelectedValue = drItem.GetString(Col.ID2);
            id1hds = drItem.GetString(Col.ID1);
            SetDataToConTrolChangeID2();
        }

        /// <summary>
        /// Clearing the combo leaves selectedHoaDon and id1hds unchanged.
        /// </summary>
        private void cboID2_aaItemChanged(object sender, EventArgs e)
        {
            if (cboID2.SelectedRow == null || cboID2.IsEmpty)
            {
                return;
            }
            selectedHoaDon = cboID2.SelectedRow;
            id1hds = selectedHoaDon.GetString(Col.ID1);
            SetDataToConTrolChangeID2();
        }

        private void SetDataToConTrolChangeID2()
        {
            if (StringUtils.IsNullOrEmpty(id1hds))
            {
                return;
            }
            var dt = Db.FetchTable("CRM_TinhAllDiemCV", "@id1", SqlDbType.NVarChar, id1hds,
                                "@LoaiCV", SqlDbType.NVarChar, "",
                                "@type", SqlDbType.NVarChar, "1");
            if (dt.Rows.Count > 0)
            {
                // lấy dòng đầu tiên
                var dr = dt.Rows[0];
                txtNoiDiemDo1.NumValue = dr.GetDouble(Col.NoiDiemDo);
                txtNoiDiemLap1.NumValue = dr.GetDouble(Col.NoiDiemLap);
                txtTongLuotDo1.NumValue = dr.GetInt(Col.TongLuotDo);
                txtTongLuotLap1.NumValue = dr.GetInt(Col.TongLuotLap);
                txtTongTien1.NumValue = dr.GetDouble(Col.TongTien);
                txtHeSoDoanhThu1.NumValue = dr.GetDouble(Col.HeSoDoanhThu);
                dtpNgayChungTu1.Value = dr.GetDateTime(Col.NgayChungTu);
                lblTenKH.Text = "Tên KH: " + dr.GetString(Col.TenKH) + " , " + dr.GetString(Col.DcGiaoHang);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container before the base form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires cboID2.aaItemChanged and btnTimDonHang.Click and hides
        /// cboHeSoVatVa_old.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cboTrangThai = new SydaraComboBox();
            this.cboLoaiCV = new SydaraComboBox();
            this.txtNoiDiemLap1 = new SydaraNumber();
            this.cboMaNVPhuTrach = new SydaraComboBox();
            this.txtGhiChu = new SydaraTextBox();
            this.cboID2 = new SydaraComboBox();
            this.dtpNgayThucHien = new DateEditor();
            this.txtTongLuotLap1 = new SydaraNumber();
            this.txtHeSoDoanhThu1 = new SydaraNumber();
            this.txtTongTien1 = new SydaraNumber();
            this.txtTongLuotDo1 = new SydaraNumber();
            this.txtNoiDiemDo1 = new SydaraNumber();
            this.btnTimDonHang = new FontAwesome.Sharp.NormalButton();
            this.lblTenKH = new System.Windows.Forms.Label();
            this.dtpNgayChungTu1 = new DateEditor();
            this.cboHeSoVatVa_old = new SydaraComboBox();
            this.cboCaLV = new SydaraComboBox();
            this.txtHeSoVatVa = new SydaraNumber();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(813, 11);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(742, 11);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(660, 11);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(587, 11);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(503, 11);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(401, 11);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(890, 1);
            // 
            // cboTrangThai
            // 
            this.cboTrangThai.aaLabel = "Trạng thái";
            this.cboTrangThai.aaLabelWidth = 102;
            this.cboTrangThai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThai.BackColor = System.Drawing.Color.White;
            this.cboTrangThai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboTrangThai.Label = "Trạng thái";
            this.cboTrangThai.LabelHorizontal = true;
            this.cboTrangThai.Location = new System.Drawing.Point(453, 121);
            this.cboTrangThai.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboTrangThai.Name = "cboTrangThai";
            this.cboTrangThai.Size = new System.Drawing.Size(428, 56);
            this.cboTrangThai.TabIndex = 4;
            this.cboTrangThai.Tag = "4";
            // 
            // cboLoaiCV
            // 
            this.cboLoaiCV.aaLabel = "Công việc";
            this.cboLoaiCV.aaLabelWidth = 101;
            this.cboLoaiCV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCV.BackColor = System.Drawing.Color.White;
            this.cboLoaiCV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboLoaiCV.Label = "Công việc";
            this.cboLoaiCV.LabelHorizontal = true;
            this.cboLoaiCV.Location = new System.Drawing.Point(453, 56);
            this.cboLoaiCV.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboLoaiCV.Name = "cboLoaiCV";
            this.cboLoaiCV.Size = new System.Drawing.Size(428, 56);
            this.cboLoaiCV.TabIndex = 2;
            this.cboLoaiCV.Tag = "2";
            // 
            // txtNoiDiemLap1
            // 
            this.txtNoiDiemLap1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtNoiDiemLap1.aaLabelWidth = 182;
            this.txtNoiDiemLap1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoiDiemLap1.AllowEdit = false;
            this.txtNoiDiemLap1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiDiemLap1.BackColor = System.Drawing.Color.White;
            this.txtNoiDiemLap1.Enabled = false;
            this.txtNoiDiemLap1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoiDiemLap1.Label = "Nồi điểm lắp";
            this.txtNoiDiemLap1.LabelHeight = 27;
            this.txtNoiDiemLap1.LabelHorizontal = true;
            this.txtNoiDiemLap1.Location = new System.Drawing.Point(9, 353);
            this.txtNoiDiemLap1.Margin = new System.Windows.Forms.Padding(4);
            this.txtNoiDiemLap1.Name = "txtNoiDiemLap1";
            this.txtNoiDiemLap1.Size = new System.Drawing.Size(182, 60);
            this.txtNoiDiemLap1.TabIndex = 1512;
            // 
            // cboMaNVPhuTrach
            // 
            this.cboMaNVPhuTrach.aaLabel = "NV phụ trách";
            this.cboMaNVPhuTrach.aaLabelWidth = 130;
            this.cboMaNVPhuTrach.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVPhuTrach.BackColor = System.Drawing.Color.White;
            this.cboMaNVPhuTrach.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVPhuTrach.Label = "NV phụ trách";
            this.cboMaNVPhuTrach.LabelHeight = 27;
            this.cboMaNVPhuTrach.LabelHorizontal = true;
            this.cboMaNVPhuTrach.Location = new System.Drawing.Point(11, 121);
            this.cboMaNVPhuTrach.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboMaNVPhuTrach.Name = "cboMaNVPhuTrach";
            this.cboMaNVPhuTrach.Size = new System.Drawing.Size(428, 56);
            this.cboMaNVPhuTrach.TabIndex = 3;
            this.cboMaNVPhuTrach.Tag = "3";
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.ForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Mô tả";
            this.txtGhiChu.LabelHeight = 27;
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new System.Drawing.Point(9, 513);
            this.txtGhiChu.Margin = new System.Windows.Forms.Padding(4);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(891, 114);
            this.txtGhiChu.TabIndex = 1513;
            this.txtGhiChu.Tag = "6";
            // 
            // cboID2
            // 
            this.cboID2.aaLabel = "Đơn hàng";
            this.cboID2.aaLabelWidth = 101;
            this.cboID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboID2.BackColor = System.Drawing.Color.White;
            this.cboID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboID2.Label = "Đơn hàng";
            this.cboID2.LabelHorizontal = true;
            this.cboID2.Location = new System.Drawing.Point(9, 56);
            this.cboID2.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboID2.Name = "cboID2";
            this.cboID2.Size = new System.Drawing.Size(428, 56);
            this.cboID2.TabIndex = 1;
            this.cboID2.Tag = "1";
            this.cboID2.aaItemChanged += new System.EventHandler(this.cboID2_aaItemChanged);
            // 
            // dtpNgayThucHien
            // 
            this.dtpNgayThucHien.aaLabelWidth = 146;
            this.dtpNgayThucHien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayThucHien.BackColor = System.Drawing.Color.White;
            this.dtpNgayThucHien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayThucHien.ForeColor = System.Drawing.Color.Black;
            this.dtpNgayThucHien.Label = "Ngày thực hiện";
            this.dtpNgayThucHien.LabelHeight = 27;
            this.dtpNgayThucHien.LabelHorizontal = true;
            this.dtpNgayThucHien.Location = new System.Drawing.Point(9, 276);
            this.dtpNgayThucHien.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayThucHien.Name = "dtpNgayThucHien";
            this.dtpNgayThucHien.Size = new System.Drawing.Size(429, 59);
            this.dtpNgayThucHien.SkipInitValue = false;
            this.dtpNgayThucHien.TabIndex = 7;
            this.dtpNgayThucHien.Tag = "7";
            this.dtpNgayThucHien.UseCustomBackColor = false;
            // 
            // txtTongLuotLap1
            // 
            this.txtTongLuotLap1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongLuotLap1.aaLabelWidth = 218;
            this.txtTongLuotLap1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongLuotLap1.AllowEdit = false;
            this.txtTongLuotLap1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongLuotLap1.BackColor = System.Drawing.Color.White;
            this.txtTongLuotLap1.Enabled = false;
            this.txtTongLuotLap1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongLuotLap1.Label = "Tổng lượt lắp";
            this.txtTongLuotLap1.LabelHeight = 27;
            this.txtTongLuotLap1.LabelHorizontal = true;
            this.txtTongLuotLap1.Location = new System.Drawing.Point(219, 353);
            this.txtTongLuotLap1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongLuotLap1.Name = "txtTongLuotLap1";
            this.txtTongLuotLap1.Size = new System.Drawing.Size(218, 60);
            this.txtTongLuotLap1.TabIndex = 1516;
            // 
            // txtHeSoDoanhThu1
            // 
            this.txtHeSoDoanhThu1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtHeSoDoanhThu1.aaLabelWidth = 218;
            this.txtHeSoDoanhThu1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoDoanhThu1.AllowEdit = false;
            this.txtHeSoDoanhThu1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoDoanhThu1.BackColor = System.Drawing.Color.White;
            this.txtHeSoDoanhThu1.Enabled = false;
            this.txtHeSoDoanhThu1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoDoanhThu1.Label = "Hệ số doanh thu";
            this.txtHeSoDoanhThu1.LabelHeight = 27;
            this.txtHeSoDoanhThu1.LabelHorizontal = true;
            this.txtHeSoDoanhThu1.Location = new System.Drawing.Point(668, 275);
            this.txtHeSoDoanhThu1.Margin = new System.Windows.Forms.Padding(4);
            this.txtHeSoDoanhThu1.Name = "txtHeSoDoanhThu1";
            this.txtHeSoDoanhThu1.Size = new System.Drawing.Size(218, 60);
            this.txtHeSoDoanhThu1.TabIndex = 1518;
            // 
            // txtTongTien1
            // 
            this.txtTongTien1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongTien1.aaLabelWidth = 182;
            this.txtTongTien1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien1.AllowEdit = false;
            this.txtTongTien1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien1.BackColor = System.Drawing.Color.White;
            this.txtTongTien1.Enabled = false;
            this.txtTongTien1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien1.Label = "Tổng tiền";
            this.txtTongTien1.LabelHeight = 27;
            this.txtTongTien1.LabelHorizontal = true;
            this.txtTongTien1.Location = new System.Drawing.Point(458, 275);
            this.txtTongTien1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongTien1.Name = "txtTongTien1";
            this.txtTongTien1.Size = new System.Drawing.Size(182, 60);
            this.txtTongTien1.TabIndex = 1517;
            // 
            // txtTongLuotDo1
            // 
            this.txtTongLuotDo1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtTongLuotDo1.aaLabelWidth = 182;
            this.txtTongLuotDo1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongLuotDo1.AllowEdit = false;
            this.txtTongLuotDo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongLuotDo1.BackColor = System.Drawing.Color.White;
            this.txtTongLuotDo1.Enabled = false;
            this.txtTongLuotDo1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongLuotDo1.Label = "Tổng lượt đo";
            this.txtTongLuotDo1.LabelHeight = 27;
            this.txtTongLuotDo1.LabelHorizontal = true;
            this.txtTongLuotDo1.Location = new System.Drawing.Point(219, 427);
            this.txtTongLuotDo1.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongLuotDo1.Name = "txtTongLuotDo1";
            this.txtTongLuotDo1.Size = new System.Drawing.Size(218, 60);
            this.txtTongLuotDo1.TabIndex = 1520;
            // 
            // txtNoiDiemDo1
            // 
            this.txtNoiDiemDo1.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtNoiDiemDo1.aaLabelWidth = 182;
            this.txtNoiDiemDo1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoiDiemDo1.AllowEdit = false;
            this.txtNoiDiemDo1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiDiemDo1.BackColor = System.Drawing.Color.White;
            this.txtNoiDiemDo1.Enabled = false;
            this.txtNoiDiemDo1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoiDiemDo1.Label = "Nồi điểm đo";
            this.txtNoiDiemDo1.LabelHeight = 27;
            this.txtNoiDiemDo1.LabelHorizontal = true;
            this.txtNoiDiemDo1.Location = new System.Drawing.Point(9, 427);
            this.txtNoiDiemDo1.Margin = new System.Windows.Forms.Padding(4);
            this.txtNoiDiemDo1.Name = "txtNoiDiemDo1";
            this.txtNoiDiemDo1.Size = new System.Drawing.Size(182, 60);
            this.txtNoiDiemDo1.TabIndex = 1519;
            // 
            // btnTimDonHang
            // 
            this.btnTimDonHang.BackColor = System.Drawing.Color.White;
            this.btnTimDonHang.BorderRadius = 5;
            this.btnTimDonHang.BorderSize = 1;
            this.btnTimDonHang.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnTimDonHang.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTimDonHang.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTimDonHang.ForeColor = System.Drawing.Color.Gray;
            this.btnTimDonHang.IconChar = FontAwesome.Sharp.IconChar.Search;
            this.btnTimDonHang.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTimDonHang.IconSize = 22;
            this.btnTimDonHang.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTimDonHang.Kind = FontAwesome.Sharp.ButtonKind.Search;
            this.btnTimDonHang.Location = new System.Drawing.Point(289, 48);
            this.btnTimDonHang.Name = "btnTimDonHang";
            this.btnTimDonHang.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnTimDonHang.Size = new System.Drawing.Size(147, 29);
            this.btnTimDonHang.TabIndex = 1527;
            this.btnTimDonHang.Text = "Tìm đơn hàng";
            this.btnTimDonHang.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTimDonHang.UseVisualStyleBackColor = false;
            this.btnTimDonHang.Click += new System.EventHandler(this.btnTimDonHang_Click);
            // 
            // lblTenKH
            // 
            this.lblTenKH.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenKH.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblTenKH.Location = new System.Drawing.Point(454, 427);
            this.lblTenKH.Name = "lblTenKH";
            this.lblTenKH.Size = new System.Drawing.Size(446, 113);
            this.lblTenKH.TabIndex = 1528;
            this.lblTenKH.Text = "Tên khách hàng : ";
            // 
            // dtpNgayChungTu1
            // 
            this.dtpNgayChungTu1.aaLabelWidth = 146;
            this.dtpNgayChungTu1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayChungTu1.BackColor = System.Drawing.Color.White;
            this.dtpNgayChungTu1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayChungTu1.ForeColor = System.Drawing.Color.Black;
            this.dtpNgayChungTu1.Label = "Ngày chứng từ";
            this.dtpNgayChungTu1.LabelHeight = 27;
            this.dtpNgayChungTu1.LabelHorizontal = true;
            this.dtpNgayChungTu1.Location = new System.Drawing.Point(446, 354);
            this.dtpNgayChungTu1.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayChungTu1.Name = "dtpNgayChungTu1";
            this.dtpNgayChungTu1.Size = new System.Drawing.Size(194, 59);
            this.dtpNgayChungTu1.SkipInitValue = false;
            this.dtpNgayChungTu1.TabIndex = 1529;
            this.dtpNgayChungTu1.UseCustomBackColor = false;
            // 
            // cboHeSoVatVa_old
            // 
            this.cboHeSoVatVa_old.aaLabel = "Hệ số vất vả";
            this.cboHeSoVatVa_old.aaLabelWidth = 119;
            this.cboHeSoVatVa_old.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHeSoVatVa_old.BackColor = System.Drawing.Color.White;
            this.cboHeSoVatVa_old.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboHeSoVatVa_old.Label = "Hệ số vất vả";
            this.cboHeSoVatVa_old.LabelHeight = 27;
            this.cboHeSoVatVa_old.LabelHorizontal = true;
            this.cboHeSoVatVa_old.Location = new System.Drawing.Point(467, 461);
            this.cboHeSoVatVa_old.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboHeSoVatVa_old.Name = "cboHeSoVatVa_old";
            this.cboHeSoVatVa_old.Size = new System.Drawing.Size(428, 56);
            this.cboHeSoVatVa_old.TabIndex = 6;
            this.cboHeSoVatVa_old.Tag = "5";
            this.cboHeSoVatVa_old.Visible = false;
            // 
            // cboCaLV
            // 
            this.cboCaLV.aaLabel = "Ca làm việc";
            this.cboCaLV.aaLabelWidth = 119;
            this.cboCaLV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboCaLV.BackColor = System.Drawing.Color.White;
            this.cboCaLV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboCaLV.Label = "Ca làm việc";
            this.cboCaLV.LabelHeight = 27;
            this.cboCaLV.LabelHorizontal = true;
            this.cboCaLV.Location = new System.Drawing.Point(11, 202);
            this.cboCaLV.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboCaLV.Name = "cboCaLV";
            this.cboCaLV.Size = new System.Drawing.Size(428, 56);
            this.cboCaLV.TabIndex = 5;
            this.cboCaLV.Tag = "5";
            // 
            // txtHeSoVatVa
            // 
            this.txtHeSoVatVa.aaForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.txtHeSoVatVa.aaLabelWidth = 182;
            this.txtHeSoVatVa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoVatVa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoVatVa.BackColor = System.Drawing.Color.White;
            this.txtHeSoVatVa.Enabled = false;
            this.txtHeSoVatVa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoVatVa.Label = "Hệ số vất vả";
            this.txtHeSoVatVa.LabelHeight = 27;
            this.txtHeSoVatVa.LabelHorizontal = true;
            this.txtHeSoVatVa.Location = new System.Drawing.Point(458, 202);
            this.txtHeSoVatVa.Margin = new System.Windows.Forms.Padding(4);
            this.txtHeSoVatVa.Name = "txtHeSoVatVa";
            this.txtHeSoVatVa.Size = new System.Drawing.Size(218, 60);
            this.txtHeSoVatVa.TabIndex = 1518;
            // 
            // S12_TaskCongViec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(904, 631);
            this.Controls.Add(this.cboCaLV);
            this.Controls.Add(this.cboHeSoVatVa_old);
            this.Controls.Add(this.dtpNgayChungTu1);
            this.Controls.Add(this.lblTenKH);
            this.Controls.Add(this.btnTimDonHang);
            this.Controls.Add(this.txtTongLuotDo1);
            this.Controls.Add(this.txtNoiDiemDo1);
            this.Controls.Add(this.txtHeSoVatVa);
            this.Controls.Add(this.txtHeSoDoanhThu1);
            this.Controls.Add(this.txtTongTien1);
            this.Controls.Add(this.txtTongLuotLap1);
            this.Controls.Add(this.dtpNgayThucHien);
            this.Controls.Add(this.cboID2);
            this.Controls.Add(this.txtGhiChu);
            this.Controls.Add(this.txtNoiDiemLap1);
            this.Controls.Add(this.cboMaNVPhuTrach);
            this.Controls.Add(this.cboTrangThai);
            this.Controls.Add(this.cboLoaiCV);
            this.Name = "S12_TaskCongViec";
            this.Text = "S12_TaskCongViec";
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.cboLoaiCV, 0);
            this.Controls.SetChildIndex(this.cboTrangThai, 0);
            this.Controls.SetChildIndex(this.cboMaNVPhuTrach, 0);
            this.Controls.SetChildIndex(this.txtNoiDiemLap1, 0);
            this.Controls.SetChildIndex(this.txtGhiChu, 0);
            this.Controls.SetChildIndex(this.cboID2, 0);
            this.Controls.SetChildIndex(this.dtpNgayThucHien, 0);
            this.Controls.SetChildIndex(this.txtTongLuotLap1, 0);
            this.Controls.SetChildIndex(this.txtTongTien1, 0);
            this.Controls.SetChildIndex(this.txtHeSoDoanhThu1, 0);
            this.Controls.SetChildIndex(this.txtHeSoVatVa, 0);
            this.Controls.SetChildIndex(this.txtNoiDiemDo1, 0);
            this.Controls.SetChildIndex(this.txtTongLuotDo1, 0);
            this.Controls.SetChildIndex(this.btnTimDonHang, 0);
            this.Controls.SetChildIndex(this.lblTenKH, 0);
            this.Controls.SetChildIndex(this.dtpNgayChungTu1, 0);
            this.Controls.SetChildIndex(this.cboHeSoVatVa_old, 0);
            this.Controls.SetChildIndex(this.cboCaLV, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
