namespace Draverio.MarkDown
{
    /// <summary>
    /// What the document that asks IMMarkDownProvider for a program view is: a help page on screen,
    /// or a printed page, whose diagrams are split to the page size.
    /// </summary>
    public enum Enum_MMarkDownAttributes
    {
        None = 0,
        PrinterMaps = 1,
        ResetPrinter = PrinterMaps,
    }
}
