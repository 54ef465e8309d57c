/*
 * Wraps a jog mode value so that lists of modes can be bound and shown. ToString gives the Chinese
 * label for Joint or Position and falls back to the type name for any other value.
 */
namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDVJogMode
    /// </summary>
    public class UDVJogMode
    {
        private Enum_UDVJogMode e;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_e"></param>
        public UDVJogMode(Enum_UDVJogMode _e)
        {
            e = _e;
        }
        /// <summary>
        /// E
        /// </summary>
        public Enum_UDVJogMode E { get { return e; } }

        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch(e)
            {
                case Enum_UDVJogMode.Joint: return "关节控制";
                case Enum_UDVJogMode.Position: return "坐标控制";
            }
            return base.ToString();
        }
    }
}
