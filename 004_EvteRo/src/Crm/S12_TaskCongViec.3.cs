/*
 * A form that edits one task assignment in CRM_PhanBoCongViec and links it to a sales invoice. The
 * assignment holds the task type, the responsible staff member, the shift and the status. The
 * constructor loads the record by RowID, and the mode overrides bind the invoice combo. The user
 * picks an invoice either from the combo or from the search dialog. Each pick stores the invoice
 * ID1 in id1hds and calls SetDataToConTrolChangeID2, which fills the read-only totals from
 * CRM_TinhAllDiemCV with type 1. On save, BeforeSave validates, Save writes the row and recovers a
 * new RowID, and AfterSave reruns CRM_TinhAllDiemCV with type 0 for that invoice before
 * refreshing.
 */
using EvteRo.Lookup.Handlers;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using EvteRo.Pos_Common;
using PrineVo.Core;
using static PrineVo.Views;
using WelteRex;
using SydaraAnalytics;
using PrineVo.Reports;
using EvteRo.MCD;

namespace EvteRo.Crm
{
    [MenuForm("S12_TaskCongViec")]
    public partial class S12_TaskCongViec : SydaraFormEdit
    {
        /// <summary>
        /// Invoked by NewMode with this form, so a caller can prefill fields each time the form
        /// enters add mode.
        /// </summary>
        public Action<S12_TaskCongViec> DoOnLoad;
        /// <summary>
        /// ID1 of the linked invoice, shared by selection, save, AfterSave and delete. While it is
        /// empty, the totals refresh does nothing.
        /// </summary>
        private string id1hds = "";
        /// <summary>
        /// Invoice row last picked from the combo or the search dialog; GetDataForSave prefers it
        /// over cboID2.SelectedRow.
        /// </summary>
        private DataRow selectedHoaDon;

        public S12_TaskCongViec() : this("") { }

        public S12_TaskCongViec(string MaPhieu = "")
        {
            Entity.ID1 = MaPhieu;
            InitializeComponent();
            Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.Add : Status_Form.Others;

            // ID1 is also returned as ID1HDS, which is the name under which EditMode,
            // ReadOnlyMode, GetDataForSave and AfterSave read the invoice key from Entity.drInfo.
            Entity.LoadInfoAction = (() =>
            {
                //Vì có bảng ghi vs rowid, và đơn hàng mỗi lần sẽ tạo ra nhiều dòng mới, nên cần 1 cái PK cha là order id
                dtInfo = Db.QueryReturnTable(@"select *,ID1 as ID1HDS from CRM_PhanBoCongViec where RowID = @ID1 ", "@ID1", SqlDbType.NVarChar, Entity.ID1);
            });
        }

