using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    /// <summary>
    /// 每一个平面接触器对象
    /// </summary>
    public interface IPlaneContactItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 得到对应基准对象
        /// </summary>
        IPlaneContactParams Parent { get; }

        /// <summary>
        /// 得到设置中该对象的ID
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 是否启用该平面接触器
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// 脉冲输入的编程变量选项
        /// </summary>
        IPlaneContactInput PulseInput { get; set; }

        /// <summary>
        /// 方向输入的编程变量选项
        /// </summary>
        IPlaneContactInput DirectInput { get; set; }

        /// <summary>
        /// 脉冲输出的编程变量选项
        /// </summary>
        IPlaneContactOutput PulseOutput { get; set; }

        /// <summary>
        /// 方向输出的编程变量选项
        /// </summary>
        IPlaneContactOutput DirectOutput { get; set; }

        /// <summary>
        /// 当脉冲到一定数目时，产生中断标志位
        /// </summary>
        IPlaneContactOverflowInvokeMode OverflowInvoke { get; set; }

        /// <summary>
        /// 在所有脉冲输入的编程变量选项中切换时的包装类表
        /// </summary>
        IList<IPlaneContactInput> PulseInputList { get; }

        /// <summary>
        /// 在所有方向输入的编程变量选项中切换时的包装类表
        /// </summary>
        IList<IPlaneContactInput> DirectInputList { get; }

        /// <summary>
        /// 在所有脉冲输出的编程变量选项中切换时的包装类表
        /// </summary>
        IList<IPlaneContactOutput> PulseOutputList { get; }
        
        /// <summary>
        /// 在所有方向输出的编程变量选项中切换时的包装类表
        /// </summary>
        IList<IPlaneContactOutput> DirectOutputList { get; }

        /// <summary>
        /// 在所有“当脉冲到一定数目时，产生中断标志位”的选项中切换时的包装类表
        /// </summary>
        IList<IPlaneContactOverflowInvokeMode> OverflowInvokeList { get; }
    }
}
