/*
 * A text box with auto-complete that looks up goods by barcode. On first load it binds its search
 * to a stored procedure with an empty filter, the user's language and a type of 1, and it cuts
 * search text at the first '|'. Pressing Enter with text present resolves a code through
 * FindByValue, which queries with type 1 and falls back to type 0. The first matching row goes to
 * OnSelectedItem and aaItemChanged is raised. When nothing matches, the box is cleared and
 * refocused.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    public class BarcodeTextBox : AdaAutoCompleteTextBox
    {
        /// <summary>
        /// Guards the setup so repeated loads do not attach the handlers or parameters a second
        /// time.
        /// </summary>
        private bool isBarcodeSearchConfigured;

        public Action<DataRow> OnSelectedItem { get; set; }
        public Type LookupKey { get; set; }
        public object CurrentGrid { get; set; }
        public int aaCodeWidth { get; set; }

        public string aaLabel
        {
            get { return Label; }
            set { Label = value; }
        }

        public bool ShowName { get; set; }

        public event EventHandler aaItemChanged;

        protected override void OnLoad(EventArgs e)
        {
            SetupBarcodeSearch();
            base.OnLoad(e);
        }

        private void SetupBarcodeSearch()
        {
            if (isBarcodeSearchConfigured)
                return;

            // Forces the barcode look: visible, no label, single border and a fixed height of 33.
            Visible = true;
            HideLabel = true;
            BorderStyle = BorderStyle.FixedSingle;
            Height = 33;

            WithStore("S00S_GetCodeName_HangHoaByBarcode");
            WithParm("@strFilter", SqlDbType.NVarChar, string.Empty);
            WithParm("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            WithParm("@Type", SqlDbType.Int, 1);

            // Names the filter parameter that carries the search text and shows the Code column.
            // aaAutoFilter is turned off for this box.
            aaParaNameFilter = "@strFilter";
            aaDisplayValue = "Code";
            aaAutoFilter = false;
            PrepareTextSearch += NormalizeSearchText;
            aaKeyDown += BarcodeTextBox_aaKeyDown;

            isBarcodeSearchConfigured = true;
        }

        private void BarcodeTextBox_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter with non-blank text triggers a lookup.
            if (e.KeyCode != Keys.Return || string.IsNullOrWhiteSpace(aaText))
                return;

            // A code already chosen from the list wins. Otherwise the typed text is cut at the
            // first '|', so "ABC123|Milk" looks up "ABC123".
            var code = string.IsNullOrWhiteSpace(aaValueCode) ? NormalizeSearchText(aaText) : aaValueCode;
            var result = FindByValue(code);
            if (result.Rows.Count == 0)
            {
                Clear();
                Focus();
                return;
            }

            // Only the first matching row is used, even if several match.
            OnSelectedItem?.Invoke(result.Rows[0]);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
        }

        public DataTable FindByValue(string code)
        {
            var result = Db.FetchTable(
                "GetDataHangHoaByBarCode",
                "@MaHang", SqlDbType.NVarChar, code,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@Type", SqlDbType.Int, 1);

            // A miss with type 1 is retried once with type 0, and the second result is returned
            // even if it is empty.
            if (result.Rows.Count == 0)
            {
                result = Db.FetchTable(
                    "GetDataHangHoaByBarCode",
                    "@MaHang", SqlDbType.NVarChar, code,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                    "@Type", SqlDbType.Int, 0);
            }

            return result;
        }

        public void Clear()
        {
            aaText = string.Empty;
            aaValueCode = string.Empty;
            aaValueName = string.Empty;
        }

        public void FocusCode()
        {
            Clear();
            Focus();
        }

        public void EnableControl(bool enabled)
        {
            // Delegates enabling and disabling to the inherited AllowEdit flag.
            AllowEdit = enabled;
        }

        private string NormalizeSearchText(string text)
        {
            try
            {
                // Text without '|' comes back whole. If splitting throws, as it does for null
                // text, the input is returned unchanged.
                return text.Split('|')[0];
            }
            catch
            {
                return text;
            }
        }
    }
}
