using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrineVo.Controls.Grid
{
    /// <summary>
    /// Một biểu thức (expression/formula) gắn với cột kết quả.
    /// </summary>
    [Serializable]
    public class ColExpression
    {
        private string expression;

        public string Expression
        {
            get => expression; set
            {
                expression = value;
                // Tokens are cleared before the empty check so that a null or empty expression
                // leaves no old tokens behind.
                Tokens.Clear();
                if (string.IsNullOrEmpty(expression)) return;
                // \W+ splits out word tokens, so "Qty*Price+2" gives Qty, Price and 2. Empty
                // pieces from leading or trailing symbols are dropped. Token matching is
                // case-sensitive, unlike the ignore-case sets in PlanEvaluation.
                var tokens = Regex.Split(expression, @"\W+").Where(s => !string.IsNullOrEmpty(s)).ToList();
                foreach (var item in tokens)
                    Tokens.Add(item);

            }
        }
        public List<string> ExpressionOnCols { get; set; }
        /// <summary>
        /// This is a plain substring test, so "Qty" also matches "TotalQty"; DependsOn matches
        /// whole tokens.
        /// </summary>
        public bool ContainsExpr(string currentCol) => Expression != null && Expression.Contains(currentCol);
        /// <summary>
        /// Expression có chứa (đơn giản) tên cột này?
        /// </summary>
        public bool DependsOn(string col) => !string.IsNullOrEmpty(col) && Tokens.Contains(col);

        /// <summary>
        /// Khi cột <paramref name="changedCol"/> được gán (qua ColExpression / recalc cascade),
        /// expression có nên được đánh giá lại không?
        /// <para>- Nếu `ExpressionOnCols` được khai → propagate khi nguồn phát ra thuộc danh sách chủ quản,
        /// bất kể biểu thức có reference cột đó hay không.</para>
        /// <para>- Nếu `ExpressionOnCols` rỗng → propagate khi
        /// expression reference changedCol.</para>
        /// </summary>
        public bool ShouldPropagate(string changedCol, string sourceCol)
        {
            // A non-empty list decides alone: changedCol is ignored and only sourceCol is checked
            // against it.
            if (ExpressionOnCols != null && ExpressionOnCols.Count > 0)
                return ExpressionOnCols.Contains(sourceCol);
            return Tokens.Contains(changedCol);
        }


        public bool Contains(string currentCol)
        {
            if (ExpressionOnCols != null&&ExpressionOnCols.Count > 0)
            {
                if (!ExpressionOnCols.Contains(currentCol))
                    return false;
            }
            return Tokens.Contains(currentCol) || (ExpressionOnCols != null && ExpressionOnCols.Contains(currentCol));
        }

        /// <summary>
        /// Topological sort (Kahn) trên tập ColExpression liên quan, chỉ giữ các cột thực sự
        /// phụ thuộc (transitively) vào <paramref name="sourceCol"/> + hạt giống ban đầu.
        /// Cột tham chiếu nó phải đứng sau (dependency trước). Cột không kết nối bỏ qua —
        /// compute mỗi cột 1 lần, không phải lặp N² lần theo fixpoint.
        /// </summary>
        public static List<string> PlanEvaluation(IDictionary<string, ColExpression> entries, string sourceCol, IEnumerable<string> seedCols)
        {
            var order = new List<string>();
            if (entries == null || seedCols == null) return order;

            // BFS outward từ các seed qua propagation rules: cột C được reach khi có cột A đã
            // reach và `entries[C].ShouldPropagate(A, sourceCol) == true`. sourceCol được mark
            // reachable sẵn nhưng không đưa vào queue.
            var reachable = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // sourceCol is marked reached without being queued, so it never appears in the result,
            // even when it is also a seed.
            if (!string.IsNullOrEmpty(sourceCol)) reachable.Add(sourceCol);
            var queue = new Queue<string>();
            foreach (var c in seedCols)
            {
                if (string.IsNullOrEmpty(c)) continue;
                // A duplicate seed is queued only once.
                if (reachable.Add(c)) queue.Enqueue(c);
            }

            var entryList = entries.Where(e => e.Value != null).ToList();
            while (queue.Count > 0)
            {
                var changedCol = queue.Dequeue();
                order.Add(changedCol);
                foreach (var kv in entryList)
                {
                    if (reachable.Contains(kv.Key)) continue;
                    if (!kv.Value.ShouldPropagate(changedCol, sourceCol)) continue;
                    reachable.Add(kv.Key);
                    queue.Enqueue(kv.Key);
                }
            }

            // Zero or one column needs no ordering.
            if (order.Count <= 1) return order;

            // Sắp xếp topo: lần lượt lấy cột đầu tiên (theo thứ tự BFS) không tham chiếu cột nào
            // còn chờ; nếu không có (vòng phụ thuộc) thì lấy cột đầu tiên.
            var lookup = new Dictionary<string, ColExpression>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in entryList) lookup[kv.Key] = kv.Value;

            var pending = new List<string>(order);
            var result = new List<string>(order.Count);
            while (pending.Count > 0)
            {
                int pick = 0;
                for (int i = 0; i < pending.Count; i++)
                {
                    var candidate = pending[i];
                    lookup.TryGetValue(candidate, out var expr);
                    // A column waits while it references another pending column. For order [Total,
                    // Qty] where Total is Qty*Price, Qty is taken first and then Total. If every
                    // column waits because of a cycle, pick stays 0 and the first one is taken.
                    bool deferred = expr != null && pending.Any(other =>
                        !string.Equals(other, candidate, StringComparison.OrdinalIgnoreCase)
                        && expr.DependsOn(other));
                    if (!deferred) { pick = i; break; }
                }
                result.Add(pending[pick]);
                pending.RemoveAt(pick);
            }

            return result;
        }

        HashSet<string> Tokens = new HashSet<string>();
    }
}
