// Stand-in for Syncfusion XlsIO (not available here): the enum members the plug-ins use.
namespace Syncfusion.XlsIO
{
    /// <summary>
    /// Horizontal alignment of a cell. The value is the .xls alignment code.
    /// </summary>
    public enum ExcelHAlign
    {
        HAlignCenter = 2
    }

    /// <summary>
    /// Kind of hyperlink. Workbook: a link to a place in the same workbook ("Sheet!A1:B2").
    /// </summary>
    public enum ExcelHyperLinkType
    {
        Workbook
    }

    /// <summary>
    /// Which border of a cell is set.
    /// </summary>
    public enum ExcelBordersIndex
    {
        EdgeBottom
    }

    /// <summary>
    /// Line style of a border. The value is the .xls border line code.
    /// </summary>
    public enum ExcelLineStyle
    {
        Medium_dashed = 8
    }

    /// <summary>
    /// A color of the standard .xls palette. The value is the palette index.
    /// </summary>
    public enum ExcelKnownColors
    {
        Sky_blue = 40
    }
}
