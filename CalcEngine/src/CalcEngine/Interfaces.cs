/*
 * Defines a callback type taking expression arguments, and an object-returning value interface.
 */
using System.Collections.Generic;

namespace CalcEngine
{
    public delegate object CalcEngineFunction(List<Expression> parms);

    public interface IValueObject
    {
        object GetValue();
    }
}
