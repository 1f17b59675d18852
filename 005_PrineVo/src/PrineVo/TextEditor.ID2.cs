using System.ComponentModel;

namespace PrineVo
{
    public partial class TextEditor
    {
        /// <summary>
        /// The document-number box (txtID2) holds no code yet: empty or only blanks. Save checks use
        /// it to answer "Chưa nhập mã phiếu".
        /// </summary>
        [Browsable(false)]
        public bool IsMissingID2 => string.IsNullOrWhiteSpace(this.Text);
    }
}
