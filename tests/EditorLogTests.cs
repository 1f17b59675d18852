/*
 * Checks that BaseEditor.LogError hands the exception itself to NLog, not only its message. The
 * nested Editor throws and catches in Fail, and the test sends Error-level logging to an in-memory
 * target whose layout appends the full exception text. The earlier logging configuration is
 * restored afterwards.
 */
using System;
using NLog;
using NLog.Targets;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // An editor's error reaches the log with the exception itself, so its stack is written.
    [Collection("StandIn")]
    public class EditorLogTests
    {
        class Editor : BaseEditor
        {
            public void Fail()
            {
                try { throw new InvalidOperationException("editor failed"); }
                catch (Exception ex) { LogError(ex); }
            }
        }

        [Fact]
        public void AnEditorsErrorIsLoggedWithItsStack()
        {
            var previous = LogManager.Configuration;
            var target = new MemoryTarget { Layout = "${message}|${exception:format=tostring}" };
            NLog.Config.SimpleConfigurator.ConfigureForTargetLogging(target, LogLevel.Error);
            try
            {
                using (var editor = new Editor { Name = "txtTien" })
                    editor.Fail();
                // The prefix shows LogError writes "[Name] Error: message". Finding Editor.Fail in
                // the same entry proves the stack trace was written.
                Assert.Contains(target.Logs, l => l.StartsWith("[txtTien] Error: editor failed|System.InvalidOperationException") && l.Contains("Editor.Fail"));
            }
            finally
            {
                LogManager.Configuration = previous;
            }
        }
    }
}
