// Stand-in for Syncfusion XlsIO (not available here): the members the plug-ins call, written over NPOI.
using System;
using System.Globalization;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Syncfusion.XlsIO
{
    public interface IWorksheet
    {
        string Name { get; set; }

        SheetRanges Range { get; }

        HyperLinks HyperLinks { get; }

        AutoFilters AutoFilters { get; }

        /// <summary>
        /// Sizes the column (counted from 1) to its widest cell.
        /// </summary>
        void AutofitColumn(int column);
    }

    internal class Worksheet : IWorksheet
    {
        internal readonly Workbook Workbook;
        internal readonly ISheet Sheet;
        private readonly SheetRanges ranges;
        private readonly HyperLinks hyperLinks;
        private readonly AutoFilters autoFilters;

        public Worksheet(Workbook workbook, ISheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
            ranges = new SheetRanges(this);
            hyperLinks = new HyperLinks();
            autoFilters = new AutoFilters(this);
        }

        public string Name
        {
            get
            {
                return Sheet.SheetName;
            }
            set
            {
                Workbook.Book.SetSheetName(Workbook.Book.GetSheetIndex(Sheet), value);
            }
        }

        public SheetRanges Range
        {
            get
            {
                return ranges;
            }
        }

        public HyperLinks HyperLinks
        {
            get
            {
                return hyperLinks;
            }
        }

        public AutoFilters AutoFilters
        {
            get
            {
                return autoFilters;
            }
        }

        public void AutofitColumn(int column)
        {
            Sheet.AutoSizeColumn(column - 1);
        }
    }

    /// <summary>
    /// The ranges of a sheet: by cell (row, column), by corners (row1, column1, row2, column2), or
    /// by address ("A1", "A1:D5", letters in either case). Rows and columns count from 1.
    /// </summary>
    public sealed class SheetRanges
    {
        private readonly Worksheet sheet;

        internal SheetRanges(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public IRange this[int row, int column]
        {
            get
            {
                return new Range(sheet, row, column, row, column);
            }
        }

        public IRange this[int row, int column, int lastRow, int lastColumn]
        {
            get
            {
                return new Range(sheet, row, column, lastRow, lastColumn);
            }
        }

        public IRange this[string address]
        {
            get
            {
                string[] parts = address.Split(':');
                int row, column, lastRow, lastColumn;
                ParseCell(parts[0], out row, out column);
                ParseCell(parts[parts.Length - 1], out lastRow, out lastColumn);
                return new Range(sheet, row, column, lastRow, lastColumn);
            }
        }

        /// <summary>
        /// Reads a cell address such as "B7" or "Ag12" into its row and column, both from 1.
        /// </summary>
        private static void ParseCell(string text, out int row, out int column)
        {
            text = text.Trim();
            int i = 0;
            column = 0;
            while (i < text.Length && char.ToUpperInvariant(text[i]) >= 'A' && char.ToUpperInvariant(text[i]) <= 'Z')
            {
                column = column * 26 + char.ToUpperInvariant(text[i]) - 'A' + 1;
                i++;
            }
            row = int.Parse(text.Substring(i), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The hyperlinks of a sheet.
    /// </summary>
    public sealed class HyperLinks
    {
        internal HyperLinks()
        {
        }

        /// <summary>
        /// Puts a new hyperlink on the range's first cell, spanning the range.
        /// </summary>
        public IHyperLink Add(IRange range)
        {
            return new HyperLink((Range)range);
        }
    }

    public interface IHyperLink
    {
        ExcelHyperLinkType Type { get; set; }

        /// <summary>
        /// The link's target, for a Workbook link a place such as "Sheet1!A2:D2".
        /// </summary>
        string Address { get; set; }

        string ScreenTip { get; set; }

        /// <summary>
        /// The text of the link, written into its cell.
        /// </summary>
        string TextToDisplay { get; set; }
    }

    internal class HyperLink : IHyperLink
    {
        private readonly ICell cell;
        private readonly HSSFHyperlink link = new HSSFHyperlink(HyperlinkType.Document);

        public HyperLink(Range range)
        {
            cell = range.FirstCell();
            cell.Hyperlink = link;
            link.LastRow = range.LastRow - 1;
            link.LastColumn = range.LastColumn - 1;
        }

        /// <summary>
        /// Workbook, the only kind the plug-ins make, is written as an .xls document link.
        /// </summary>
        public ExcelHyperLinkType Type { get; set; }

        public string Address
        {
            get
            {
                return link.Address;
            }
            set
            {
                link.Address = value;
            }
        }

        /// <summary>
        /// Kept on the object only: NPOI writes no tool tip record into an .xls file.
        /// </summary>
        public string ScreenTip { get; set; }

        public string TextToDisplay
        {
            get
            {
                return link.Label;
            }
            set
            {
                link.Label = value;
                cell.SetCellValue(value);
            }
        }
    }

    /// <summary>
    /// The auto filter of a sheet: setting FilterRange puts filter buttons on its first row.
    /// </summary>
    public sealed class AutoFilters
    {
        private readonly Worksheet sheet;
        private IRange filterRange;

        internal AutoFilters(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public IRange FilterRange
        {
            get
            {
                return filterRange;
            }
            set
            {
                Range range = (Range)value;
                sheet.Sheet.SetAutoFilter(new CellRangeAddress(range.Row - 1, range.LastRow - 1, range.Column - 1, range.LastColumn - 1));
                filterRange = value;
            }
        }
    }
}
