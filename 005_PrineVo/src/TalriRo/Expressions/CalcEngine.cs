using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace TalriRo.Expressions
{
    /// <summary>
    /// Evaluates formulas such as "DoDai * DoRong * SoLuongCW" or "IF(SoLuong > 0, TienHang / SoLuong, 0)".
    /// Names are read from DataContext (a DataRow, DataRowView, dictionary or any object's public
    /// properties); numbers are doubles; + joins text when either side is text. Operators by
    /// precedence: comparisons (= == != &lt;&gt; &lt; &lt;= &gt; &gt;=), + -, * / \ (integer division) %, ^.
    /// Functions: IF, ABS, ROUND, MIN, MAX, plus any added to Functions.
    /// </summary>
    public class CalcEngine
    {
        /// <summary>
        /// Keyed ignoring case, so IF, If and if name the same function.
        /// </summary>
        private Dictionary<string, CalcEngineFunction> functions;

        /// <summary>
        /// The object whose fields the formula's names refer to.
        /// </summary>
        public object DataContext { get; set; }

        /// <summary>
        /// Exposes the live dictionary, not a copy. An entry added here is found for every formula
        /// evaluated afterwards, including ones parsed earlier, because the function is looked up
        /// at evaluation time.
        /// </summary>
        public IDictionary<string, CalcEngineFunction> Functions => functions;

        public CalcEngine()
        {
            functions = new Dictionary<string, CalcEngineFunction>(StringComparer.OrdinalIgnoreCase)
            {
                ["IF"] = p => Expression.ToBool(p[0].Evaluate()) ? p[1].Evaluate() : (p.Count > 2 ? p[2].Evaluate() : null),
                ["ABS"] = p => Math.Abs(Expression.ToDouble(p[0].Evaluate())),
                ["ROUND"] = p => Math.Round(Expression.ToDouble(p[0].Evaluate()), p.Count > 1 ? (int)Expression.ToDouble(p[1].Evaluate()) : 0, MidpointRounding.AwayFromZero),
                ["MIN"] = p => Fold(p, Math.Min),
                ["MAX"] = p => Fold(p, Math.Max),
            };
        }

        /// <summary>
        /// A null formula is treated as empty. An empty formula fails with "Value expected" because
        /// the first token is already END. Syntax errors come out of the parser as FormatException,
        /// while unknown names and functions only surface later, at evaluation.
        /// </summary>
        public Expression Parse(string expression)
        {
            var parser = new Parser(this, expression ?? string.Empty);
            return parser.ParseAll();
        }

        public object Evaluate(string expression)
        {
            // Parses anew on every call. The Expression returned by Parse can instead be kept and
            // evaluated once per DataContext value.
            return Parse(expression).Evaluate();
        }

        private static object Fold(List<Expression> parms, Func<double, double, double> op)
        {
            double result = Expression.ToDouble(parms[0].Evaluate());
            for (int i = 1; i < parms.Count; i++) result = op(result, Expression.ToDouble(parms[i].Evaluate()));
            return result;
        }

        /// <summary>
        /// Reads a name from DataContext at evaluation time; an unknown name is an error.
        /// </summary>
        internal object GetVariable(string name)
        {
            object ctx = DataContext;
            // A DataRowView is swapped for its underlying row so that both take the DataRow path.
            if (ctx is DataRowView view) ctx = view.Row;
            // The context kinds are tried in this order. A dictionary or row that lacks the name
            // does not fall back to reflection; it goes straight to the error. Generic
            // dictionaries are checked before non-generic ones, so a Dictionary<string, object> is
            // searched with its own key comparer.
            switch (ctx)
            {
                case DataRow row:
                    if (row.Table.Columns.Contains(name)) return Unwrap(row[name]);
                    break;
                case IDictionary<string, object> dict:
                    if (dict.TryGetValue(name, out var v)) return Unwrap(v);
                    break;
                case IDictionary map:
                    if (map.Contains(name)) return Unwrap(map[name]);
                    break;
                // With no context, every name is unknown.
                case null:
                    break;
                default:
                    // Any other object exposes its public instance properties, matched ignoring
                    // case, so the name soluong finds a property SoLuong.
                    var prop = ctx.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (prop != null) return Unwrap(prop.GetValue(ctx, null));
                    break;
            }
            // Reached only when the name was not found. A name that is found but holds null or
            // DBNull returns null instead, which arithmetic then treats as 0.
            throw new InvalidOperationException("Unknown name in formula: " + name);
        }

        private static object Unwrap(object value)
        {
            // A value implementing IValueObject is replaced by its GetValue result first, so a
            // DBNull returned from GetValue also becomes null.
            if (value is IValueObject vo) value = vo.GetValue();
            return value == DBNull.Value ? null : value;
        }

        internal object CallFunction(string name, List<Expression> parms)
        {
            // Looked up on each evaluation, so a formula naming an unregistered function parses
            // without error and throws only when evaluated.
            if (!functions.TryGetValue(name, out var fn))
                throw new InvalidOperationException("Unknown function in formula: " + name);
            return fn(parms);
        }

        /// <summary>
        /// One lexical token. Id says which token it is, and Type is the precedence group the
        /// parser tests. Value holds a double for numbers, a string for text literals and names,
        /// and nothing for operators.
        /// </summary>
        private struct Token
        {
            public TKID Id;
            public TKTYPE Type;
            public object Value;
        }

        /// <summary>
        /// Recursive descent over the token list; one parser per formula.
        /// </summary>
        private sealed class Parser
        {
            private readonly CalcEngine engine;
            private readonly string text;
            /// <summary>
            /// Index of the next unread character. The token field is the one-token lookahead that
            /// every Parse method inspects before consuming it with Next.
            /// </summary>
            private int pos;
            private Token token;

            public Parser(CalcEngine engine, string text)
            {
                this.engine = engine;
                this.text = text;
            }

            public Expression ParseAll()
            {
                // Next must run first to load the lookahead. After the top level, anything other
                // than END is trailing text, so "1 2" fails here.
                Next();
                var expr = ParseCompare();
                if (token.Id != TKID.END) throw Error("Unexpected text");
                return expr;
            }

            private Exception Error(string message)
            {
                // pos is already past the offending token, so the reported position points just
                // after it.
                return new FormatException(message + " at " + pos + " in formula: " + text);
            }

            /// <summary>
            /// Lowest precedence. All comparison operators share one loop and chain left to right:
            /// 1 &lt; 2 &lt; 3 compares (1 &lt; 2), which is true and so 1, against 3.
            /// </summary>
            private Expression ParseCompare()
            {
                var left = ParseAddSub();
                while (token.Type == TKTYPE.COMPARE)
                {
                    var op = token.Id;
                    Next();
                    left = new BinaryExpression(op, left, ParseAddSub());
                }
                return left;
            }

            /// <summary>
            /// The loop builds left-associative trees, so 10 - 3 - 2 is (10 - 3) - 2 = 5.
            /// </summary>
            private Expression ParseAddSub()
            {
                var left = ParseMulDiv();
                while (token.Type == TKTYPE.ADDSUB)
                {
                    var op = token.Id;
                    Next();
                    left = new BinaryExpression(op, left, ParseMulDiv());
                }
                return left;
            }

            /// <summary>
            /// Same pattern one level tighter, so 2 + 3 * 4 gives 14. Integer division and % share
            /// this level with * and /.
            /// </summary>
            private Expression ParseMulDiv()
            {
                var left = ParsePower();
                while (token.Type == TKTYPE.MULDIV)
                {
                    var op = token.Id;
                    Next();
                    left = new BinaryExpression(op, left, ParsePower());
                }
                return left;
            }

            private Expression ParsePower()
            {
                var left = ParseUnary();
                if (token.Id == TKID.POWER)
                {
                    Next();
                    // Right-associative: 2^3^2 is 2^(3^2).
                    return new BinaryExpression(TKID.POWER, left, ParsePower());
                }
                return left;
            }

            /// <summary>
            /// Signs are read below ^, so -2^2 parses as (0 - 2)^2 = 4. Repeated signs nest: --3 is
            /// 0 - (0 - 3) = 3. A leading + is simply dropped.
            /// </summary>
            private Expression ParseUnary()
            {
                if (token.Id == TKID.SUB || token.Id == TKID.ADD)
                {
                    var op = token.Id;
                    Next();
                    var operand = ParseUnary();
                    return op == TKID.SUB ? new BinaryExpression(TKID.SUB, new Expression(0d), operand) : operand;
                }
                return ParseAtom();
            }

            private Expression ParseAtom()
            {
                switch (token.Type)
                {
                    case TKTYPE.LITERAL:
                        var literal = new Expression(token.Value);
                        Next();
                        return literal;
                    // Parentheses restart at the lowest level, so any operator may appear inside.
                    // A missing ) fails in Expect.
                    case TKTYPE.GROUP when token.Id == TKID.OPEN:
                        Next();
                        var inner = ParseCompare();
                        Expect(TKID.CLOSE);
                        return inner;
                    case TKTYPE.IDENTIFIER:
                        string name = (string)token.Value;
                        Next();
                        // Dotted names (a.b) are read as one name.
                        while (token.Id == TKID.PERIOD)
                        {
                            Next();
                            // A period after a name must be followed by another name. "a." fails
                            // here, while "a.1" lexes .1 as a number and then fails as unexpected
                            // text.
                            if (token.Type != TKTYPE.IDENTIFIER) throw Error("Name expected");
                            name += "." + (string)token.Value;
                            Next();
                        }
                        // A name directly followed by ( is a function call, dotted or not. Its
                        // arguments are full expressions separated by commas, and empty
                        // parentheses give an empty list.
                        if (token.Id == TKID.OPEN)
                        {
                            Next();
                            var parms = new List<Expression>();
                            if (token.Id != TKID.CLOSE)
                            {
                                parms.Add(ParseCompare());
                                while (token.Id == TKID.COMMA)
                                {
                                    Next();
                                    parms.Add(ParseCompare());
                                }
                            }
                            Expect(TKID.CLOSE);
                            return new FunctionExpression(engine, name, parms);
                        }
                        // true and false, in any letter case, become constants only when not
                        // called as functions, and they are never looked up in DataContext.
                        if (name.Equals("true", StringComparison.OrdinalIgnoreCase)) return new Expression(true);
                        if (name.Equals("false", StringComparison.OrdinalIgnoreCase)) return new Expression(false);
                        // Every other name stays unresolved until evaluation.
                        return new VariableExpression(engine, name);
                }
                // Reached for an operator, a closing parenthesis, a comma or END where a value is
                // required, e.g. "1 +" or "()".
                throw Error("Value expected");
            }

            private void Expect(TKID id)
            {
                if (token.Id != id) throw Error("'" + id + "' expected");
                Next();
            }

            /// <summary>
            /// Skips whitespace and reads one token, advancing pos past it; the first character
            /// decides the token kind. At the end of the text it keeps producing END, so calling it
            /// again does nothing more.
            /// </summary>
            private void Next()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
                if (pos >= text.Length)
                {
                    token = new Token { Id = TKID.END, Type = TKTYPE.GROUP };
                    return;
                }
                char c = text[pos];
                // n is the character after c, or \0 at the end. It separates .5 from a lone period
                // and detects two-character operators such as <=.
                char n = pos + 1 < text.Length ? text[pos + 1] : '\0';
                if (char.IsDigit(c) || (c == '.' && char.IsDigit(n)))
                {
                    // The scan accepts any run of digits and periods plus an optional exponent
                    // such as 1.5e-3. double.Parse with the invariant culture then checks the
                    // result, so "1.2.3" or "2e" throws its FormatException, which carries no
                    // position.
                    int start = pos;
                    while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.')) pos++;
                    if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                    {
                        pos++;
                        if (pos < text.Length && (text[pos] == '+' || text[pos] == '-')) pos++;
                        while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                    }
                    token = new Token { Id = TKID.ATOM, Type = TKTYPE.LITERAL, Value = double.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture) };
                    return;
                }
                // Either quote kind starts text, and only the same kind ends it. So 'say "hi"'
                // needs no doubling, and 'It''s' reads as It's.
                if (c == '"' || c == '\'')
                {
                    var sb = new StringBuilder();
                    pos++;
                    while (true)
                    {
                        if (pos >= text.Length) throw Error("Unclosed text");
                        if (text[pos] == c)
                        {
                            // A doubled quote stands for one quote.
                            if (pos + 1 < text.Length && text[pos + 1] == c) { sb.Append(c); pos += 2; continue; }
                            pos++;
                            break;
                        }
                        sb.Append(text[pos++]);
                    }
                    token = new Token { Id = TKID.ATOM, Type = TKTYPE.LITERAL, Value = sb.ToString() };
                    return;
                }
                // char.IsLetter accepts any Unicode letter, so accented names lex as names. Digits
                // and underscores may follow the first character.
                if (char.IsLetter(c) || c == '_' || c == '[')
                {
                    int start;
                    string name;
                    if (c == '[')
                    {
                        // [Name with spaces]
                        int close = text.IndexOf(']', pos);
                        if (close < 0) throw Error("Unclosed [");
                        // The text between the brackets is taken as written, spaces included and
                        // not trimmed. It cannot contain ], and [] gives an empty name.
                        name = text.Substring(pos + 1, close - pos - 1);
                        pos = close + 1;
                    }
                    else
                    {
                        start = pos;
                        while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_')) pos++;
                        name = text.Substring(start, pos - start);
                    }
                    token = new Token { Id = TKID.ATOM, Type = TKTYPE.IDENTIFIER, Value = name };
                    return;
                }
                // c is consumed here, so a two-character operator needs only one more pos++ to
                // consume n.
                pos++;
                switch (c)
                {
                    case '+': token = Op(TKID.ADD, TKTYPE.ADDSUB); return;
                    case '-': token = Op(TKID.SUB, TKTYPE.ADDSUB); return;
                    case '*': token = Op(TKID.MUL, TKTYPE.MULDIV); return;
                    case '/': token = Op(TKID.DIV, TKTYPE.MULDIV); return;
                    case '\\': token = Op(TKID.DIVINT, TKTYPE.MULDIV); return;
                    case '%': token = Op(TKID.MOD, TKTYPE.MULDIV); return;
                    case '^': token = Op(TKID.POWER, TKTYPE.POWER); return;
                    case '(': token = Op(TKID.OPEN, TKTYPE.GROUP); return;
                    case ')': token = Op(TKID.CLOSE, TKTYPE.GROUP); return;
                    case ',': token = Op(TKID.COMMA, TKTYPE.GROUP); return;
                    case '.': token = Op(TKID.PERIOD, TKTYPE.GROUP); return;
                    // = and == are the same operator.
                    case '=':
                        if (n == '=') pos++;
                        token = Op(TKID.EQ, TKTYPE.COMPARE); return;
                    case '!':
                        // A lone ! breaks out to the unknown-character error below.
                        if (n != '=') break;
                        pos++;
                        token = Op(TKID.NE, TKTYPE.COMPARE); return;
                    case '<':
                        if (n == '=') { pos++; token = Op(TKID.LE, TKTYPE.COMPARE); return; }
                        // <> is a second spelling of !=.
                        if (n == '>') { pos++; token = Op(TKID.NE, TKTYPE.COMPARE); return; }
                        token = Op(TKID.LT, TKTYPE.COMPARE); return;
                    case '>':
                        if (n == '=') { pos++; token = Op(TKID.GE, TKTYPE.COMPARE); return; }
                        token = Op(TKID.GT, TKTYPE.COMPARE); return;
                }
                throw Error("Unknown character '" + c + "'");
            }

            private static Token Op(TKID id, TKTYPE type)
            {
                return new Token { Id = id, Type = type };
            }
        }

        private sealed class VariableExpression : Expression
        {
            private readonly CalcEngine engine;
            private readonly string name;

            public VariableExpression(CalcEngine engine, string name)
            {
                this.engine = engine;
                this.name = name;
            }

            /// <summary>
            /// Reads the value at every evaluation rather than once at parse time.
            /// </summary>
            public override object Evaluate() => engine.GetVariable(name);
        }

        private sealed class FunctionExpression : Expression
        {
            private readonly CalcEngine engine;
            private readonly string name;
            private readonly List<Expression> parms;

            public FunctionExpression(CalcEngine engine, string name, List<Expression> parms)
            {
                this.engine = engine;
                this.name = name;
                this.parms = parms;
            }

            public override object Evaluate() => engine.CallFunction(name, parms);
        }

        private sealed class BinaryExpression : Expression
        {
            private readonly TKID op;
            private readonly Expression left;
            private readonly Expression right;

            public BinaryExpression(TKID op, Expression left, Expression right)
            {
                this.op = op;
                this.left = left;
                this.right = right;
            }

            public override object Evaluate()
            {
                // Both sides are always evaluated first; there is no short-circuit. Arithmetic
                // works on doubles, so division by zero yields Infinity or NaN rather than
                // throwing.
                object a = left.Evaluate();
                object b = right.Evaluate();
                switch (op)
                {
                    case TKID.ADD:
                        // If either side is text, + joins the invariant string forms: "Lo " + 5
                        // gives "Lo 5", 1.5 + "x" gives "1.5x", and a null side adds nothing.
                        if (a is string || b is string) return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
                        return ToDouble(a) + ToDouble(b);
                    case TKID.SUB: return ToDouble(a) - ToDouble(b);
                    case TKID.MUL: return ToDouble(a) * ToDouble(b);
                    case TKID.DIV: return ToDouble(a) / ToDouble(b);
                    // Truncates toward zero: 7 \ 2 is 3 and -7 \ 2 is -3.
                    case TKID.DIVINT: return Math.Truncate(ToDouble(a) / ToDouble(b));
                    // The result takes the sign of the left side, so -7 % 3 is -1.
                    case TKID.MOD: return ToDouble(a) % ToDouble(b);
                    case TKID.POWER: return Math.Pow(ToDouble(a), ToDouble(b));
                }
                // Only comparison operators reach this point. Compare returns a sign, and each
                // case tests it.
                int cmp = Compare(a, b);
                switch (op)
                {
                    case TKID.EQ: return cmp == 0;
                    case TKID.NE: return cmp != 0;
                    case TKID.LT: return cmp < 0;
                    case TKID.LE: return cmp <= 0;
                    case TKID.GT: return cmp > 0;
                    case TKID.GE: return cmp >= 0;
                }
                throw new InvalidOperationException("Bad operator " + op);
            }

            private static int Compare(object a, object b)
            {
                if (a is string || b is string)
                    return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                if (a is DateTime da && b is DateTime db) return da.CompareTo(db);
                return ToDouble(a).CompareTo(ToDouble(b));
            }
        }
    }

    /// <summary>
    /// A parsed formula part. The base form holds a constant; CalcEngine builds the others.
    /// </summary>
    public class Expression
    {
        /// <summary>
        /// Holds the constant for base instances. Subclasses use the protected constructor and
        /// leave it null.
        /// </summary>
        private readonly object value;

        protected Expression()
        {
        }

        internal Expression(object value)
        {
            this.value = value;
        }

        public virtual object Evaluate()
        {
            return value;
        }

        /// <summary>
        /// Empty and missing values count as 0; true is 1.
        /// </summary>
        public static double ToDouble(object value)
        {
            // Cases are tested in order, and bool is caught before IConvertible. A non-blank
            // string is parsed with the invariant culture, and a non-numeric one such as "abc"
            // throws FormatException. A DateTime becomes its OLE Automation date number. Other
            // IConvertible values such as int or decimal are converted. Anything else throws
            // InvalidCastException.
            switch (value)
            {
                case null: return 0;
                case double d: return d;
                case bool b: return b ? 1 : 0;
                case string s: return string.IsNullOrWhiteSpace(s) ? 0 : double.Parse(s, CultureInfo.InvariantCulture);
                case DateTime dt: return dt.ToOADate();
                case IConvertible c: return c.ToDouble(CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException("Not a number: " + value);
        }

        public static bool ToBool(object value)
        {
            // Text is false only when it is empty, "0" or "false" in any case, so "no" is true.
            // Non-text values are true when their number is non-zero, so 0.0 and null are false
            // and NaN is true.
            switch (value)
            {
                case null: return false;
                case bool b: return b;
                case string s: return s.Length > 0 && !s.Equals("false", StringComparison.OrdinalIgnoreCase) && s != "0";
            }
            return ToDouble(value) != 0;
        }
    }
}
