/*
 * Plain message types: loaded info and item tables with the form state, a saved voucher's ID1, and
 * forms, one with an AdaGrid, carried by OpenTonKhoTucThoi and OpenDsHoaDonNo.
 */
using WelteRex;
using PrineVo.Controls.Grid;
using System;
using System.Data;

namespace PrineVo
{
    public class DataLoadedAction
    {
        public FormEntityState Action;
        public DataTable dtInfo;
        public DataTable dtItem;
    }

    public class FormChungTuSaved
    {
        public string ID1 { get; set; }
    }

    public class OpenTonKhoTucThoi
    {
        public System.Windows.Forms.Form form { get; set; }
        public AdaGrid g { get; set; }
    }

    public class OpenDsHoaDonNo
    {
        public System.Windows.Forms.Form form { get; set; }
    }
}
