/*
 * A settings panel that loads saved system and user settings into its controls and writes most
 * changes back as soon as a control changes. The exception is the decimal-digit spinners, which
 * are saved only when Áp dụng is clicked. The shared IsLoading flag keeps save handlers quiet
 * while code, not the user, is setting control values; the printer section uses its own
 * loadingMayIn flag. Each digit spinner is turned into a format string by FormatOf and stored in
 * its Tag, which drives its preview label. Btnapdung later reads those Tags to update both the
 * system parameters and the grid column formats.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using MetroFramework.Controls;
using Microsoft.VisualBasic;
using NLog;

namespace TalriRo.HeThong
{
    [ToolboxItem(false)]
    public partial class PanelCommonSetting : UserControl
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// True while code is filling controls, so that every CheckedChanged, SelectedIndexChanged
        /// and TextChanged handler that saves or refreshes returns early. It starts true in the
        /// constructor because designer setup fires ValueChanged and TextChanged events, for
        /// example numSoLanIn.Value = 1 and txtNumSource.Text, before any setting has been loaded.
        /// </summary>
        private bool IsLoading = false;

        public PanelCommonSetting()
        {
            IsLoading = true;
            InitializeComponent();
        }

        private void CommonSetting_Load(object sender, EventArgs e)
        {
            IsLoading = true;
            try
            {
                cboCultureInfo.Tag = "n";
                cboCultureInfo.Items.AddRange(new object[] { "en-US", "vi-VN" });
                // Setting Text raises SelectedIndexChanged, but the handler returns early because
                // IsLoading is true, so no confirmation dialog appears during load.
                cboCultureInfo.Text = UserSetting.GetCultureInfo();
                txtPhanNghin.Text = ThamSoHeThong.FormatDinhDangHangNgan;
                txtPhanThapPhan.Text = ThamSoHeThong.FormatDinhDangThapPhan;
                // The thread culture is set before the sample number is turned into text, so the
                // default sample uses the chosen culture's decimal separator. The previews built
                // afterwards use the same culture.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(cboCultureInfo.Text);
                txtNumSource.Text = (1.23456789456e+8).ToString();
                LoadSingle();
                // The spinner setup must run after the sample text is filled, because every
                // preview label is formatted from SampleNumber().
                loadSettingFmNum();
            }
            finally
            {
                IsLoading = false;
            }
            if (!AppTypes.IsPos)
            {
                togIsMaPhu.Enabled = false;
            }
            // The printer list and the payment methods are loaded after IsLoading is cleared. Each
            // of these loaders therefore sets its own guard while it fills its controls.
            LoadMayIn();
            LoadHinhThucTT();
        }

        /// <summary>
        /// Nạp hình thức thanh toán bán lẻ: thẻ và ví điện tử.
        /// </summary>
        private void LoadHinhThucTT()
        {
            // The previous flag value is restored in finally rather than reset to false, so a call
            // made while a larger load is running keeps that load's guard on.
            bool loading = IsLoading;
            IsLoading = true;
            try
            {
                DataTable data = Db.QueryReturnTable(
                    "SELECT Code = Ma, [Name] = Ma + ' - ' + ISNULL(Ten_V, '') FROM dbo.S00T_HinhThucTT ORDER BY Ma");
                // Setting DataSource and SelectedValue fires cboHTTT_SelectedIndexChanged. The
                // IsLoading guard above stops that from saving the value that was just loaded.
                BindHinhThucTT(cboHTTTThe, data, ThamSoHeThong.BanLeHTTTThe);
                BindHinhThucTT(cboHTTTViDienTu, data, ThamSoHeThong.BanLeHTTTViDienTu);
            }
            catch (Exception ex)
            {
                log.Error("Load hình thức thanh toán: {0}", ex.Message);
            }
            finally
            {
                IsLoading = loading;
            }
        }

        private static void BindHinhThucTT(ComboBox cbo, DataTable table, string value)
        {
            // Each combo gets its own copy of the query result. Inserting the blank row then does
            // not change the shared table, and the two combos do not bind to the same list.
            DataTable bindingData = table.Copy();
            DataRow emptyRow = bindingData.NewRow();
            emptyRow["Code"] = string.Empty;
            emptyRow["Name"] = "(Chưa thiết lập)";
            bindingData.Rows.InsertAt(emptyRow, 0);

            cbo.DisplayMember = "Name";
            cbo.ValueMember = "Code";
            cbo.DataSource = bindingData;
            // A null saved value selects the inserted blank "(Chưa thiết lập)" row, whose Code is
            // the empty string.
            cbo.SelectedValue = value ?? string.Empty;
        }

        private void cboHTTT_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsLoading) return;
            ComboBox cbo = (ComboBox)sender;
            // Both payment combos share this handler. The sender's identity picks the parameter
            // key and the label whose text is saved as the description, prefixed with "Bán lẻ: ".
            string key = ReferenceEquals(cbo, cboHTTTThe) ? "BanLeHTTT_The" : "BanLeHTTT_ViDienTu";
            Label lbl = ReferenceEquals(cbo, cboHTTTThe) ? lblHTTTThe : lblHTTTViDienTu;
            SaveTSHT(() =>
            {
                ThamSoHeThong.UpdateTSHT(key, "Bán lẻ: " + lbl.Text, Convert.ToString(cbo.SelectedValue));
            });
        }

        private void LoadSingle()
        {
            togIsMaPhu.Checked = ThamSoHeThong.VisibleMaPhu;
            togShowFormInTab.Checked = ThamSoHeThong.ShowFormInTab;
            togCacheEnabled.Checked = ThamSoHeThong.CacheEnabled;
        }

        private async void SaveThietLapChung(string type, Toggle toggle)
        {
            if (IsLoading) return;
            // The checked state is captured before the await, so the value sent to sys_SettingHT
            // is the one the user clicked, even if the toggle changes while the call runs.
            bool enable = toggle.Checked;
            try
            {
                Cursor = Cursors.WaitCursor;
                // The whole panel is disabled while the stored procedure runs on a worker thread,
                // so no second change can start until this one finishes.
                Enabled = false;
                await System.Threading.Tasks.Task.Run(() =>
                {
                    using (DbExecutor db = new DbExecutor())
                        db.ExecProc_NoReturn("sys_SettingHT", new object[] { "@type", type, "@update", enable ? "1" : "0" });
                });
                Msg.Info("Cập nhật thành công");
            }
            catch (Exception ex)
            {
                log.ErrorException("sys_SettingHT @type=" + type, ex);
                // On failure the toggle is put back to its previous state under IsLoading. Without
                // the guard, the revert would raise CheckedChanged and try to save again.
                IsLoading = true;
                try { toggle.Checked = !enable; } finally { IsLoading = false; }
                Msg.Error("Không thiết lập được: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                Enabled = true;
            }
        }

        private void togIsMaPhu_CheckedChanged(object sender, EventArgs e)
        {
            SaveThietLapChung("7", togIsMaPhu);
        }

        private bool loadingMayIn = false;

        private async void LoadMayIn()
        {
            try
            {
                // The guard covers the await as well. Replacing DataSource, Text, Value and
                // Checked each fire a handler that would otherwise call SaveMayIn and show a
                // message.
                loadingMayIn = true;
                cboMayIn.DataSource = await PrinterSetting.GetListPrinterAsync();
                PrinterSetting setting = PrinterSetting.LoadPrinter();
                cboMayIn.Text = setting.MayIn;
                // The saved print count is forced into the spinner's 1..10 range. A stored 0 or
                // negative value becomes 1, and 15 becomes 10.
                numSoLanIn.Value = Math.Max(numSoLanIn.Minimum, Math.Min(numSoLanIn.Maximum, setting.SoLanIn <= 0 ? 1 : setting.SoLanIn));
                togClosePrint.Checked = setting.ClosePrint;
            }
            catch (Exception ex)
            {
                log.ErrorException("Load máy in", ex);
            }
            finally
            {
                loadingMayIn = false;
            }
        }

        private void SaveMayIn(bool notify)
        {
            // Both flags are checked: loadingMayIn covers the asynchronous printer load, and
            // IsLoading covers the constructor and the main load.
            if (loadingMayIn || IsLoading) return;
            try
            {
                string maMayIn = cboMayIn.Text;
                // The printer name, count and close-after-print flag are always saved together,
                // whichever of the three controls changed.
                PrinterSetting.SavePrinter(maMayIn, (int)numSoLanIn.Value, togClosePrint.Checked);
                if (notify)
                {
                    Msg.Info("Đã thiết lập máy in [" + maMayIn + "] làm máy in mặc định.");
                }
            }
            catch (Exception ex)
            {
                log.ErrorException("Lưu máy in", ex);
                Msg.Error("Lưu thiết lập máy in không thành công. " + ex.Message);
            }
        }

        private void cboMayIn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a printer change shows a confirmation message. The count and close-after-print
            // changes save without a message.
            SaveMayIn(true);
        }

        private void numSoLanIn_ValueChanged(object sender, EventArgs e)
        {
            SaveMayIn(false);
        }

        private void togClosePrint_CheckedChanged(object sender, EventArgs e)
        {
            SaveMayIn(false);
        }

        private void SaveTSHT(Action action)
        {
            // Every immediate save except the printer, culture and sys_SettingHT paths goes
            // through this wrapper. It is silent during loading and turns any exception into a log
            // entry and an error message.
            if (IsLoading) return;
            try
            {
                action();
                Msg.Info("Lưu thiết lập thành công.");
            }
            catch (Exception ex)
            {
                log.ErrorException("Lưu thiết lập", ex);
                Msg.Error("Lưu thiết lập không thành công. " + ex.Message);
            }
        }

        private void togShowFormInTab_CheckedChanged(object sender, EventArgs e)
        {
            SaveTSHT(() => ThamSoHeThong.Update("ShowFormInTab", togShowFormInTab.Text, togShowFormInTab.Checked ? 1 : 0));
        }

        // ---------- định dạng số ----------

        /// <summary>
        /// Chuỗi định dạng theo số chữ số thập phân: "#,##0" = 0, "#,##0.000" = 3.
        /// Giá trị 0 hoặc ngoài khoảng 1..6 trả về "#,##0".
        /// </summary>
        private static string FormatOf(decimal digits)
        {
            // The spinners allow up to 10, so values 7 to 10 fall outside the accepted range and
            // format like 0, as "#,##0".
            int d = (int)digits;
            if (d <= 0 || d > 6) return "#,##0";
            return "#,##0." + new string('0', d);
        }

        /// <summary>Số chữ số thập phân của một format: phần sau dấu chấm phải toàn '0' và dài 1..6, ngược lại là 0.</summary>
        private static int DigitsOf(string fmNum)
        {
            if (string.IsNullOrEmpty(fmNum)) return 0;
            int i = fmNum.IndexOf('.');
            if (i < 0) return 0;
            // Example: "#,##0.00" has its dot at index 5 and a length of 8, so d = 8 - 5 - 1 = 2.
            // "#,##0.0#" gives 0 because its tail is not all '0'.
            int d = fmNum.Length - i - 1;
            return d >= 1 && d <= 6 && fmNum.Substring(i + 1).All(c => c == '0') ? d : 0;
        }

        /// <summary>Số mẫu để xem trước — textbox người dùng gõ, rỗng rơi về 0.</summary>
        private double SampleNumber()
        {
            return Fields.ToDouble(txtNumSource.Text);
        }

        public void changelblNum(Label lbl, NumericUpDown num)
        {
            string fmNum = FormatOf(num.Value);
            // The Tag is the hand-off to btnApDung_Click and NumRoundNumber_ValueChanged. A
            // spinner must pass through this method before Apply reads Tag.ToString().
            num.Tag = fmNum;
            lbl.Text = Strings.Format(SampleNumber(), fmNum);
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            changelblNum(lblnumSoLuong, numSoLuong);
            // The rounding spinner follows the quantity digits. It is then refreshed explicitly,
            // because assigning an unchanged Value does not raise ValueChanged, yet the quantity
            // format used by the rounding preview has just changed.
            numRoundNumber.Value = numSoLuong.Value;
            NumRoundNumber_ValueChanged(sender, e);
        }

        private void numDoDai_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumDoDai, numDoDai); }

        private void numDoRong_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumDoRong, numDoRong); }

        private void numDoDay_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumDoDay, numDoDay); }

        private void numSoLuongM_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumSoLuongM, numSoLuongM); }

        private void numSoLuongM3_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumSoLuongM3, numSoLuongM3); }

        private void numDonGia_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumDonGia, numDonGia); }

        private void numThanhTien_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumThanhTien, numThanhTien); }

        private void numSoLuongCW_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumSoLuongCW, numSoLuongCW); }

        private void numHSQDSoLuong_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumHSQDSoLuong, numHSQDSoLuong); }

        private void numTyLe_ValueChanged(object sender, EventArgs e) { changelblNum(lblnumTyLe, numTyLe); }

        private void NumRoundNumber_ValueChanged(object sender, EventArgs e)
        {
            // Số lẻ làm tròn trước, rồi mới áp format của SỐ LƯỢNG.
            double v = Fields.ToDoubleRound(SampleNumber(), (int)numRoundNumber.Value);
            // The format comes from the quantity spinner's Tag, falling back to FormatOf when that
            // Tag has not been set yet. Any rounding digits beyond that format's decimals do not
            // show in the preview.
            lblRoundNumber.Text = Strings.Format(v, numSoLuong.Tag as string ?? FormatOf(numSoLuong.Value));
        }

        private void txtNumSource_TextChanged(object sender, EventArgs e)
        {
            // While loading, the previews are built by loadSettingFmNum instead, so a refresh here
            // would be redundant and would run before the spinners hold their saved values.
            if (IsLoading) return;
            RefreshPreviews();
        }

        /// <summary>Cặp nhãn xem trước + numeric số lẻ tương ứng, theo thứ tự hiển thị.</summary>
        private IEnumerable<Tuple<Label, NumericUpDown>> FormatRows()
        {
            // numRoundNumber is not listed because it has no format of its own. Callers handle it
            // separately through NumRoundNumber_ValueChanged.
            yield return Tuple.Create(lblnumSoLuong, numSoLuong);
            yield return Tuple.Create(lblnumSoLuongCW, numSoLuongCW);
            yield return Tuple.Create(lblnumSoLuongM, numSoLuongM);
            yield return Tuple.Create(lblnumSoLuongM3, numSoLuongM3);
            yield return Tuple.Create(lblnumDoDai, numDoDai);
            yield return Tuple.Create(lblnumDoRong, numDoRong);
            yield return Tuple.Create(lblnumDoDay, numDoDay);
            yield return Tuple.Create(lblnumDonGia, numDonGia);
            yield return Tuple.Create(lblnumThanhTien, numThanhTien);
            yield return Tuple.Create(lblnumHSQDSoLuong, numHSQDSoLuong);
            yield return Tuple.Create(lblnumTyLe, numTyLe);
        }

        private void RefreshPreviews()
        {
            // Every preview is rebuilt from the current sample and culture. The rounding row is
            // updated last so it uses the freshly set quantity Tag.
            foreach (Tuple<Label, NumericUpDown> row in FormatRows()) changelblNum(row.Item1, row.Item2);
            NumRoundNumber_ValueChanged(this, EventArgs.Empty);
        }

        private void btnApDung_Click(object sender, EventArgs e)
        {
            // A typed count is taken first (under Mono the spinner keeps it in its text, and Tab does not commit it).
            foreach (NumericUpDown num in FormatRows().Select(r => r.Item2).Concat(new[] { numRoundNumber }))
                if (decimal.TryParse(num.Text, out decimal typed)) num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, typed));
            // Assigning the clamped values above raises ValueChanged, which refreshes each Tag
            // before the saves below read it. Both the parameter updates and the grid updates run
            // inside one SaveTSHT call, so a failure in either reports one error.
            SaveTSHT(() =>
            {
                ThamSoHeThong.UpdateTSHT("FormatNumSoLuong", lblSoLuong.Text, numSoLuong.Tag.ToString(), numSoLuong.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumSoLuongCW", lblSoLuongCW.Text, numSoLuongCW.Tag.ToString(), numSoLuongCW.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumSoLuongM", lblSoLuongM.Text, numSoLuongM.Tag.ToString(), numSoLuongM.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumSoLuongM3", lblSoLuongM3.Text, numSoLuongM3.Tag.ToString(), numSoLuongM3.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumDoDai", lblDoDai.Text, numDoDai.Tag.ToString(), numDoDai.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumDoRong", lblDoRong.Text, numDoRong.Tag.ToString(), numDoRong.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumDoDay", lblDoDay.Text, numDoDay.Tag.ToString(), numDoDay.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumDonGia", lblDonGia.Text, numDonGia.Tag.ToString(), numDonGia.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumThanhTien", lblThanhTien.Text, numThanhTien.Tag.ToString(), numThanhTien.Value.ToString());
                // Rounding is the only parameter saved with the digit count in both value slots.
                // The others save the format string followed by the digit count.
                ThamSoHeThong.UpdateTSHT("RoundNumber", lblLabelRoundNumber.Text, numRoundNumber.Value.ToString(), numRoundNumber.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumHSQD", lblHSQDSoLuong.Text, numHSQDSoLuong.Tag.ToString(), numHSQDSoLuong.Value.ToString());
                ThamSoHeThong.UpdateTSHT("FormatNumTyLe", lblTyLe.Text, numTyLe.Tag.ToString(), numTyLe.Value.ToString());

                // The grid updates run in a single transaction. Each statement sets the Format
                // column for a fixed list of grid column names to one spinner's format string,
                // passed as the @Format parameter.
                Db.ExecTran(db =>
                {
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'SoLuong','SoLuongN','SoLuongX','SoLuongTon','SLDonHangMua','SLDonHangBan','SLKhaDung','TongSL','TongSLM2','SoLuongM2','SLDK','TonLT','TonTT','ChenhLech'"), new object[] { "@Format", numSoLuong.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'HeSoQD','HSQDCW','HSDVTCB'"), new object[] { "@Format", numHSQDSoLuong.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'SoLuongCW','SoLuongCWN','SoLuongCWX','SoLuongTonCW','SLCWDonHangMua','SLCWDonHangBan','SLCWKhaDung'"), new object[] { "@Format", numSoLuongCW.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'SoLuongM','SoLuongMN','SoLuongMX','TongSLM'"), new object[] { "@Format", numSoLuongM.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'SoLuongM3','SoLuongM3N','SoLuongM3X','TongSLM3'"), new object[] { "@Format", numSoLuongM3.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'DoDai','DoDaiN','DoDaiX'"), new object[] { "@Format", numDoDai.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'DoDay','DoDayN','DoDayX'"), new object[] { "@Format", numDoDay.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'DoRong','DoRongN','DoRongX'"), new object[] { "@Format", numDoRong.Tag.ToString() });
                    // Every price and value column listed here takes the unit-price format, for
                    // example "#,##0.00" when the DonGia spinner is 2.
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'DonGia','DonGiaDa','DonGiaDanhBong','DonGiaGiaCong','Gia','Gia1','Gia2','Gia3','Gia4','Gia5','GiaBan','GiaNhap','GiaTri','GiaTruoc','GiaVon','GiaVonN','GiaVonX'"), new object[] { "@Format", numDonGia.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'ThanhTien','ThanhTienN','ThanhTienX','SoTienTon','TienDK','TienCK','TienCK2','TienHang','TienVAT','TienThue'"), new object[] { "@Format", numThanhTien.Tag.ToString() });
                    db.ExecNonQuery(string.Format("UPDATE dbo.sys_ModuleGrid SET Format = @Format WHERE ColName in ({0})", "'CK','CK2','TyLeVAT'"), new object[] { "@Format", numTyLe.Tag.ToString() });
                });
            });
        }

        /// <summary>
        /// Nạp format đã lưu vào spinner + nhãn xem trước.
        /// </summary>
        private void setValueNum(string fmNum, Label lbl, NumericUpDown num)
        {
            // Any stored format that DigitsOf cannot read, such as an empty string or one with
            // more than 6 decimals, loads as 0 digits.
            num.Value = DigitsOf(fmNum);
            // The preview is refreshed explicitly because setting a spinner to the value it
            // already holds does not raise ValueChanged.
            changelblNum(lbl, num);
        }

        private void loadSettingFmNum()
        {
            setValueNum(ThamSoHeThong.FormatNumSoLuong, lblnumSoLuong, numSoLuong);
            setValueNum(ThamSoHeThong.FormatNumSoLuongCW, lblnumSoLuongCW, numSoLuongCW);
            setValueNum(ThamSoHeThong.FormatNumSoLuongM, lblnumSoLuongM, numSoLuongM);
            setValueNum(ThamSoHeThong.FormatNumSoLuongM3, lblnumSoLuongM3, numSoLuongM3);
            setValueNum(ThamSoHeThong.FormatNumDoDai, lblnumDoDai, numDoDai);
            setValueNum(ThamSoHeThong.FormatNumDoRong, lblnumDoRong, numDoRong);
            setValueNum(ThamSoHeThong.FormatNumDoDay, lblnumDoDay, numDoDay);
            setValueNum(ThamSoHeThong.FormatNumDonGia, lblnumDonGia, numDonGia);
            setValueNum(ThamSoHeThong.FormatNumThanhTien, lblnumThanhTien, numThanhTien);
            setValueNum(ThamSoHeThong.FormatNumHSQD, lblnumHSQDSoLuong, numHSQDSoLuong);
            setValueNum(ThamSoHeThong.FormatNumTyLe, lblnumTyLe, numTyLe);
            // This must run after the quantity spinner is set, because that spinner's handler
            // copies its digits into numRoundNumber. The stored rounding value is clamped to the
            // spinner's 0..10 range.
            numRoundNumber.Value = Math.Max(numRoundNumber.Minimum, Math.Min(numRoundNumber.Maximum, ThamSoHeThong.RoundNumber));
            NumRoundNumber_ValueChanged(this, EventArgs.Empty);
        }

        private void btnResetMacDinh_Click(object sender, EventArgs e)
        {
            foreach (Tuple<Label, NumericUpDown> row in FormatRows())
            {
                // This only changes the controls. Nothing is saved until Áp dụng is clicked.
                setValueNum("#,##0", row.Item1, row.Item2);
            }
            // The rounding preview is refreshed explicitly in case the spinner already held 0.
            numRoundNumber.Value = 0;
            NumRoundNumber_ValueChanged(this, EventArgs.Empty);
        }

        private bool ShowQuestion(string label)
        {
            return Msg.Question("Xác nhận lưu thay đổi " + label + "?") == DialogResult.Yes;
        }

        private void cboCultureInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The saved culture is read first so the handler can tell a real change from a
            // reselection of the same culture. If the user declines, the combo is put back to this
            // value.
            string oldValue = UserSetting.GetCultureInfo();
            if (IsLoading || string.Equals(cboCultureInfo.Text, oldValue, StringComparison.OrdinalIgnoreCase)) return;
            if (!ShowQuestion(lblCultureInfo.Text))
            {
                IsLoading = true;
                // The revert runs under IsLoading so it does not re-enter this handler and ask
                // again.
                try { cboCultureInfo.Text = oldValue; }
                finally { IsLoading = false; }
                return;
            }
            try
            {
                UserSetting.SetCultureInfo(cboCultureInfo.Text);
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(cboCultureInfo.Text);
                // vi-VN uses "." for thousands and "," for decimals, and the other listed culture,
                // en-US, uses the reverse. For example, 1234.5 shows as "1.234,5" under vi-VN.
                string n = cboCultureInfo.Text == "vi-VN" ? "." : ",";
                string t = cboCultureInfo.Text == "vi-VN" ? "," : ".";
                txtPhanNghin.Text = n;
                txtPhanThapPhan.Text = t;
                ThamSoHeThong.UpdateTSHT("DinhDangHangNgan", lblPhanNgan.Text, n);
                ThamSoHeThong.UpdateTSHT("NumberDecimalSeparator", lblPhanThapPhan.Text, t);
                // The previews are rebuilt so they reflect the new thread culture set above.
                RefreshPreviews();
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                log.ErrorException("Lưu định dạng quốc gia", ex);
                Msg.Error("Lưu thiết lập không thành công. " + ex.Message);
            }
        }

        private void togCacheEnabled_CheckedChanged(object sender, EventArgs e)
        {
            SaveTSHT(() => ThamSoHeThong.Update("CacheEnabled", togCacheEnabled.Text, togCacheEnabled.Checked ? 1 : 0));
        }
    }
}
