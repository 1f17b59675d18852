/*
 * Edits print-report settings from three stores: signer names, extra fields and the logo in the
 * first CompanyInfo row, two shared folder paths in ThamSoHeThong, and a per-machine Zalo
 * executable path in UserSetting. Load fills the editors, and IsLoading stays true from
 * construction until Load ends, so SaveTSHT ignores any save fired in that window. Choosing a logo
 * only changes bytePhoto and the picture; the database row is written only when btnF4 runs
 * SaveThietLapInBaoCao. Folder and Zalo choices are saved as soon as they are picked.
 */
using PrineVo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    [ToolboxItem(false)]
    public partial class PanelPrintReportSetting : UserControl
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Logo bytes written back on save: the database value after load, or the raw file after a
        /// pick; null makes the Logo column DBNull.
        /// </summary>
        private byte[] bytePhoto;
        private bool IsLoading = false;

        public PanelPrintReportSetting()
        {
            // Set before InitializeComponent so nothing raised while controls are built can save.
            IsLoading = true;
            InitializeComponent();
        }

        private void AppReportSetting_Load(object sender, EventArgs e)
        {
            try
            {
                // Load errors are logged and shown but not rethrown; the finally clears IsLoading
                // either way, so saving works even after a failed load.
                try
                {
                    txtBaoCaoRoot.Text = ThamSoHeThong.SharedBaoCaoRoot;
                    txtImageRoot.Text = ThamSoHeThong.SharedImageRoot;
                    LoadThietLapInBaoCao();
                }
                catch (Exception ex)
                {
                    log.ErrorException("Load thiết lập in báo cáo", ex);
                    Msg.Error("Không tải được thiết lập in báo cáo: " + ex.Message);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Shows the success message only if the action returns without throwing; does nothing at
        /// all while IsLoading is true.
        /// </summary>
        private void SaveTSHT(Action action)
        {
            if (IsLoading) return;

            try
            {
                action();
                Msg.Info("Lưu thiết lập thành công.");
            }
            catch (Exception ex)
            {
                log.ErrorException("Lưu thiết lập in báo cáo", ex);
                Msg.Error("Lưu thiết lập không thành công. " + ex.Message);
            }
        }

        /// <summary>
        /// Uses a file dialog as a folder picker: name and existence checks are off so the
        /// placeholder name is accepted, and the folder comes from Path.GetDirectoryName. Accepting
        /// "Chọn thư mục" inside C:\Reports returns C:\Reports; cancel returns null.
        /// </summary>
        private static string PickFolder(string current)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                dlg.FileName = "Chọn thư mục";
                if (!string.IsNullOrEmpty(current) && Directory.Exists(current))
                    dlg.InitialDirectory = current;

                return dlg.ShowDialog() == DialogResult.OK ? Path.GetDirectoryName(dlg.FileName) : null;
            }
        }

        private void txtSharedBaoCaoRoot_ButtonClick(object sender, EventArgs e)
        {
            var path = PickFolder(txtBaoCaoRoot.Text);
            if (path == null) return;

            // The text is set before saving because SaveSharedFolders reads the path from the
            // editor.
            txtBaoCaoRoot.Text = path;
            SaveSharedFolders(saveBaoCao: true, saveHinhAnh: false);
        }

        private void txtImageRoot_ButtonClick(object sender, EventArgs e)
        {
            var path = PickFolder(txtImageRoot.Text);
            if (path == null) return;

            txtImageRoot.Text = path;
            SaveSharedFolders(saveBaoCao: false, saveHinhAnh: true);
        }

        private void btnSaveSharedFolder_Click(object sender, EventArgs e)
        {
            SaveSharedFolders(saveBaoCao: true, saveHinhAnh: true);
        }

        /// <summary>
        /// Checks only the folders selected by the flags; an empty path fails Directory.Exists too.
        /// If any is missing, nothing is saved and the warning lists each one with its label.
        /// </summary>
        private void SaveSharedFolders(bool saveBaoCao, bool saveHinhAnh)
        {
            var missing = new List<string>();

            if (saveBaoCao && !Directory.Exists(txtBaoCaoRoot.Text))
                missing.Add(lblBaoCaoRoot.Text + ": " + txtBaoCaoRoot.Text);

            if (saveHinhAnh && !Directory.Exists(txtImageRoot.Text))
                missing.Add(lblImageRoot.Text + ": " + txtImageRoot.Text);

            if (missing.Count > 0)
            {
                Msg.Warning("Thư mục không tồn tại, chưa lưu:\n" + string.Join("\n", missing));
                return;
            }

            SaveTSHT(() =>
            {
                // The label text is passed along with the key and the path.
                if (saveBaoCao)
                    ThamSoHeThong.Update("SharedBaoCaoRoot", lblBaoCaoRoot.Text, txtBaoCaoRoot.Text);

                if (saveHinhAnh)
                    ThamSoHeThong.Update("SharedImageRoot", lblImageRoot.Text, txtImageRoot.Text);
            });
        }

        protected void btnF4_Click(object sender, EventArgs e)
        {
            SaveThietLapInBaoCao();
        }

        private void LoadThietLapInBaoCao()
        {
            // Read before the CompanyInfo query so the Zalo path still shows when that table has
            // no row.
            txtFileZalo.Text = UserSetting.GetFileZalo();

            DataTable dtCompany = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            if (dtCompany.Rows.Count <= 0)
                return;

            UIForms.SetRowToControl(this, dtCompany.Rows[0]);

            DataRow row = dtCompany.Rows[0];
            if (row["Logo"] != DBNull.Value)
            {
                bytePhoto = (byte[])row["Logo"];
                try
                {
                    // If decoding fails, the designer image stays but bytePhoto keeps the stored
                    // bytes, so a later save writes them back unchanged.
                    picLogoR.Image = Image.FromStream(new MemoryStream(bytePhoto));
                }
                catch (ArgumentException argEx)
                {
                    log.ErrorException("Logo trong CompanyInfo không đọc được", argEx);
                }
            }

            var names = Db.Query<string>(@"select TenKH_V from dbo.S00T_KhachHang  WHERE SuDung=1 and dbo.f_ktThuocTinh(LoaiKH,1)=1 ORDER BY TenKH_V");
            // Only TextEditors placed directly in grpCompanyInfo (the five signer fields) get the
            // name suggestions; the extra fields do not.
            foreach (var editor in grpCompanyInfo.Controls.OfType<TextEditor>())
            {
                editor.AddSuggestSource(names);
            }
        }

        private void SaveThietLapInBaoCao()
        {
            // The row is read again at save time; when it is missing, the user is warned and
            // nothing is written.
            DataTable dtCompany = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            if (dtCompany == null || dtCompany.Rows.Count <= 0)
            {
                Msg.Warning("Không tìm thấy thông tin thiết lập In báo cáo, vui lòng liên hệ Sydara");
                return;
            }

            SaveTSHT(() =>
            {
                // Control values and the logo are copied into the fresh row, which is written back
                // through the CompanyInfo select before the home tabs refresh their brand text.
                UIForms.GetDataFromControl(this, dtCompany.Rows[0]);
                dtCompany.Rows[0]["Logo"] = (object)bytePhoto ?? DBNull.Value;
                Db.QueryUpdateTable("select * from CompanyInfo", dtCompany);
                Sydara.Tabs.SydaraTabs.RefreshAllHomeTabBrandText();
            });
        }

        private void picLogo_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Ảnh (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg|All files|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                try
                {
                    var path = dlg.FileName;
                    // Bytes are read first and bytePhoto is assigned last, so if reading or
                    // LoadImage throws, the previous logo bytes stay in place.
                    var raw = File.ReadAllBytes(path);

                    picLogoR.Image = FileSyncs.LoadImage(path);
                    picLogoR.Tag = path;
                    bytePhoto = raw;
                }
                catch (Exception ex)
                {
                    log.ErrorException("Chọn logo", ex);
                    Msg.Warning("Không đọc được ảnh: " + ex.Message);
                }
            }
        }

        private void btnSysReport_Click(object sender, EventArgs e)
        {
            MainUI.ShowUC("Thiết lập mẫu in", new PrineVo.Reports.PanelTemplateReportSetting());
        }

        private void btnOpenFileZalo_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = UserSetting.ZaloDir();
                dlg.Filter = "Zalo *.exe|*.exe|All files|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;

                // Case-insensitive check on the end of the full path; any other file is rejected
                // with a warning and nothing is saved.
                if (!dlg.FileName.EndsWith("Zalo.exe", StringComparison.OrdinalIgnoreCase))
                {
                    Msg.Warning("File bạn chọn không hỗ trợ");
                    return;
                }

                // Written to the per-user config right away, outside SaveTSHT, so IsLoading does
                // not block it.
                UserSetting.Instance.FileZalo = dlg.FileName;
                UserSetting.SaveConfig();
                txtFileZalo.Text = dlg.FileName;
                Msg.SaveOk();
            }
        }
    }
}
