using Draverio.Common.Collection;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.Tasks
{

    public interface ICsTask : IQList<ICsTaskCall>
    {
        string Name { get; set; }

        /// <summary>
        /// Priority orders tasks against each other.
        /// </summary>
        int Priority { get; set; }

        ICsTaskGroup TaskGroup { get; set; }

        ICsTaskType TaskType { get; set; }

        
        /// <summary>
        /// 当周期为0时，表示不开启定时调用；
        /// <para/>时间间隔毫秒
        /// </summary>
        int Period { get; set; }


        /// <summary>
        /// EventExpression is used with event tasks.
        /// </summary>
        string EventExpression { get; set; }


        bool IsUsedWatchDog { get; set; }

        /// <summary>
        /// WatchDogTime and WatchDogSensivity only matter when IsUsedWatchDog is true.
        /// </summary>
        int WatchDogTime { get; set; }

        int WatchDogSensivity { get; set; }
    }


    public interface ICsTaskCall : INotifyPropertyChanged
    {
        IPou Called { get; set; }

        string Comment { get; set; }
    }

    public interface ICsTaskConfiguration
    {
        IEnumerable<ICsTask> Tasks { get; }

        IEnumerable<ICsSystemEvent> SysEvents { get; }
    }

    /// <summary>
    /// CODESYS.TaskGroup
    /// </summary>
    public interface ICsTaskGroup : INotifyPropertyChanged
    {
        string Name { get; set; }

        ICsTaskGroupCore Core { get; set; }
    }

    public interface ICsTaskGroupCore
    {
        Enum_CsTaskGroupCore E { get; }
    }

    public enum Enum_CsTaskGroupCore
    {
        /// <summary>
        /// These values say how tasks in a group are tied to processor cores.
        /// </summary>
        Fixed_Pinned,
        Sequentially_Pinned,
        Free_Floating,
        Leveled,
        Core_1,
        Core_2,
        Core_3,
        // Names 025 (CodeSys POU model) uses
        Core_Level = Leveled,
    }

    /// <summary>
    /// Enabled : 是否启动
    /// <para/>IdleTask : 无，反正就是value=①
    /// <para/>AdditionalTasks : +
    /// <para/>Name : 
    /// <para/>Priority : <see cref="Priority"/>
    /// <para/>TaskType : <see cref="TaskType"/>
    /// <para/>TaskGroup : <see cref="TaskGroup"/>
    /// <para/>IpTaskNumber : 无
    /// <para/>CyclicTaskTime : <see cref="Period"/>
    /// <para/>NoSlideMode : 无
    /// <para/>CheckOverCurrent : 无
    /// <para/>UseWatchdog : <see cref="UseWatchdog"/>
    /// <para/>SensitiveWatchdog : <see cref="WatchdogSensivity"/>
    /// <para/>WatchdogTime : <see cref="WatchdogTime"/>
    /// <para/>CallTree : 下属调用关系
    /// </summary>
    public interface ICsTaskType
    {
        Enum_CsTaskType E { get; }
    }

    public enum Enum_CsTaskType
    {
        Cycle,
        Event,
        Slide,
        Status,
    }

}
