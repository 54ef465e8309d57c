/*
 * Declares two commands that override nothing but the handle code: 0x03 for the stop switch and
 * 0x02 for the run switch. All other behaviour comes from F0F1F2Package.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;

namespace Draverio.Comm.Commands
{
    /// <summary>
    /// 切换到停止
    /// </summary>
    public class SwitchStopPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get
            {
                return 0x03;
            }
        }
    }

    /// <summary>
    /// 切换到运行
    /// </summary>
    public class SwitchRunPackage : F0F1F2Package
    {
        public override byte HandleCode
        {
            get
            {
                return 0x02;
            }
        }
    }
}
