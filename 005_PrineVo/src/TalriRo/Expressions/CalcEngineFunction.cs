using System.Collections.Generic;

namespace TalriRo.Expressions
{
    // function with variable parameters
    public delegate object CalcEngineFunction(List<Expression> parms);
}
