/*
 * Each test runs the Findtrc entry point in-process and captures its console output. Each trace is
 * first written to a temporary file as tab-separated text, with a header row of column names. The
 * captured output is then compared with the expected text.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Findtrc.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// The third event has an empty TextData field, which the trace reader returns as null.
        /// </summary>
        private const string TRACE = "EventSequence\tEventClass\tTextData\n1\t12\tINSERT INTO T\n2\t12\tinsert into T\n3\t10\t\n";

        [Fact]
        public void SearchKeepsCase()
        {
            Assert.Equal("\nSeq:1 (12) INSERT INTO T\n\n1 row found.\n", Run("INSERT", Write(TRACE)));
        }

        [Fact]
        public void SearchIgnoresCaseAndMatchesLiterally()
        {
            string trace = Write("SPID\tTextData\n51\tINSERT a\n52\tinsert f(1)\n");
            Assert.Equal("\nINSERT a\ninsert f(1)\n\n2 rows found.\n", Run("insert", trace, "/i"));
            // The pattern "F(1" holds a parenthesis, and the match shows it is taken as literal
            // text.
            Assert.Equal("\ninsert f(1)\n\n1 row found.\n", Run("F(1", trace, "/i"));
        }

        [Fact]
        public void UsageForWrongArgumentCount()
        {
            Assert.Contains("Usage: Findtrc.exe <string_to_find>", Run("INSERT"));
            Assert.Contains("Usage: Findtrc.exe <string_to_find>", Run("INSERT", "a.trc", "/i", "x"));
        }

        [Fact]
        public void ErrorPaths()
        {
            Assert.Contains("missing.trc", Run("INSERT", "missing.trc"));
            Assert.Equal("The trace has no TextData column.\n", Run("INSERT", Write("EventClass\tSPID\n12\t51\n")));
            // No match yields only two newlines, with no count line.
            Assert.Equal("\n\n", Run("UPDATE", Write(TRACE)));
        }

        private static string Write(string trace)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, trace);
            return file;
        }

        private static string Run(params string[] args)
        {
            // A "\n" line ending keeps the expected strings the same on every platform.
            StringWriter output = new StringWriter { NewLine = "\n" };
            Console.SetOut(output);
            // The args array is wrapped in an object array so that it reaches Main as its one
            // string[] argument.
            Assembly.Load("Findtrc").EntryPoint.Invoke(null, new object[] { args });
            return output.ToString();
        }
    }
}
