/*
 * Edits, totals, saves, voids and prints a retail sales invoice. Edits to a line in g (unit,
 * quantity, price, discount percent or amount, gift flag) first recompute that line's amounts, and
 * then TinhTongTien rolls the lines into the header totals: goods value, line and header discount,
 * tax, grand total and change due. Before a save, CheckDataBeforeSave validates the invoice and
 * fills in missing warehouses. Save then stamps the header and item rows through GetDataForSave
 * and writes both tables with the executor it is given. NewMode, EditMode and ReadOnlyMode choose
 * which controls and buttons can be used, and PrintBC builds the header, item and company tables,
 * adds a bank QR payload, then previews or prints.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.BankQr;
using PrineVo.Controls;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using C1.Win.C1FlexGrid;
using FastReport;
using FastReport.Data;
using Microsoft.VisualBasic;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBanLe : MetroFramework.Forms.MetroForm, IFormAddTap, IFormEdit
    {
        #region khoi tao
        #region setup comboEditor

        private void SetupEditor()
        {
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboGrid("TenDVT",
                cbo =>
                {
                    cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
                    cbo.WithHeaderWidth("Mã ĐVT|Tên ĐVT", "150|150");
                    cbo.OnSelectedItem = dr =>
                       {
                           g.EditorText = CoreCols.GetString("Name", dr);
                           string maDVT = CoreCols.GetString("Code", dr);
                           CoreCols.SetValue("MaDVT", g, maDVT);
                           // The price is read again for the chosen unit, because LayDonGia_TheoBG
                           // takes the item, the unit and mabg.
                           double donGiaBan = PosBanHangs.LayDonGia_TheoBG(CoreCols.GetString(Cols.MaHang, g), maDVT, mabg);
                           CoreCols.SetValue("GiaBan", g, donGiaBan);
                           double sl = CoreCols.GetDouble("SoLuong", g);
                           double ck = CoreCols.GetDouble("CK", g);
                           double ck2 = CoreCols.GetDouble("CK2", g);
                           // CK2 applies to what is left after the CK discount. Example: sl 2,
                           // price 50,000, CK 10 gives TienCK 10,000. CK2 5 then gives TienCK2
                           // (100,000 − 10,000) × 5 / 100 = 4,500, and ThanhTien 85,500.
                           double tienck = (sl * donGiaBan * ck / 100).RoundSoTien();
                           CoreCols.SetValue("TienCK", g, tienck);
                           CoreCols.SetValue("TienCK2", g, ((sl * donGiaBan - tienck) * ck2 / 100).RoundSoTien());
                           // ThanhTien here subtracts TienCK and TienCK2 and is not rounded, while
                           // g_AfterEdit subtracts a CK2 amount computed on the full value.
                           CoreCols.SetValue("ThanhTien", g, sl * donGiaBan - tienck - CoreCols.GetDouble("TienCK2", g));
                           CoreCols.SetValue("TienHang", g, (sl * donGiaBan).RoundSoTien());
                           // Header totals are recomputed after each unit change, so the footer
                           // follows the new line amounts.
                           cbo.ResetSelected();
                           TinhTongTien();
                       };
                },
                cbo =>
                {
                    cbo.AddParams("@MaHang", SqlDbType.NVarChar, CoreCols.GetString("MaHang", g));
                    cbo.LoadData(true);
                });
        }

        #endregion
        #endregion

        #region HAM XU LY

        /// <summary>
        /// Copies the footer totals into Entity.drInfo. TongTien is stored as a string formatted
        /// with FormatNumThanhTien, while the other fields take numeric values.
        /// </summary>
        private void GetDataControl()
        {
            DataRow drInfo = Entity.drInfo;
            drInfo["TienHang"] = txtTienHang.NumValue;
            drInfo["CK"] = this.txtCK.NumValue;
            drInfo["TienCK"] = txtTienCK.NumValue;
            drInfo["TienCKMaster"] = txtTienCKMaster.NumValue;
            drInfo["ThueSuat"] = this.cboThueSuat.SelectedValue;
            drInfo["TienThue"] = txtTienThue.NumValue;
            drInfo["TongTien"] = Strings.Format(this.txtTongTien.Text.ToDouble(0), ThamSoHeThong.FormatNumThanhTien);
            // TienKhachDua and TienTraLai are written only when dtInfo has those columns.
            // Assigning to a column a DataRow lacks would throw.
            if (Entity.dtInfo.Columns.IndexOf("TienKhachDua") >= 0)
            {
                drInfo["TienKhachDua"] = txtTienKhachDua.NumValue;
            }
            if (Entity.dtInfo.Columns.IndexOf("TienTraLai") < 0) return;
            drInfo["TienTraLai"] = txtTienTraLai.NumValue;
        }
        /// <summary>
        /// Applies IsEnable to the whole form and then overrides single controls. Computed totals
        /// stay read-only in every mode, and TienCKMaster is editable only when ApTheoTyLeCKMaster
        /// is false, whatever IsEnable is. btnLuu copies btnF4 here, but the mode methods call
        /// EnableButton afterwards, and that sets btnLuu.Enabled again.
        /// </summary>
        private void EnableControl(bool IsEnable)
        {
            this.tabInfo.SelectedIndex = 0;
            UIForms.Enable_Control(IsEnable, this);
            txtCK.AllowEdit = IsEnable;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            cboMaNVLap.Enabled = false;
            this.btnLuu.Enabled = this.btnF4.Enabled;
            this.btnLuu.Visible = this.btnF4.Visible;
            this.btnIn.Visible = this.btnF4.Visible;
            txtTienHang.AllowEdit = false;
            this.txtTongTien.ReadOnly = true;
            txtTienCK.AllowEdit = false;
            txtTienKhachDua.AllowEdit = IsEnable;
            txtTienTraLai.AllowEdit = false;
            txtTienThue.AllowEdit = false;

            // When the invoice has an ID2, the form caption shows it.
            if (!string.IsNullOrEmpty(Entity.ID2))
            {
                this.Text = Entity.ID2;
                this.Refresh();
            }

            txtDiemTichLuy.AllowEdit = false;
            txtMucChietKhau.AllowEdit = false;
            txtMaTheVip.AllowEdit = IsEnable;
            lblUser.Text = CurrentUser.DisplayUser;
        }
        /// <summary>
        /// btnF2 follows Entity.IsViewMode rather than a parameter. btnLuu and btnDeleteRow follow
        /// Save together with btnF4, txtMaHang1 stays editable in every mode, and chkKhoaSo is
        /// always disabled.
        /// </summary>
        private void EnableButton(bool Edit, bool addNew, bool Save, bool Del, bool Print, bool thevip, bool Kmai)
        {
            this.btnF2.Enabled = Entity.IsViewMode;
            this.btnF3.Enabled = addNew;
            this.btnF4.Enabled = Save;
            this.btnLuu.Enabled = Save;
            this.btnF5.Enabled = Del;
            this.btnKMai.Enabled = Kmai;
            this.btnDeleteRow.Enabled = Save;
            chkKhoaSo.Enabled = false;
            this.txtSoLuong1.AllowEdit = Save;
            txtMaHang1.AllowEdit = true;
            this.btnIn.Enabled = Print;
        }
        /// <summary>
        /// Returns the collected messages, and an empty string means the invoice can be saved. It
        /// also changes data: an empty NgayHT becomes now, and missing warehouses are filled in.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string strMessage = "";

            if (txtID2.IsEmpty && txtID2.AllowEdit) { strMessage += "Chưa nhập mã phiếu.\r\n"; txtID2.Focus(); } // an auto-numbered (read-only) box gets its number at the save
            string al_err = "";
            if (!txtID2.IsValidNhapMa(ref al_err))
            {
                strMessage += "Mã phiếu " + al_err + "\r\n";
                txtID2.Focus();
            }
            if (!(Entity.dtItem.Rows.Count > 0)) { strMessage += "Lưới dữ liệu không có chi tiết."; }
            if (dtpNgayHT.IsEmpty)
            {
                dtpNgayHT.Value = DateTime.Now;
            }
            // ToText on the selected value gives the header warehouse as text, and the empty case
            // is handled just below.
            string al_maKho = cboMaKho.SelectedValue.ToText();
            // If the header warehouse is empty, al_maKho takes the default warehouse and is also
            // written to the header; otherwise it holds the header warehouse.
            if (cboMaKho.IsEmpty)
            {
                // When SyncKho has no default, the null-conditional makes al_maKho null, and that
                // null is what gets written.
                al_maKho = SyncKho.Self.DefaultValue?.MaKho;
                CoreCols.SetValue(Cols.MaKho, Entity.drInfo, al_maKho);
            }
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                // Rows for which DataUtil.CanAccess is false are skipped, both for the warehouse
                // fill and for the unit check.
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
                {
                    // A row without a warehouse takes al_maKho, which is the default warehouse
                    // only when the header was empty, and the header warehouse otherwise.
                    CoreCols.SetValue(Cols.MaKho, dr, al_maKho);
                }
                // The first row without MaDVT ends the method at once. Later rows are not checked
                // and do not get a warehouse.
                if (string.IsNullOrEmpty(dr["MaDVT"].ToText()))
                {
                    strMessage += "Chưa chọn đơn vị tính cho mã hàng " + dr["MaHang"].ToText();
                    return strMessage;

                }

            }



            return strMessage;
        }

        /// <summary>
        /// Ledger entries are removed after the invoice is marked void, inside the transaction.
        /// If the transaction fails, only a warning is shown.
        /// </summary>
        private void Delete()
        {

            // The key comes from txtID1.Text, so that box must hold the loaded invoice's ID1.
            // Header and item rows are flagged Huy = 1 and kept, while rows with the same ID1 in
            // S10T_SoHangHoa and S07T_TheVip_GiaoDich are deleted. Only those two fixed names are
            // concatenated into the SQL, and ID1 is passed as a parameter.
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S04T_HOADONBAN_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, txtID1.Text);
                db.ExecNonQuery("Update S04T_HOADONBAN_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, txtID1.Text);
                foreach (var tb in new[] { "S10T_SoHangHoa", "S07T_TheVip_GiaoDich" })
                    db.ExecNonQuery("Delete " + tb + " where ID1=@ID1", "@ID1", SqlDbType.NVarChar, txtID1.Text);
            }, ex => Msg.Warning("Quá trình xóa dữ liệu gặp vấn đề :", ex));
        }
        /// <summary>
        /// Rolls the line columns of g into the footer. Example: TienHang 200,000, CK 5 with
        /// chkSTTien unchecked gives TienCKMaster 10,000. With line TienCK 6,000, ThanhTien
        /// subtotal 194,000 and a 10% rate, tax is 19,400. The total is then 200,000 + 19,400 −
        /// 10,000 − 6,000 = 203,400.
        /// </summary>
        private void TinhTongTien()
        {
            try
            {
                txtTienHang.NumValue = g.GetSubTotal("TienHang");


                TienCKLine = g.GetSubTotal("TienCK");
                var tienhangck = g.GetSubTotal("ThanhTien");
                // Tax is recomputed only when a rate is selected, and its display value is read as
                // a percent. With no rate, txtTienThue keeps whatever it held before.
                if (cboThueSuat.IsEmpty == false)
                {
                    txtTienThue.NumValue = tienhangck * (cboThueSuat.aaValueName.ToDouble(0) / 100);
                }
                // chkSTTien sets the direction. When unchecked, the header discount amount follows
                // the percent. When checked, the percent is derived from the typed amount, so
                // 10,000 on 200,000 gives CK 5.
                if (chkSTTien.Checked == false)
                {
                    txtTienCKMaster.NumValue = (txtTienHang.NumValue * txtCK.NumValue / 100);
                }
                else if (chkSTTien.Checked == true)
                {
                    // An empty or "0" goods value ends the method here, before the division. In
                    // that case TongTien and the change are left as they were.
                    if (txtTienHang.Text.Length == 0 | string.CompareOrdinal(txtTienHang.Text, "0") == 0) return;
                    txtCK.NumValue = txtTienCKMaster.NumValue * 100 / txtTienHang.NumValue;
                }

                txtTienCK.NumValue = (txtTienCKMaster.NumValue + TienCKLine);
                // The flag ends up true whenever the amount differs from goods × percent / 100, so
                // a typed amount keeps control on the next call.
                chkSTTien.Checked = (txtTienCKMaster.NumValue != (txtTienHang.NumValue * txtCK.NumValue / 100));

                var tien = txtTienHang.NumValue + txtTienThue.NumValue - txtTienCKMaster.NumValue - TienCKLine;
                txtTongTien.Text = Strings.Format(tien, ThamSoHeThong.FormatNumThanhTien);
                // Change is computed only once the customer's payment is non-zero. Otherwise
                // txtTienTraLai keeps its old value.
                if (txtTienKhachDua.NumValue == 0) return;
                txtTienTraLai.NumValue = txtTienKhachDua.NumValue - tien;

            }
            catch (Exception ex)
            {
                // Any failure part-way leaves the footer partly updated. The error is logged and
                // shown as a warning.
                LogError(ex);
                Msg.Warning("Quá trình Lưu tính tổng tiền gặp vấn đề :", ex);
            }
        }
        /// <summary>
        /// Loads the header (selector 0) and item (selector 1) print tables for txtID1 together
        /// with the company table. AddQr names these three tables so the report can find them. With
        /// BanLePrintPreview on, the report opens in the preview form. Otherwise it prints straight
        /// to the retail printer with no dialog and then records a print with SaveLanIn, which the
        /// preview path does not call here.
        /// </summary>
        private void PrintBC()
        {
            try
            {

                DataTable tableInfo = PosBanHangs.GetDataPrintHoaDonBanLe(this.txtID1.Text, lg, 0);
                DataTable tableItem = PosBanHangs.GetDataPrintHoaDonBanLe(this.txtID1.Text, lg, 1);
                DataTable dtCompany = DbFuncs.GetCompanyInfo();
                AddQr(tableInfo, tableItem, dtCompany);
                DataSet ds = new DataSet();
                ds.Tables.Add(dtCompany);
                ds.Tables.Add(tableInfo);
                ds.Tables.Add(tableItem);
                if (PosThietLap.BanLePrintPreview)
                {
                    string reportFile = "rptHoaDonBanLe.frx";
                    string title = "Hóa đơn bán lẻ";
                    PrineVo.Reports.frmReport.ShowReportWithMeta(this, ds, nameof(S04F_HoaDonBanLe), new PrineVo.ReportRequest() { FileName = reportFile, Title = title });
                }
                else
                {
                    using (Report f = new Report())
                    {
                        f.RegisterData(ds);
                        foreach (DataTable rp in ds.Tables)
                        {
                            // Every registered table is enabled as a data source, so
                            // rptHoaDonBanLe.frx can bind to Info, Item and dtCompany.
                            f.GetDataSource(rp.TableName).Enabled = true;
                        }
                        var reportfile = PrineVo.Reports.ReportFiles.GetReportFile("rptHoaDonBanLe.frx");

                        f.Load(reportfile);
                        f.PrintSettings.Printer = MayIn.MayInBanLe;
                        // A SoLanInBanLe of 0 or less still prints one copy.
                        f.PrintSettings.Copies = Math.Max(MayIn.SoLanInBanLe, 1);
                        f.PrintSettings.ShowDialog = false;
                        f.Print();
                    }
                    PrineVo.Module.Reports.ReportAuditFactory.SaveLanIn(this.Entity.ID1, 0);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning("Quá trình in báo cáo gặp vấn đề :", ex);
            }
        }
        /// <summary>
        /// Adds the print-only columns to the header table. It reads Rows[0], so an empty header
        /// table throws here, and PrintBC's catch then reports the error.
        /// </summary>
        private void AddQr(DataTable tableInfo, DataTable tableItem, DataTable dtCompany)
        {
            tableInfo.AddColumn("DataVietQR", typeof(string));
            tableInfo.AddColumn("UrlVietQR", typeof(string));
            tableInfo.AddColumn("UrlVietQR2", typeof(string));
            tableInfo.AddColumn("TienBangChu");
            tableInfo.AddColumn("ThanhToanOnline");

            // ThanhToanOnline becomes "method: total" only when PmtMethodID is non-empty, and it
            // uses the on-screen total.
            string strPmt = CoreCols.GetString("PmtMethodID", tableInfo.Rows[0]); // phương thức thanh toán
            if (!String.IsNullOrEmpty(strPmt))
                tableInfo.Rows[0]["ThanhToanOnline"] = strPmt + ": " + this.txtTongTien.Text;
            var drInfo = tableInfo.Rows[0];
            CoreCols.SetValue("TienBangChu", drInfo, DataUtil.TranslateToText(tableInfo.Rows[0]["TongTien"]));
            // The header TienCK is replaced by the items' TienCK sum plus the header discount. For
            // example, 6,000 + 10,000 gives 16,000.
            var clk = (tableItem.Sum_Col("TienCK", "") + this.txtTienCKMaster.Text.ToDouble(0));
            CoreCols.SetValue("TienCK", drInfo, clk);
            // These names must be distinct and must match the report's sources. DataSet.Tables.Add
            // rejects duplicate names, and GetDataSource looks tables up by name.
            tableInfo.TableName = "Info";
            tableItem.TableName = "Item";
            dtCompany.TableName = "dtCompany";

            //Tạo mã QRCode
            var thanhTien = this.txtTongTien.Text.ToDouble(0);
            // The QR is built from ID2 and the on-screen total. This method fills only DataVietQR,
            // and the UrlVietQR columns stay empty here.
            DynamicQrResult qrBank = BankQrFactory.GetDynamicQr(CoreCols.GetString("ID2", drInfo), thanhTien);
            drInfo["DataVietQR"] = qrBank.QrCode;
        }

        #endregion
        /// <summary>
        /// Recomputes a line after an edit to SoLuong, GiaBan, CK or TienCK. All values are read
        /// before any cell is written, so the branches below work from the pre-edit discount amount
        /// and percent.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                var ma = g.Cols[e.Col].Name;
                var sl = g.GetValue("SoLuong").ToDouble(0);
                var sotiencktg = g.GetValue("TienCK").ToDouble(0);
                var kt = g.GetValue("CK").ToDouble(0);
                var tienti = g.GetValue("GiaBan").ToDouble(0);
                if (StringUtils.IsEqual("SoLuong", ma) | StringUtils.IsEqual("GiaBan", ma) | StringUtils.IsEqual("CK", ma) | StringUtils.IsEqual("TienCK", ma))
                {
                    {
                        // A quantity or price edit recomputes the amount from the percent. For
                        // example, sl 3, price 20,000 and CK 10 give TienCK 6,000.
                        if (!StringUtils.IsEqual("CK", ma) & !StringUtils.IsEqual("TienCK", ma))
                        {
                            sotiencktg = sl * tienti * kt / 100;
                            g[g.Row, "TienCK"] = sotiencktg;
                        }

                        if (StringUtils.IsEqual("CK", ma))
                        {
                            // STCK marks a line whose discount amount was typed. While it is
                            // false, the amount follows the new percent, and the flag is then set
                            // from whether the amount still matches the percent.
                            if (!g[g.Row, "STCK"].ToBool(false))
                            {
                                sotiencktg = sl * tienti * kt / 100;
                                g[g.Row, "TienCK"] = sotiencktg;
                            }
                            if (sotiencktg == sl * tienti * kt / 100)
                            {
                                g[g.Row, "STCK"] = false;
                            }
                            else
                            {
                                g[g.Row, "STCK"] = true;
                            }
                        }

                        if (StringUtils.IsEqual("TienCK", ma))
                        {
                            // The percent is derived back from the typed amount, so 6,000 on
                            // 60,000 gives CK 10. It is skipped when either value is zero, which
                            // avoids a zero divisor.
                            if (sotiencktg != 0 && sl * tienti != 0)
                                g[g.Row, "CK"] = (sotiencktg * 100) / (sl * tienti);
                            if (sotiencktg == sl * tienti * kt / 100)
                            {
                                g[g.Row, "STCK"] = false;
                            }
                            else
                            {
                                g[g.Row, "STCK"] = true;
                            }
                        }


                        var CK2 = g.GetValue("CK2").ToDouble(0);
                        var TienCK2 = sl * tienti * CK2 / 100;
                        g[g.Row, "ThanhTien"] = sl * tienti - sotiencktg - TienCK2;
                        g[g.Row, "TienHang"] = (sl * tienti);
                        TinhTongTien();
                    }
                }

                if (StringUtils.IsEqual("MaBienThe", ma))
                {
                    // A variant change passes the row's MaBienThe and cboMaKho to
                    // LookupKho.SetMaKho.
                    LookupKho.SetMaKho(g, g.GetValueString("MaBienThe", ""), cboMaKho);


                }
            }
            catch (Exception ex)
            {
                // Errors here are logged only, and no message is shown.
                LogError(ex);
            }
        }
        /// <summary>
        /// Shows stock for the row's variant and warehouse. A row without MaBienThe returns early,
        /// so the gift toggle below is not handled for it.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            try
            {
                string curColName = g.Cols[g.Col].Name;
                var mabt = CoreCols.GetString(Cols.MaBienThe, g);
                if (string.IsNullOrEmpty(mabt)) return;
                lblTonKho.ShowTonKho(mabt, CoreCols.GetString(Cols.MaKho, g));
                if (StringUtils.IsEqual("KhuyenMai", curColName))
                {   //Tặng phẩm  
                    var ma = g.GetValue("KhuyenMai").ToBool(false);
                    // A gift line zeroes its price and amounts. Clearing the flag restores GiaBan
                    // from GiaTruoc and rebuilds ThanhTien from the stored TienCK and TienCK2;
                    // here CK1 holds SoLuong and CK2 holds GiaBan.
                    if (ma)
                    {
                        g[g.Row, "GiaBan"] = 0;
                        g[g.Row, "ThanhTien"] = 0;
                        g[g.Row, "TienHang"] = 0;
                        TinhTongTien();
                    }
                    else
                    {

                        g[g.Row, "GiaBan"] = g[g.Row, "GiaTruoc"];
                        var CK1 = g.GetValue("SoLuong").ToDouble(0);
                        var CK2 = g.GetValue("GiaBan").ToDouble(0);
                        var T3 = g.GetValue("TienCK").ToDouble(0);
                        var TCK3 = g.GetValue("TienCK2").ToDouble(0);
                        g[g.Row, "ThanhTien"] = CK1 * CK2 - T3 - TCK3;
                        g[g.Row, "TienHang"] = (CK1 * CK2);
                        TinhTongTien();
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Resets every footer field to "0", including the tax rate selection.
        /// </summary>
        private void ClearThanhToan()
        {
            this.txtTienHang.Text = "0";
            this.txtCK.Text = "0";
            this.txtTienCKMaster.Text = "0";
            this.cboThueSuat.SelectedValue = "0";
            this.txtTienThue.Text = "0";
            this.txtTongTien.Text = "0";
            this.txtTienKhachDua.Text = "0";
            this.txtTienTraLai.Text = "0";
        }
        /// <summary>
        /// Prepares a blank invoice. The customer defaults to "KhachLe", or to the first item when
        /// that value leaves the combo empty. Dates are set to now, creator and salesperson to the
        /// current user, the VIP card is cleared and the quantity is set to 1. Entity.dtInfo must
        /// already have a row for the NoCu and MaHopDong writes.
        /// </summary>
        private void NewMode()
        {

            this.EnableControl(true);
            cboMaKH.SelectedValue = "KhachLe";
            if (cboMaKH.IsEmpty)
            {
                cboMaKH.SelectFirstItem();
            }
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            this.EnableButton(false, true, true, false, false, true, true);
            cboMaKH.SelectedValue = "KhachLe";
            cboMaKH.Focus();
            this.dtpNgayHoaDon.Value = DateTime.Now;
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaNVKD.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            this.txtMaTheVip.SelectedValue = "";
            focusbarcode();
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            txtSoLuong1.NumValue = 1;
            CoreCols.SetValue(Cols.NoCu, Entity.dtInfo.Rows[0], 0);
            CoreCols.SetValue(Cols.MaHopDong, Entity.dtInfo.Rows[0], DBNull.Value);
            ckbUpdateSL.Checked = true;
        }
        /// <summary>
        /// View mode turns Save off and Delete and Print on, and locks the invoice number before
        /// the payment fields are bound.
        /// </summary>
        protected void ReadOnlyMode()
        {
            this.EnableControl(false);
            EnableButton(true, true, false, true, true, false, false);
            txtID2.AllowEdit = false;
            BindThanhToan();
        }
        /// <summary>
        /// Editing keeps the existing ID2 locked, and Delete and Print stay off until the invoice
        /// leaves edit mode.
        /// </summary>
        private void EditMode()
        {
            this.EnableControl(true);
            this.EnableButton(true, true, true, false, false, true, true);
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }
        #region Data command
        /// <summary>
        /// Runs on the caller's executor. If a new invoice's ID1 already exists in
        /// S04T_HOADONBAN_INFO, Entity.LoadIDs is called again and the change is logged.
        /// GetDataForSave must run after that step, so that item rows get the final ID1.
        /// </summary>
        private void Save(DbExecutor db)
        {
            if (this.Entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", this.Entity.ID1))
            {
                var old = this.Entity.ID1;
                this.Entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", old, this.Entity.ID1);
            }

            GetDataForSave();
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Stamps the header as not void, with SiLe 1 and LoaiCT "HDBLe". ThoiGianLap and isExport
        /// are set only in AddNewMode, so an edited invoice keeps its creation time. Each
        /// accessible item row gets the header's ID1 and Huy 0.
        /// </summary>
        private void GetDataForSave()
        {
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 1;
            dtInfo.Rows[0]["LoaiCT"] = "HDBLe";
            if (Mode == Status_Form.AddNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = System.DateTime.Now;
                dtInfo.Rows[0]["isExport"] = false;
            }

            foreach (DataRow dr in dtItem.Rows)
            {
                if (!PrineVo.DataUtil.CanAccess(dr)) continue;
                dr["ID1"] = Entity.ID1;
                dr["Huy"] = 0;
            }

        }
        #endregion

        /// <summary>
        /// Change is recomputed on each text change, but only while the payment is positive. The
        /// total is parsed back from its formatted text.
        /// </summary>
        private void txtTienKhachDua_TextChanged(object sender, EventArgs e)
        {
            if (txtTienKhachDua.NumValue > 0)
            {
                txtTienTraLai.NumValue = (txtTienKhachDua.NumValue - txtTongTien.Text.ToDouble(0));
            }
        }

        /// <summary>
        /// Enter on the tax rate moves focus to the tax amount box.
        /// </summary>
        private void cboThueSuat_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            this.txtTienThue.Focus();

        }

        /// <summary>
        /// This handler works on txtTienCKMaster. It fills an empty box with "0", and when the
        /// amount differs from goods × CK / 100 it checks chkSTTien. For example, with goods
        /// 200,000 and CK 5, typing 12,000 leads the next TinhTongTien to set CK to 6.
        /// </summary>
        private void txtTienCK_Leave(object sender, EventArgs e)
        {
            if (this.txtTienCKMaster.Text.Length == 0) this.txtTienCKMaster.Text = "0";
            if (txtTienCKMaster.NumValue == (txtTienHang.NumValue * txtCK.NumValue / 100)) return;
            chkSTTien.Checked = true;
        }

        /// <summary>
        /// An empty CK box becomes "0".
        /// </summary>
        private void txtCK_Leave(object sender, EventArgs e)
        {
            if (this.txtCK.Text.Length != 0) return;
            this.txtCK.Text = "0";
        }

        /// <summary>
        /// Totals are recomputed after a line is removed.
        /// </summary>
        private void g_AfterDeleteRow(object sender, RowColEventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Enter on the quantity box sends focus back to barcode entry.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode != Keys.Return) return;
            focusbarcode();
        }


        /// <summary>
        /// Enter with a non-blank code runs FilterBarCode, and codes of only spaces are ignored.
        /// Down arrow focuses g and starts editing the last row at column 1.
        /// </summary>
        private void txtMaHang1_aaKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(txtMaHang1.aaText.Trim()))
                {
                    FilterBarCode();
                }
                else if (e.KeyCode == Keys.Down)
                {
                    g.Focus();
                    g.StartEdittingGrid(g.Rows.Count - 1, 1);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
    }
}
