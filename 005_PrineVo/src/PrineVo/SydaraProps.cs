/*
 * Argument holders. BKeArgs carries a list-report form together with its grid, button and ID
 * values, and FormChungTuReload tells a voucher form whether a record was deleted or updated.
 */
using TalriRo;
using TalriRo.Forms;
using PrineVo.Forms.Model;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    public class BKeArgs
    {
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string ID1List { get; set; }
        public string ID2List { get; set; }
        public AdaGrid g { get; set; }
        public Button btnF6 { get; set; }
        public SydaraFormBangKe form { get; set; }

        public void ShowForm(Form fct)
        {
            fct.ShowChungTu(form);
        }

        /// <summary>
        /// Starts a builder already set with the form and that form's own grid, so g needs no
        /// separate call.
        /// </summary>
        public static BKeArgsBuilder Form(SydaraFormBangKe form)
        {
            return new BKeArgsBuilder().form(form).g(form.g);
        }
    }

    public class FormChungTuReload
    {
        public bool isDelete = false;
        public bool isUpdate = false;
        public string Code;
        public DataRow Row;
    }
}
