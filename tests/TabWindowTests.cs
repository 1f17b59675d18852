using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using Sydara.Tabs;
using TalriRo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The main tab window: a tab's form sits below the module bar.
    [Collection("StandIn")]
    public class TabWindowTests
    {
        [Fact]
        public void TabsSitBelowTheModuleBar()
        {
            using (var window = new SydaraTabs { ClientSize = new Size(1600, 900) })
            {
                window.PerformLayout();
                Assert.True(window.ContentHost.Top >= window.Controls["pnlTop"].Bottom, "content under the module bar");
            }
        }
    }
}