        protected override void Setupform()
        {
            // Only a new record gets the full invoice list here; EditMode and ReadOnlyMode rebind
            // cboID2 to the record's own invoice.
            if (Entity.IsNewMode)
            {
                dtpNgayThucHien.Value = DateTime.Now;
                cboID2.WithFetchTable(() =>
                {
                    return LayDSHoaDon();
                });
            }
            cboLoaiCV.WithFetchTable(() =>
            {
                return DataFuncs.SysList.GetListLoaiCongViec();
            });
            cboLoaiCV.WithColumns("Name", "Công việc", "250");
            cboLoaiCV.HideCode = true;

            cboTrangThai.WithFetchTable(() =>
            {
                return DataFuncs.SysList.GetListTrangThaiCV();
            });
            cboTrangThai.WithColumns("Name", "Trạng thái", "250");
            cboTrangThai.HideCode = true;
            cboTrangThai.SelectedValue = "HT";

            // Thông tin cần thể hiện bao gồm: • Loại công việc 
            // •Trạng thái công việc
            // •Người phụ trách
            // •Nồi điểm lắp
            // •Nồi điểm đo.
            // •Tổng lượt lắp
            // •Tổng lượt đo.
            // •Hệ số doanh thu.
            // •Hệ số vận chuyển/lắp đặt/ trải nghiệm.
            // •Có mô tả
            // •Tổng tiền
            cboMaNVPhuTrach.LookupKey = typeof(LookupNhanVien);

            //MaCaLV
            cboCaLV.WithFetchTable(() =>
            {
                return DataFuncs.SysList.GetListCaLV();
            });
            cboCaLV.SelectedValue = "S"; //mặc định là sáng

            // The options array is filled as a code followed by a name: first an empty pair, then
            // i*5 for i = 1..9 (for example, i = 3 adds "15","15"), giving values from 5 up to 45.
            // The combo is hidden in the designer.
            int nMaxHeSoVatVa = 9;
            List<string> options = new List<string>();
            options.Add("");
            options.Add("");
            for (int i = 1; i <= nMaxHeSoVatVa; i++)
            {
                string strCode = (i * 5).ToString();
                string strName = (i * 5).ToString();
                options.Add(strCode);
                options.Add(strName);
            }
            cboHeSoVatVa_old.WithFetchTable(() =>
            {
                return DbFuncs.DtCodeName(options.ToArray());
            });

            // The computed fields are locked again here and in SetEnableControl, AfterNewMode and
            // NewMode, so the base form's enabling never unlocks them.
            DoSetEnableControl();
        }

        /// <summary>
        /// With an empty id1, this returns invoices that are not cancelled (huy &lt;&gt; 1) dated
        /// on or after the first day of last year, newest first; in year Y, that means from the
        /// start of Y-1. With an id1, it returns only that invoice. Code is id2, so
        /// cboID2.SelectedValue holds ID2.
        /// </summary>
        public DataTable LayDSHoaDon(string id1 = "")
        {
            // lấy đơn hàng từ đầu năm trước
            DateTime dFistDayYearAgo = DateUtils.GetFirstDayOfYear(DateTime.Today.Year - 1);
            string strSQL = "";

            if (StringUtils.IsNullOrEmpty(id1))
            {
                strSQL = @"SELECT  id1,id2,NgayLap as NgayChungTu,id2 as Code,DcGiaoHang as Name,DcGiaoHang,TongTien,TenKH,LoaiCT FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and NgayLap >= @NgayLap order by NgayLap DESC";
                return Db.FetchTable(strSQL, "@NgayLap", SqlDbType.NVarChar, DateUtils.SqlValue(dFistDayYearAgo));
            }
            else
            {
                strSQL = @" SELECT  id1,id2,NgayLap as NgayChungTu,id2 as Code,DcGiaoHang as Name,DcGiaoHang,TongTien,TenKH,LoaiCT FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and ID1 = @ID1 ";
                return Db.FetchTable(strSQL, "@ID1", SqlDbType.NVarChar, id1);
            }

        }
        protected override bool PreEdit()
        {
            return base.PreEdit();
        }
        /// <summary>
        /// IsEnable is ignored; the call only reapplies the fixed locks.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            DoSetEnableControl();
        }

        /// <summary>
        /// These fields are filled only by SetDataToConTrolChangeID2 from the procedure result, so
        /// the user must not edit them.
        /// </summary>
        private void DoSetEnableControl()
        {
            // Khóa số lợt đo, số lợt lắp, nồi điểm lắp, nồi điểm đo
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
            txtTongTien1.FormatType = AdaTxtFormat.ForceDecimal;

        }

        protected override void AfterNewMode()
        {
            DoSetEnableControl();
        }

