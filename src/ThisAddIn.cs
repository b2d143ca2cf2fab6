/*
 * Creates the add-in around a given Excel application. The constructor keeps the application and
 * publishes the factory and the instance through the static Globals. CreateRibbonObjects then
 * returns one new Ribbon2.
 */
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelAddIn2013Tenji
{
    /// <summary>The class that the host creates, as VSTO's generated code joins it.</summary>
    public partial class ThisAddIn
    {
        public ThisAddIn(ApplicationFactory factory, Excel.Application application)
        {
            Application = application;
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
        }

        public Excel.Application Application { get; }

        public RibbonBase[] CreateRibbonObjects() => new RibbonBase[] { new Ribbon2() };
    }

    /// <summary>
    /// Holds only the most recently constructed ThisAddIn and its factory; a second construction
    /// replaces both.
    /// </summary>
    internal static class Globals
    {
        internal static ThisAddIn ThisAddIn;
        internal static ApplicationFactory Factory;
    }
}
