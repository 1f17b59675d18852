/*
 * Declares the expression engine's function delegate, a value-provider interface, and internal
 * enums for token IDs and token types.
 */
using System.Collections.Generic;

namespace TalriRo.Expressions
{
    public delegate object CalcEngineFunction(List<Expression> parms);

    public interface IValueObject
    {
        object GetValue();
    }

    enum TKID
    {
        GT, LT, GE, LE, EQ, NE, ADD, SUB, MUL, DIV, DIVINT, MOD, POWER,
        OPEN, CLOSE, END, COMMA, PERIOD, ATOM
    };

    enum TKTYPE
    { COMPARE, ADDSUB, MULDIV, POWER, GROUP, LITERAL, IDENTIFIER }
}
