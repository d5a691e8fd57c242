/*
 * Scans a SQL Server trace file row by row and prints every row whose TextData column contains a
 * search string. The constructor only stores the path, and Find opens the file as a reader. Find
 * then resolves column ordinals through GetColumnOrdinal, which turns any lookup failure into -1,
 * and loops over the rows. The optional EventSequence and EventClass values prefix a matching row
 * only when those columns exist.
 */
using System;
using Microsoft.SqlServer.Management.Trace;
using System.Text.RegularExpressions;

namespace Findtrc
{
    internal class Findtrc
    {
        private const int TEXTDATA_COLUMN_ID = 1;
        private const string TEXTDATA = "TextData";
        private const string EVENTCLASS = "EventClass";
        private const string EVENTSEQUENCE = "EventSequence";

        private string traceFile;

        public Findtrc(string trcFile)
        {
            this.traceFile = trcFile;
        }

        public void Find(string strFind, bool ignoreCase)
        {
            TraceFile trcFile = new TraceFile();
            trcFile.InitializeAsReader(this.traceFile);

            // Ordinals are resolved once, before the loop; -1 marks a column the file lacks.
            int ordTextData = GetColumnOrdinal(trcFile, TEXTDATA);
            int ordEventClass = GetColumnOrdinal(trcFile, EVENTCLASS);
            int ordEventSeq = GetColumnOrdinal(trcFile, EVENTSEQUENCE);

            // TextData is the only required column, because without it there is nothing to search.
            if (ordTextData < 0)
            {
                Console.WriteLine(Resource1.ColumnNotExists, TEXTDATA);
                return;
            }

            Console.WriteLine();
            int found = 0;

            while (trcFile.Read())
            {
                object val = trcFile.GetValue(ordTextData);
                // Rows with a null TextData are skipped and are not counted.
                if (val != null)
                {
                    bool isFind;
                    if (!ignoreCase)
                    {
                        // string.Contains compares ordinally, so "insert" does not match "INSERT"
                        // here.
                        isFind = val.ToString().Contains(strFind);
                    }
                    else
                    {
                        // Regex.Escape makes characters such as "*" literal, so "SELECT * FROM" is
                        // matched as plain text, ignoring case.
                        isFind = Regex.IsMatch(val.ToString(), Regex.Escape(strFind), RegexOptions.IgnoreCase);
                    }

                    if (isFind)
                    {
                        found++;

                        if (ordEventSeq >= 0)
                        {
                            Console.Write("Seq:{0} ", trcFile[ordEventSeq]);
                        }

                        if (ordEventClass >= 0)
                        {
                            Console.Write("({0}) ", trcFile[ordEventClass]);
                        }

                        Console.WriteLine(val);
                    }
                }
            }

            Console.WriteLine();

            // Nothing is printed for zero matches. One match uses the singular message, and three
            // matches format RowsFound with 3.
            if (found > 0)
            {
                Console.WriteLine((found == 1) ? Resource1.SingleRowFound : string.Format(Resource1.RowsFound, found));
            }
        }

        private int GetColumnOrdinal(TraceFile trcFile, string colName)
        {
            try
            {
                // Any exception thrown by GetOrdinal is treated as a missing column.
                return trcFile.GetOrdinal(colName);
            }
            catch
            {
                return -1;
            }
        }
    }
}