        /// <summary>
        /// Builds one line per missing required field. An empty result means the data is valid; any
        /// other result is shown by BeforeSave, which then stops the save.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string strError = "";
            if (cboID2.IsEmpty)
            {
                strError += "Chưa chọn đơn hàng.\r\n";
            }
            if (cboLoaiCV.IsEmpty)
            {
                strError += "Chưa chọn loại công việc.\r\n";
            }
            if (cboMaNVPhuTrach.IsEmpty)
            {
                strError += "Chưa chọn nhân viên phụ trách.\r\n";
            }
            return strError;
        }
        private void GetDataForSave()
        {
            // Creation stamps are written only in new mode and update stamps only in edit mode.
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

            // Invoice ID1 is taken first from the picked row, then from id1hds, then from ID1HDS
            // on the loaded record. ID2 falls back to the combo's selected value. Example: editing
            // without reselecting leaves selectedHoaDon null, so the row comes from cboID2, which
            // was bound by LayDSHoaDon(id1hds).
            DataRow sel = this.selectedHoaDon ?? cboID2.SelectedRow;
            string strID1 = CoreCols.GetString("ID1", sel);
            string strID2 = CoreCols.GetString("ID2", sel);
            //vì bảng ko gửi ID1,ID2 sang

            if (strID1.IsNullOrEmpty()) strID1 = id1hds;
            if (strID1.IsNullOrEmpty()) strID1 = CoreCols.GetString("ID1HDS", Entity.drInfo);
            if (strID2.IsNullOrEmpty()) strID2 = cboID2.SelectedValue;

            //id1hds được nạp trước khi call save
            id1hds = strID1;

            Fields.SetValue(Entity.drInfo, "ID1", strID1);
            Fields.SetValue(Entity.drInfo, "ID2", strID2);

            Fields.SetValue(Entity.drInfo, "TenNVPhuTrach", cboMaNVPhuTrach.SelectedName);
            Fields.SetValue(Entity.drInfo, "TenCongViec", cboLoaiCV.SelectedName);
            Fields.SetValue(Entity.drInfo, "LoaiCT", "HDBH");
            // If no invoice row is available, sel is null and the address is read from null.
            Fields.SetValue(Entity.drInfo, "DcGiaoHang", CoreCols.GetString("DcGiaoHang", sel));

            // LuotTuTinh is 2 when the shift code is "SC" and 1 for any other shift, including the
            // default "S".
            int iluottutinh = 1;
            if (cboCaLV.SelectedValue == "SC")
            {
                iluottutinh = 2;
            }
            //để tự tính
            Fields.SetValue(Entity.drInfo, "LuotTuTinh", iluottutinh);
        }
        protected override bool BeforeSave()
        {
            string strError = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(strError))
            {
                Msg.Warning(strError, null);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// GetDataForSave runs first so that its values on Entity.drInfo are in place when dtInfo
        /// is written to CRM_PhanBoCongViec.
        /// </summary>
        protected override void Save(DbExecutor db)
        {

            GetDataForSave();
            
            db.UpdateTable(@"select * from CRM_PhanBoCongViec", dtInfo);

            // This form never sets RowID on a new row, so it is looked up afterwards by ID1, ID2,
            // MaNVPhuTrach and LoaiCV, newest NgayTao first. The match becomes Entity.ID1, so
            // reloads and delete target this row; if there is no match, both stay unchanged.
            if (Entity.IsNewMode)
            {
                string id1 = CoreCols.GetString("ID1", Entity.drInfo);
                string id2 = CoreCols.GetString("ID2", Entity.drInfo);
                string MaNVPhuTrach = CoreCols.GetString("MaNVPhuTrach", Entity.drInfo);
                string LoaiCV = CoreCols.GetString("LoaiCV", Entity.drInfo);
                DataTable dtLayRowID = db.FetchTable(@"
            SELECT TOP 1 RowID
            FROM CRM_PhanBoCongViec
            WHERE ID1 = @ID1
                AND ID2 = @ID2
                AND MaNVPhuTrach = @MaNVPhuTrach
                AND LoaiCV = @LoaiCV
            ORDER BY NgayTao DESC",
                  "@ID1", SqlDbType.NVarChar, id1,
                  "@ID2", SqlDbType.NVarChar, id2,
                  "@MaNVPhuTrach", SqlDbType.NVarChar, MaNVPhuTrach,
                  "@LoaiCV", SqlDbType.NVarChar, LoaiCV
              );

                if (dtLayRowID != null && dtLayRowID.Rows.Count > 0)
                {
                    string rowId = CoreCols.GetString("RowID", dtLayRowID.Rows[0]);
                    Fields.SetValue(Entity.drInfo, "RowID", rowId);
                    Entity.ID1 = rowId;
                }
            }
        }

        protected override void AfterSave()
        {
            string _strId1 = id1hds;
            if (_strId1.IsNullOrEmpty()) _strId1 = CoreCols.GetString("ID1HDS", Entity.drInfo);

            Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, _strId1, "@LoaiCV", SqlDbType.NVarChar, "", "@Type", SqlDbType.SmallInt, 0);
            SetDataToConTrolChangeID2();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // On confirmation, the row is deleted by Entity.ID1, the invoice points are
            // recalculated for id1hds, and the form closes.
            if (Msg.Question("Bạn có chác muốn xoá: " + CoreCols.GetString("TenCongViec", Entity.drInfo) + " , của" + CoreCols.GetString("TenNVPhuTrach", Entity.drInfo) + " ?") == DialogResult.Yes)
            {
                Db.ExecNonQuery(@"DELETE dbo.CRM_PhanBoCongViec WHERE RowID = @RowID", "@RowID", SqlDbType.NVarChar, Entity.ID1);

                Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, id1hds, "@LoaiCV", SqlDbType.NVarChar, "", "@Type", SqlDbType.SmallInt, 0);
                DataTable dTable = Db.FetchTable("CRM_TinhAllDiemCV", "@id1", SqlDbType.NVarChar, id1hds, "@LoaiCV", SqlDbType.NVarChar, "", "@type", SqlDbType.NVarChar, "1");
                Close();
            }
        }

        protected override void NewMode()
        {
            // The invoice search is available in add mode; AfterEditMode decides this for edit
            // mode.
            btnTimDonHang.Enabled = true;
            DoOnLoad?.Invoke(this);
            DoSetEnableControl();
        }
        protected override void ReadOnlyMode()
        {
            // id1hds is set before binding because the fetch lambda reads the field, limiting the
            // list to this record's invoice so the stored ID2 can be selected.
            id1hds = CoreCols.GetString("ID1HDS", Entity.drInfo);
            cboID2.WithFetchTable(() =>
            {
                return LayDSHoaDon(id1hds);
            });
            cboID2.SelectedValue = CoreCols.GetString("ID2", Entity.drInfo);
            // sau đó mới query data từ id2,id1
            SetDataToConTrolChangeID2();
        }
        protected override void EditMode()
        {
            id1hds = CoreCols.GetString("ID1HDS", Entity.drInfo);
            string strId2 = CoreCols.GetString("ID2", Entity.drInfo);
            cboID2.WithFetchTable(() =>
            {
                // A record without ID2 gets the full invoice list so one can be chosen; otherwise
                // the list holds only its own invoice.
                return LayDSHoaDon(StringUtils.IsNullOrEmpty(strId2) ? "" : id1hds);
            });

            cboID2.SelectedValue = strId2;
            // sau đó mới query data từ id2,id1
            SetDataToConTrolChangeID2();
        }
        protected override void AfterEditMode()
        {
            //nếu cod id2 thì ko cho sửa
            bool iscodID2 = cboID2.IsEmpty;
            cboID2.Enabled = iscodID2;
            cboID2.EnableControl(iscodID2);
            btnTimDonHang.Enabled = iscodID2;
            btnTimDonHang.Visible = iscodID2;
        }

        private void btnTimDonHang_Click(object sender, EventArgs e)
        {
            // The search lists HoaDonBanSi documents with date range, staff, customer, group and
            // warehouse filters, newest NgayLap first, and shows them in the given grids.
            ReportDef report = ReportDef.New("").WithSyncAdapter(EntityTableType.HoaDonBanSi).WithCacheDateRange("TuNgay", "DenNgay", "NgayLap")
                   .WithCacheEquals("NVLP", "MaNVLap")
                   .WithCacheEquals("NVKD", "MaNVKD")
                   .WithCacheConstant("SiLe", false)
                   .WithCacheOrderByDescending("NgayLap")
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
                   .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.HoaDonBanSi);
            SearchRequest request = new SearchRequest()
            {
                Multiple = false,
                ReportMaster = report,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (ctx) =>
                {
                    // The selection is applied back on the form's thread through Invoke, inside a
                    // UIBlock.Block on this form.
                    UIBlock.Block(this, () =>
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            frmHDS_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = (selectedRows) =>
                {
                    // Confirmation is allowed only when exactly one row is selected, which lets
                    // frmHDS_SelectItem read rowsItem[0].
                    return selectedRows.Count == 1;
                },
                SetParam = setParam =>
                {

                },

            };
            SearchChungTuSingle search = new SearchChungTuSingle(request);
            search.Owner = this;
            search.Show();
        }
        private void frmHDS_SelectItem(SearchContext ctx)
        {
            // OnCanSelect guarantees a single row, so only the first is read.
            DataRow row = ctx.rowsItem[0];

            selectedHoaDon = row;

            // khi chon order id, thay doi cbo chon order id
            cboID2.SelectedValue = CoreCols.GetString("ID2", row);
            id1hds = CoreCols.GetString("ID1", row);
            SetDataToConTrolChangeID2();
        }

        private void cboID2_aaItemChanged(object sender, EventArgs e)
        {
            // A cleared or empty selection returns early, leaving selectedHoaDon and id1hds at
            // their previous values.
            if (cboID2.SelectedRow == null || cboID2.IsEmpty) return;
            selectedHoaDon = cboID2.SelectedRow;
            id1hds = CoreCols.GetString("ID1", selectedHoaDon);
            SetDataToConTrolChangeID2();
        }


        private void SetDataToConTrolChangeID2()
        {
            // Without an invoice ID1, nothing is queried and the controls keep their current
            // values.
            if (StringUtils.IsNullOrEmpty(id1hds)) return;
            // With @type "1" and an empty @LoaiCV, the procedure's first row supplies the points,
            // counts, total, coefficient, document date and customer text; zero rows leaves the
            // controls unchanged.
            DataTable dTable = Db.FetchTable("CRM_TinhAllDiemCV", "@id1", SqlDbType.NVarChar, id1hds, "@LoaiCV", SqlDbType.NVarChar, "", "@type", SqlDbType.NVarChar, "1");
            if (dTable.Rows.Count > 0)
            {
                DataRow drTable = dTable.Rows[0];
                txtNoiDiemDo1.NumValue = CoreCols.GetDouble("NoiDiemDo", drTable);
                txtNoiDiemLap1.NumValue = CoreCols.GetDouble("NoiDiemLap", drTable);
                txtTongLuotDo1.NumValue = CoreCols.GetInt("TongLuotDo", drTable);
                txtTongLuotLap1.NumValue = CoreCols.GetInt("TongLuotLap", drTable);
                txtTongTien1.NumValue = CoreCols.GetDouble("TongTien", drTable);
                txtHeSoDoanhThu1.NumValue = CoreCols.GetDouble("HeSoDoanhThu", drTable);

                //thông tin hiển thị nếu record đã có save
                dtpNgayChungTu1.Value = CoreCols.GetDateTime("NgayChungTu", drTable);

                //TenKH, dcgiaohang/diachi
                lblTenKH.Text = "Tên KH: " + CoreCols.GetString("TenKH", drTable) + " , " + CoreCols.GetString("DcGiaoHang", drTable);
            }
        }
    }
}
