/*
 * Edits the settings of one HaravanProvider in a user control. LoadConfig copies the provider's
 * fields into the text boxes and toggles, and the test and save buttons read them back. Provider
 * must be assigned before LoadConfig or any of these button handlers runs, because each of them
 * dereferences it. The test path checks shop, key and secret, calls HaravanFactory.TestConnection,
 * shows the resulting ConnectionStatus in the disabled status toggle and then saves. Saving writes
 * the fields to the provider and persists it through OmniConfig.SaveConfig.
 */
using EvteRo.PosOmni.Service;
using EvteRo.PosOmni.View;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvteRo.PosOmni.Haravan
{
    [ToolboxItem(false)]
    public partial class HaravanConfigView : UserControl, IOmniConfigView
    {
        internal HaravanProvider Provider;

        public HaravanConfigView()
        {
            InitializeComponent();
        }

        private void OmniHaravanConfig_Load(object sender, EventArgs e)
        {
        }

        public void LoadConfig()
        {
            txtHaravanShop.Text = Provider.ShopName;
            txtHaravanApiKey.Text = Provider.HaravanAppKey;
            txtHaravanPassword.Text = Provider.HaravanAppSecret;
            togHaravanEnabled.Checked = Provider.Enabled;
            togHaravanConnectionStatus.Checked = Provider.ConnectionStatus;
            txtHaravanName.Text = Provider.Name;
        }

        private void BtnHaravanOpenAuthLink_Click(object sender, EventArgs e)
        {
            var shopName = txtHaravanShop.Text.Trim();
            if (string.IsNullOrEmpty(shopName))
            {
                PrineVo.Views.Msg.Warning("Bạn cần nhập tên shop của bạn");
                return;
            }

            // The trimmed shop name becomes the subdomain of the admin page address that
            // MainUI.OpenApp opens.
            TalriRo.MainUI.OpenApp("https://" + shopName + ".myharavan.com/admin/app#/private");
        }

        private void BtnHaravanTestConnection_Click(object sender, EventArgs e)
        {
            TestConfig();
        }

        private void BtnHaravanSave_Click(object sender, EventArgs e)
        {
            SaveConfig();
            // The confirmation appears only after SaveConfig has returned without throwing.
            PrineVo.Views.Msg.SaveOk();
        }

        private void TestConfig()
        {
            var shopName = txtHaravanShop.Text.Trim();
            if (string.IsNullOrEmpty(shopName))
            {
                PrineVo.Views.Msg.Warning("Bạn cần nhập tên shop của bạn");
                return;
            }

            var appKey = txtHaravanApiKey.Text.Trim();
            var appSecret = txtHaravanPassword.Text.Trim();
            if (string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(appSecret))
            {
                PrineVo.Views.Msg.Warning("Bạn cần nhập API key và password");
                return;
            }

            // ShopName is set before the test so TestConnection sees the shop as typed; key and
            // secret go in as arguments and are stored on the provider only by SaveConfig.
            Provider.ShopName = shopName;
            HaravanFactory.TestConnection(Provider, appKey, appSecret);
            togHaravanConnectionStatus.Checked = Provider.ConnectionStatus;
            if (Provider.ConnectionStatus)
            {
                PrineVo.Views.Msg.Info("Kết nối tới Haravan thành công");
            }
            else
            {
                PrineVo.Views.Msg.Error("Kết nối tới Haravan không thành công");
            }

            // Runs whether the test passed or failed, so a failed test also persists the entered
            // fields together with a false status.
            SaveConfig();
        }
        
        private void SaveConfig()
        {
            Provider.ShopName = txtHaravanShop.Text.Trim();
            Provider.HaravanAppKey = txtHaravanApiKey.Text.Trim();
            Provider.HaravanAppSecret = txtHaravanPassword.Text.Trim();
            // This reads ConnectionStatus before the next line overwrites it from the status
            // toggle. For example, after a failed test the status is false, so Enabled is saved as
            // false even when the toggle is checked.
            Provider.Enabled = Provider.ConnectionStatus && togHaravanEnabled.Checked;
            Provider.ConnectionStatus = togHaravanConnectionStatus.Checked;
            // Unlike the other fields, the name is stored untrimmed.
            Provider.Name = txtHaravanName.Text;
            OmniConfig.SaveConfig(Provider);
        }

        private void BtnHaravanGetOrders_Click(object sender, EventArgs e)
        {
        }

        private void TogHaravanEnabled_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
