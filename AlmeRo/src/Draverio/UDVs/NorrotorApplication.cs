/*
 * Bundles the two objects plug-in code reaches the program through: a Plc for value access and run
 * control, and a Config for reading CNC settings by dotted name. Each is created once with this
 * object and the same instance is returned on every access, so state such as the Plc's last run
 * request persists between calls.
 */
using Draverio.Common;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Core.CodeSys;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs.Interfaces;
using MComponentModel = System.ComponentModel;
using MTimers = System.Timers;

namespace Draverio.UDVs
{
    /// <summary>
    /// NorrotorApplication - plc & cnc
    /// </summary>
    public class NorrotorApplication : INorrotorApplication
    {
        #region 变量

        /// <summary>
        /// 数据
        /// </summary>
        Plc plc = new Plc();
        /// <summary>
        /// 配置
        /// </summary>
        Config config = new Config();

        #endregion

        #region 功能

        /// <summary>
        /// P
        /// </summary>
        public IPlc Plc
        {
            get
            {
                return plc;
            }
        }
        /// <summary>
        /// C
        /// </summary>
        public IConfig Config
        {
            get
            {
                return config;
            }
        }

        #endregion
    }
}
