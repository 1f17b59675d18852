using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Reports;
using FontAwesome.Sharp;
using NLog;

namespace PrineVo.Forms
{
    /// <summary>
    /// Popup sửa nhanh 1 trường của 1 dòng dữ liệu (xem QuickEditService).
    ///
    /// Giao diện: nền trắng + khung xanh nhẹ, không viền hệ thống, Escape đóng,
    /// Enter lưu. Kích thước 400x212 px.
    /// </summary>
    public partial class SydaraQuickEditPopup : Form
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private readonly QuickEditDef def;
        private readonly QuickEditField field;
        private readonly QuickEditArgs args;
        private bool saving;

        /// <summary>Fired khi lưu xong; host tự refresh phần hiển thị của mình —
        /// popup này không biết gì về các control đó.</summary>
        public event EventHandler<QuickEditArgs> ValueSaved;

        public SydaraQuickEditPopup()
        {
            InitializeComponent();
        }

        public SydaraQuickEditPopup(QuickEditDef def, QuickEditField field, QuickEditArgs args, string keyCaption)
            : this()
        {
            this.def = def;
            this.@field = field;
            this.args = args;

            lblTitle.Text = "Sửa nhanh: " + args.Caption;
            txtKey.Label = string.IsNullOrEmpty(keyCaption) ? args.KeyColumn : keyCaption;
            txtKey.Text = args.Key;
            txtOld.Text = FormatValue(args.OldValue);

            ShowEditor();

            // Bãi popup (click ra ngoài) = đóng, không lưu — tránh quên phiên sửa
            // dở khi user chuyển sang dòng/ô khác, và tránh lưu "ngầm" vào chỗ sai.
            // Không bãi khi đang lưu (saving=true), tránh đóng giữa chừng sẽ dispose
            // form trước khi await ValueSaved/Close() hoàn tất.
            Deactivate += (s, e) => { if (!saving && !IsDisposed) Close(); };
        }

        private void ShowEditor()
        {
            // DBNull is turned into null here so the Convert calls below never see it. With no old
            // value, a number keeps the editor's default, a date starts at today, a flag starts
            // off and text starts empty.
            object oldVal = (args.OldValue == DBNull.Value) ? null : args.OldValue;

            txtNew.Visible = (field.Type == QuickEditType.Text);
            numNew.Visible = (field.Type == QuickEditType.Number);
            dtpNew.Visible = (field.Type == QuickEditType.Date);
            chkNew.Visible = lblNewBool.Visible = (field.Type == QuickEditType.Bool);

            switch (field.Type)
            {
                case QuickEditType.Number:
                    if (oldVal != null) numNew.NumValue = Convert.ToDouble(oldVal, CultureInfo.InvariantCulture);
                    break;
                case QuickEditType.Date:
                    // An old value that is not a DateTime (for example a string) is not parsed.
                    // The picker starts at today instead.
                    dtpNew.Value = (oldVal is DateTime) ? (DateTime)oldVal : DateTime.Today;
                    break;
                case QuickEditType.Bool:
                    chkNew.Checked = (oldVal != null) && Convert.ToBoolean(oldVal, CultureInfo.InvariantCulture);
                    break;
                default:
                    txtNew.Text = Convert.ToString(oldVal, CultureInfo.CurrentCulture) ?? "";
                    if (field.MaxLength > 0) txtNew.MaxLength = field.MaxLength;
                    break;
            }
        }

