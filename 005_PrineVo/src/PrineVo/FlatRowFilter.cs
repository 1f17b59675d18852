/*
 * Builds a tree of row filters (expression leaves, accent-aware text leaves, and AND/OR groups)
 * and applies it to a DataView. Apply picks the path. If the tree holds any text leaf and the
 * static constructor found DataView's non-public RowPredicate accessors and the internal
 * DataExpression type through reflection, the tree is compiled into one DataRow delegate and
 * installed as the predicate. Otherwise any installed predicate is cleared and ToExpression text
 * goes into RowFilter. Search turns free text into per-column, per-token leaves that are OR'd
 * together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using NLog;

namespace PrineVo
{
    /// <summary>
    /// Tokenized and/or row filter for FlatGridViewer.
    /// It can round-trip as a DataView.RowFilter expression for callers that only need expression text,
    /// but the live FlatGridViewer path uses a DataRow predicate when possible.
    /// Why predicate: DataView.RowFilter LIKE is not Vietnamese-accent-aware.
    /// Do not silently replace this with LIKE here; the fallback is older behavior and can blank valid Vietnamese text grids.
    /// </summary>
    public abstract class FlatRowFilter
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Open-instance delegate for the non-public RowPredicate setter; stays null when the
        /// reflection lookup fails.
        /// </summary>
        private static readonly Action<DataView, Predicate<DataRow>> setRowPredicate;
        /// <summary>
        /// Getter counterpart, used by ClearPredicate to skip a write when no predicate is
        /// installed.
        /// </summary>
        private static readonly Func<DataView, Predicate<DataRow>> getRowPredicate;
        /// <summary>
        /// Cached once per filter evaluation. Creating DataExpression per row allocates and compiles expression wrappers repeatedly.
        /// </summary>
        private static readonly Func<DataTable, string, object> newDataExpression;
        /// <summary>
        /// Runs a DataExpression created by newDataExpression against a row and version; the object
        /// parameter lets callers hold the non-public type without naming it.
        /// </summary>
        private static readonly Func<object, DataRow, DataRowVersion, bool> invokeDataExpression;

        /// <summary>
        /// True when the tree contains at least one TextNode; Apply uses this to choose the
        /// predicate path.
        /// </summary>
        public abstract bool HasText { get; }

        public abstract string ToExpression();

        /// <summary>
        /// Builds a per-row test; TextNode throws EvaluateException here when its column is missing
        /// from the table.
        /// </summary>
        internal abstract Func<DataRow, bool> Compile(DataTable table);

        public static FlatRowFilter Expr(string expression)
        {
            // Blank or whitespace-only text yields null, which Combine then drops.
            return string.IsNullOrWhiteSpace(expression) ? null : new ExprNode(expression);
        }

        public static FlatRowFilter Text(string column, string value, VnTextOperator op)
        {
            // A null value is stored as an empty string, so Compile and ToExpression never see
            // null.
            return new TextNode(column, value ?? String.Empty, op);
        }

        public static FlatRowFilter And(IEnumerable<FlatRowFilter> parts)
        {
            return Combine(parts, true);
        }

        public static FlatRowFilter Or(IEnumerable<FlatRowFilter> parts)
        {
            return Combine(parts, false);
        }

        public static FlatRowFilter And(params FlatRowFilter[] parts)
        {
            return Combine(parts, true);
        }

        private static FlatRowFilter Combine(IEnumerable<FlatRowFilter> parts, bool and)
        {
            // Both a null sequence and null entries are discarded before counting.
            var items = (parts ?? Enumerable.Empty<FlatRowFilter>()).Where(p => p != null).ToList();

            // No parts means no filter (null); a single part is returned as is, so And(null, x)
            // gives x without a group wrapper.
            if (items.Count == 0) return null;
            if (items.Count == 1) return items[0];

            return new GroupNode(items, and);
        }

        /// <summary>
        /// Builds a quick-search filter: every whitespace separated token over every column, all OR'd together.
        /// String columns (or unknown columns) use the accent-aware text match; other columns use a LIKE expression.
        /// </summary>
        public static FlatRowFilter Search(string text, IList<string> columns, DataTable table)
        {
            var tokens = VnText.SearchTokens(text);

            // No tokens means no filter at all.
            if (tokens.Count == 0) return null;

            // Falls back to the Code and Name columns when the caller passes none.
            IList<string> cols = (columns != null && columns.Count > 0) ? columns : new List<string> { "Code", "Name" };
            var parts = new List<FlatRowFilter>();

            foreach (var c in cols)
            {
                if (String.IsNullOrEmpty(c)) continue;

                // A null table or a column the table lacks is treated as string, so it gets a
                // TextNode.
                var colType = (table != null && table.Columns.Contains(c)) ? table.Columns[c].DataType : typeof(string);
                var useRowPredicate = colType == typeof(string);

                foreach (var tok in tokens)
                {
                    parts.Add(useRowPredicate
                        ? Text(c, tok, VnTextOperator.Contains)
                        : Expr("CONVERT(" + c + ", 'System.String') like '%" + DbFuncs.ParseQryString(tok) + "%'"));
                }
            }

            // For example, "ab cd" over Code and Name gives four leaves OR'd together, so a row
            // matches if any token appears in any column.
            return Or(parts);
        }

        public static void Apply(DataView view, FlatRowFilter filter)
        {
            if (view == null) return;

            // An expression-only tree takes the RowFilter path even when the predicate is
            // supported.
            var usePredicate = filter != null && filter.HasText && PredicateSupported;

            if (!usePredicate)
            {
                // Why: RowFilter remains the low-level fallback. Do not make callers depend on which path ran.
                ClearPredicate(view);
                // A null filter, or null expression text, becomes an empty RowFilter, which shows
                // all rows.
                view.RowFilter = (filter != null ? filter.ToExpression() : null) ?? String.Empty;
                return;
            }

            // Compiled once per Apply. A missing column in a TextNode throws here, before the view
            // is touched.
            var test = filter.Compile(view.Table);

            // Wraps the Func in the Predicate<DataRow> type that the setter expects.
            setRowPredicate(view, row => test(row));
        }

        public static void ClearPredicate(DataView view)
        {
            if (view == null || !PredicateSupported) return;
            // Writes only when a predicate is actually installed.
            if (getRowPredicate(view) == null) return;

            setRowPredicate(view, null);
        }

        public static bool PredicateSupported { get; private set; }

        static FlatRowFilter()
        {
            try
            {
                // Looks up the non-public RowPredicate property of DataView and the internal
                // DataExpression type by name. If any piece is missing, PredicateSupported stays
                // false.
                var prop = typeof(DataView).GetProperty("RowPredicate", BindingFlags.Instance | BindingFlags.NonPublic);
                var exprType = typeof(DataTable).Assembly.GetType("System.Data.DataExpression");
                // Needs the (DataTable, string) constructor that parses expression text against a
                // table.
                var ctor = exprType?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new Type[] { typeof(DataTable), typeof(String) }, null);
                // Needs Invoke(DataRow, DataRowVersion), which evaluates the parsed expression for
                // one row.
                var invoke = exprType?.GetMethod("Invoke", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new Type[] { typeof(DataRow), typeof(DataRowVersion) }, null);

                if (prop == null || prop.GetSetMethod(true) == null
                    || prop.GetGetMethod(true) == null || ctor == null || invoke == null)
                {
                    log.Warn("FlatRowFilter: DataView.RowPredicate / DataExpression not found, Vietnamese text filter falls back to LIKE.");
                    return;
                }

                // Binding the accessors as delegates avoids a reflection call every time Apply or
                // ClearPredicate runs.
                setRowPredicate = (Action<DataView, Predicate<DataRow>>)Delegate.CreateDelegate(
                    typeof(Action<DataView, Predicate<DataRow>>), prop.GetSetMethod(true));
                getRowPredicate = (Func<DataView, Predicate<DataRow>>)Delegate.CreateDelegate(
                    typeof(Func<DataView, Predicate<DataRow>>), prop.GetGetMethod(true));

                var table = Expression.Parameter(typeof(DataTable), "table");
                var text = Expression.Parameter(typeof(String), "text");

                // Compiled lambda that calls the non-public constructor and boxes the result to
                // object.
                newDataExpression = Expression.Lambda<Func<DataTable, string, object>>(
                    Expression.Convert(Expression.New(ctor, table, text), typeof(object)), table, text).Compile();

                var expr = Expression.Parameter(typeof(object), "expr");
                var row = Expression.Parameter(typeof(DataRow), "row");
                var version = Expression.Parameter(typeof(DataRowVersion), "version");

                // Casts the object back to DataExpression and calls Invoke, returning its bool.
                invokeDataExpression = Expression.Lambda<Func<object, DataRow, DataRowVersion, bool>>(
                    Expression.Call(Expression.Convert(expr, exprType), invoke, row, version), expr, row, version).Compile();

                PredicateSupported = true;
            }
            catch (Exception ex)
            {
                // Any reflection or compile failure leaves PredicateSupported false, so Apply
                // always uses RowFilter.
                log.Warn("FlatRowFilter: predicate filter unavailable, Vietnamese text filter falls back to LIKE: {0}", ex.Message);
                PredicateSupported = false;
            }
        }

        private static DataRowVersion RowVersion(DataRow row)
        {
            // Deleted rows only have Original values; reading the Default version of a deleted row
            // throws.
            return row.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
        }

        /// <summary>
        /// Bracket-quotes a column name for the expression fallback, escaping backslashes and closing brackets.
        /// </summary>
        internal static string ColumnExpr(string col)
        {
            // Example: a]b becomes [a\]b], and a\b becomes [a\\b].
            return "[" + (col ?? String.Empty).Replace("\\", "\\\\").Replace("]", "\\]") + "]";
        }

        /// <summary>
        /// Escapes a literal for the expression fallback; '*', '%', '[' and ']' are matched literally (no accent folding).
        /// </summary>
        internal static string EscapeLike(string value)
        {
            // Example: 50%'s becomes 50[%]''s. Wildcards are bracketed and the quote is doubled
            // for the string literal.
            var sb = new StringBuilder((value ?? String.Empty).Length + 8);

            foreach (var ch in value ?? String.Empty)
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                {
                    sb.Append('[').Append(ch).Append(']');
                }
                else if (ch == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(ch);
                }
            }

            return sb.ToString();
        }

        private sealed class ExprNode : FlatRowFilter
        {
            private readonly string expression;

            public ExprNode(string expression)
            {
                this.expression = expression;
            }

            /// <summary>
            /// False so that a tree made only of expressions is applied through RowFilter.
            /// </summary>
            public override bool HasText { get { return false; } }

            public override string ToExpression()
            {
                return expression;
            }

            internal override Func<DataRow, bool> Compile(DataTable table)
            {
                // The expression is parsed once per Compile, and the parsed object is reused for
                // every row.
                var compiled = newDataExpression(table, expression);

                return row => invokeDataExpression(compiled, row, FlatRowFilter.RowVersion(row));
            }
        }

        private sealed class TextNode : FlatRowFilter
        {
            private readonly string column;
            private readonly string value;
            private readonly VnTextOperator op;

            public TextNode(string column, string value, VnTextOperator op)
            {
                this.column = column;
                this.value = value;
                this.op = op;
            }

            public override bool HasText { get { return true; } }

            public override string ToExpression()
            {
                var col = FlatRowFilter.ColumnExpr(this.column);
                var escaped = FlatRowFilter.EscapeLike(this.value);

                switch (this.op)
                {
                    case VnTextOperator.NotContains:
                        // NOT LIKE does not match null cells, so IS NULL is added to count null as
                        // not containing the text.
                        return "(" + col + " NOT LIKE '%" + escaped + "%' OR " + col + " IS NULL)";
                    case VnTextOperator.StartsWith:
                        return col + " LIKE '" + escaped + "%'";
                    case VnTextOperator.EndsWith:
                        return col + " LIKE '%" + escaped + "'";
                    default:
                        // Contains, and any operator without its own case, produces a substring
                        // LIKE.
                        return col + " LIKE '%" + escaped + "%'";
                }
            }

            internal override Func<DataRow, bool> Compile(DataTable table)
            {
                // Throws rather than returning a test that never matches, so a missing column is
                // not silently treated as an empty result.
                if (table == null || !table.Columns.Contains(this.column))
                {
                    throw new EvaluateException("Cannot find column [" + this.column + "].");
                }

                // The closure captures the DataColumn, so the name lookup is not repeated for each
                // row.
                var dc = table.Columns[this.column];
                var token = this.value;
                var oper = this.op;

                return row => VnText.Matches(row[dc, FlatRowFilter.RowVersion(row)], token, oper);
            }
        }

        private sealed class GroupNode : FlatRowFilter
        {
            private readonly List<FlatRowFilter> parts;
            private readonly bool and;

            public GroupNode(List<FlatRowFilter> parts, bool and)
            {
                this.parts = parts;
                this.and = and;
            }

            public override bool HasText
            {
                // A group has text if any child does; mixed trees then compile their ExprNode
                // children too.
                get { return this.parts.Any(p => p.HasText); }
            }

            public override string ToExpression()
            {
                // Each child is parenthesized, e.g. (a) OR (b), so nested groups keep their
                // precedence.
                return String.Join(this.and ? " AND " : " OR ", this.parts.Select(p => "(" + p.ToExpression() + ")"));
            }

            internal override Func<DataRow, bool> Compile(DataTable table)
            {
                // Children are compiled once up front; per-row evaluation only runs the resulting
                // delegates.
                var tests = this.parts.Select(p => p.Compile(table)).ToArray();

                if (this.and)
                {
                    // AND stops at the first failing child; Combine never builds a group with
                    // fewer than two children.
                    return row =>
                    {
                        foreach (var test in tests)
                        {
                            if (!test(row)) return false;
                        }

                        return true;
                    };
                }

                // OR stops at the first child that matches.
                return row =>
                {
                    foreach (var test in tests)
                    {
                        if (test(row)) return true;
                    }

                    return false;
                };
            }
        }
    }
}
