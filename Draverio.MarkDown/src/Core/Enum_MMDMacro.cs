namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// The command a macro names by its first word. Any other key is a text macro looked up in
    /// MMDMacro.Map.
    /// </summary>
    public enum Enum_MMDMacro
    {
        None,
        EXCEL,
        CODE_START,
        CODE_END,
        PROG_START,
        PROG_END,
        MERGE_LEFT,
        MERGE_UP,
        MERGE_UP_CENTER,
    }
}
