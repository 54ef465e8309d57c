using System;

namespace Draverio.Common
{
    /// <summary>
    /// 进度管理器。
    /// </summary>
    public interface IProjectProgress
    {
        /// <summary>
        /// 获取值。
        /// </summary>
        /// <returns>值 [0, 1]。</returns>
        double GetValue();
    }
    /// <summary>
    /// 可写入的进度管理器。
    /// </summary>
    public interface IProjectWritableProgress : IProjectProgress
    {
        /// <summary>
        /// 设置值。
        /// </summary>
        /// <param name="value">值 [0, 1]。</param>
        void SetValue(double value);
    }
    /// <summary>
    /// 工程进度处理。
    /// </summary>
    /// <param name="sender">事件发送者。</param>
    /// <param name="e">事件对象。</param>
    public delegate void ProjectProgressEventHandler(object sender, ProjectProgressEventArgs e);
    /// <summary>
    /// 表示SamDraw版本信息的枚举。
    /// </summary>
    public enum MitarixDrawVersion
    {
        /// <summary>
        /// No explicit values are set, so Satool is 0 and Sktool is 1.
        /// </summary>
        Satool, // GSc101：Satool
        Sktool, // GSc103：Sktool
        Simple = Satool,
        Professional = Sktool,
        DRAW_Pro = Sktool,
    }
    /// <summary>
    /// 表示SamDraw语言信息的枚举。
    /// </summary>
    public enum MitarixDrawLanguage
    {
        /// <summary>
        /// The numbers follow declaration order from Chinese = 0. Add new languages at the end.
        /// </summary>
        Chinese,    // 中文
        English,    // 英语
        Russian,    // ロシア
        Turkey,     // トルコ
        zh_cn = Chinese,
        en_us = English,
        ru_ru = Russian,
        tr_tr = Turkey,
    }
    /// <summary>
    /// 表示SamDraw的绘制程序操控代码的枚举。
    /// </summary>
    public enum MitarixDrawCode
    {
        /// <summary>
        /// These values are explicit and leave a gap between 4 and 8. A new code must not reuse a
        /// value that is already taken.
        /// </summary>
        Create = 0,     // 创建程序
        Compile = 1,    // 编译程序
        OpenI = 2,      // 打开工程模式1
        ChangeDevice = 3, // 设备发生变化
        OpenII = 4,     // 打开工程模式2
        Convert = 8,    // 转移程序
        Download = 9,   // 下载程序
        Upload = 10,    // 上传程序
        CompileAndDownload = 11, // 编译并下载程序
        SwitchUsbToHmi = 12,     // 切换USB通道：HMI通道 [USB Channel:HMI]
        SwitchUsbToPlc = 13,     // 切换USB通道：PLC通道 [USB Channel:PLC]
        UploadProject = Upload,
        Communicate = 14,
        CompileAutoClose = 15,
        CompileForDisconnect = 16,
        CompileForWireless = 17,
        CompileOnOpenned = 18,
        ConnectHMI = 19,
        ConvertayAndExecute = 20,
        DISCRETE_RUN = 21,
        DownloadFullSystem = 22,
        DownloadPrepare = 23,
        DownloadReady = 24,
        FunctionsMapping = 25,
        HMIProject = 26,
        LoadRemote = 27,
        MitarixHmiOver = 28,
        MonitorProject = 29,
        OnLifeTimeOut = 30,
        OnLifeTimeTouchOut = 31,
        ReadCode = 32,
        RebootAsCompare = 33,
        Roll = 34,
        STEP_RUN = 35,
        SaveLadder = 36,
        SaveLadderReady = 37,
        ScreenCapture = 38,
        ScreenRecording = 39,
        SimulateReady = 40,
        SimulationStart = 41,
        TemporarilyModifyPOU = 42,
        WriteCode = 43,
    }
}
