using System.ComponentModel;

namespace PrineVo
{
    public partial class TextEditor
    {
        /// <summary>
        /// The document-number box (txtID2) holds no code the user must type: empty or only blanks
        /// while it takes typing. An auto-numbered box is read-only and empty on a new voucher, whose
        /// number the counter gives at the save. Save checks use it to answer "Chưa nhập mã phiếu".
        /// </summary>
        [Browsable(false)]
        public bool IsMissingID2 => string.IsNullOrWhiteSpace(this.Text) && this.AllowEdit;
    }
}
