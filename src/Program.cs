/*
 * Lists the public and protected methods of every public type in the TinyStandard profile, leaving
 * out delegate Invoke methods. Writes them to standard output sorted by namespace, type and method
 * name. Passing --text prints one full method name per line; otherwise a CSV with a header row is
 * printed.
 */
using Mono.Cecil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Unity.Cecil.Awesome;
using Unity.IL2CPP;
using Unity.IL2CPP.Common;
using Unity.IL2CPP.Common.Profiles;

namespace PublicApiDumper
{
    class Program
    {
        static void Main(string[] args)
        {
            var apis = new List<ApiData>();

            foreach (var type in new ProfileTypeDatabase(Profile.TinyStandard).AllPublicTypes())
            {
                foreach (var method in type.Methods.Where(m => (m.IsPublic || m.IsProtected()) && !IsDelegateInvokeMethod(m))) {
                    apis.Add(new ApiData(method));
                }
            }

            Console.Write(args.Contains("--text") ? TextApiOutput(apis) : CsvApiOutput(apis));
        }

        static string TextApiOutput(List<ApiData> apis)
        {
            var output = new StringBuilder();

            apis.Sort();
            foreach (var api in apis)
            {
                output.AppendLine(api.MethodFullName);
            }

            return output.ToString();
        }
        
        static string CsvApiOutput(List<ApiData> apis)
        {
            var output = new StringBuilder();

            output.AppendLine("Namespace,Type,Method,MetaType");

            apis.Sort();
            foreach(var api in apis)
            {
                // The method name is quoted because a Cecil full name includes its parameter list,
                // whose commas would otherwise split the field.
                output.AppendLine($"{api.Namespace},{api.TypeFullName},\"{api.MethodFullName}\",{api.MetaType}");
            }            

            return output.ToString();
        }

        /// <summary>
        /// True only for the method named Invoke on a delegate type; other delegate members such as
        /// the constructor are still listed.
        /// </summary>
        static bool IsDelegateInvokeMethod(MethodDefinition method)
        {
            if (!method.DeclaringType.IsDelegate()) { return false; }
            if (method.Name != "Invoke") { return false; }
            return true;
        }

    }
}
