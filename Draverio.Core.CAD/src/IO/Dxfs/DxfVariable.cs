/*
 * A HEADER variable: Name holds the code-9 variable name, and its value statements are kept in the
 * inherited Stmts list.
 */
namespace Draverio.Core.CAD.IO.Dxfs
{
    /// <summary>
    /// 表示变量。
    /// </summary>
    public class DxfVariable : DxfElement
    {
        /// <summary>
        /// 获取当前对象的文本表示形式。
        /// </summary>
        /// <returns>返回文本。</returns>
        public override string ToString()
        {
            return $"Dxf Variable : {Name}";
        }
        /// <summary>
        /// 名称。
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }
        private string name = string.Empty;
    }
}
