/*
 * Edits a Lazada provider's settings in a Windows Forms user control: Provider must be assigned
 * and LoadConfig called to copy its values into the fields, and the handlers write them back and
 * persist them through OmniConfig.SaveConfig. A connection test hands the trimmed auth code to
 * LazadaFactory.TestConnection, shows the result and then saves, while the enabled toggle saves on
 * its own each time the user flips it.
 */
using PrineVo;
using static PrineVo.Views;

using EvteRo.PosOmni.Service;
using EvteRo.PosOmni.View;
using System;

using System.ComponentModel;
using System.Windows.Forms;

namespace EvteRo.PosOmni.Lazada
{
    [ToolboxItem(false)]
    public partial class LazadaConfigView : UserControl, IOmniConfigView
    {
        internal LazadaProvider Provider { get; set; }
        public LazadaConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set while LoadConfig fills the controls, so that TogLazadaEnabled_CheckedChanged ignores
        /// the programmatic change instead of saving and showing a message.
        /// </summary>
        bool loading = false;
        private void OmniLazadaConfig_Load(object sender, EventArgs e)
        {
        }

        public void LoadConfig()
        {
            loading = true;
            try
            {
                txtLazadaAuthCode.Text = Provider.LazadaAppAuthCode;
                togLazadaEnabled.Checked = Provider.Enabled;
                togLazadaConnectionStatus.Checked = Provider.ConnectionStatus;
                txtLazadaName.Text = Provider.Name;
            }
            finally
            {
                // Cleared in finally so that a failure while copying values cannot leave the
                // toggle handler muted.
                loading = false;
            }
        }

        #region EVENT
        private void BtnLazadaOpenAuthLink_Click(object sender, EventArgs e)
        {
            TalriRo.MainUI.OpenApp(Provider.LazadaAppAuthUrl);
        }


        private void BtnLazadaTestConnection_Click(object sender, EventArgs e)
        {
            TestConfig();
        }

        private void BtnLazadaSave_Click(object sender, EventArgs e)
        {
            SaveConfig();
            Msg.SaveOk();
        }
        #endregion

        private void TestConfig()
        {
            var provider = this.Provider;
            // Trimmed only for the empty check and the test call; SaveConfig later stores the text
            // box's untrimmed text.
            var appAuthCode = txtLazadaAuthCode.Text.Trim();
            if (string.IsNullOrEmpty(appAuthCode))
            {
                Msg.Warning("Bạn cần nhập mã xác thực sau khi đăng nhập trên trình duyệt");
                return;
            }


            LazadaFactory.TestConnection(provider, appAuthCode);
            // Mirrors the status the test wrote on the provider, so the SaveConfig call below
            // writes that same value back.
            togLazadaConnectionStatus.Checked = provider.ConnectionStatus;

            if (provider.ConnectionStatus)
            {
                Msg.Info("Kết nối tới Lazada thành công");
            }
            else
            {
                Msg.Error("Kết nối tới Lazada không thành công");
            }

            SaveConfig();
        }

        private void SaveConfig()
        {

            this.Provider.LazadaAppAuthCode = txtLazadaAuthCode.Text;
            // Enabled stays true only if the provider was already connected and the toggle is on;
            // ConnectionStatus is read here before the next line overwrites it from the status
            // toggle.
            this.Provider.Enabled = this.Provider.ConnectionStatus && togLazadaEnabled.Checked;
            this.Provider.ConnectionStatus = togLazadaConnectionStatus.Checked;
            this.Provider.Name = txtLazadaName.Text;
            OmniConfig.SaveConfig(this.Provider);
        }

        private void BtnLazadaGetOrders_Click(object sender, EventArgs e)
        {
            var lzProvider = Provider;
            if (lzProvider == null) return;

            var resultMsg = lzProvider.GetOrders();
            Msg.Info(resultMsg);

        }

        private void TogLazadaEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
                return;

            var provider = this.Provider;
            if (provider == null)
                return;

            provider.Enabled = togLazadaEnabled.Checked;
            OmniConfig.SaveConfig(provider);
            Msg.SaveOk();
        }
    }
}
