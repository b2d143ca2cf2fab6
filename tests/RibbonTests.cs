/*
 * Drives the add-in as Excel would. Each test builds a ThisAddIn on the stub application and
 * raises Load. It then selects A1 to A3, with text in A1 and A2, clicks a control, and checks the
 * selected cells' values and font sizes or the sheet's page setup. One test calls the braille
 * engine directly to check that kana and braille convert both ways.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using AddInTenji;
using ExcelAddIn2013Tenji;
using Microsoft.Office.Interop.Excel;
using Xunit;

public class RibbonTests
{
    private readonly Application excel = new Application();

    // Loads the add-in as the host does and selects A1, A2 and an empty A3.
    private Ribbon2 Load(string culture = "en-US", string a1 = "今日は晴れです。", string a2 = "東京へ行きます")
    {
        // The culture is set before the ribbon is built; the label test expects the labels in that
        // language.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
        var ribbon = (Ribbon2)new ThisAddIn(new Microsoft.Office.Tools.Excel.ApplicationFactory(), excel).CreateRibbonObjects()[0];
        ribbon.RaiseLoad();
        // A3 stays empty, and every click test expects it to remain null.
        excel.Selection = new Range(new[] { "A1", "A2", "A3" }.Select(excel.ActiveSheet.Cell).ToList());
        excel.ActiveSheet.Cell("A1").Value2 = a1;
        excel.ActiveSheet.Cell("A2").Value2 = a2;
        return ribbon;
    }

    /// <summary>
    /// Reads the cells in selection order: A1, A2, A3.
    /// </summary>
    private object[] Cells(Func<Range, object> read) => excel.Selection.Cast<Range>().Select(read).ToArray();

    [Theory]
    [InlineData("en-US", "Word spacing")]
    [InlineData("ja-JP", "分かち書き")]
    public void LoadLabelsTheControlsForTheCulture(string culture, string wakachi)
    {
        var ribbon = Load(culture);
        Assert.Equal(wakachi, ribbon.wakachi_button.Label);
        Assert.Equal("24pt", Assert.Single(ribbon.dropDownFont.Items).Label);
        Assert.True(GlobalVar.ButtonEnable && ribbon.group1.Items.All(c => c.Enabled));
    }

    [Fact]
    public void LoadDisablesEveryControlWhenMeCabCannotStart()
    {
        // MeCab takes its configuration path from MECABRC. A path that does not exist stops the
        // engine from starting, and the finally block clears the variable for later tests.
        Environment.SetEnvironmentVariable("MECABRC", "/nonexistent");
        try { Assert.True(Load().group1.Items.All(c => !c.Enabled) && !GlobalVar.ButtonEnable); }
        finally { Environment.SetEnvironmentVariable("MECABRC", null); }
    }

    [Fact]
    public void PageSetupGivesA4PortraitAndTheMargins()
    {
        Load().format_button.PerformClick();
        var p = excel.ActiveSheet.PageSetup;
        // At 72/2.54 points per centimetre, 70.87 points is 2.5 cm and 60.94 is 2.15 cm, compared
        // after rounding to two places.
        Assert.Equal(new[] { 70.87, 70.87, 60.94, 60.94, 70.87, 70.87 },
            new[] { p.TopMargin, p.BottomMargin, p.LeftMargin, p.RightMargin, p.HeaderMargin, p.FooterMargin }.Select(m => Math.Round(m, 2)));
        Assert.Equal((XlPageOrientation.xlPortrait, XlPaperSize.xlPaperA4), (p.Orientation, p.PaperSize));
    }

    [Fact]
    public void VersionButtonShowsTheAssemblyVersion()
    {
        string shown = null; System.Windows.Forms.Form form = null;
        // This relies on the click showing the box modally. Idle fires once its message loop
        // waits, the handler records the label and closes the box, and only then can PerformClick
        // return.
        EventHandler close = (s, e) =>
        {
            foreach (var box in System.Windows.Forms.Application.OpenForms.OfType<AboutBox>().ToList())
            { shown = box.Controls[0].Text; form = box; box.Close(); }
        };
        System.Windows.Forms.Application.Idle += close;
        Load().ver_button.PerformClick();
        // Removed so the handler does not run during later tests.
        System.Windows.Forms.Application.Idle -= close;
        Assert.Equal("ExcelAddIn2013Tenji " + typeof(Ribbon2).Assembly.GetName().Version, shown);
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void WakachiSpacesTheWordsOfTheFilledCells()
    {
        Load().wakachi_button.PerformClick();
        // Words come out in katakana as pronounced. は as a particle reads ワ and attaches to the
        // word before it, with no space.
        Assert.Equal(new object[] { "キョーワ ハレデス。", "トーキョーエ イキマス", null }, Cells(c => c.Value2));
    }

    [Fact]
    public void InputAfterChoosing24ptGivesWrapped24PointBraille()
    {
        // Each "キョーワ " takes five cells (⠈⠪ ⠒ ⠄ ⠀), so eight of them make 40 cells. The expected
        // text wraps after the 32nd cell, which falls in the middle of a word.
        var ribbon = Load(a1: string.Concat(Enumerable.Repeat("キョーワ ", 8)), a2: "ハレデス。");
        ribbon.dropDownFont.Select("24pt");
        ribbon.input_button.PerformClick();
        Assert.Equal(new object[] { "⠈⠪⠒⠄⠀⠈⠪⠒⠄⠀⠈⠪⠒⠄⠀⠈⠪⠒⠄⠀⠈⠪⠒⠄⠀⠈⠪⠒⠄⠀⠈⠪\n⠒⠄⠀⠈⠪⠒⠄⠀", "⠥⠛⠐⠟⠹⠲", null }, Cells(c => c.Value2));
        Assert.Equal(new object[] { 24, 24, null }, Cells(c => c.Font.Size));
    }

    [Fact]
    public void ReconvertTurnsWrappedBrailleBackIntoKana()
    {
        // The line break inside A1 disappears on reconversion. ⠞⠒⠈⠪⠒⠋ reads ト, ー, キョ, ー, エ.
        Load(a1: "⠈⠪⠒⠄⠀⠥⠛\n⠐⠟⠹⠲", a2: "⠞⠒⠈⠪⠒⠋").reconv_button.PerformClick();
        Assert.Equal(new object[] { "キョーワ ハレデス。", "トーキョーエ", null }, Cells(c => c.Value2));
    }

    [Fact]
    public void BrailleRulesGoBothWays()
    {
        var engine = new AddInTenjiCall();
        // voiced, semi-voiced, contracted (plain, voiced, semi-voiced), ッ, ー, ン, ヲ, punctuation
        const string kana = "ガパキャジュピョッーンヲ。、？！", tenji = "⠐⠡⠠⠥⠈⠡⠘⠹⠨⠮⠂⠒⠴⠔⠲⠰⠢⠖";
        Assert.Equal(tenji, engine.Tenji(kana));
        Assert.Equal(kana, engine.Kana(tenji));
        // Hiragana is shifted by 0x60 to katakana before lookup, and a character with no entry,
        // such as A, passes through unchanged.
        Assert.Equal("⠐⠡⠈⠡A", engine.Tenji("がきゃA"));
    }
}
