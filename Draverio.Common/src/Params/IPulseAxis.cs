using Draverio.Common.Collection;
using Draverio.Common.Params;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Params
{
    /// <summary>
    /// 储存脉冲控制的参数，包括方式、限位地址等编程变量
    /// </summary>
    public interface IPulseAxis : IQList<IPulseArg>, INotifyPropertyChanged
    {
        /// <summary>
        /// 获得参数集合
        /// </summary>
        IPulseParams Parent { get; }

        /// <summary>
        /// 方式ID
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 是否使用该方式
        /// </summary>
        bool IsUsed { get; set; }

        /// <summary>
        /// Groups of arguments belonging to this axis.
        /// </summary>
        IList<IPulseSuit> Suits { get; }
    }

    /// <summary>
    /// 储存脉冲控制的参数，包括方式、限位地址等编程变量
    /// </summary>
    public interface IPulseAxisArg : IPulseArg, INotifyPropertyChanged
    {
        /// <summary>
        /// 获得参数集合
        /// </summary>
        IPulseAxis Parent { get; }

        /// <summary>
        /// Identifies which axis argument this is.
        /// </summary>
        Enum_PulseAxisArg E { get; }
    }

    /// <summary>
    /// 储存脉冲控制的参数，包括方式、限位地址等编程变量
    /// </summary>
    public interface IPulseSuit : IQList<IPulseSuitArg>
    {
        /// <summary>
        /// 获得参数集合
        /// </summary>
        IPulseAxis Parent { get; }

        /// <summary>
        /// 方式ID
        /// </summary>
        int ID { get; }
    }

    /// <summary>
    /// 储存脉冲控制的参数，包括方式、限位地址等编程变量
    /// </summary>
    public interface IPulseSuitArg : IPulseArg, INotifyPropertyChanged
    {
        /// <summary>
        /// 获得参数集合
        /// </summary>
        IPulseSuit Parent { get; }

        /// <summary>
        /// Identifies which suit argument this is.
        /// </summary>
        Enum_PulseSuitArg E { get; }
    }
}
