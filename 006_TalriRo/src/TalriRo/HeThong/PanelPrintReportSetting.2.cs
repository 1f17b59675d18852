/*
 * Shows and edits report print settings: the names and extra fields stored in the first
 * CompanyInfo row, a logo image, the shared report and image folders, and the Zalo executable
 * path. On Load the ThamSoHeThong cache is cleared, the two folder boxes are filled, and
 * LoadThietLapInBaoCao binds the row to the controls. IsLoading is true from construction until
 * Load finishes, and SaveTSHT ignores saves during that time. Logo bytes wait in bytePhoto between
 * picking a file and pressing Lưu. Folder paths are saved as soon as they are picked, and the Zalo
 * path is also saved at once.
 */
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    [ToolboxItem(false)]
    public partial class PanelPrintReportSetting : UserControl
    {
        /// <summary>
        /// Holds the logo bytes, either read from the database or read from a picked file;
        /// SaveThietLapInBaoCao writes whatever is here into the Logo column.
        /// </summary>
        private byte[] bytePhoto;
        /// <summary>
        /// Set before InitializeComponent runs, so any save triggered while controls are built or
        /// filled is skipped.
        /// </summary>
        private bool IsLoading = false;
        public PanelPrintReportSetting()
        {
            IsLoading = true;
            InitializeComponent();
        }
        private void AppReportSetting_Load(object sender, EventArgs e)
        {
            ThamSoHeThong.ClearCache();
            try
            {
                txtBaoCaoRoot.Text = ThamSoHeThong.SharedBaoCaoRoot;
                txtImageRoot.Text = ThamSoHeThong.SharedImageRoot;

                LoadThietLapInBaoCao();
            }
            finally
            {
                // In finally so saving is enabled again even if loading throws.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Any exception from the action is caught and its message is appended to the failure text,
        /// so callers do no error handling of their own.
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
                Msg.Error("Lưu thiết lập không thành công." + ex.Message);
            }
        }
        private void txtSharedBaoCaoRoot_ButtonClick(object sender, EventArgs e)
        {
            // The file dialog stands in for a folder picker: with name validation and the
            // file-exists check off, the user can type any name inside a folder.
            var d = new OpenFileDialog();
            d.ValidateNames = false;
            d.CheckFileExists = false;
            d.CheckPathExists = true;
            d.FileName = ThamSoHeThong.SharedBaoCaoRoot;
            if (d.ShowDialog() == DialogResult.OK)
            {
                // Only the folder part is kept, so picking D:\Reports\x stores D:\Reports.
                txtBaoCaoRoot.Text = Path.GetDirectoryName(d.FileName);
                SaveSharedBaoCaoRoot();
            }
        }
        private void txtImageRoot_ButtonClick(object sender, EventArgs e)
        {
            var d = new OpenFileDialog();
            d.ValidateNames = false;
            d.CheckFileExists = false;
            d.CheckPathExists = true;
            d.FileName = ThamSoHeThong.SharedImageRoot;
            if (d.ShowDialog() == DialogResult.OK)
            {
                txtImageRoot.Text = Path.GetDirectoryName(d.FileName);
                SaveSharedImageRoot();
            }
        }
        private void btnSaveSharedFolder_Click(object sender, EventArgs e)
        {
            SaveSharedBaoCaoRoot();
            SaveSharedImageRoot();
        }
        private void SaveSharedBaoCaoRoot()
        {
            var s = txtBaoCaoRoot.Text;
            // A path that is not an existing directory is dropped without any message.
            if (System.IO.Directory.Exists(s))
            {
                SaveTSHT(() => ThamSoHeThong.Update("SharedBaoCaoRoot", lblBaoCaoRoot.Text, txtBaoCaoRoot.Text));
            }
        }
        private void SaveSharedImageRoot()
        {
            var s = txtImageRoot.Text;
            if (System.IO.Directory.Exists(s))
            {
                SaveTSHT(() => ThamSoHeThong.Update("SharedImageRoot",lblImageRoot.Text, txtImageRoot.Text));
            }
        }
        protected void btnF4_Click(object sender, EventArgs e)
        {
            SaveThietLapInBaoCao();
        }
        private void LoadThietLapInBaoCao()
        {
            // Only the first row is used; with no rows the method returns before the logo, the
            // suggestion lists and the Zalo path are set.
            var dataSource = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            if (dataSource.Rows.Count <= 0) return;
            UIForms.SetRowToControl(this, dataSource.Rows[0]);
            var r = dataSource.Rows[0];
            if (r["Logo"] != DBNull.Value)
            {
                // Kept so that saving without choosing a new image writes the same bytes back.
                bytePhoto = (byte[])r["Logo"];
                MemoryStream ms = new MemoryStream(bytePhoto);
                picLogoR.Image = Image.FromStream(ms);
            }
            {
                // Suggestions go only to SydaraTextBox controls placed directly in grpCompanyInfo,
                // not to the five fields in grpCompanyInfoExtra.
                var customers = Db.Query<string>("select TenKH_V from dbo.S00T_KhachHang  WHERE SuDung=1 and dbo.f_ktThuocTinh(LoaiKH,1)=1 ORDER BY TenKH_V");
                var s = grpCompanyInfo.Controls.OfType<SydaraTextBox>();
                foreach (var a in s)
                {
                    a.AddSuggestSource(customers);
                }
            }
            txtFileZalo.Text = UserSetting.GetFileZalo();
        }
        private void SaveThietLapInBaoCao()
        {
            var dtCompany = Db.QueryReturnTable("select top 1 * from dbo.CompanyInfo");
            // Saving updates the existing row and never inserts one.
            if (dtCompany == null || dtCompany.Rows.Count <= 0) { Msg.Warning("Không tìm thấy thông tin thiết lập In báo cáo, vui lòng liên hệ Sydara"); return; }
            SaveTSHT(() =>
            {
                // The row read above is filled from the controls, Logo is replaced with bytePhoto,
                // then the whole table is written back.
                UIForms.GetDataFromControl(this, dtCompany.Rows[0]);
                dtCompany.Rows[0]["Logo"] = bytePhoto;
                Db.QueryUpdateTable("select * from CompanyInfo", dtCompany);
            });
        }

        private void picLogo_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofg_OpenImageFile = new OpenFileDialog();
            ofg_OpenImageFile.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
            if (ofg_OpenImageFile.ShowDialog() == DialogResult.OK)
            {
                string filename = ofg_OpenImageFile.FileName;
                // The image shown comes from FileSyncs.LoadImage, while the bytes kept for saving
                // are read from the file separately.
                picLogoR.Image = FileSyncs.LoadImage(filename);
                picLogoR.Tag = ofg_OpenImageFile.FileName;
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                bytePhoto = new byte[fs.Length];
                fs.Read(bytePhoto, 0, bytePhoto.Length);
            }
        }

        private void btnSysReport_Click(object sender, EventArgs e)
        {
            MainUI.ShowUC("Thiết lập mẫu in", new PanelTemplateReportSetting());
        }
        private void btnOpenFileZalo_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofg_OpenImageFile = new OpenFileDialog();
            ofg_OpenImageFile.InitialDirectory = UserSetting.ZaloDir();
            ofg_OpenImageFile.Filter = "Zalo *.exe|*.exe|All files|*.*";
            if (ofg_OpenImageFile.ShowDialog() == DialogResult.OK)
            {
                // Only a file whose name ends in Zalo.exe, ignoring case, is accepted.
                if (!ofg_OpenImageFile.FileName.EndsWith("Zalo.exe", StringComparison.OrdinalIgnoreCase))
                { Msg.Warning("File bạn chọn không hỗ trợ"); return; }
                UserSetting.Instance.FileZalo = ofg_OpenImageFile.FileName;
                UserSetting.SaveConfig();
                Msg.SaveOk();
            }
        }
    }
}
