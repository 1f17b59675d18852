using PrineVo;
using System;
using System.Collections.Generic;
using System.Resources;

namespace TalriRo.Expressions
{
    /// <summary>
    /// Delegate defining query events.
    /// </summary>
    /// <remarks>
    /// Use this delegate to process calls to external functions.
    /// </remarks>
    /// <param name="parms">List of <see cref="Expression"/> objects containing the parameters passed to the function.</param>
    /// <returns>An object containing the result of evaluating the function.</returns>
    public delegate object CalcEngineFunction(List<Expression> parms);
    
    /// <summary>
    /// Lets a host object supply its own value when an expression reads it.
    /// </summary>
    public interface IValueObject
    {
        object GetValue();
    }
    /// <summary>
    /// Token identifiers produced by the expression tokenizer; the comments give the source symbol.
    /// </summary>
    internal enum TKID
    {
        GT,	// >
        LT,	// <
        GE,	// >=
        LE,	// <=
        EQ,	// ==
        NE,	// !=
        ADD,	// +
        SUB,	// -
        MUL,	// *
        DIV,	// /
        /// <summary>
        /// Backslash is integer division, separate from "/".
        /// </summary>
        DIVINT, // \ integer division
        MOD, // % modulo
        POWER,	// ^
        OPEN,	// (
        CLOSE,	// )
        END,	// end
        COMMA,	// ,
        PERIOD,	// .
        ATOM	// number, variable, function, false, true
    }
    /// <summary>
    /// Token groups, listed from lowest to highest operator precedence for binary operators.
    /// </summary>
    internal enum TKTYPE
    {
        COMPARE,
        ADDSUB,
        MULDIV,
        POWER,
        GROUP,
        LITERAL,
        IDENTIFIER
    }
}
