/*
 * Wraps one Enum_ColorStatus value with an optional settable parent and gives it a display string
 * looked up in App.LS.
 */
namespace Draverio.Common.UI.Colors
{
    /// <summary>~zh_CN
    /// 文字顏色狀態
    /// </summary>
    public class ColorStatus
    {
        private Enum_ColorStatus e;
        /// <summary>~zh_CN
        /// 列舉值
        /// </summary>
        public Enum_ColorStatus E { get { return e; } }
        private ColorStatus parent;
        /// <summary>~zh_CN
        /// 父親狀態
        /// </summary>
        public ColorStatus Parent { get { return parent; } set { parent = value; } }
        /// <summary>~zh_CN
        /// 初始化對象
        /// </summary>
        /// <param name="_e">文字類別</param>
        public ColorStatus(Enum_ColorStatus _e)
        {
            e = _e;
            parent = null;
        }

        public override string ToString()
        {
            // The key is "Color.Status." followed by the enum member's name; the result is null
            // when App.LS yields null for that key.
            return App.LS[string.Format("Color.Status.{0}", E)]?.ToString();
        }
    }
}
