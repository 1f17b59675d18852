/*
 * Binds a SendoProvider's key, enabled flag, connection status and name to the controls, and
 * stores changes through OmniConfig.SaveConfig. Provider must be assigned before LoadConfig or any
 * handler runs. The loading flag stops the enabled toggle's handler from saving while LoadConfig
 * fills the controls.
 */
using static PrineVo.Views;
using EvteRo.PosOmni.Service;
using EvteRo.PosOmni.View;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TalriRo;

namespace EvteRo.PosOmni.Sendo {
    [ToolboxItem(false)]
    public partial class SendoConfigView : UserControl, IOmniConfigView {
        bool loading = false;
        public SendoConfigView() {
            InitializeComponent();
        }

        internal SendoProvider Provider;
        private void OmniSendoConfig_Load(object sender, EventArgs e) {
   
        }

        public void LoadConfig() {
            // Set before the assignments because setting togSendoEnabled.Checked raises
            // CheckedChanged; the finally block clears it even if an assignment throws.
            loading = true;
            try {
                txtSendoAppKey.Text = Provider.SendoAppKey;
                togSendoEnabled.Checked = Provider.Enabled;
                togSendoConnectionStatus.Checked = Provider.ConnectionStatus;
                txtHaravanName.Text = Provider.Name;
            } finally {
                loading = false;
            }
        }

        private void BtnSendoOpenCodeUrl_Click(object sender, EventArgs e) {
            MainUI.OpenApp(Provider.SendoAppAuthUrl);
        }


        private void BtnSendoTest_Click(object sender, EventArgs e) {
            TestConfig();
        }

        private void BtnSendoSave_Click(object sender, EventArgs e) {
            SaveConfig();
            Msg.SaveOk();
        }
        /// <summary>
        /// An empty trimmed key gives a warning and no save. Otherwise it tests with the trimmed
        /// key, shows the result in the status toggle and a message, and saves.
        /// </summary>
        void TestConfig() {
            var appKey = txtSendoAppKey.Text.Trim();
            if (string.IsNullOrEmpty(appKey)) {
                Msg.Warning("Bạn cần nhập mã code sau khi đăng nhập trên trình duyệt");
                return;
            }
            SendoFactory.TestConnection(Provider, appKey);
            togSendoConnectionStatus.Checked = Provider.ConnectionStatus;
            if (Provider.ConnectionStatus) {
                Msg.Info("Kết nối tới Sendo thành công");
            } else {
                Msg.Error("Kết nối tới Sendo không thành công");
            }
            SaveConfig();
        }

        void SaveConfig() {
            Provider.SendoAppKey = txtSendoAppKey.Text;
            // Enabled is computed from the status held before the next line overwrites it with the
            // toggle. It is true only when that status and the enabled toggle are both on: status
            // false with the toggle on saves Enabled false. The key is saved untrimmed.
            Provider.Enabled = Provider.ConnectionStatus && togSendoEnabled.Checked;
            Provider.ConnectionStatus = togSendoConnectionStatus.Checked;
            Provider.Name = txtHaravanName.Text;
            OmniConfig.SaveConfig(Provider);
        }

        private void BtnSendoGetOrders_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Saves the toggle value as Enabled directly, without the ConnectionStatus check that
        /// SaveConfig applies.
        /// </summary>
        private void TogSendoEnabled_CheckedChanged(object sender, EventArgs e) {
            if (loading) return;
            Provider.Enabled = togSendoEnabled.Checked;
            OmniConfig.SaveConfig(Provider);
            Msg.SaveOk();
        }
    }
}
