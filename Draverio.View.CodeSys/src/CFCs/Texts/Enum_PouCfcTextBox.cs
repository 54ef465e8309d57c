/*
 * Selects which text an inline CFC editor box edits or writes.
 */
namespace Draverio.View.CodeSys.CFCs.Texts
{
    public enum Enum_PouCfcTextBox
    {
        EditText,
        EditBlockName,
        WriteValue
    }
}
