// Stand-in for Syncfusion XlsIO (not available here): the members the plug-ins call, written over NPOI.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Entry point: Excel gives the application that creates workbooks.
    /// </summary>
    public class ExcelEngine : IDisposable
    {
        private readonly Application application = new Application();

        public IApplication Excel
        {
            get
            {
                return application;
            }
        }

        /// <summary>
        /// Kept for the callers; a workbook left unsaved is simply dropped.
        /// </summary>
        public bool ThrowNotSavedOnDestroy { get; set; }

        public void Dispose()
        {
            foreach (Workbook book in application.Workbooks.Books)
            {
                book.Close();
            }
            application.Workbooks.Books.Clear();
        }
    }

    public interface IApplication
    {
        Workbooks Workbooks { get; }
    }

    internal class Application : IApplication
    {
        private readonly Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get
            {
                return workbooks;
            }
        }
    }

    /// <summary>
    /// The workbooks of one application.
    /// </summary>
    public sealed class Workbooks
    {
        internal readonly List<Workbook> Books = new List<Workbook>();

        internal Workbooks()
        {
        }

        /// <summary>
        /// A new workbook with sheetCount empty sheets named Sheet1, Sheet2, ...
        /// </summary>
        public IWorkbook Create(int sheetCount)
        {
            Workbook book = new Workbook();
            for (int i = 1; i <= sheetCount; i++)
            {
                book.Worksheets.Create("Sheet" + i);
            }
            Books.Add(book);
            return book;
        }
    }

    public interface IWorkbook
    {
        Worksheets Worksheets { get; }

        void SaveAs(string fileName);

        void Close();
    }

    internal class Workbook : IWorkbook
    {
        internal readonly HSSFWorkbook Book = new HSSFWorkbook();
        internal readonly IDataFormat Formats;
        private readonly Dictionary<StyleKey, ICellStyle> styles = new Dictionary<StyleKey, ICellStyle>();
        private readonly Worksheets worksheets;

        public Workbook()
        {
            Formats = Book.CreateDataFormat();
            worksheets = new Worksheets(this);
        }

        public Worksheets Worksheets
        {
            get
            {
                return worksheets;
            }
        }

        /// <summary>
        /// Writes the workbook as an Excel 97-2003 (.xls) file, whatever the file's extension.
        /// </summary>
        public void SaveAs(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Book.Write(stream);
            }
        }

        public void Close()
        {
            Book.Close();
        }

        /// <summary>
        /// The cell style with these settings. Cells with equal settings share one style, since an
        /// .xls file holds about 4000 styles at most.
        /// </summary>
        internal ICellStyle StyleFor(StyleKey key)
        {
            ICellStyle style;
            if (!styles.TryGetValue(key, out style))
            {
                style = Book.CreateCellStyle();
                style.DataFormat = key.Format;
                style.Alignment = key.Align;
                if (key.Fill >= 0)
                {
                    style.FillForegroundColor = key.Fill;
                    style.FillPattern = FillPattern.SolidForeground;
                }
                style.BorderBottom = key.Bottom;
                style.BottomBorderColor = key.BottomColor;
                styles.Add(key, style);
            }
            return style;
        }
    }

    /// <summary>
    /// The sheets of a workbook, counted from 0.
    /// </summary>
    public sealed class Worksheets
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal Worksheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public IWorksheet this[int index]
        {
            get
            {
                return sheets[index];
            }
        }

        /// <summary>
        /// Adds a sheet with this name after the last one.
        /// </summary>
        public IWorksheet Create(string name)
        {
            Worksheet sheet = new Worksheet(workbook, workbook.Book.CreateSheet(name));
            sheets.Add(sheet);
            return sheet;
        }
    }
}
