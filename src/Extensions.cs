using Mono.Cecil;

namespace Unity.IL2CPP
{
    internal static class Extensions
    {
        /// <summary>
        /// True for structs and enums.
        /// </summary>
        public static bool IsValueType(this TypeDefinition type)
        {
            return type.IsValueType;
        }

        /// <summary>
        /// True when a derived type outside the assembly sees the method: protected and protected
        /// internal, not private protected.
        /// </summary>
        public static bool IsProtected(this MethodDefinition method)
        {
            return method.IsFamily || method.IsFamilyOrAssembly;
        }
    }
}
