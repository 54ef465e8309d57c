using System;

namespace Draverio.Html
{
    /// <summary>
    /// A span of the document source: start index and length.
    /// </summary>
    public struct MHStringSnap
    {
        public static readonly MHStringSnap Undefined = new MHStringSnap() { index = -1, length = 0 };

        public int index;
        public int length;
    }

    /// <summary>
    /// The state of a tag being scanned.
    /// </summary>
    [Flags]
    public enum MHBraceFlags
    {
        None = 0,
        /// <summary>inside a quoted string</summary>
        InputingString = 1,
        /// <summary>the open string began with a single quote</summary>
        StringSingleSymbol = 2,
        /// <summary>a closing tag, "&lt;/a&gt;"</summary>
        EndOfElement = 4,
        /// <summary>a self-closing tag, "&lt;br/&gt;"</summary>
        SelfEndOfElement = 8,
        /// <summary>a comment or declaration, "&lt;!...&gt;"</summary>
        CommentOnly = 16,
        /// <summary>an attribute value is being read</summary>
        AssigningAttribute = 32,
    }

    /// <summary>
    /// Marks of an operand in a query.
    /// </summary>
    [Flags]
    public enum MHExpressionItemFlag
    {
        None = 0,
        /// <summary>the operand is a regular expression ('@' before it)</summary>
        TextRegular = 1,
    }

    public enum MHLogicalOperation
    {
        And,
        Or,
        Xor,
    }

    public enum MHAttributeOperation
    {
        Eq,
        Ne,
        Lt,
        Gt,
        Le,
        Ge,
    }

    /// <summary>
    /// A query text that could not be parsed.
    /// </summary>
    public class MHRegexException : Exception
    {
        public MHRegexException(string text, Exception inner)
            : base(string.Format("表达式({0})解析失败：{1}", text, inner.Message), inner)
        {
        }
    }
}
