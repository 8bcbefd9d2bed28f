// Stand-in for Excel's automation interface (the Excel COM server, "using Excel;"), which these machines lack.
// Only the members the parts call are here: ApplicationClass (EnableEvents, Workbooks.Open, Quit), Workbook
// (ActiveSheet, Worksheets[n], Close), Worksheet (UsedRange, Cells) and Range (Rows/Columns.Count,
// Cells[row, column], Value2). Open reads the whole workbook (xls or xlsx, told by its content, whatever the
// file's name) with ExcelDataReader; nothing is ever written back.
using System;
using System.Collections.Generic;
using System.IO;

namespace Excel
{
    internal class ApplicationClass
    {
        private readonly Workbooks _workbooks = new Workbooks();

        public bool EnableEvents { get; set; }

        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>
        /// The workbooks are read into memory at Open, so there is no process or file to let go.
        /// </summary>
        public void Quit()
        {
        }
    }

    internal class Workbooks
    {
        /// <summary>
        /// Reads every sheet of the workbook; the other arguments of Excel's Open (update links, read-only,
        /// format, passwords, ...) are taken as Missing.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Sheets sheets = new Sheets();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (ExcelDataReader.IExcelDataReader reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    int columns = 0;
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            values[i] = reader.GetValue(i);
                            if (values[i] != null)
                                columns = Math.Max(columns, i + 1);
                        }
                        rows.Add(values);
                    }
                    // The used range ends at the last row and column that hold a value.
                    while (rows.Count > 0 && Array.TrueForAll(rows[rows.Count - 1], v => v == null))
                        rows.RemoveAt(rows.Count - 1);
                    sheets.Add(new Worksheet(rows, columns));
                } while (reader.NextResult());
            }
            return new Workbook(sheets);
        }
    }

    internal class Workbook
    {
        private readonly Sheets _sheets;

        public Workbook(Sheets sheets)
        {
            _sheets = sheets;
        }

        /// <summary>
        /// The first sheet: ExcelDataReader does not tell which tab was active when the workbook was saved.
        /// </summary>
        public object ActiveSheet
        {
            get { return _sheets[1]; }
        }

        public Sheets Worksheets
        {
            get { return _sheets; }
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    internal class Sheets
    {
        private readonly List<Worksheet> _sheets = new List<Worksheet>();

        internal void Add(Worksheet sheet)
        {
            _sheets.Add(sheet);
        }

        /// <summary>
        /// The sheet at a 1-based index, in the workbook's order.
        /// </summary>
        public object this[object Index]
        {
            get { return _sheets[Convert.ToInt32(Index) - 1]; }
        }
    }

    internal class Worksheet
    {
        private readonly List<object[]> _rows;
        private readonly int _columns;

        public Worksheet(List<object[]> rows, int columns)
        {
            _rows = rows;
            _columns = columns;
        }

        /// <summary>
        /// From A1 to the last row and column that hold a value.
        /// </summary>
        public Range UsedRange
        {
            get { return new Range(this, 1, 1, _rows.Count, _columns); }
        }

        /// <summary>
        /// Every cell of the sheet, addressed from A1.
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
        }

        /// <summary>
        /// A cell's value as Value2 gives it: text, a double for numbers and dates (OLE date), a bool, or null.
        /// </summary>
        internal object GetValue(int row, int column)
        {
            if (row > _rows.Count || column > _rows[row - 1].Length)
                return null;
            object value = _rows[row - 1][column - 1];
            if (value is DateTime)
                return ((DateTime)value).ToOADate();
            if (value is bool || value is string || value == null)
                return value;
            return Convert.ToDouble(value);
        }
    }

    internal class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _row;
        private readonly int _column;
        private readonly int _rows;
        private readonly int _columns;

        public Range(Worksheet sheet, int row, int column, int rows, int columns)
        {
            _sheet = sheet;
            _row = row;
            _column = column;
            _rows = rows;
            _columns = columns;
        }

        /// <summary>
        /// The range's rows (Count is their number).
        /// </summary>
        public Range Rows
        {
            get { return new Range(_sheet, _row, _column, _rows, 1); }
        }

        /// <summary>
        /// The range's columns (Count is their number).
        /// </summary>
        public Range Columns
        {
            get { return new Range(_sheet, _row, _column, 1, _columns); }
        }

        public int Count
        {
            get { return _rows * _columns; }
        }

        /// <summary>
        /// The cell at a 1-based row and column from the range's top left.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(_sheet, _row + Convert.ToInt32(RowIndex) - 1, _column + Convert.ToInt32(ColumnIndex) - 1, 1, 1); }
        }

        /// <summary>
        /// The value of the range's top left cell.
        /// </summary>
        public object Value2
        {
            get { return _sheet.GetValue(_row, _column); }
        }
    }
}
