// A small working replacement for NReco.Csv's CsvReader (no registry here serves it), written from its
// one caller, ViewController.ReadCsv: reads one record a Read(), fields split at the delimiter; a
// double-quoted field may hold the delimiter, line breaks and "" for a quote.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NReco.Csv
{
    public class CsvReader
    {
        private readonly TextReader reader;
        private readonly string delimiter;
        private readonly List<string> fields = new List<string>();

        public CsvReader(TextReader rdr, string delimiter)
        {
            reader = rdr;
            this.delimiter = delimiter;
        }

        /// <summary>
        /// BufferSize is kept but never read in this stub, which reads one character at a time; in
        /// NReco.Csv it sets the size of the read buffer.
        /// </summary>
        public int BufferSize { get; set; } = 32768;

        public int FieldsCount
        {
            get { return fields.Count; }
        }

        public string this[int idx]
        {
            get { return fields[idx]; }
        }

        public bool Read()
        {
            fields.Clear();
            if (reader.Peek() < 0)
            {
                return false;
            }
            StringBuilder sbField = new StringBuilder();
            bool bQuoted = false;
            while (true)
            {
                int c = reader.Read();
                if (bQuoted)
                {
                    if (c < 0)
                    {
                        break;
                    }
                    if (c == '"')
                    {
                        if (reader.Peek() == '"')
                        {
                            reader.Read();
                            sbField.Append('"');
                        }
                        else
                        {
                            bQuoted = false;
                        }
                    }
                    else
                    {
                        sbField.Append((char)c);
                    }
                }
                else if (c < 0 || c == '\n' || c == '\r')
                {
                    if (c == '\r' && reader.Peek() == '\n')
                    {
                        reader.Read();
                    }
                    break;
                }
                else if (c == '"' && sbField.Length == 0)
                {
                    bQuoted = true;
                }
                else
                {
                    sbField.Append((char)c);
                    if (sbField.Length >= delimiter.Length && sbField.ToString(sbField.Length - delimiter.Length, delimiter.Length) == delimiter)
                    {
                        sbField.Length -= delimiter.Length;
                        fields.Add(sbField.ToString());
                        sbField.Clear();
                    }
                }
            }
            fields.Add(sbField.ToString());
            return true;
        }
    }
}
