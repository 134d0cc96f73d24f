/*
 * Enumerates a profile's public types: the folder path is fixed at construction, and each
 * enumeration reads every .dll there with Cecil, keeping public top-level types plus, recursively,
 * their public nested types.
 */
using Mono.Cecil;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity.IL2CPP.Common.Profiles;

namespace Unity.IL2CPP.Common
{
    internal class ProfileTypeDatabase
    {
        private readonly string _directory;

        public ProfileTypeDatabase(Profile profile)
        {
            // For TinyStandard this is profiles/TinyStandard under the program's base directory.
            _directory = Path.Combine(AppContext.BaseDirectory, "profiles", profile.ToString());
        }

        /// <summary>
        /// Public types of every .dll in the profile's folder, and the nested types whose enclosing
        /// types are all public.
        /// </summary>
        public IEnumerable<TypeDefinition> AllPublicTypes()
        {
            return Directory.GetFiles(_directory, "*.dll")
                .SelectMany(file => ModuleDefinition.ReadModule(file).Types)
                .Where(type => type.IsPublic)
                .SelectMany(WithPublicNestedTypes);
        }

        private static IEnumerable<TypeDefinition> WithPublicNestedTypes(TypeDefinition type)
        {
            // Each type comes before its nested types; recursion skips any non-public nested type
            // and everything inside it.
            return new[] { type }.Concat(type.NestedTypes.Where(nested => nested.IsNestedPublic).SelectMany(WithPublicNestedTypes));
        }
    }
}
