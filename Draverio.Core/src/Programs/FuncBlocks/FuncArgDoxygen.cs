namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// ドキュメントの引数一つ（@param）
    /// </summary>
    public class FuncArgDoxygen
    {
        /// <summary>
        /// 引数名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// データ型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 説明
        /// </summary>
        public string Description { get; set; }
    }
}
