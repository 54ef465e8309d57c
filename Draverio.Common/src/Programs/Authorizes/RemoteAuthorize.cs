
namespace Draverio.Common.Programs.Authorizes
{
    /// <summary>
    /// 远程权限
    /// </summary>
    public abstract class RemoteAuthorize
    {
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public abstract RemoteAuthorize Clone();
        /// <summary>
        /// 字符串表达
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Fallback text for subclasses that do not override ToString; it is a fixed string,
            // not localized.
            string result = "未知授权。";
            return result;
        }
    }
}
