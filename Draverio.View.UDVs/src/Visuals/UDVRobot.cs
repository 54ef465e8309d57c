using Draverio.UDVs.Interfaces;


namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 机器人
    /// </summary>
    public class UDVRobot
    {
        private IPluginRobot robot;
        /// <summary>
        /// 构造函数
        /// </summary>
        public UDVRobot(IPluginRobot _robot)
        {
            robot = _robot;
        }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The name follows the UI culture of the calling thread. A null robot gives null text.
            return robot?.GetName(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// 机器人
        /// </summary>
        public IPluginRobot Robot { get { return robot; } }
    }
}
