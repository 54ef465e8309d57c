/*
 * Selects what an inline SFC text box edits or writes.
 */
namespace Draverio.View.CodeSys.SFCs.Texts
{
    public enum Enum_PouSfcTextBox
    {
        EditText,
        EditFlag,
        WriteValue
    }
}
