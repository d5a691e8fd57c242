// Stands in for Microsoft.SqlServer.Management.Trace.TraceFile (SQL Server Management Objects,
// ConnectionInfoExtended), which no registry serves. It reads a trace saved as tab-separated text:
// a first line of column names, then one event a line; an empty field has no value.
using System;
using System.IO;

namespace Microsoft.SqlServer.Management.Trace
{
    public class TraceFile
    {
        private StreamReader reader;
        private string[] columns;
        private string[] fields;

        public void InitializeAsReader(string fileName)
        {
            this.reader = new StreamReader(fileName);
            this.columns = this.reader.ReadLine().Split('\t');
        }

        public int GetOrdinal(string name)
        {
            int ordinal = Array.IndexOf(this.columns, name);
            if (ordinal < 0)
            {
                throw new IndexOutOfRangeException(name);
            }

            return ordinal;
        }

        public bool Read()
        {
            string line = this.reader.ReadLine();
            this.fields = (line == null) ? null : line.Split('\t');
            return line != null;
        }

        public object GetValue(int ordinal)
        {
            return ((ordinal < this.fields.Length) && (this.fields[ordinal].Length > 0)) ? this.fields[ordinal] : null;
        }

        public object this[int ordinal]
        {
            get { return this.GetValue(ordinal); }
        }
    }
}