        /// <summary>Editor đang được hiện dùng theo field.Type — để focus/validate thống nhất.</summary>
        private Control ActiveEditor
        {
            get
            {
                // field is null when the form comes from the parameterless constructor, which the
                // designer uses. In that case this falls back to txtNew.
                switch (this.@field?.Type)
                {
                    case QuickEditType.Number: return numNew;
                    case QuickEditType.Date: return dtpNew;
                    case QuickEditType.Bool: return chkNew;
                    default: return txtNew;
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            FocusEditor(ActiveEditor);
        }

        /// <summary>Focus + chọn toàn bộ text bên trong editor (TextEditor bọc TextBox trong UserControl,
        /// hoặc dtp/numNew cũng là custom UserControl — không dùng .Focus() của chính control đó được).</summary>
        private static void FocusEditor(Control editor)
        {
            // Depth-first: the first TextBoxBase found inside the editor gets focus. Without one,
            // the editor itself is focused.
            var tb = FindTextBox(editor);
            if (tb != null && tb.CanFocus)
            {
                tb.Focus();
                tb.SelectAll();
            }
            else
            {
                editor.Focus();
            }
        }

        private static TextBoxBase FindTextBox(Control parent)
        {
            if (parent is TextBoxBase tb) return tb;
            foreach (Control child in parent.Controls)
            {
                var found = FindTextBox(child);
                if (found != null) return found;
            }
            return null;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Escape is consumed even while saving, so it can neither close the form mid-save
                // nor reach base handling.
                if (!saving) Close();
                return true;
            }
            if (keyData == Keys.Return)
            {
                // Enter can fire repeatedly; SaveValue ignores calls while a save is running.
                SaveValue();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // ---- Đường viền + nền trắng tự vẽ, thay cho viền mặc định của hệ điều hành ----
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Width - 1 / Height - 1 because DrawRectangle covers one extra pixel. Without it, the
            // right and bottom edges fall outside the borderless form.
            using (var pen = new Pen(Color.FromArgb(164, 198, 237), 1f))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        private void btnLuu_Click(object sender, EventArgs e) => SaveValue();

        private void btnHuy_Click(object sender, EventArgs e)
        {
            if (!saving) Close();
        }

        /// <summary>Đọc giá trị editor, ép kiểu theo field.Type. Trả về false (kèm thông điệp lỗi)
        /// nếu rỗng khi AllowNull=false hoặc số sai kiểu nguyên/thập phân.</summary>
        private bool TryReadValue(out object value, out string error)
        {
            value = null;
            error = null;
            switch (field.Type)
            {
                case QuickEditType.Number:
                    if (numNew.IsEmpty)
                    {
                        if (!field.AllowNull) { error = "Vui lòng nhập giá trị."; return false; }
                        value = DBNull.Value;
                        return true;
                    }
                    double num = numNew.NumValue;
                    if (field.IsInteger)
                    {
                        // double.Epsilon is the smallest positive double, so any fractional part
                        // fails: 3.0 passes and becomes 3L, 3.5 is rejected.
                        if (Math.Abs(num - Math.Round(num)) > double.Epsilon) { error = "Cột này chỉ nhận số nguyên."; return false; }
                        value = Convert.ToInt64(num);
                    }
                    else
                    {
                        value = Convert.ToDecimal(num);
                    }
                    return true;

                case QuickEditType.Date:
                    if (dtpNew.IsEmpty)
                    {
                        if (!field.AllowNull) { error = "Vui lòng chọn ngày."; return false; }
                        value = DBNull.Value;
                        return true;
                    }
                    value = dtpNew.Value;
                    return true;

                case QuickEditType.Bool:
                    // A flag can never be empty, so AllowNull does not apply.
                    value = chkNew.Checked;
                    return true;

                default:
                    // A cleared text box gives "", not DBNull. Normalize makes "" equal to a null
                    // old value, so clearing an already empty field just closes.
                    string text = txtNew.Text ?? "";
                    if (field.MaxLength > 0 && text.Length > field.MaxLength)
                    {
                        error = $"Tối đa {field.MaxLength} ký tự.";
                        return false;
                    }
                    value = text;
                    return true;
            }
        }

        /// <summary>Bỏ qua lời gọi lưu nếu value không đổi; ngược lại gọi QuickEditService.Save ở
        /// thread nền (await Task.Run) — UI không đứng. Lỗi mạng/DB văng ra → bắt, hiện lỗi inline.</summary>
        private async void SaveValue()
        {
            if (saving) return;

            if (!TryReadValue(out object value, out string error))
            {
                ShowError(error);
                FocusEditor(ActiveEditor);
                return;
            }

            // Both sides are normalized before comparing. Old int 5 and new long 5 both become 5m
            // and count as unchanged. DBNull against "" also counts as unchanged; nothing is saved
            // and the popup closes.
            if (Equals(Normalize(value), Normalize(args.OldValue)))
            {
                Close();
                return;
            }

            // NewValue is written to the shared args before the background save. The same object
            // is later passed to ValueSaved.
            args.NewValue = value;
            SetSaving(true);
            try
            {
                // Save runs on a pool thread. The await resumes on the UI thread, so the control
                // access below stays on that thread.
                await Task.Run(() => QuickEditService.Save(def, field, args));
            }
            catch (Exception ex)
            {
                log.ErrorException($"Quick edit save failed: {ex.Message}", ex);
                // The owner may dispose the form while the save is pending. Controls are touched
                // only if it still exists.
                if (!IsDisposed)
                {
                    SetSaving(false);
                    ShowError("Lưu không được: " + ex.Message);
                    FocusEditor(ActiveEditor);
                }
                return;
            }

            // saving is cleared but the controls stay disabled. A ValueSaved handler that moves
            // focus can let Deactivate close the form, and the user still cannot edit.
            saving = false;
            ValueSaved?.Invoke(this, args);
            // A ValueSaved handler may already have closed or disposed the form.
            if (!IsDisposed) Close();
        }

        private void SetSaving(bool value)
        {
            saving = value;
            btnLuu.Enabled = !value;
            btnHuy.Enabled = !value;
            ActiveEditor.Enabled = !value;
            UseWaitCursor = value;
            // Starting a save hides any error left from the previous attempt.
            if (value) lblError.Visible = false;
        }

        private void ShowError(string message)
        {
            lblError.Text = message;
            lblError.Visible = true;
        }

        /// <summary>So sánh giá trị cũ/mới để bỏ qua "UPDATE" thừa khi người dùng không sửa gì thực chất.</summary>
        private static object Normalize(object value)
        {
            // Null, DBNull and "" all normalize to null.
            if (value == null || value == DBNull.Value) return null;
            if (value is string s) return s.Length == 0 ? null : s;
            if (value is DateTime dt) return dt;
            if (value is bool b) return b;
            if (value is IConvertible)
            {
                // Numbers of any type become decimal, so 5 (int) and 5.00m compare equal. A value
                // Convert cannot turn into decimal, such as a char, is compared as it is.
                try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
                catch { return value; }
            }
            return value;
        }

        /// <summary>Hiển thị giá trị cũ ở dạng đọc thân thiện (ngày dd/MM/yyyy, số có phân cách nghìn, bool "Có/Không").</summary>
        private static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            // A value at exactly midnight shows the date only; any other time adds HH:mm.
            if (value is DateTime dt) return dt.TimeOfDay == TimeSpan.Zero ? dt.ToString("dd/MM/yyyy") : dt.ToString("dd/MM/yyyy HH:mm");
            if (value is bool b) return b ? "Có" : "Không";
            if (value is decimal || value is double || value is float)
                return Convert.ToDecimal(value).ToString("#,##0.####", CultureInfo.CurrentCulture);
            if (value is int || value is long || value is short || value is byte)
                return Convert.ToInt64(value).ToString("#,##0", CultureInfo.CurrentCulture);
            return value.ToString();
        }
    }
}
