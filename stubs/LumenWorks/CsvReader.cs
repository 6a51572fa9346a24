// Stand-in for LumenWorks' CsvReader; the parsing is CsvHelper's (RFC 4180 quoting, ',' separator, unquoted fields trimmed).
using System;
using System.IO;
using CsvHelper;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        readonly global::CsvHelper.CsvReader reader;
        readonly bool hasHeaders;
        bool initialized, pending, onRecord;
        string[] headers = new string[0];
        int fieldCount;

        public CsvReader(TextReader reader, bool hasHeaders)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            this.hasHeaders = hasHeaders;
            var options = new CsvReaderOptions
            {
                HasHeader = hasHeaders, Separator = ',', Mode = CsvMode.Rfc4180, Quote = '"',
                AllowLineBreaksInQuotes = true, SkipEmptyLines = true, TrimWhitespace = true,
            };
            this.reader = global::CsvHelper.CsvReader.Create(reader, options, false);
        }

        // The header row's field count (without headers: the first record's).
        public int FieldCount { get { EnsureInitialized(); return fieldCount; } }

        public string[] GetFieldHeaders() { EnsureInitialized(); return (string[])headers.Clone(); }

        public bool ReadNextRecord()
        {
            EnsureInitialized();
            if (pending) pending = false;
            else onRecord = reader.Read();
            if (onRecord && reader.FieldCount > fieldCount)
                throw new InvalidDataException("CSV record " + reader.RowNumber + " has " + reader.FieldCount + " fields, expected " + fieldCount + ".");
            return onRecord;
        }

        public string this[int field]
        {
            get
            {
                if (!onRecord) throw new InvalidOperationException("No current record: call ReadNextRecord first.");
                if (field < 0 || field >= fieldCount) throw new ArgumentOutOfRangeException(nameof(field), field, "Field index must be in 0.." + (fieldCount - 1) + ".");
                // A missing field throws InvalidDataException here, whereas LumenWorks, with its
                // default MissingFieldAction, throws MissingFieldCsvException.
                if (field >= reader.FieldCount) throw new InvalidDataException("CSV record " + reader.RowNumber + " is missing field " + field + ".");
                return reader.GetString(field);
            }
        }

        void EnsureInitialized()
        {
            if (initialized) return;
            initialized = true;
            if (hasHeaders)
            {
                headers = new string[reader.Headers.Count];
                for (int i = 0; i < headers.Length; i++) headers[i] = reader.Headers[i];
                fieldCount = headers.Length;
            }
            else if (reader.Read()) { pending = onRecord = true; fieldCount = reader.FieldCount; }
        }

        public void Dispose() { reader.Dispose(); }
    }
}
