// Stand-in for Syncfusion XlsIO (not available here): the members the plug-ins call, written over NPOI.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;

namespace Syncfusion.XlsIO
{
    /// <summary>
    /// A block of cells. Setting a value or a style sets it on every cell of the block.
    /// </summary>
    public interface IRange
    {
        /// <summary>
        /// Set: the cells hold this text. Get: the first cell's text as shown.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Numbers become numeric cells, DateTime date cells, bool boolean cells, DBNull and null
        /// blank cells, anything else text.
        /// </summary>
        object Value2 { set; }

        string NumberFormat { set; }

        RangeStyle CellStyle { get; }
    }

    internal class Range : IRange
    {
        // The built-in .xls date format "m/d/yy", shown as the reader's short date.
        private const short DateFormat = 14;

        private readonly Worksheet sheet;
        internal readonly int Row;
        internal readonly int Column;
        internal readonly int LastRow;
        internal readonly int LastColumn;

        public Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = Math.Min(row, lastRow);
            Column = Math.Min(column, lastColumn);
            LastRow = Math.Max(row, lastRow);
            LastColumn = Math.Max(column, lastColumn);
        }

        public string Text
        {
            get
            {
                IRow row = sheet.Sheet.GetRow(Row - 1);
                ICell cell = row == null ? null : row.GetCell(Column - 1);
                return cell == null ? "" : new DataFormatter().FormatCellValue(cell);
            }
            set
            {
                foreach (ICell cell in Cells())
                {
                    cell.SetCellValue(value);
                }
            }
        }

        public object Value2
        {
            set
            {
                foreach (ICell cell in Cells())
                {
                    switch (Convert.GetTypeCode(value))
                    {
                        case TypeCode.Empty:
                        case TypeCode.DBNull:
                            cell.SetCellType(CellType.Blank);
                            break;
                        case TypeCode.Boolean:
                            cell.SetCellValue((bool)value);
                            break;
                        case TypeCode.DateTime:
                            cell.SetCellValue((DateTime)value);
                            if (!DateUtil.IsCellDateFormatted(cell))
                            {
                                Restyle(cell, key => { key.Format = DateFormat; return key; });
                            }
                            break;
                        case TypeCode.Char:
                        case TypeCode.String:
                        case TypeCode.Object:
                            cell.SetCellValue(value.ToString());
                            break;
                        default:
                            cell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                            break;
                    }
                }
            }
        }

        public string NumberFormat
        {
            set
            {
                short format = sheet.Workbook.Formats.GetFormat(value);
                Restyle(key => { key.Format = format; return key; });
            }
        }

        public RangeStyle CellStyle
        {
            get
            {
                return new RangeStyle(this);
            }
        }

        /// <summary>
        /// The range's first cell, created when missing.
        /// </summary>
        internal ICell FirstCell()
        {
            IRow row = sheet.Sheet.GetRow(Row - 1) ?? sheet.Sheet.CreateRow(Row - 1);
            return row.GetCell(Column - 1) ?? row.CreateCell(Column - 1);
        }

        internal HSSFPalette Palette
        {
            get
            {
                return sheet.Workbook.Book.GetCustomPalette();
            }
        }

        /// <summary>
        /// Gives every cell of the range the style its current one becomes after change.
        /// </summary>
        internal void Restyle(Func<StyleKey, StyleKey> change)
        {
            foreach (ICell cell in Cells())
            {
                Restyle(cell, change);
            }
        }

        private void Restyle(ICell cell, Func<StyleKey, StyleKey> change)
        {
            cell.CellStyle = sheet.Workbook.StyleFor(change(StyleKey.Of(cell.CellStyle)));
        }

        /// <summary>
        /// Every cell of the range, row by row, each created when missing.
        /// </summary>
        private IEnumerable<ICell> Cells()
        {
            for (int r = Row - 1; r < LastRow; r++)
            {
                IRow row = sheet.Sheet.GetRow(r) ?? sheet.Sheet.CreateRow(r);
                for (int c = Column - 1; c < LastColumn; c++)
                {
                    yield return row.GetCell(c) ?? row.CreateCell(c);
                }
            }
        }
    }

    /// <summary>
    /// The style of every cell of a range.
    /// </summary>
    public sealed class RangeStyle
    {
        private readonly Range range;

        internal RangeStyle(Range range)
        {
            this.range = range;
        }

        public ExcelHAlign HorizontalAlignment
        {
            set
            {
                range.Restyle(key => { key.Align = (NPOI.SS.UserModel.HorizontalAlignment)value; return key; });
            }
        }

        /// <summary>
        /// Solid fill with this color, or the nearest of the .xls palette; a transparent color
        /// removes the fill.
        /// </summary>
        public Color Color
        {
            set
            {
                short fill = -1;
                if (value.A != 0)
                {
                    HSSFColor color = range.Palette.FindColor(value.R, value.G, value.B) ?? range.Palette.FindSimilarColor(value.R, value.G, value.B);
                    fill = color.Indexed;
                }
                range.Restyle(key => { key.Fill = fill; return key; });
            }
        }

        public RangeBorders Borders
        {
            get
            {
                return new RangeBorders(range);
            }
        }
    }

    /// <summary>
    /// The borders of every cell of a range.
    /// </summary>
    public sealed class RangeBorders
    {
        private readonly Range range;

        internal RangeBorders(Range range)
        {
            this.range = range;
        }

        public RangeBorder this[ExcelBordersIndex index]
        {
            get
            {
                return new RangeBorder(range);
            }
        }
    }

    /// <summary>
    /// One border of every cell of a range. EdgeBottom, the only border the plug-ins set, is the
    /// bottom border.
    /// </summary>
    public sealed class RangeBorder
    {
        private readonly Range range;

        internal RangeBorder(Range range)
        {
            this.range = range;
        }

        public ExcelLineStyle LineStyle
        {
            set
            {
                range.Restyle(key => { key.Bottom = (BorderStyle)value; return key; });
            }
        }

        public ExcelKnownColors Color
        {
            set
            {
                range.Restyle(key => { key.BottomColor = (short)value; return key; });
            }
        }
    }

    /// <summary>
    /// The settings a cell style is made of; the workbook keeps one style per distinct key.
    /// </summary>
    internal struct StyleKey : IEquatable<StyleKey>
    {
        public short Format;
        public HorizontalAlignment Align;
        public short Fill;
        public BorderStyle Bottom;
        public short BottomColor;

        public static StyleKey Of(ICellStyle style)
        {
            StyleKey key = new StyleKey();
            key.Format = style.DataFormat;
            key.Align = style.Alignment;
            key.Fill = style.FillPattern == FillPattern.SolidForeground ? style.FillForegroundColor : (short)-1;
            key.Bottom = style.BorderBottom;
            key.BottomColor = style.BottomBorderColor;
            return key;
        }

        public bool Equals(StyleKey other)
        {
            return Format == other.Format && Align == other.Align && Fill == other.Fill
                && Bottom == other.Bottom && BottomColor == other.BottomColor;
        }

        public override bool Equals(object obj)
        {
            return obj is StyleKey && Equals((StyleKey)obj);
        }

        public override int GetHashCode()
        {
            return (Format, Align, Fill, Bottom, BottomColor).GetHashCode();
        }
    }
}
