using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // Mono's Control constructor reads Text (for CreateParams) before an editor's own constructor
    // has built the inner box that holds the text: the editors answer without an exception.
    [Collection("StandIn")]
    public class EditorTextTests
    {
        [Fact]
        public void EditorsGiveTheirTextBeforeTheInnerBoxExists()
        {
            foreach (var type in new[] { typeof(TextEditor), typeof(SydaraTextBox), typeof(SydaraNumber) })
            {
                var editor = (Control)FormatterServices.GetUninitializedObject(type);
                Assert.Null(Record.Exception(() => editor.Text));
            }
        }

        // The sales vouchers' save check (PosBanHangs.CheckBeforeSave) asks the number box: an
        // auto-numbered box (read-only, empty until the save gives the number) is not missing its
        // number, a box that takes typing and is empty is.
        [Fact]
        public void AnAutoNumberedNumberBoxPassesTheSaveCheck()
        {
            var number = new TextEditor { Name = "txtID2", AllowEdit = false };
            Assert.DoesNotContain("Chưa nhập mã phiếu", number.ValidateOnSave());
            number.AllowEdit = true;
            Assert.Contains("Chưa nhập mã phiếu", number.ValidateOnSave());
        }

        // A number box that must not stay empty (the transport settlement's, aaAllowNull off) is
        // still valid while it is auto-numbered: read-only and empty until the save gives the
        // number; empty and open to typing it is not.
        [Fact]
        public void AnEmptyAutoNumberedNumberIsAValidCode()
        {
            string msg = "";
            var number = new TextEditor { Name = "txtID2", aaAllowNull = false, AllowEdit = false };
            Assert.True(number.IsValidNhapMa(ref msg));
            number.AllowEdit = true;
            Assert.False(number.IsValidNhapMa(ref msg));
        }

        // A date from data that the picker refuses (an unset date) leaves the range box working:
        // the user's next date still raises DateChanged.
        [Fact]
        public void ARefusedDateLeavesTheRangeBoxWorking()
        {
            var range = new SydaraDateRangePickerEditor();
            int changes = 0;
            range.DateChanged += (s, e) => changes++;
            Assert.ThrowsAny<ArgumentException>(() => range.SetValue(DateTime.MinValue));
            range.dtpStart.Value = new DateTime(2020, 3, 1);
            Assert.Equal(1, changes);
        }

        // Clearing a date editor (a new work assignment's completion date) leaves it empty, not at
        // the current time.
        [Fact]
        public void AClearedDateEditorIsEmpty()
        {
            var date = new DateTimeEditor { Value = new DateTime(2020, 3, 1) };
            date.Clear();
            Assert.True(date.IsEmpty);
        }

        // The right arrow inside a date picker's text moves the caret: only at the end of the text
        // does it go on to the next box.
        [Fact]
        public void TheRightArrowInsideADateMovesTheCaret()
        {
            using (var form = new Form())
            {
                var date = new AdaDateTimePicker { Value = new DateTime(2020, 3, 1) };
                var next = new TextBox();
                form.Controls.AddRange(new Control[] { date, next });
                form.Show();
                var text = (MaskedTextBox)typeof(AdaDateTimePicker).GetField("mtxt", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(date);
                text.Select();
                text.SelectionStart = 2;
                typeof(AdaDateTimePicker).GetMethod("mtxt_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(date, new object[] { text, new KeyEventArgs(Keys.Right) });
                Assert.Same(date, form.ActiveControl);
            }
        }
    }
}
