using System.Text;

namespace Draverio.Common.Programs.Authorizes
{
    /// <summary>
    /// 远程权限类型
    /// </summary>
    public class RemoteAuthorizeType
    {
        private Enum_RemoteAuthorizeType e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public RemoteAuthorizeType(Enum_RemoteAuthorizeType _e) { e = _e; }
        /// <summary>
        /// 枚举对象
        /// </summary>
        public Enum_RemoteAuthorizeType E { get { return e; } }
        /// <summary>
        /// 字符串表达
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The resource key is "RemoteAuthorizeType_" plus the member name, so renaming a
            // member needs a matching key; a missing key gives null.
            return Properties.Resources.ResourceManager.GetString("RemoteAuthorizeType_" + e.ToString());
        }
    }
}
