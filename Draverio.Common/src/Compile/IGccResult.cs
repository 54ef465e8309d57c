/*
 * One compiler message taken from an error log, with its kind, text, line and column, note
 * position, and function and reference names.
 */
namespace Draverio.Common.Compile
{
    public interface IGccResult
    {
        Enum_GccResult E { get; }
        string Message { get; }
        int Line { get; }
        int Column { get; }
        int NoteLine { get; }
        int NoteColumn { get; }
        string Function { get; }
        string Reference { get; }
    }

    /// <summary>
    /// Separates errors, warnings, undefined references and memory overflows, with values 0 to 3 in
    /// declaration order.
    /// </summary>
    public enum Enum_GccResult
    {
        Error,
        Warning,
        UndefinedReference,
        MemoryOverflow,
    }
}
