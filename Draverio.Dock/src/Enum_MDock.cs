namespace Draverio.Dock
{
    /// <summary>
    /// 单边类型
    /// </summary>
    public enum Enum_MDock
    {

        /// <summary>
        /// Each side value occupies its own bit, so sides can be combined with | and tested with
        /// &amp;. Content is 0, so a test such as (x &amp; Content) is always false; compare it
        /// with == instead.
        /// </summary>
        Content = 0b_0000,
        Left = 0b_0001,
        Right = 0b_0010,
        Up = 0b_0100,
        Down = 0b_1000,
        Float = 0b_1_0000,
        Tab = 0b_0010_0000,
        /// <summary>
        /// 表头
        /// <para>！！不能与其他值进行合并！！</para>
        /// </summary>
        Title = 0b_0100_0000,
        /// <summary>
        /// 布局定义（DockDefines）所用的名字，分别与 Content、Down、Tab、Float 同值
        /// </summary>
        Center = Content,
        Bottom = Down,
        Tabbed = Tab,
        Floating = Float,
    }
}
