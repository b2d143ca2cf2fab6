namespace ExcelAddIn2013Tenji
{
    internal static class GlobalVar
    {
        /// <summary>false when the braille engine failed to start on Load.</summary>
        internal static bool ButtonEnable;
    }
}
