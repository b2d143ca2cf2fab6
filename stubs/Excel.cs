// Stand-in for Excel's object model, which needs Excel: one sheet, with the members that the
// add-in calls and plain ones for the host to fill and select cells.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPageOrientation { xlPortrait = 1 }
    public enum XlPaperSize { xlPaperA4 = 9 }

    public class Application
    {
        public Worksheet ActiveSheet { get; } = new Worksheet();
        public Range Selection { get; set; } = new Range(new Range[0]);
        public double CentimetersToPoints(double centimeters) => centimeters * 72 / 2.54;
    }

    public class Worksheet
    {
        public PageSetup PageSetup { get; } = new PageSetup();
        public SortedDictionary<string, Range> Cells { get; } = new SortedDictionary<string, Range>();
        public Range Cell(string address) =>
            Cells.TryGetValue(address, out var cell) ? cell : Cells[address] = new Range(null);
    }

    public class PageSetup
    {
        public double TopMargin { get; set; }
        public double BottomMargin { get; set; }
        public double LeftMargin { get; set; }
        public double RightMargin { get; set; }
        public double HeaderMargin { get; set; }
        public double FooterMargin { get; set; }
        public XlPageOrientation Orientation { get; set; }
        public XlPaperSize PaperSize { get; set; }
    }

    /// <summary>One cell (cells null) or a selection of cells.</summary>
    public class Range : IEnumerable
    {
        private readonly IEnumerable<Range> cells;
        public Range(IEnumerable<Range> cells) { this.cells = cells ?? new[] { this }; }
        public object Value2 { get; set; }
        public Font Font { get; } = new Font();
        public Range Cells => this;
        public IEnumerator GetEnumerator() => cells.GetEnumerator();
    }

    public class Font
    {
        public object Size { get; set; }
    }
}
