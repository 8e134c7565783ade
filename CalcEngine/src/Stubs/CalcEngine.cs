using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Holds an empty static method that keeps no state and has no effect when called.
    /// </summary>
    internal class EmptyHooks
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining this empty body, so each call stays a real call
        /// at its call site.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal static void NoOp()
        {
        }
    }
}

namespace CalcEngine
{
    /// <summary>
    /// Delegate that defines functions that can execute as part of an expression evaluation.
    /// </summary>
    /// <param name="parms">List of expressions passed to the function as parameters.</param>
    /// <returns>The function value.</returns>
    public delegate object CalcEngineFunction(List<Expression> parms);

    /// <summary>
    /// Defines an interface used to wrap value types so they can be handled like objects.
    /// </summary>
    public interface IValueObject
    {
        /// <summary>
        /// Gets the value wrapped by this interface.
        /// </summary>
        /// <returns>The object value wrapped by this interface.</returns>
        object GetValue();
    }
}
