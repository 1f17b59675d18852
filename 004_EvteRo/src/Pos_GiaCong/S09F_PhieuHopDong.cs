/*
 * Contract entry form on the shared voucher base. It keeps one header row (Entity.dtInfo), an item
 * grid g and a payment-schedule grid gDotTT in step, and writes all three tables in Save. Cell
 * edits flow through g_AfterEdit to CapNhatTienCK or CapNhatCK, then CapNhatThanhTienRow, then
 * TinhTongTien, so the footer boxes are rebuilt from the grid's TienCK and ThanhTien columns. Item
 * lines can also come from an Excel sheet (ProcessReader), from another document's rows
 * (FromBaoGia) or from the goods picker (sfBarcode_aaItemSelected). Each mode method reloads the
 * payment schedule, and the receipt menu opens a receipt for this contract or the one already
 * made.
 */
#nullable disable
using TalriRo;
using PrineVo;
using PrineVo.Controls.Attachment;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Pos_Common;
using EvteRo.Pos_ThuChi;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1001_HopDong")]
    public class S09F_PhieuHopDong : SydaraFormChungTu
    {
        /// <summary>
        /// Optional hook run by NewMode after the lists are populated. It lets the opener fill a
        /// new contract through public members such as FromBaoGia or txtID2Ref.
        /// </summary>
        public Action<S09F_PhieuHopDong> OnLoadRef;

        private IContainer components = null;
        private SydaraComboBox cboThueSuat;
        private SydaraTextBox txtID2;
        private DateEditor dtpNgayLap;
        private SydaraComboBox cboMaBG;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private GroupBox grpLeft;
        private SydaraTextBox txtTenHD;
        private SydaraComboBox cboMaKH;
        private SydaraTextBox txtGhiChu;
        private GroupBox grpRight;
        private SydaraComboBox cboMaDA;
        private SydaraTextBox txtNguoiLienHe;
        private SydaraTextBox txtDcGiaoHang;
        private SydaraComboBox cboMaNVLap;
        private SydaraTextBox txtDiaChi;
        private SydaraComboBox cboMaNVKD;
        private SydaraTextBox txtDienThoai;
        private AttachmentUploader atuAttachment;
        private DateEditor dtpNgayGiao;
        private AdaCheckBox chkKhoaSo;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienThue;
        private SydaraNumber txtTienCoc;
        public SydaraTextBox txtID2Ref;
        private SydaraTextBox txtTenKH;
        private SydaraNumber txtTienCK;
        private MetroTabPage pageDieuKhoanThanhToan;
        private AdaGrid gDotTT;

        /// <summary>
        /// Parameterless constructor used by the designer and menu; it opens an empty new contract.
        /// </summary>
        public S09F_PhieuHopDong() : this("", false)
        {
        }
        /// <summary>
        /// ID1 is the key of a stored contract. With copy set, the form starts in New mode even
        /// when an ID is given.
        /// </summary>
        public S09F_PhieuHopDong(string ID1 = "", bool copy = false)
        {
            InitializeComponent();

            strID1 = ID1;
            IsCopy = copy;
            // A form opened with an existing ID starts read-only. A copy or a new contract starts
            // as a new one, like the quotation (Edit loaded no header row to fill).
            this.Mode = (!string.IsNullOrEmpty(ID1) && !IsCopy ? Status_Form.ReadOnly : Status_Form.New);
            Counter = TalriRo.ModCounter.HopDong;

            entity.HasLangParam = false;
            entity.ItemHasLangParam = false;

            // Header and item rows of this contract are read through these two query texts.
            entity.SqlGetInfo = PosHopDong.SqlGetHopDongInfo;
            entity.SqlGetItem = PosHopDong.SqlGetHopDongItem;
        }
        /// <summary>
        /// Adds two buttons to the base toolbar. btnBaoMatGiay runs BtnAddRow_Click, which adds a
        /// line under the current group, and btnMenuBottom opens the receipt menu. SetEnableControl
        /// later toggles buttons by name.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var result = base.GetToolbarButtons();

            result.Add(ButtonEvent.WithClick("btnBaoMatGiay", "Báo mất giấy cầm", BtnAddRow_Click));

            result.Add(ButtonEvent.WithClick("btnMenuBottom", "Thu tiền lãi", btnMenuBottom_Click));

            return result;
        }

        /// <summary>
        /// Called again each time item rows are replaced (Excel import, reference load), so group
        /// setup and money formats follow the new rows. ThanhTien is the only column passed to the
        /// group formatter.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid();
            PosGiaCongs.FormatGroupLenh(g, new[] { "ThanhTien" });

            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);
        }

        /// <summary>
        /// Empty payment rows are cleared first so they neither block the checks nor get written.
        /// Any message from CheckDataBeforeSave is shown as a warning and cancels the save;
        /// otherwise the base check decides.
        /// </summary>
        protected override bool BeforeSave()
        {
            gDotTT.aaDeleteRowNull();

            var r = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(r))
            {
                Msg.Warning(r);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Re-applies item grid formatting after the tables are written, before the base post-save
        /// step.
        /// </summary>
        protected override void AfterSave()
        {
            g.AfterFormat();

            base.AfterSave();
        }
        /// <summary>
        /// Delete action: passes the key and the shown number of this contract, plus DoClose to run
        /// afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            PosHopDong.DeleteHopDong(strID1, txtID2.Text, DoClose);
        }

        /// <summary>
        /// Export passes the header table, the item table and FillRowInfo, which adds print-only
        /// columns to the header row first.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PosExportHopDong.DoExportHopDong(Entity.dtInfo, g.Table, FillRowInfo, true);
        }

        /// <summary>
        /// aaValueName carries the rate in percent. Tax = goods total × rate / 100, so 1,000,000 at
        /// 10 gives 100,000. TinhTongTien then rebuilds the total.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (cboThueSuat.SelectedValue.ToString().Length > 0) txtTienThue.Text = Fields.ToText((Fields.ToDouble(txtTienHang.Text, 0) * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100), "");
            TinhTongTien();
        }

        /// <summary>
        /// The tax box is editable. A typed tax survives TinhTongTien only while no rate is
        /// selected, because a selected rate recomputes it.
        /// </summary>
        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Loads the chosen customer's record. With no record, only address and phone are cleared.
        /// Otherwise the suggestion lists are refreshed, and each blank box is filled from the
        /// record, so text the user already typed is kept.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, System.EventArgs e)
        {
            var row = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));
            if (row == null)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";
            }
            else
            {
                var suggest = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);
                this.txtDcGiaoHang.AddSuggestSource(suggest);

                var suggest1 = DanhMucs.GetListNguoiLienHe(cboMaKH.SelectedValue);
                this.txtNguoiLienHe.AddSuggestSource(suggest1);

                if (this.txtTenKH.IsEmpty)
                {
                    this.txtTenKH.Text = Fields.ToText(row["TenKH"], "");
                }

                if (this.txtDiaChi.IsEmpty)
                {
                    this.txtDiaChi.Text = Fields.ToText(row["DiaChi"], "");
                }
                if (this.txtDienThoai.IsEmpty)
                {
                    this.txtDienThoai.Text = Fields.ToText(row["DienThoai"], "");
                }

                if (this.txtNguoiLienHe.IsEmpty)
                {
                    this.txtNguoiLienHe.Text = Fields.ToText(row["NguoiLienHe"], "");
                }

                if (this.txtDcGiaoHang.IsEmpty)
                {
                    this.txtDcGiaoHang.Text = Fields.ToText(row["DiaChiGiaoHang"], "");
                }

                // A customer without its own MaBG falls back to the default price list.
                if (this.cboMaBG.IsEmpty)
                {
                    this.cboMaBG.SelectedValue = Fields.ToText(row["MaBG"], PosLookup.GetBangGiaMacDinh());
                }
            }
        }

        /// <summary>
        /// For new forms only, gives every line that has no positive price the GiaBanSi of its
        /// goods entry in the MaBienThe combo table. Totals are recomputed in any mode. Returns
        /// early with no price list or no item table.
        /// </summary>
        private void cboMaBG_aaItemChanged(object sender, EventArgs e)
        {
            if (cboMaBG.IsEmpty || g.Table == null) return;
            try
            {
                g.Redraw = false;
                if (IsNewForm)
                {
                    var t = g.FindCombo("MaBienThe").DataSource as DataTable;

                    foreach (DataRow dr in g.Table.Rows)
                    {
                        // The lookup uses the variant code; MaHang is used only when it already
                        // equals MaBienThe.
                        object code = dr["MaHang"];
                        if (!code.ToString().Equals(dr["MaBienThe"]))
                        {
                            code = dr["MaBienThe"];
                        }

                        // Lines whose code is not in the combo table keep their values.
                        var rs = t.Select($"Code='{code}'");
                        if (rs.Length == 0) continue;

                        double sl = Fields.ToDouble(dr["SoLuong"], 0);
                        double dg = Fields.ToDouble(dr["DonGia"], 0);
                        // Lines with a price already set are left alone, so choosing another list
                        // never overwrites a typed price.
                        if (dg > 0) continue;

                        dr["DonGia"] = rs[0]["GiaBanSi"];
                        dg = Fields.ToDouble(dr["DonGia"], 0);
                        // Discount and line amount here use the new price with the formula from
                        // CapNhatTienCK and CapNhatThanhTienRow, without rounding.
                        dr["TienCK"] = sl * dg * Fields.ToDouble(dr["CK"], 0) / 100;
                        // Example: quantity 2, new price 50,000, CK 10 gives TienCK 10,000 and
                        // ThanhTien 90,000.
                        dr["ThanhTien"] = sl * dg - Fields.ToDouble(dr["TienCK"], 0);
                    }

                }

                TinhTongTien();
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
            finally
            {
                // Drawing is restored even when pricing fails and the error is shown.
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Binds the grid goods picker (with sfBarcode_aaItemSelected as its callback), the unit
        /// column and the header combos. Both dates default to now and the item tab is shown first.
        /// </summary>
        protected override void Setupform()
        {
            PosEditor.ComboGrid_MaHangGiaBan(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
            PosEditor.ComboMaster_MaNVLap(cboMaNVLap);
            PosEditor.ComboMaster_MaNV(cboMaNVKD);
            PosEditor.ComboMaster_KhachHang(cboMaKH);
            PosEditor.ComboMaster_BangGiaBan(cboMaBG);
            PosEditor.ComboMaster_MaDA(cboMaDA);
            PosEditor.ComboThueSuat(cboThueSuat);

            dtpNgayLap.Value = DateTime.Now;
            dtpNgayGiao.Value = DateTime.Now;

            tabFormInfo.SelectedTab = this.tabPageInfo;
        }

        /// <summary>
        /// Reads the payment schedule stored for Entity.ID1 into gDotTT. Each mode method calls
        /// this, so the schedule is reloaded on every mode change. Drawing is restored in finally
        /// even if the read fails.
        /// </summary>
        private void LoadDieuKhoanThanhToan()
        {
            gDotTT.Redraw = false;
            try
            {
                var t = PosHopDong.GetDKThanhToan(Entity.ID1);
                gDotTT.DataSource = t;

                gDotTT.SetFormatGrid();
            }
            finally
            {
                gDotTT.Redraw = true;
            }
        }

        /// <summary>
        /// Needs a loaded header row at index 0. Fills delivery-address suggestions from the stored
        /// customer and loads the attachments of strID1.
        /// </summary>
        void SetDataControl()
        {
            var row = Entity.dtInfo.Rows[0];

            var suggest = DanhMucs.GetListDCGiaoHang(Fields.ToText(row["MaKH"], ""));
            this.txtDcGiaoHang.AddSuggestSource(suggest);
            atuAttachment.LoadChungTu(strID1);
        }

        /// <summary>
        /// The creator combo stays disabled and both header groups stay enabled whatever IsEnable
        /// is. Only the add-row and receipt-menu buttons follow it.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            grpLeft.Enabled = true;
            grpRight.Enabled = true;
            QuickButtonEnabled("btnAddRow", IsEnable);

            QuickButtonEnabled("btnMenuBottom", IsEnable);
        }

        /// <summary>
        /// Collects every failing rule into one message, which is empty when all pass. Focus goes
        /// to the first failing field in check order: 1 number, 3 customer, 4 delivery date, 5
        /// price list.
        /// </summary>
        private String CheckDataBeforeSave()
        {
            string strMessage = "";
            int eFocusIndex = 0;

            if (txtID2.IsEmpty && txtID2.AllowEdit) // an auto-numbered (read-only) box gets its number at the save
            {
                strMessage += "Chưa nhập mã hợp đồng.\r\n";
                if (eFocusIndex == 0) eFocusIndex = 1;
            }
            string mess = "";
            // IsValidNhapMa fills mess with the reason the typed number is refused.
            if (txtID2.IsValidNhapMa(ref mess) == false)
            {
                strMessage += "Mã hợp đồng " + mess + "\r\n";
                if (eFocusIndex == 0) eFocusIndex = 1;
            }

            if (cboMaKH.IsEmpty)
            {
                strMessage += "Chưa chọn người mua (khách hàng).\r\n";
                if (eFocusIndex == 0) eFocusIndex = 3;
            }

            // Check dữ liệu mặt hàng có rỗng thì check 
            if (g.Table.Rows.Count <= 0) strMessage += "Lưới dữ liệu không có chi tiết.";

            if (dtpNgayGiao.IsEmpty)
            {
                strMessage += "Ngày Giao không được để trống.";
                if (eFocusIndex == 0) eFocusIndex = 4;
            }
            if (cboMaBG.IsEmpty)
            {
                strMessage += "Chưa chọn bảng giá bán.\r\n";
                if (eFocusIndex == 0) eFocusIndex = 5;
            }

            switch (eFocusIndex)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaNVLap.Focus();
                    break;
                case 3:
                    cboMaKH.Focus();
                    break;
                case 4:
                    dtpNgayGiao.Focus();
                    break;
                case 5:
                    cboMaBG.Focus();
                    break;
            }

            return strMessage;
        }
        /// <summary>
        /// Stamps the header as not cancelled with type PHD. Each accessible item row gets the
        /// contract key and cancel flag, and TenHang2 gets a copy of TenHang. Payment rows get the
        /// same key and type, and the creator is set only on rows that changed. Rows that CanAccess
        /// rejects are skipped.
        /// </summary>
        private void GetDataForSave()
        {
            var LoaiCT = "PHD";

            Entity.dtInfo.Rows[0]["Huy"] = 0;
            Entity.dtInfo.Rows[0]["LoaiCT"] = LoaiCT;
            foreach (DataRow row in g.Table.Rows)
            {
                if (DataUtil.CanAccess(row) == false) continue;
                row["ID1"] = strID1;
                row["Huy"] = 0;
                CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, row));
            }

            // Moving focus off the grids lets a payment cell still being edited finish before its
            // rows are read.
            txtGhiChu.Focus();
            foreach (DataRow row in gDotTT.Table.Rows)
            {
                if (DataUtil.CanAccess(row) == false) continue;

                row["ID"] = strID1;
                row["LoaiKHTT"] = LoaiCT;

                if (DataUtil.HasChange(row))
                {
                    row["MaNVLap"] = cboMaNVLap.SelectedValue;
                }
            }
        }

        /// <summary>
        /// The payment table is taken before GetDataForSave fills keys into it. Header, items and
        /// schedule are then written in that order through the same executor.
        /// </summary>
        protected override void Save(WelteRex.DbExecutor db)
        {
            var t1 = gDotTT.Table;

            GetDataForSave();

            db.UpdateTable("select * from S09T_HopDong_INFO", Entity.dtInfo);
            db.UpdateTable("Select * from S09T_HopDong_ITEM", g.Table);
            db.UpdateTable("select * from S00T_KeHoacTT", t1);
        }

        /// <summary>
        /// Sums the grid's TienCK and ThanhTien into the footer. Example: ThanhTien 900,000 at rate
        /// 10 gives tax 90,000 and total 990,000. With no rate, the current tax box value is added
        /// as is.
        /// </summary>
        protected override void TinhTongTien()
        {
            DataTable t = g.Table;

            txtTienCK.NumValue = DataUtil.Sum_Col(t, "TienCK");
            txtTienHang.NumValue = DataUtil.Sum_Col(t, "ThanhTien");

            if (!cboThueSuat.IsEmpty)
            {
                txtTienThue.NumValue = txtTienHang.NumValue * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100;
            }

            // The grand total is the goods total (ThanhTien, already net of discount) plus tax.
            txtTongTien.NumValue = txtTienHang.NumValue + txtTienThue.NumValue;
        }

        /// <summary>
        /// A new line starts with zero quantity, price, discount and amounts, STTien false and this
        /// contract's key. Errors are logged, not shown.
        /// </summary>
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g[e.Row, "SoLuong"] = 0;
                g[e.Row, "DonGia"] = 0;
                g[e.Row, "STCK"] = 0;
                g[e.Row, "CK"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "STTien"] = false;
                g[e.Row, "ID1"] = strID1;
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Group node rows are not recalculated. The edited column decides the step: quantity or
        /// price recompute TienCK from CK%, CK recomputes TienCK, and TienCK back-computes CK%. Any
        /// of these then rebuilds the line amount.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (g.Rows[g.Row].IsNode)
            {
                return;
            }
            try
            {
                string strColName = g.Cols[e.Col].Name;

                double dSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0),
                    dDonGia = Fields.ToDouble(g.GetValue("DonGia"), 0),
                    dCK = Fields.ToDouble(g.GetValue("CK"), 0),
                    dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);

                var hasChange = false;

                if (StringUtils.IsEqual("SoLuong", strColName) || StringUtils.IsEqual("DonGia", strColName))
                {
                    if (StringUtils.IsEqual("DonGia", strColName))
                    {
                        // GiaTruoc keeps the last typed price beside DonGia.
                        g[e.Row, "GiaTruoc"] = g[e.Row, "DonGia"];
                    }
                    dTienCK = CapNhatTienCK(false);

                    hasChange = true;
                }
                else if (StringUtils.IsEqual("CK", strColName))
                {
                    CapNhatTienCK(true);

                    hasChange = true;
                }
                else if (StringUtils.IsEqual("TienCK", strColName))
                {
                    CapNhatCK();

                    hasChange = true;
                }
                else if (CoreCols.Is("ThanhTien", strColName))
                {
                    // A typed line amount that differs is flagged STTien and totals are refreshed.
                    // hasChange stays false, so CapNhatThanhTienRow does not overwrite it here.
                    double d = Fields.ToDouble(g[g.Row, "ThanhTien"], 0);
                    if (d != dSoLuong * dDonGia - dCK)
                    {
                        g[g.Row, "STTien"] = true;
                        TinhTongTien();
                    }
                }

                // The shared helpers run on every edit. Each returns true when it changed values
                // that need the line amount rebuilt.
                PosUIHelper.CW_GridAfterEdit(g, strColName);

                if (PosGiaCongs.HopDong_UpdateSoLuongM2(g, strColName))
                {
                    hasChange = true;
                }

                if (PosGiaCongs.UpdateDonGiaTong(g, strColName, "DonGia"))
                {
                    hasChange = true;
                }

                // CapNhatThanhTienRow resets STTien and rewrites ThanhTien, so a typed amount is
                // replaced after any later quantity, price or discount edit.
                if (hasChange)
                {
                    CapNhatThanhTienRow();
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {

            }
        }
        /// <summary>
        /// TienCK = round(SL × DG × CK / 100) to whole units; 3 × 120,000 at 5 gives 18,000.
        /// Math.Round rounds halves to even, so 12.5 becomes 12. STCK records whether CK% was typed
        /// (true) or came from a quantity or price edit.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            double dCK = Fields.ToDouble(g.GetValue("CK"), 0),
                dSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0),
                dDonGia = Fields.ToDouble(g.GetValue("DonGia"), 0);
            g[g.Row, "STCK"] = isSuaCK;
            var dTienCK = Math.Round(dSoLuong * dDonGia * dCK / 100);
            g[g.Row, "TienCK"] = dTienCK;

            return dTienCK;
        }

        /// <summary>
        /// Back-computes CK% = TienCK × 100 / (SL × DG) to one decimal. TienCK 25,000 on 2 ×
        /// 100,000 gives 12.5. When SL × DG is 0 the rate is left unchanged. STCK becomes false
        /// because the amount, not the rate, was typed.
        /// </summary>
        private double CapNhatCK()
        {
            double dCK = Fields.ToDouble(g.GetValue("CK"), 0),
                dSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0),
                dDonGia = Fields.ToDouble(g.GetValue("DonGia"), 0),
                dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            //Công thức tính Ck%: CK% = Tiền CK/(số lượng * Đơn giá)
            if (dSoLuong * dDonGia != 0)
            {
                double dCKNew = Math.Round(dTienCK * 100 / (dSoLuong * dDonGia), 1);
                if (dCK != dCKNew) g.SetValue("CK", dCKNew);
                g[g.Row, "STCK"] = false;
                dCK = dCKNew;
            }
            return dCK;
        }
        /// <summary>
        /// Per-set amount = round(SL × DG − TienCK), stored in ThanhTien1Bo. ThanhTien multiplies
        /// it by SoLuong1Bo, where 0 or less counts as 1. SL 2, DG 50,000, TienCK 10,000 and
        /// SoLuong1Bo 3 give 90,000 and 270,000. Totals are then refreshed.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            double dSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0),
                dDonGia = Fields.ToDouble(g.GetValue("DonGia"), 0),
                dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);

            var dThanhTien = Math.Round(dSoLuong * dDonGia - dTienCK);

            CoreCols.SetValue("ThanhTien1Bo", g, dThanhTien);

            double soLuong1Bo = Fields.ToDouble(g.GetValue("SoLuong1Bo"), 0);
            if (soLuong1Bo <= 0) soLuong1Bo = 1;
            // Mặt hàng mới bằng 0, sửa SL=1, DG=28000, xóa đi nhập lại số lượng = 1 thì không nhảy ra đơn giá
            // Set lại để có phép tính trùng thì lưới tính tiền được
            g[g.Row, "STTien"] = false;
            g[g.Row, "ThanhTien"] = dThanhTien * soLuong1Bo;

            TinhTongTien();
        }
        /// <summary>
        /// Goods picker callback. A null pick is ignored. The picked code goes to the open editor,
        /// MaHang and MaBienThe, together with its name and unit code and name.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            g.Editor.Text = Fields.ToText(CoreCols.GetString("Code", dr), "");
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("Code", dr);
            g[g.Row, "MaBienThe"] = CoreCols.GetString("Code", dr);
            string s = CoreCols.GetString("DVT", dr);
            g[g.Row, "MaDVT"] = s;
            g[g.Row, "TenDVT"] = PosUIHelper.GetTenDVT(s);
            // The line takes the price that the goods cell lists for it, the one of the price list in
            // the box, and its amounts follow as after a typed price.
            if (dr.Table.Columns.Contains("GiaBanSi"))
            {
                g[g.Row, "DonGia"] = Fields.ToDouble(dr["GiaBanSi"], 0);
                // g.Row must still be the edited line, because the recalculation reads the current
                // row through g.GetValue.
                g_AfterEdit(g, new C1.Win.C1FlexGrid.RowColEventArgs(g.Row, g.Cols.IndexOf("DonGia")));
            }

            // Editing then moves to the quantity cell.
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
        }

        /// <summary>
        /// Lists are populated before OnLoadRef so values the opener sets land on filled combos.
        /// The creator defaults to the current user, and attachments and schedule are read for
        /// strID1.
        /// </summary>
        protected override void NewMode()
        {
            SysList.Populate(this);

            OnLoadRef?.Invoke(this);

            txtTenHD.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            atuAttachment.LoadChungTu(strID1);

            LoadDieuKhoanThanhToan();
        }

        /// <summary>
        /// Stored contracts show their number locked; the rest of the header comes from the loaded
        /// row.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();

            txtID2.AllowEdit = false;

            cboMaBG.SelectedValue = cboMaBG.SelectedValue;

            LoadDieuKhoanThanhToan();
        }

        /// <summary>
        /// Same setup as read-only, with focus on the name box.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();

            txtID2.AllowEdit = false;
            txtTenHD.Focus();

            LoadDieuKhoanThanhToan();
        }

        /// <summary>
        /// Shows the two receipt commands under the toolbar button that was clicked.
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// At most one receipt is opened per contract. If one exists, a warning appears and it
        /// opens read-only. Otherwise a new cash receipt fills itself from the header row and
        /// customer name through OnLoadPhieuThu.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            var ret = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (string.IsNullOrEmpty(ret.ID1) == false)
            {
                Msg.Warning("Đã lập phiếu thu cho hợp đồng này");

                var f = new S05F_PhieuThuTien_TTH(ret.ID1, "TM");
                f.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(f, false);
                return;
            }

            var TenKH = this.cboMaKH.SelectedName;
            var fPT = new S05F_PhieuThuTien_TTH("", "TM");
            fPT.OnLoadPhieuThu = f => f.FromDonHangThuTM(TenKH, Entity.dtInfo.Rows[0]);
            MainUI.OpenForm(fPT);
        }

        /// <summary>
        /// Same check as the cash command; a new receipt here is created as type NH.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            var ret = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (string.IsNullOrEmpty(ret.ID1) == false)
            {
                Msg.Warning("Đã lập phiếu thu cho hợp đồng này");

                var f = new S05F_PhieuThuTien_TTH(ret.ID1, "TM");
                f.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(f, false);
                return;
            }

            var MaKH = this.cboMaKH.SelectedValue;
            var TenKH = this.cboMaKH.SelectedName;

            var fPT = new S05F_PhieuThuTien_TTH("", "NH");
            fPT.OnLoadPhieuThu = f => f.FromDonHangThuTM(TenKH, Entity.dtInfo.Rows[0]);
            MainUI.OpenForm(fPT);
        }

        #region Đọc file Excel
        /// <summary>
        /// Runs the import while the form is blocked.
        /// </summary>
        private void OnReadExcel(XlsxReader reader)
        {
            UIBlock.Block(this, () => ProcessReader(reader));
        }

        /// <summary>
        /// Marshals to the UI thread with Invoke because it changes controls and grid data. Sheet
        /// rows are read in order: a header row rebuilds the column map, a stop row ends the loop,
        /// group and ignored rows are skipped, and every other row becomes an item carrying this
        /// contract's key. In finally the grid is formatted, a positive tax rate found in the sheet
        /// is selected and totals are rebuilt.
        /// </summary>
        private void ProcessReader(XlsxReader reader)
        {
            Invoke(new MethodInvoker(() =>
            {
                var c = new ColHopDong();

                try
                {
                    g.Redraw = false;

                    g.ClearRows();

                    var t = g.Table;
                    if (IsNewForm)
                    {
                        // Only new forms drop existing item rows, so an edited contract appends
                        // imported rows to its table.
                        t.Clear();
                    }

                    var Rows = reader.GetRows();
                    // iRow starts at 1 and is increased before use, so the first sheet row is
                    // checked as 2.
                    int iRow = 1;

                    while (Rows.Count > 0)
                    {
                        var row = Rows.Dequeue();
                        iRow++;

                        if (c.IsHeader(row, iRow))
                        {
                            c = ColHopDong.Parse(reader, row.Start.Row);
                            c.Prepare();
                            continue;
                        }

                        if (c.ShouldStop(row, iRow))
                        {
                            break;
                        }

                        if (c.IsGroup(row, iRow))
                        {
                            continue;
                        }

                        if (c.Ignore(row, iRow))
                        {
                            continue;
                        }

                        var drNew = t.NewRow();
                        drNew["ID1"] = strID1;

                        c.UpdateRow(row, iRow, drNew);

                        t.Rows.Add(drNew);
                    }

                }
                finally
                {
                    FormatGrid();
                    var thueSuat = c.FindThueSuat(reader);
                    if (thueSuat > 0)
                    {
                        cboThueSuat.SelectedValue = thueSuat.ToString();
                    }
                    TinhTongTien();
                }

                // EndImport runs only when the loop and finally completed without an exception.
                c.EndImport();

            }));
        }

        #endregion

        /// <summary>
        /// Adds export-only columns when missing. TenCongTrinh becomes "code - name" of the
        /// project, HangMuc the description and TyLeVAT the rate. The customer name is filled only
        /// when blank. Contact phone and address come from the customer record, and the contact
        /// person too when the box is blank.
        /// </summary>
        private void FillRowInfo(DataRow rowInfo)
        {
            var t = rowInfo.Table;
            DataUtil.AddColumn(t, "TenCongTrinh");
            DataUtil.AddColumn(t, "HangMuc");
            DataUtil.AddColumn(t, "SDTNguoiLienHe");
            DataUtil.AddColumn(t, "DiaChiNguoiLienHe");
            DataUtil.AddColumn(t, "TyLeVAT", typeof(double));

            rowInfo["TenCongTrinh"] = cboMaDA.SelectedValue + " - " + cboMaDA.aaValueName;
            rowInfo["HangMuc"] = txtGhiChu.Text;
            rowInfo["TyLeVAT"] = Fields.ToDouble(cboThueSuat.aaValueName, 0);

            if (string.IsNullOrEmpty(CoreCols.GetString(Cols.TenKH, rowInfo)))
            {
                CoreCols.SetValue(Cols.TenKH, rowInfo, cboMaKH.aaValueName);
            }

            var rowKH = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));

            if (rowKH != null)
            {
                rowInfo["SDTNguoiLienHe"] = rowKH["SDTNguoiLienHe"];
                rowInfo["DiaChiNguoiLienHe"] = rowKH["DiaChiNguoiLienHe"];
                if (this.txtNguoiLienHe.IsEmpty)
                {
                    rowInfo["NguoiLienHe"] = rowKH["NguoiLienHe"];
                }
            }
        }

        /// <summary>
        /// Opens a search window over S09S_GetList_BaoGia with customer, group, store, project,
        /// staff, branch and department filters, and hidden Huy 0 and Type 0. Its detail pane lists
        /// item rows with unit names, and choosing a document calls FromBaoGia.
        /// </summary>
        private void btnTimBaoGia_Click(object sender, EventArgs e)
        {
            var def = ReportDef.New("")
                .WithStore("S09S_GetList_BaoGia")
                .WithGrid("S09F_BKBaoGia.g")
                .WithSystemParam()
                .ComboMaKH()
                .ComboNhomKH()
                .ComboKhoHang()
                .ComboDuAn()
                .ComboNVLapPhieu()
                .ComboChiNhanh()
                .ComboBoPhan()
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, 0)
            ;

            var f = new SearchChungTu(new SearchRequest
            {
                ReportMaster = def,
                GridDetailName = "S09F_PhieuBaoGia.g",
                GetDetail = (ctx, ID1) => Db.QueryReturnTable($@"select a.*,b.TenDVT 
    from S09T_HopDong_ITEM a
        left join S00T_DonViTinh b on a.MaDVT = b.MaDVT where a.ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg),
                OnSelected = ctx =>
                {
                    FromBaoGia(ctx.ID1, ctx.ID2);
                }
            });

            f.Owner = this;
            f.Show();
        }

        /// <summary>
        /// Records the chosen document's keys on the header and removes the current item rows. It
        /// then reads that document's header and items, with unit columns, by ID1 and hands them to
        /// PopulateFromRef.
        /// </summary>
        public void FromBaoGia(string ID1, string ID2)
        {
            CoreCols.SetValue(Cols.ID1Ref, Entity.dtInfo.Rows[0], ID1);
            CoreCols.SetValue(Cols.ID2Ref, Entity.dtInfo.Rows[0], ID2);

            DataUtil.RemoveRows(g.Table);

            var dtRefInfo = Db.QueryReturnTable("select * from S09T_HopDong_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            var dtRefItem = Db.QueryReturnTable($@"select a.*,c.ID2,DVT=b.MaDVT,b.TenDVT 
from dbo.S09T_HopDong_ITEM a
left join S00T_DonViTinh b on a.MaDVT = b.MaDVT
join dbo.S09T_HopDong_INFO c on a.ID1 = c.ID1
where a.ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);

            PopulateFromRef(dtRefInfo, dtRefItem, ID1, ID2);
        }

        /// <summary>
        /// When a header row exists, it copies customer, tax, staff, note, delivery address and
        /// project into the controls, and the reference keys from it. Item rows are copied except
        /// ID, ID1 and ID2, so new rows keep their own keys. Each gets the item code in three code
        /// columns, the unit from the DVT alias, the reference keys and the source line ID.
        /// Formatting and totals run in finally.
        /// </summary>
        private void PopulateFromRef(DataTable dtRefInfo, DataTable dtRefItem, string MaHD, string MaHD2)
        {
            g.Redraw = false;
            try
            {
                if (dtRefInfo.Rows.Count > 0)
                {
                    var rRefInfo = dtRefInfo.Rows[0];

                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, rRefInfo);
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, rRefInfo);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, rRefInfo);
                    cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, rRefInfo);

                    cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, rRefInfo);
                    txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, rRefInfo);
                    txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, rRefInfo);
                    cboMaDA.SelectedValue = CoreCols.GetString(Cols.MaDA, rRefInfo);

                    CoreCols.SetValue(Cols.ID1Ref, Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID1, rRefInfo));
                    txtID2Ref.Text = CoreCols.GetString(Cols.ID2, rRefInfo);
                }

                var cRef = DataUtil.GetColumns(dtRefItem);
                cRef.Remove("ID");
                cRef.Remove("ID1");
                cRef.Remove("ID2");

                var cCopy = cRef;

                var id1Ref = CoreCols.GetString(Cols.ID1Ref, Entity.dtInfo.Rows[0]);
                var id2Ref = txtID2Ref.Text;

                var t = g.Table;

                foreach (DataRow r in dtRefItem.Rows)
                {
                    var rNew = t.NewRow();

                    DataUtil.CopyRow(r, rNew, cCopy);

                    var MaHang = Fields.ToText(r["MaHang"], "");

                    CoreCols.SetValue("MaBarCode", rNew, MaHang);
                    CoreCols.SetValue(Cols.MaHang, rNew, MaHang);
                    CoreCols.SetValue(Cols.MaHang2, rNew, MaHang);

                    rNew["MaDVT"] = r["DVT"];

                    rNew[Cols.ID1Ref] = id1Ref;
                    rNew[Cols.ID2Ref] = id2Ref;

                    rNew["IDItemReft"] = CoreCols.GetString(Cols.ID, r);

                    t.Rows.Add(rNew);
                }
            }
            finally
            {
                FormatGrid();
                TinhTongTien();
            }
        }

        #region Điều khoản thanh toán


        /// <summary>
        /// Numbers a new installment one above the row before; 3 gives 4. The first data row (row 1
        /// or less) gets 1. Errors are ignored.
        /// </summary>
        private void GDotTT_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                int dotTT0 = e.Row <= 1 ? 0 : Fields.ToInt(gDotTT[e.Row - 1, "DotTT"], 0);

                var dotTT = dotTT0 + 1;

                BindDotTT(dotTT);
            }
            catch
            {

            }
        }

        /// <summary>
        /// A typed installment number rebuilds its code and name.
        /// </summary>
        private void GDDotTT_AfterEdit(object sender, RowColEventArgs e)
        {
            string strColName = gDotTT.Cols[e.Col].Name;

            if (CoreCols.Is("DotTT", strColName))
            {
                var dotTT = CoreCols.GetInt("DotTT", gDotTT);
                BindDotTT(dotTT);
            }
        }

        /// <summary>
        /// Đặt lại thông tin theo đợt thanh toán
        /// </summary>
        private void BindDotTT(int dotTT)
        {
            // Installment 2 gives MaKHTT "Dot2" and TenKHTT_V "Đợt 2"; 0 or less leaves both
            // empty.
            CoreCols.SetValue("DotTT", gDotTT, dotTT);
            CoreCols.SetValue("MaKHTT", gDotTT, dotTT <= 0 ? "" : $"Dot{dotTT}");
            CoreCols.SetValue("TenKHTT_V", gDotTT, dotTT <= 0 ? "" : $"Đợt {dotTT}");
        }

        /// <summary>
        /// A negative installment number is refused and the editor is closed.
        /// </summary>
        private void GDotTT_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            string strColName = gDotTT.Cols[e.Col].Name;

            if (CoreCols.Is("DotTT", strColName))
            {
                var dotTT = CoreCols.GetInt("DotTT", gDotTT);
                if (dotTT < 0)
                {
                    e.Cancel = true;
                    gDotTT.FinishEditing(true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Nothing is deleted when the current row has no variant code. Otherwise the selected rows
        /// are removed and totals are rebuilt through the callback.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            var strMaBT = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(strMaBT)) return;

            g.CallDeleteRows(TinhTongTien);
        }

        /// <summary>
        /// Adds a line under the current group and rebuilds totals.
        /// </summary>
        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            PosGiaCongs.AddNewRowUnderGroup(g, TinhTongTien, false);
        }

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. It also wires the item grid's AfterEdit and AfterAddRow, the three
        /// gDotTT events, the tax, price-list and customer combos, and both receipt menu items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S09F_PhieuHopDong));
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtTenHD = new PrineVo.SydaraTextBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.txtDcGiaoHang = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.cboMaNVKD = new PrineVo.SydaraComboBox();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.dtpNgayGiao = new PrineVo.DateEditor();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.pageDieuKhoanThanhToan = new MetroFramework.Controls.MetroTabPage();
            this.gDotTT = new PrineVo.AdaGrid();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.pageDieuKhoanThanhToan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gDotTT)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTienCoc);
            this.pnlBottom.Location = new System.Drawing.Point(1, 637);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Controls.Add(this.pageDieuKhoanThanhToan);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 168);
            this.tabFormInfo.SelectedIndex = 2;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 467);
            this.tabFormInfo.Controls.SetChildIndex(this.pageDieuKhoanThanhToan, 0);
            this.tabFormInfo.Controls.SetChildIndex(this.tabPageMore, 0);
            this.tabFormInfo.Controls.SetChildIndex(this.tabPageInfo, 0);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 425);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtTenKH);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.atuAttachment);
            this.tabPageMore.Controls.Add(this.txtDienThoai);
            this.tabPageMore.Controls.Add(this.txtNguoiLienHe);
            this.tabPageMore.Controls.Add(this.txtDiaChi);
            this.tabPageMore.Controls.Add(this.txtDcGiaoHang);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.cboMaNVKD);
            this.tabPageMore.Controls.Add(this.dtpNgayGiao);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 425);
            // 
            // g
            // 
            this.g.AllowFiltering = true;
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.g.Size = new System.Drawing.Size(1233, 428);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(209, 48);
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(32, 32);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(208, 22);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(208, 22);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Location = new System.Drawing.Point(6, 35);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(419, 24);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 130;
            this.cboThueSuat.aaLabel = "Thuế suất";
            this.cboThueSuat.aaLabelWidth = 100;
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.BackColor = System.Drawing.Color.Transparent;
            this.cboThueSuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboThueSuat.Label = "Thuế suất";
            this.cboThueSuat.Location = new System.Drawing.Point(5, 60);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.Size = new System.Drawing.Size(420, 25);
            this.cboThueSuat.TabIndex = 2;
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.Label = "Số Đ/H";
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Location = new System.Drawing.Point(6, 10);
            this.txtID2.Name = "txtID2";
            this.txtID2.Size = new System.Drawing.Size(419, 24);
            this.txtID2.TabIndex = 0;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaCodeWidth = 130;
            this.cboMaBG.aaLabel = "Bảng giá";
            this.cboMaBG.aaLabelWidth = 100;
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBG.Label = "Bảng giá";
            this.cboMaBG.Location = new System.Drawing.Point(5, 86);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(420, 25);
            this.cboMaBG.TabIndex = 4;
            this.cboMaBG.aaItemChanged += new System.EventHandler(this.cboMaBG_aaItemChanged);
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpLeft.Controls.Add(this.cboMaDA);
            this.grpLeft.Controls.Add(this.cboMaKH);
            this.grpLeft.Controls.Add(this.txtTenHD);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Location = new System.Drawing.Point(6, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(788, 117);
            this.grpLeft.TabIndex = 309;
            this.grpLeft.TabStop = false;
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 140;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 100;
            this.cboMaDA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(8, 61);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(774, 25);
            this.cboMaDA.TabIndex = 1509;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 140;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(8, 10);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(774, 25);
            this.cboMaKH.TabIndex = 5;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
            // 
            // txtTenHD
            // 
            this.txtTenHD.aaForeColor = System.Drawing.Color.Black;
            this.txtTenHD.Label = "Tên Đ/H";
            this.txtTenHD.AllowEdit = true;
            this.txtTenHD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenHD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenHD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenHD.BackColor = System.Drawing.Color.White;
            this.txtTenHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenHD.Location = new System.Drawing.Point(9, 36);
            this.txtTenHD.Name = "txtTenHD";
            this.txtTenHD.Size = new System.Drawing.Size(773, 24);
            this.txtTenHD.TabIndex = 8;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Location = new System.Drawing.Point(9, 87);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(773, 24);
            this.txtGhiChu.TabIndex = 9;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpRight.Controls.Add(this.cboThueSuat);
            this.grpRight.Controls.Add(this.cboMaBG);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Location = new System.Drawing.Point(800, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(432, 117);
            this.grpRight.TabIndex = 310;
            this.grpRight.TabStop = false;
            // 
            // txtNguoiLienHe
            // 
            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.aaLabelWidth = 120;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiLienHe.Location = new System.Drawing.Point(10, 31);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.Size = new System.Drawing.Size(768, 24);
            this.txtNguoiLienHe.TabIndex = 317;
            // 
            // txtDcGiaoHang
            // 
            this.txtDcGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.aaLabelWidth = 120;
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDcGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDcGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDcGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtDcGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDcGiaoHang.Location = new System.Drawing.Point(10, 105);
            this.txtDcGiaoHang.Name = "txtDcGiaoHang";
            this.txtDcGiaoHang.Size = new System.Drawing.Size(768, 24);
            this.txtDcGiaoHang.TabIndex = 316;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 130;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(9, 130);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(769, 25);
            this.cboMaNVLap.TabIndex = 312;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Location = new System.Drawing.Point(10, 81);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.Size = new System.Drawing.Size(768, 23);
            this.txtDiaChi.TabIndex = 314;
            // 
            // cboMaNVKD
            // 
            this.cboMaNVKD.aaCodeWidth = 130;
            this.cboMaNVKD.aaLabel = "NV kinh doanh";
            this.cboMaNVKD.aaLabelWidth = 120;
            this.cboMaNVKD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVKD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVKD.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVKD.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVKD.Label = "NV kinh doanh";
            this.cboMaNVKD.Location = new System.Drawing.Point(9, 156);
            this.cboMaNVKD.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVKD.Name = "cboMaNVKD";
            this.cboMaNVKD.Size = new System.Drawing.Size(769, 25);
            this.cboMaNVKD.TabIndex = 313;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.aaLabelWidth = 120;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Location = new System.Drawing.Point(10, 56);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.Size = new System.Drawing.Size(768, 24);
            this.txtDienThoai.TabIndex = 315;
            // 
            // atuAttachment
            // 
            this.atuAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(797, 55);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(419, 126);
            this.atuAttachment.TabIndex = 320;
            // 
            // dtpNgayGiao
            // 
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayGiao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayGiao.BackColor = System.Drawing.Color.White;
            this.dtpNgayGiao.Location = new System.Drawing.Point(797, 3);
            this.dtpNgayGiao.Name = "dtpNgayGiao";
            this.dtpNgayGiao.AllowEdit = true;
            this.dtpNgayGiao.Size = new System.Drawing.Size(228, 24);
            this.dtpNgayGiao.TabIndex = 318;
            this.dtpNgayGiao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1032, 7);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 319;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.aaLabelWidth = 70;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Location = new System.Drawing.Point(263, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.NumValue = 0D;
            this.txtTienHang.Size = new System.Drawing.Size(222, 24);
            this.txtTienHang.TabIndex = 243;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Location = new System.Drawing.Point(962, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.Size = new System.Drawing.Size(259, 24);
            this.txtTongTien.TabIndex = 246;
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.aaLabelWidth = 70;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Location = new System.Drawing.Point(742, 6);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.NumValue = 0D;
            this.txtTienThue.AllowEdit = true;
            this.txtTienThue.Size = new System.Drawing.Size(216, 24);
            this.txtTienThue.TabIndex = 244;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCoc.Label = "Tiền đặt cọc";
            this.txtTienCoc.aaLabelWidth = 90;
            this.txtTienCoc.AllowEdit = true;
            this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCoc.Location = new System.Drawing.Point(15, 6);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.NumValue = 0D;
            this.txtTienCoc.Size = new System.Drawing.Size(232, 24);
            this.txtTienCoc.TabIndex = 245;
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.Label = "Báo giá Ref";
            this.txtID2Ref.aaLabelWidth = 90;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Location = new System.Drawing.Point(807, 26);
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.AllowEdit = true;
            this.txtID2Ref.Size = new System.Drawing.Size(293, 24);
            this.txtID2Ref.TabIndex = 321;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.Color.Black;
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.aaLabelWidth = 120;
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.White;
            this.txtTenKH.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH.Location = new System.Drawing.Point(10, 7);
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.Size = new System.Drawing.Size(768, 24);
            this.txtTenKH.TabIndex = 322;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.aaLabelWidth = 80;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Location = new System.Drawing.Point(504, 6);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.NumValue = 0D;
            this.txtTienCK.Size = new System.Drawing.Size(216, 24);
            this.txtTienCK.TabIndex = 248;
            // 
            // pageDieuKhoanThanhToan
            // 
            this.pageDieuKhoanThanhToan.Controls.Add(this.gDotTT);
            this.pageDieuKhoanThanhToan.HorizontalScrollbarBarColor = true;
            this.pageDieuKhoanThanhToan.HorizontalScrollbarHighlightOnWheel = false;
            this.pageDieuKhoanThanhToan.HorizontalScrollbarSize = 10;
            this.pageDieuKhoanThanhToan.Location = new System.Drawing.Point(4, 38);
            this.pageDieuKhoanThanhToan.Name = "pageDieuKhoanThanhToan";
            this.pageDieuKhoanThanhToan.Size = new System.Drawing.Size(1228, 425);
            this.pageDieuKhoanThanhToan.TabIndex = 2;
            this.pageDieuKhoanThanhToan.Text = "Điều khoản T.Toán";
            this.pageDieuKhoanThanhToan.VerticalScrollbarBarColor = true;
            this.pageDieuKhoanThanhToan.VerticalScrollbarHighlightOnWheel = false;
            this.pageDieuKhoanThanhToan.VerticalScrollbarSize = 10;
            // 
            // gDotTT
            // 
            this.gDotTT.aaColNotNull = "MaKHTT,SoTienTT,TyLeTT";
            this.gDotTT.AllowAddNew = true;
            this.gDotTT.AllowDelete = true;
            this.gDotTT.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gDotTT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gDotTT.AutoClipboard = true;
            this.gDotTT.BackColor = System.Drawing.Color.White;
            this.gDotTT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gDotTT.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gDotTT.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gDotTT.EditorText = "";
            this.gDotTT.ExtendLastCol = true;
            this.gDotTT.Font = new System.Drawing.Font("Arial", 10F);
            this.gDotTT.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDotTT.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gDotTT.Location = new System.Drawing.Point(2, 3);
            this.gDotTT.Name = "gDotTT";
            this.gDotTT.Rows.DefaultSize = 24;
            this.gDotTT.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn)));
            this.gDotTT.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gDotTT.ShowCellLabels = true;
            this.gDotTT.Size = new System.Drawing.Size(1224, 418);
            this.gDotTT.TabIndex = 2;
            this.gDotTT.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.GDDotTT_AfterEdit);
            this.gDotTT.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.GDotTT_ValidateEdit);
            this.gDotTT.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.GDotTT_AfterAddRow);
            // 
            // S09F_PhieuHopDong
            // 
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S09F_PhieuHopDong";
            this.Text = "HỢP ĐỒNG";
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.pageDieuKhoanThanhToan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gDotTT)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
