/*
 * Holds a column expression and the identifier tokens found in it, and answers whether a given
 * column takes part in it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrineVo.Controls.Grid {
    [Serializable]
    public class ColExpression {
        private string expression;
        public string Expression {
            get { return this.expression; }
            set {
                this.expression = value;

                // Splitting on runs of non-word characters turns "A+B*2" into A, B and 2, and
                // empty pieces at the ends are dropped. Tokens from earlier assignments remain,
                // because the set is only added to.
                string[] tokens = Regex.Split(expression, @"\W+");
                foreach(string token in tokens.Where(s => !string.IsNullOrEmpty(s)).ToList()) {
                    Tokens.Add(token);
                }
            }
        }

        public List<string> ExpressionOnCols { get; set; }

        private HashSet<string> Tokens = new HashSet<string>();
        public ColExpression() {
        }
        public bool ContainsExpr(string currentCol) {
            return Expression != null && Expression.Contains(currentCol);
        }

        /// <summary>
        /// A non-empty ExpressionOnCols acts as a whitelist. When it is [C], Contains("A") is false
        /// even if A is a token, while Contains("C") is true.
        /// </summary>
        public bool Contains(string currentCol) {
            if(ExpressionOnCols != null && ExpressionOnCols.Count > 0) {
                if(!ExpressionOnCols.Contains(currentCol)) {
                    return false;
                }
            }

            return Tokens.Contains(currentCol) || (ExpressionOnCols != null && ExpressionOnCols.Contains(currentCol));
        }
    }
}
