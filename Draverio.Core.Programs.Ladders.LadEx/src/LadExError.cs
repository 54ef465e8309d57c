using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    /// <summary>
    /// 梯形图扩展操作错误。
    /// </summary>
    public class LadExError : ILadExError
    {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        private string message;

        /// <summary>
        /// 初始化梯形图扩展操作错误。
        /// </summary>
        /// <param name="_message">错误描述。</param>
        public LadExError(string _message)
        {
            message = _message;
        }
        /// <summary>
        /// 转为其对应的描述。
        /// </summary>
        /// <returns>梯形图扩展操作错误的描述。</returns>
        public override string ToString()
        {
            // Returns the message as given, so a null message gives a null string here.
            return message;
        }
        /// <summary>
        /// 获取描述。
        /// </summary>
        public string Message { get { return message; } }
    }
}
