/*
 * Flags a Cecil type as a delegate when its direct base is System.MulticastDelegate.
 */
using Mono.Cecil;

namespace Unity.Cecil.Awesome
{
    internal static class CecilExtensions
    {
        public static bool IsDelegate(this TypeDefinition type)
        {
            return type.BaseType != null && type.BaseType.FullName == "System.MulticastDelegate";
        }
    }
}
