/*
 * An immutable register name that a function block can use by default. The name is fixed in the
 * constructor, has no setter, and ToString returns the bare name.
 */
using IFuncDefault = Draverio.Common.Programs.FuncBlocks.IFuncDefault;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 関数ブロックで既定に使えるレジスタ名
    /// </summary>
    public class FuncDefault : IFuncDefault
    {
        string name;

        public FuncDefault(string _name)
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
