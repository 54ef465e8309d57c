/*
 * Wraps one C keyword name used in function block code. The name is set once in the constructor,
 * cannot be changed, and ToString gives it back as is.
 */
using IFuncKeyword = Draverio.Common.Programs.FuncBlocks.IFuncKeyword;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 関数ブロックのC言語の関鍵字
    /// </summary>
    public class FuncKeyword : IFuncKeyword
    {
        string name;

        public FuncKeyword(string _name)
        {
            this.name = _name;
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
