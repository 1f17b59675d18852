/*
 * A MetroFramework form whose constructor runs the designer setup, which sizes the window and
 * wires the Load handler.
 */
using System;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace PrineVo.Menus
{
    public partial class QuickGridSetting : MetroForm
    {
        public QuickGridSetting()
        {
            InitializeComponent();
        }

        private void QuickGridSetting_Load(object sender, EventArgs e)
        {

        }
    }
}
