namespace Draverio.Common.Programs.Errors
{
    using Collection;
    using Mains.Monitor;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// 错误监控项
    /// </summary>
    public enum Enum_ErrorWatchItem
    {
        #region SystemError
        
        /// <summary>
        /// 系统错误
        /// </summary>
        SystemError = 0,

        /// <summary>
        /// 系统错误_Msg : 消息
        /// </summary>
        SystemErrorMessage = 1,
        
        #endregion

        /// <summary>
        /// 硬件故障
        /// </summary>
        HardwareError = 2,

        /// <summary>
        /// 内存访问错误
        /// </summary>
        MemoryAccessViolation = 3,
        
        /// <summary>
        /// 数学运算错误
        /// </summary>
        MathmaticError = 4,
        
        /// <summary>
        /// FOR-NEXT指令溢出
        /// </summary>
        FOR_NEXT_Overflow = 5,
        
        /// <summary>
        /// PID参数设定出错
        /// </summary>
        PIDError = 6,
        
        /// <summary>
        /// PID环路错误
        /// </summary>
        PIDLoopError = 7,

        /// <summary>
        /// 扩展单元类型错误
        /// </summary>
        ExpansionTypeError = 8,

        /// <summary>
        /// 扩展单元安装错误
        /// </summary>
        ExpansionConfigError = 9,

        /// <summary>
        /// 扩展单元通讯出错
        /// </summary>
        ExpansionCommError = 10,

        /// <summary>
        /// 扩展单元核心硬件故障
        /// </summary>
        ExpansionCpuError = 11,

        /// <summary>
        /// 读扩展单元错误
        /// </summary>
        ExpansionReadError = 12,

        /// <summary>
        /// 写扩展单元错误
        /// </summary>
        ExpansionWriteError = 13,

        /// <summary>
        /// 高速计数器错误
        /// </summary>
        HighCounterError = 14,

        /// <summary>
        /// 脉冲输出(PLSX,PLSY)错误
        /// </summary>
        PulseError = 15,

        /// <summary>
        /// 触点运动错误
        /// </summary>
        ContactMotionError = 16
    }

    /// <summary>
    /// 错误监控 值 : 针对具体错误的各方面状况监控数据行
    /// </summary>
    public enum Enum_ErrorWatchValue
    {
        /// <summary>
        /// 启用 : 错误是否启用
        /// </summary>
        Enable = 0,
        
        /// <summary>
        /// 清除
        /// </summary>
        Clear = 1,
        
        /// <summary>
        /// 代码 : 错误代码
        /// </summary>
        Code = 2,
        
        /// <summary>
        /// 累计 : 累计发生次数
        /// </summary>
        Total = 3,
        
        /// <summary>
        /// 索引 : 扩展单元索引
        /// </summary>
        Index = 4,
    }

    /// <summary>
    /// 错误监控 : 针对具体错误一项监控
    /// </summary>
    public interface IErrorWatchItem : IQList<IErrorWatchValue>, INotifyPropertyChanged 
    {
        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchSystem Parent { get; }

        /// <summary>
        /// 类型
        /// </summary>
        Enum_ErrorWatchItem E { get; }

        /// <summary>
        /// ID代码
        /// </summary>
        int ID { get; } 

        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 说明
        /// </summary>
        string Message { get; }

        /// <summary>
        /// 有错误
        /// </summary>
        bool IsError { get; }
    }
    
    /// <summary>
    /// 错误监控_系统
    /// </summary>
    public interface IErrorWatchSystem : IQList<IErrorWatchItem>
    {
        /// <summary>
        /// 父系
        /// </summary>
        IProject Parent { get; }

        /// <summary>
        /// 系统错误
        /// </summary>
        ISystemError SystemError { get; }

        /// <summary>
        /// 硬件故障
        /// </summary>
        IHardwareError HardwareError { get; }

        /// <summary>
        /// PID参数设定出错
        /// </summary>
        IPIDError PIDError { get; }

        /// <summary>
        /// 扩展单元
        /// </summary>
        IEnumerable<IExpansionError> ExpansionErrors { get; }
    }
    
    /// <summary>
    /// 错误监控 : 针对具体错误一次问题监控数据行
    /// </summary>
    public interface IErrorWatchValue : IMonitorViewportElement
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_ErrorWatchValue E { get; }

        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchItem Parent { get; }
    }
    
    /// <summary>
    /// 扩展单元错误集合
    /// </summary>
    public interface IExpansionError
    {
        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchSystem Parent { get; }

        /// <summary>
        /// 扩展单元索引
        /// </summary>
        int ID { get; }
        
        /// <summary>
        /// 扩展单元类型错误
        /// </summary>
        IErrorWatchItem TypeError { get; }
        
        /// <summary>
        /// 扩展单元通讯出错
        /// </summary>
        IErrorWatchItem CommError { get; }

        /// <summary>
        /// 扩展单元配置错误
        /// </summary>
        IErrorWatchItem ConfigError { get; }

        /// <summary>
        /// 扩展单元核心硬件故障
        /// </summary>
        IErrorWatchItem CpuError { get; }

        /// <summary>
        /// 读扩展单元错误
        /// </summary>
        IErrorWatchItem ReadError { get; }  

        /// <summary>
        /// 写扩展单元错误
        /// </summary>
        IErrorWatchItem WriteError { get; }
    }

    /// <summary>
    /// 硬件故障
    /// </summary>
    public interface IHardwareError
    {
        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchSystem Parent { get; }
    }

    /// <summary>
    /// PID参数设定出错
    /// </summary>
    public interface IPIDError : IQList<IErrorWatchItem>
    {
        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchSystem Parent { get; }

        /// <summary>
        /// 返回错误枚举
        /// </summary>
        /// <returns></returns>
        IEnumerable<IErrorWatchItem> GetErrors();
    }

    /// <summary>
    /// 系统错误
    /// </summary>
    public interface ISystemError : IQList<string>
    {
        /// <summary>
        /// 父系
        /// </summary>
        IErrorWatchSystem Parent { get; }

        /// <summary>
        /// 有错误
        /// </summary>
        bool IsError { get; }
    }
}
