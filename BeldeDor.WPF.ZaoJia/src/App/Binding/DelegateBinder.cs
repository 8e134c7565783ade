using System;

namespace App.Binding
{
    internal class DelegateBinder
    {
        internal static System.Reflection.Module ContainingModule;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BindDelegates(int typemdt)
        {
            // Adding 0x02000000 turns a TypeDef row number into a full token, e.g. row 5 gives
            // 0x02000005.
            Type type = ContainingModule.ResolveType(33554432 + typemdt);
            System.Reflection.FieldInfo[] fields = type.GetFields();
            System.Reflection.FieldInfo[] array = fields;
            for (int j = 0; j < array.Length; j++)
            {
                System.Reflection.FieldInfo fieldInfo = array[j];
                // The sum lands in the MemberRef table: field token 0x04000003 plus 0x06000000
                // gives 0x0A000003, same row.
                System.Reflection.MethodInfo methodInfo = (System.Reflection.MethodInfo)ContainingModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
                // Static fields only, so the target is null; this throws if the method's signature
                // does not fit the delegate type.
                fieldInfo.SetValue(null, Delegate.CreateDelegate(type, methodInfo));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DelegateBinder()
        {
            Startup.Bootstrap.Warmup();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DelegateBinder()
        {
            Startup.Bootstrap.Warmup();
            // Set after Warmup, before any BindDelegates call.
            ContainingModule = typeof(DelegateBinder).Assembly.ManifestModule;
        }

        internal delegate void DelegateCallback(object o);
    }
}
