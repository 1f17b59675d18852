/*
 * Token identifiers and token classes for the expression parser. TKID names each operator, bracket
 * or separator, plus END and ATOM. TKTYPE sorts tokens into comparison, additive, multiplicative,
 * power, grouping, literal and identifier classes.
 */
namespace TalriRo.Expressions
{
    internal enum TKID
    {
        GT,      // >
        LT,      // <
        GE,      // >=
        LE,      // <=
        EQ,      // ==
        NE,      // <>
        ADD,     // +
        SUB,     // -
        MUL,     // *
        DIV,     // /
        DIVINT,  // \
        MOD,     // %
        POWER,   // ^
        OPEN,    // (
        CLOSE,   // )
        END,     // end
        COMMA,   // ,
        PERIOD,  // .
        ATOM     // unknown char
    }
    /// <summary>
    /// TKTYPE classes are separate from TKID values: several ids share one class, for example GT
    /// through NE are all COMPARE.
    /// </summary>
    internal enum TKTYPE
    {
        COMPARE,    // > < >= <= == <>
        ADDSUB,     // + -
        MULDIV,     // * / %
        POWER,      // ^
        GROUP,      // ( ) ,
        LITERAL,    // "..." #123#
        IDENTIFIER  // [a..z0..9_]*
    }
}
