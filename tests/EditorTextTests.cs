using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // Mono's Control constructor reads Text (for CreateParams) before an editor's own constructor
    // has built the inner box that holds the text: the editors answer without an exception.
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
    }
}
