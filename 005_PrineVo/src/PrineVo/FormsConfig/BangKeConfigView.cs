/*
 * A Metro-styled form whose constructor only builds its designer-defined layout.
 */
using PrineVo.Controls;
using PrineVo.Forms;
using MetroFramework.Forms;
using System.Windows.Forms;

namespace PrineVo.FormsConfig
{
    public partial class BangKeConfigView : MetroForm
    {
        public BangKeConfigView()
        {
            InitializeComponent();
        }
    }
}
