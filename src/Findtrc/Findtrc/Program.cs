/*
 * Command-line entry point that takes a search string, a trace file path and an optional case
 * flag. It checks that the file exists and then hands off to Findtrc.Find. An argument count
 * outside two to three prints usage instead.
 */
using System;
using System.IO;
using System.Reflection;

namespace Findtrc
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            if ((args.Length < 2) || (args.Length > 3))
            {
                DisplayUsage();
                return;
            }

            string findStr = args[0];
            string trcFile = args[1];
            bool ignoreCase = false;
            // The third argument counts only if it equals "/i" in any case. "/I" also works, but
            // "-i" leaves the search case-sensitive.
            if ((args.Length == 3) && (args[2].Equals("/i", StringComparison.OrdinalIgnoreCase)))
            {
                ignoreCase = true;
            }

            // The file is checked here so a missing path gives a message instead of a failure
            // inside the trace reader.
            if (!File.Exists(trcFile))
            {
                Console.WriteLine(Resource1.FileNotExists, trcFile);
                return;
            }

            Findtrc findtrc = new Findtrc(trcFile);
            findtrc.Find(findStr, ignoreCase);
        }

        private static void DisplayUsage()
        {
            // The assembly name is used so the usage text shows the program's actual executable
            // name.
            string appName = Assembly.GetExecutingAssembly().GetName().Name;
            Console.WriteLine();
            Console.WriteLine(Resource1.Copyright, appName);
            Console.WriteLine(Resource1.ProductDescription);
            Console.WriteLine();
            Console.WriteLine("Usage: {0}.exe <string_to_find> <trace-file> [/option]", appName);
            Console.WriteLine("       Option: /i  ignore case");
            Console.WriteLine();
            Console.WriteLine("   ex) {0}.exe INSERT test.trc", appName);
            Console.WriteLine("   ex) {0}.exe \"Exec sp_\" test.trc /i", appName);
            Console.WriteLine("   ex) {0}.exe \"SELECT * FROM Table1\" test.trc", appName);
            Console.WriteLine();
        }
    }
}
