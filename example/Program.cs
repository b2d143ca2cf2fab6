// Plays Excel's part: loads the add-in, then reads lines: "A1=text" fills a cell, "select A1 A2"
// selects cells, a control's name clicks it ("dropDownFont 24pt" chooses that item).
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

static class Program
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment, and a ribbon button opens the AboutBox
    /// form.
    /// </summary>
    [STAThread]
    static void Main()
    {
        // UTF-8 carries the kana and braille both ways; false writes no byte-order mark.
        Console.InputEncoding = Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        var excel = new Excel.Application();
        var sheet = excel.ActiveSheet;
        // Constructing ThisAddIn fills Globals; CreateRibbonObjects returns exactly one ribbon.
        var ribbon = new ExcelAddIn2013Tenji.ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), excel).CreateRibbonObjects()[0];
        // Load runs before the listing, so the printed Enabled flags show whether the braille
        // engine started.
        ribbon.RaiseLoad();
        // The list holds each tab, then each of its groups followed by that group's items; names
        // are matched against this list.
        var controls = ribbon.Tabs.SelectMany(t => t.Groups.SelectMany(g => g.Items.Prepend(g)).Prepend(t)).ToList();
        foreach (var c in controls) Console.WriteLine(c.Name + ": " + c.Label + (c.Enabled ? "" : " (disabled)"));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ');
            // Split always returns at least one element, so words[0] exists even for an empty
            // line.
            var control = controls.FirstOrDefault(c => c.Name == words[0]);
            int equals = line.IndexOf('=');
            // select is checked before '='. "A1=" stores null, and a leading '=' (index 0) is not
            // an assignment. An unknown name gives a null control, whose Enabled test is null
            // rather than false, so that line reaches "unknown".
            if (words[0] == "select") excel.Selection = new Excel.Range(words.Skip(1).Select(sheet.Cell).ToList());
            else if (equals > 0) sheet.Cell(line.Remove(equals)).Value2 = equals + 1 < line.Length ? line.Substring(equals + 1) : null;
            else if (control?.Enabled == false) Console.WriteLine(control.Name + " is disabled");
            else if (control is RibbonButton button) button.PerformClick();
            else if (control is RibbonDropDown dropDown) dropDown.Select(words[1]);
            else Console.WriteLine("unknown: " + line);
            // Only filled cells print, ordered by address as strings, so A10 comes before A2.
            foreach (var cell in sheet.Cells.Where(c => c.Value.Value2 != null))
                Console.WriteLine(cell.Key + ": " + cell.Value.Value2 + (cell.Value.Font.Size == null ? "" : $" ({cell.Value.Font.Size}pt)"));
            var p = sheet.PageSetup;
            Console.WriteLine($"page: {string.Join(" ", new[] { p.TopMargin, p.BottomMargin, p.LeftMargin, p.RightMargin, p.HeaderMargin, p.FooterMargin }.Select(m => m.ToString("0.##")))}, {p.Orientation}, {p.PaperSize}");
        }
    }
}
