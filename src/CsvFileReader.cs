/*
 * Reads a delimited text file line by line, splitting each line on the culture's list separator
 * and counting lines so callers can report where a record came from. The constructor opens the
 * file and can skip a header; ReadRecord is then called until it returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BRASATEC.Files.Readers.Csv
{
    public class CsvFileReader : IDisposable
    {
        private readonly StreamReader _reader;
        private readonly string _separator;

        /// <summary>
        /// 1-based number of the last line read, with the header counted; it stays 0 until a line
        /// is read.
        /// </summary>
        public int Line { get; private set; }

        public CsvFileReader(string fileName, bool hasHeader, CultureInfo cultureInfo)
        {
            _reader = new StreamReader(fileName);
            _separator = cultureInfo.TextInfo.ListSeparator;

            if (hasHeader) ReadLine();
        }

        private string ReadLine()
        {
            string line = _reader.ReadLine();
            if (line != null) Line++;
            return line;
        }

        public string[] ReadRecord()
        {
            string line = ReadLine();
            if (line == null) return null;
            // Blank or whitespace-only lines give an empty array, which differs from the null
            // returned at end of file.
            if (String.IsNullOrWhiteSpace(line)) return new string[0];

            // Fields keep their quotes; a separator inside quotes does not split.
            List<string> fields = new List<string>();
            bool quoted = false;
            int start = 0;

            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && String.CompareOrdinal(line, i, _separator, 0, _separator.Length) == 0)
                {
                    fields.Add(line.Substring(start, i - start));
                    start = i + _separator.Length;
                    // Sets i so that the loop's increment lands on the first character after a
                    // separator that is longer than one character.
                    i = start - 1;
                }
            }
            fields.Add(line.Substring(start));

            return fields.ToArray();
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
