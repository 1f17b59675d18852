using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.LayoutRenderers;
using NLog.Targets;
using NLog.Targets.Wrappers;

namespace PrineVo
{
    /// <summary>
    /// Ngữ cảnh trace của nhánh thực thi hiện tại (CallContext của .NET Framework), được ghi vào
    /// đầu message qua layout ${trace} đặt ngay trước ${logger}. Các phương thức trả IDisposable
    /// khôi phục đúng ngữ cảnh trước đó khi dispose.
    /// </summary>
    public static class LogTrace
    {
        private static readonly Logger log = LogManager.GetLogger("LogTrace");
        private const string SlotName = "Sydara.LogTrace";

        /// <summary>
        /// Keyed by object reference and held weakly, so an ID does not keep its owner alive, and
        /// an owner keeps the same ID for as long as it lives.
        /// </summary>
        private static readonly ConditionalWeakTable<object, string> ids = new ConditionalWeakTable<object, string>();
        private static int lastId;

        /// <summary>Ngữ cảnh trace hiện tại của nhánh thực thi này ("owner[ action]")</summary>
        public static string Current => CallContext.LogicalGetData(SlotName) as string;

        /// <summary>ID tham chiếu ổn định cho một đối tượng, chỉ cấp một lần</summary>
        public static string IdOf(object owner, string name)
        {
            // The factory runs only on the first call for an owner, so a later call with another
            // name still returns the first ID. Interlocked keeps the numbers unique across
            // threads. For example, the first ID issued for the name "frmA" is "frmA#1".
            return ids.GetValue(owner, _ => $"{name}#{Interlocked.Increment(ref lastId)}");
        }

        /// <summary>
        /// Bắt đầu một ngữ cảnh cho đoạn xử lý và trả scope pop đúng ngữ cảnh trước đó khi dispose.
        /// Nếu ngữ cảnh hiện tại đã thuộc ownerId thì không thay đổi gì.
        /// </summary>
        public static IDisposable Begin(string ownerId, string action = null)
        {
            if (string.IsNullOrEmpty(ownerId))
                return Scope.Empty;

            var previous = Current;
            // The trailing space stops "frmA#1" from matching a context of "frmA#10 Save". A
            // nested Begin by the same owner keeps the outer action and returns a scope that
            // restores nothing.
            if (previous != null && (previous == ownerId || previous.StartsWith(ownerId + " ", StringComparison.Ordinal)))
                return Scope.Empty;

            CallContext.LogicalSetData(SlotName, string.IsNullOrEmpty(action) ? ownerId : $"{ownerId} {action}");
            return new Scope(previous);
        }

        /// <summary>
        /// Thay ngữ cảnh hiện tại kể cả khi đã có, khôi phục đúng giá trị trước đó khi dispose.
        /// </summary>
        public static IDisposable Replace(string ownerId, string action)
        {
            if (string.IsNullOrEmpty(ownerId))
                return Scope.Empty;
            var previous = Current;
            CallContext.LogicalSetData(SlotName, string.IsNullOrEmpty(action) ? ownerId : $"{ownerId} {action}");
            return new Scope(previous);
        }

        /// <summary>
        /// Tạo ngữ cảnh theo control khi chưa có: ưu tiên ILogTraceOwner gần nhất trong cây cha,
        /// nếu không có thì theo form chứa control.
        /// </summary>
        public static IDisposable BeginFor(System.Windows.Forms.Control control)
        {
            // An existing context of any owner wins. The loop checks the control itself before its
            // parents.
            if (Current != null || control == null)
                return Scope.Empty;
            for (var parent = control; parent != null; parent = parent.Parent)
                if (parent is ILogTraceOwner owner)
                    return Begin(owner.LogTraceId);
            var form = control.FindForm();
            return form == null ? Scope.Empty : Begin(IdOf(form, form.Name));
        }

        /// <summary>Bổ sung ${trace} vào mọi config layout hiện có (idempotent)</summary>
        public static void Install()
        {
            try
            {
                ConfigurationItemFactory.Default.LayoutRenderers.RegisterDefinition("trace", typeof(TraceLayoutRenderer));
                var current = LogManager.Configuration;
                var updated = current?.Reload();
                // Reload gives a separate copy, so the running configuration stays untouched until
                // the edited copy is assigned back. A null or identical result leaves logging as
                // it is.
                if (updated == null || ReferenceEquals(updated, current)) return;
                var changed = false;
                foreach (var target in updated.ConfiguredNamedTargets)
                    changed |= AddTrace(target);
                if (changed) LogManager.Configuration = updated;
            }
            catch (Exception ex)
            {
                // Double braces keep "${trace}" literal in the message template.
                log.Warn("Could not add ${{trace}} to the log layout: {0}", ex.Message);
            }
        }

        static bool AddTrace(Target target)
        {
            switch (target)
            {
                case WrapperTargetBase wrapper when wrapper.WrappedTarget != null:
                    return AddTrace(wrapper.WrappedTarget);
                // Only plain text layouts that contain ${logger} and lack ${trace} are changed, so
                // repeated Install calls do no harm. Other layout kinds are left alone.
                case TargetWithLayout t when t.Layout is SimpleLayout l &&
                    l.Text.Contains("${logger}") && !l.Text.Contains("${trace}"):
                    t.Layout = l.Text.Replace("${logger}", "${trace}${logger}");
                    return true;
                default:
                    return false;
            }
        }

        sealed class Scope : IDisposable
        {
            readonly string previous;
            bool disposed;
            public Scope(string previous) { this.previous = previous; }
            public static readonly IDisposable Empty = new EmptyScope();

            public void Dispose()
            {
                // A repeated Dispose must not restore the context again after an inner scope has
                // replaced it.
                if (disposed) return;
                disposed = true;
                // A null previous value means there was no context, so the slot is cleared instead
                // of storing null.
                if (previous == null)
                    CallContext.FreeNamedDataSlot(SlotName);
                else
                    CallContext.LogicalSetData(SlotName, previous);
            }
        }

        sealed class EmptyScope : IDisposable
        {
            public void Dispose() { }
        }
    }

    [LayoutRenderer("trace")]
    public sealed class TraceLayoutRenderer : LayoutRenderer
    {
        protected override void Append(System.Text.StringBuilder builder, LogEventInfo logEvent)
        {
            var id = LogTrace.Current;
            // With the context "frmA#1 Save", a line starts with "[frmA#1 Save] " followed by the
            // logger name.
            if (!string.IsNullOrEmpty(id))
                builder.Append('[').Append(id).Append("] ");
        }
    }
}
