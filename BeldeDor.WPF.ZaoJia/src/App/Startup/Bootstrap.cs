namespace App.Startup
{
    internal class Bootstrap
    {
        /// <summary>
        /// Never read or written in the shown code.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// Empty on purpose; callers run it only so this class is loaded first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Warmup()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Bootstrap()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Bootstrap()
        {
        }
    }
}
