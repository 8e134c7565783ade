/*
 * Declares an internal static Initialize method with an empty body, marked so it is never inlined.
 */
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Common.Runtime
{
	internal class RuntimeInitializer
	{
		private static bool initialized = false;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}
	}
}
