/*
 * Runs the built dumper as a child process and checks its output: the default CSV's header,
 * quoting and ordinal sort, the MetaType each member kind gets, and that --text prints the same
 * signatures unquoted in the same order. Run and Columns serve every test, turning output into
 * lines and each row into four columns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace PublicApiDumper.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs the built program from the test's output folder, where its profile folder is copied.
        /// </summary>
        private static string[] Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PublicApiDumper.dll"));
            foreach (var arg in args) start.ArgumentList.Add(arg);
            using var process = Process.Start(start);
            // Reading standard output to the end before waiting keeps the child from blocking on a
            // full pipe buffer.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            // Empty lines, such as after a trailing newline, are dropped, so index 0 is the
            // header.
            return output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Splits a CSV row into namespace, type, method and MetaType; only the method holds commas.
        /// </summary>
        private static string[] Columns(string row)
        {
            // Cutting at the first two commas and the last one keeps commas inside the signature
            // intact; e.g. a,b,"M(x, y)",Method gives a, b, "M(x, y)", Method.
            int first = row.IndexOf(','), second = row.IndexOf(',', first + 1), last = row.LastIndexOf(',');
            return new[] { row[..first], row[(first + 1)..second], row[(second + 1)..last], row[(last + 1)..] };
        }

        [Fact]
        public void CsvHasHeaderQuotedSignaturesAndOrdinalOrder()
        {
            var lines = Run();
            Assert.Equal("Namespace,Type,Method,MetaType", lines[0]);
            var rows = lines.Skip(1).Select(Columns).ToList();
            Assert.NotEmpty(rows);
            Assert.All(rows, row => Assert.Matches("^\"[^\"]+\"$", row[2]));
            // Ordinal comparers give a culture-independent order, and the signature is compared
            // without its quotes.
            var sorted = rows.OrderBy(row => row[0], StringComparer.Ordinal)
                .ThenBy(row => row[1], StringComparer.Ordinal)
                .ThenBy(row => row[2].Trim('"'), StringComparer.Ordinal);
            Assert.Equal(sorted, rows);
        }

        [Fact]
        public void RowsFollowTheMetaTypeAndNamespaceRules()
        {
            var rows = Run().Skip(1).Select(Columns).ToList();
            // Single also fails the test unless exactly one row matches the type and method text.
            string MetaType(string type, string method) => rows.Single(row => row[1] == type && row[2].Contains(type + "::" + method))[3];

            Assert.Equal("Delegate", MetaType("System.Action", ".ctor("));
            // A delegate has a row for its constructor but none for Invoke.
            Assert.DoesNotContain(rows, row => row[2].Contains("System.Action::Invoke"));
            Assert.Equal("Struct", MetaType("System.DateTime", ".ctor(System.Int64)"));
            Assert.Equal("Class", MetaType("System.Object", ".ctor()"));
            Assert.Equal("Operator", MetaType("System.DateTime", "op_Addition("));
            Assert.Equal("Property", MetaType("System.String", "get_Length()"));
            Assert.Equal("PropertyRW", MetaType("System.Exception", "set_HResult("));
            Assert.Equal("Method", MetaType("System.Object", "Finalize()"));
            // A nested type keeps its declaring type's namespace, and its name uses a slash.
            Assert.Contains(rows, row => row[1] == "System.Collections.Generic.List`1/Enumerator" && row[0] == "System.Collections.Generic");
        }

        [Fact]
        public void TextListsTheCsvSignaturesUnquotedInTheSameOrder()
        {
            var csvMethods = Run().Skip(1).Select(row => Columns(row)[2].Trim('"'));
            Assert.Equal(csvMethods, Run("--text"));
        }
    }
}
