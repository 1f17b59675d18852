/*
 * Windows form whose designer part builds one combo box and three grids; its Load handler does
 * nothing.
 */
using PrineVo;
using System;
using System.Windows.Forms;

namespace EvteRo.Approves
{
  public partial class S00F_ApproveDef : SydaraForm
  {
    #region Cac bien va ham dung chung
    public S00F_ApproveDef()
    {
      InitializeComponent();
    }

    private void S00F_ApproveDef_Load(object sender, EventArgs e)
    {
        }
        #endregion

    }
}
