using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Executes
{
    /// <summary>
    /// UDV execution core
    /// 
    /// UDV 运行核心
    /// </summary>
    public interface IUDVExecutionCore : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Root project
        /// 
        /// 根项目
        /// </summary>
        IUDVProject UDVProject { get; }

        /// <summary>
        /// Execution core's name
        /// 
        /// 运行核心的名称
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// The stack of the sceens
        /// 
        /// 界面堆栈
        /// </summary>
        IList<IUDVScreen> ScreenStack { get; }

        /// <summary>
        /// Monitored oscilloscope
        /// 
        /// 被监视的示波器
        /// </summary>
        IList<IUDVOscillioscope> Oscillioscopes { get; }

        /// <summary>
        /// Restart this core
        /// 
        /// 重启此运行核心
        /// </summary>
        void Restart();

        /// <summary>
        /// Abort this core
        /// 
        /// 中断此运行核心
        /// </summary>
        void Abort();

        #region Running Behavor
        /// <summary>
        /// Begin restarting event
        /// 
        /// 开始重启事件
        /// </summary>
        event EventHandler Restarting;

        /// <summary>
        /// Begin aborting event
        /// 
        /// 开始中断事件
        /// </summary>
        event EventHandler Aborting;

        /// <summary>
        /// Begin change screen stack event
        /// 
        /// 开始改变界面堆栈事件
        /// </summary>
        event NotifyCollectionChangedEventHandler ScreenStackChanged;
        #endregion

        #region Screen Operation
        /// <summary>
        /// Open screen, (push<->pop)
        /// 
        /// 打开界面
        /// </summary>
        void OpenScreen(IUDVScreen screen);

        /// <summary>
        /// Close current screen and open a new screen, (pop+push<->pop)
        /// 
        /// 关闭当前界面，同时打开一个新的界面
        /// </summary>
        void CloseAndOpenScreen(IUDVScreen screen);

        /// <summary>
        /// Close screen, (pop<->push)
        /// 
        /// 关闭界面
        /// </summary>
        void CloseScreen();
        #endregion
    }
}
