/*
 * Settings window with a menu panel and a content panel; its Load handler is empty.
 */
using System;
using System.Windows.Forms; 

namespace TalriRo.HeThong
{
    public partial class AppSettingForm : PrineVo.SydaraForm
    {
        public AppSettingForm()
        {
            InitializeComponent();
        }

        private void AppSettingForm_Load(object sender, EventArgs e)
        {

        }
    }
}
