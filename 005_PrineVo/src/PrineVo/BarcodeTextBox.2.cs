/*
 * A barcode-lookup text box built on the autocomplete editor. On first load it sets up its
 * suggestion source with a stored procedure and parameters. It also hooks text normalization and
 * Enter-key handling. On Enter it resolves the entered code through FindByValue. A match is passed
 * as the first row to OnSelectedItem and raises aaItemChanged, while no match clears the box and
 * refocuses it.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    public class BarcodeTextBox : AdaAutoCompleteTextBox
    {
        private bool isBarcodeSearchConfigured;

        public Action<DataRow> OnSelectedItem { get; set; }

        public event EventHandler aaItemChanged;

        public Type LookupKey { get; set; }

        public object CurrentGrid { get; set; }

        public int aaCodeWidth { get; set; }

        public string aaLabel
        {
            get { return Label; }
            set { Label = value; }
        }

        public bool ShowName { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            SetupBarcodeSearch();
            base.OnLoad(e);
        }

        private void SetupBarcodeSearch()
        {
            // The flag stops repeated loads from attaching the handlers twice and resetting the
            // parameters.
            if (isBarcodeSearchConfigured)
            {
                return;
            }

            Visible = true;
            HideLabel = true;
            BorderStyle = BorderStyle.FixedSingle;
            Height = 33;

            WithStore("S00S_GetCodeName_HangHoaByBarcode");
            WithParm("@strFilter", SqlDbType.NVarChar, string.Empty);
            WithParm("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            WithParm("@Type", SqlDbType.Int, 1);

            // The typed text is sent through @strFilter, and matches are shown by their Code
            // column.
            aaParaNameFilter = "@strFilter";
            aaDisplayValue = "Code";
            aaAutoFilter = false;
            PrepareTextSearch += NormalizeSearchText;
            aaKeyDown += BarcodeTextBox_aaKeyDown;

            isBarcodeSearchConfigured = true;
        }

        private void BarcodeTextBox_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter with blank text does nothing, so an empty scan never triggers a lookup.
            if (e.KeyCode != Keys.Return || string.IsNullOrWhiteSpace(aaText))
            {
                return;
            }

            // A code picked from the suggestions takes priority. Otherwise the typed text is used,
            // cut at the first '|'.
            var searchValue = string.IsNullOrWhiteSpace(aaValueCode)
                ? NormalizeSearchText(aaText)
                : aaValueCode;
            DataTable dt = FindByValue(searchValue);
            if (dt.Rows.Count == 0)
            {
                Clear();
                Focus();
                return;
            }

            // Only the first matching row is passed on, even when several rows come back.
            OnSelectedItem?.Invoke(dt.Rows[0]);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
        }

        public DataTable FindByValue(string code)
        {
            // The lookup is tried with @Type 1 first and repeated with @Type 0 only when the first
            // call returns no rows.
            DataTable dt = Db.FetchTable(
                        "GetDataHangHoaByBarCode",
                        "@MaHang", SqlDbType.NVarChar, code,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                        "@Type", SqlDbType.Int, 1);
            if (dt.Rows.Count == 0)
            {
                dt = Db.FetchTable(
                        "GetDataHangHoaByBarCode",
                        "@MaHang", SqlDbType.NVarChar, code,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                        "@Type", SqlDbType.Int, 0);
            }
            return dt;
        }

        /// <summary>
        /// Resets the typed text together with the selected code and name, so the next Enter is
        /// read as fresh input.
        /// </summary>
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
            AllowEdit = enabled;
        }

        private string NormalizeSearchText(string text)
        {
            try
            {
                // Returns the part before the first '|', so "A12|x" becomes "A12"; text without
                // '|' comes back whole. A null text throws, and the catch returns it unchanged.
                return text.Split('|')[0];
            }
            catch
            {
                return text;
            }
        }
    }
}
