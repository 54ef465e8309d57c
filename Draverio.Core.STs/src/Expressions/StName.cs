/*
 * Leaf expression for an identifier: it prints as its text, is empty only when the text is null or
 * empty, always counts as writable, and can carry a linked block variable.
 */
using Draverio.Common;
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Expressions
{
    public class StName : StExpr, IStName
    {
        protected string text;
        public string Text { get => text; set => text = value; }

        protected IStBlockVariable variable;
        public IStBlockVariable Variable { get => variable; set => variable = value; }

        #region --构造方法--

        public StName(IStCore _core) : base(_core)
        {
        }

        #endregion

        #region --方法--

        public override string ToString()
        {
            return text;
        }

        /// <summary>
        /// True only for non-empty text made of ASCII letters, underscores and digits, where a
        /// digit is not first: "_a1" passes, while "1a" and "a-b" fail.
        /// </summary>
        public bool CanBeVariable()
        {
            if (string.IsNullOrEmpty(text))
                return false;
            for (int index = 0; index < text.Length; index++)
            {
                char letter = text[index];
                if (letter == '_' ||
                    (letter >= 'a' && letter <= 'z') ||
                    (letter >= 'A' && letter <= 'Z'))
                    continue;
                if (index > 0)
                    if (letter >= '0' && letter <= '9')
                        continue;
                return false;
            }

            return true;
        }

        public override bool IsEmpty()
        {
            return string.IsNullOrEmpty(text);
        }

        public override bool IsWritable()
        {
            return true;
        }

        #endregion
    }
}
