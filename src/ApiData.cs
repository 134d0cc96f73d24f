/*
 * Turns one method into a record of its outermost namespace, its declaring type's full name, its
 * full signature and a coarse category. It also defines ordering and equality over those records.
 * The constructor derives every property once from a Cecil MethodDefinition, and the private
 * setters are not called anywhere else. Ordering and equality use only the three name strings, so
 * two records that differ only in MetaType compare equal.
 */
using Mono.Cecil;
using System;
using Unity.Cecil.Awesome;
using Unity.IL2CPP;

namespace PublicApiDumper
{
    /// <summary>
    /// Coarse category for each method; Struct and Class mark constructors, chosen by whether the
    /// declaring type is a value type.
    /// </summary>
    internal enum MetaType
    {
        Method,
        Class,
        Delegate,
        Operator,
        Property,
        PropertyRW,
        Struct
    }

    internal class ApiData : IComparable<ApiData>, IEquatable<ApiData>
    {
        public ApiData(MethodDefinition method)
        {
            Namespace   = GetNamespace(method);
            TypeFullName = method.DeclaringType.FullName;
            MethodFullName = method.FullName;

            MetaType = GetMetaType(method);
        }

        private static string GetNamespace(MethodDefinition method)
        {
            TypeDefinition type = method.DeclaringType;
            
            // Walks outward through nested types so the method of a nested type reports the
            // namespace of the top-level type that encloses it; a method of Outer/Inner in
            // namespace A.B reports A.B.
            while (type.IsNested)
            {
                type = type.DeclaringType;
            }
            return type.Namespace;
        }

        private static MetaType GetMetaType(MethodDefinition method)
        {
            // Checks run in priority order. Every member of a delegate type, its constructor
            // included, is Delegate. Constructors are tested before accessors, and a getter is
            // tested before a setter. Only a method that is none of these can be classed by its
            // op_ name prefix.
            if (method.DeclaringType.IsDelegate()) { return MetaType.Delegate; }
            if (method.IsConstructor) {
                return method.DeclaringType.IsValueType() ? MetaType.Struct : MetaType.Class;
            }
            if (method.SemanticsAttributes.HasFlag(MethodSemanticsAttributes.Getter)) { return MetaType.Property; }
            if (method.SemanticsAttributes.HasFlag(MethodSemanticsAttributes.Setter)) { return MetaType.PropertyRW; }
            if (method.Name.StartsWith("op_")) { return MetaType.Operator; }
            return MetaType.Method;
        }

        public string Namespace { get; private set; }
        public string TypeFullName { get; private set; }
        public string MethodFullName { get; private set; }
        public MetaType MetaType { get; private set; }

        public int CompareTo(ApiData other)
        {
            if (ReferenceEquals(this, other)) return 0;
            if (other is null) return 1;
            int result = string.Compare(Namespace, other.Namespace, StringComparison.Ordinal);
            if (result != 0) return result;
            result = string.Compare(TypeFullName, other.TypeFullName, StringComparison.Ordinal);
            if (result != 0) return result;
            result = string.Compare(MethodFullName, other.MethodFullName, StringComparison.Ordinal);
            return result;
        }

        public bool Equals(ApiData other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Namespace == other.Namespace && TypeFullName == other.TypeFullName && MethodFullName == other.MethodFullName;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ApiData) obj);
        }

        /// <summary>
        /// Combines the hashes of the same three strings that Equals compares, so MetaType never
        /// affects hashing.
        /// </summary>
        public override int GetHashCode()
        {
            return Namespace.GetHashCode()  ^ 
                   TypeFullName.GetHashCode() ^ 
                   MethodFullName.GetHashCode();        
        }
    }       
}
