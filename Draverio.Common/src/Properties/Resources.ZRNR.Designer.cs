#pragma warning disable 1591

namespace Draverio.Common.Properties {
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 任务监控 的本地化字符串。
        /// </summary>
        public static string Window_Sfc {
            get {
                return ResourceManager.GetString("Window_Sfc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序类型管理器 的本地化字符串。
        /// </summary>
        public static string Window_UDVToolBox {
            get {
                return ResourceManager.GetString("Window_UDVToolBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量表 的本地化字符串。
        /// </summary>
        public static string Window_ValElem {
            get {
                return ResourceManager.GetString("Window_ValElem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量组初值 的本地化字符串。
        /// </summary>
        public static string Window_ValInit {
            get {
                return ResourceManager.GetString("Window_ValInit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 变量监控 的本地化字符串。
        /// </summary>
        public static string Window_ValMoni {
            get {
                return ResourceManager.GetString("Window_ValMoni", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取消 的本地化字符串。
        /// </summary>
        public static string WizardButton_Cancel {
            get {
                return ResourceManager.GetString("WizardButton_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 完成 的本地化字符串。
        /// </summary>
        public static string WizardButton_Finish {
            get {
                return ResourceManager.GetString("WizardButton_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下一步 的本地化字符串。
        /// </summary>
        public static string WizardButton_Next {
            get {
                return ResourceManager.GetString("WizardButton_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上一步 的本地化字符串。
        /// </summary>
        public static string WizardButton_Previous {
            get {
                return ResourceManager.GetString("WizardButton_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X轴中断编号已占用。 的本地化字符串。
        /// </summary>
        public static string X_INTERRUPT_OCCUPIED {
            get {
                return ResourceManager.GetString("X_INTERRUPT_OCCUPIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义 的本地化字符串。
        /// </summary>
        public static string XCustom {
            get {
                return ResourceManager.GetString("XCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 C:要转换的数字位数。 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_C {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_C", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 D:与转换目标最接近的数字。 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_D {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 M:提取出的数字的偏移量。 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_M {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_M", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新数据数量 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_NewCount {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_NewCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新数据区起始地址 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_NewStart {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_NewStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原数据数量 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_OldCount {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_OldCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原数据区起始地址 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_OldStart {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_OldStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 S:数值缩小量。 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_S {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 T:转换目标。 的本地化字符串。
        /// </summary>
        public static string XDValueRemapDialog_T {
            get {
                return ResourceManager.GetString("XDValueRemapDialog_T", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 X扩展轴 的本地化字符串。
        /// </summary>
        public static string XExtend {
            get {
                return ResourceManager.GetString("XExtend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 XML文件 的本地化字符串。
        /// </summary>
        public static string XmlFile {
            get {
                return ResourceManager.GetString("XmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y自定义 的本地化字符串。
        /// </summary>
        public static string YCustom {
            get {
                return ResourceManager.GetString("YCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 是 的本地化字符串。
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Y扩展轴 的本地化字符串。
        /// </summary>
        public static string YExtend {
            get {
                return ResourceManager.GetString("YExtend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 压缩文件 的本地化字符串。
        /// </summary>
        public static string ZippedFile {
            get {
                return ResourceManager.GetString("ZippedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ZRN 频率丢失，请检查调试器是否开启或调试器模式是否正确。 的本地化字符串。
        /// </summary>
        public static string ZRN_FREQMISS_ERROR {
            get {
                return ResourceManager.GetString("ZRN_FREQMISS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 加速时间 的本地化字符串。
        /// </summary>
        public static string ZRNR_AccelerateTime {
            get {
                return ResourceManager.GetString("ZRNR_AccelerateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零方向 的本地化字符串。
        /// </summary>
        public static string ZRNR_BackDirection {
            get {
                return ResourceManager.GetString("ZRNR_BackDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零模式 的本地化字符串。
        /// </summary>
        public static string ZRNR_BackMode {
            get {
                return ResourceManager.GetString("ZRNR_BackMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零速度 的本地化字符串。
        /// </summary>
        public static string ZRNR_BackVelocity {
            get {
                return ResourceManager.GetString("ZRNR_BackVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string ZRNR_Close {
            get {
                return ResourceManager.GetString("ZRNR_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 爬行速度 的本地化字符串。
        /// </summary>
        public static string ZRNR_CrewVelocity {
            get {
                return ResourceManager.GetString("ZRNR_CrewVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ...,采集编号,采集点名称,DWORD: 采集时刻T0,DWORD: 采集时刻T,DWORD: 当前脉冲数,BYTE: 原点信号,BYTE: 近点信号,DWORD: 减速开始脉冲数,BYTE: 最终反馈速度,BYTE: 速度为零,DWORD: 位置误差,BYTE: 内部频率脉冲数,BYTE: X190_ZP_MODE.ZRNFmSignalZero,BYTE: X190_ZP_MODE.ZRNFmSignalPositive,BYTE: X190_ZP_MODE.ZRNFmSignalNegative ...,BYTE: X191_ZP_CON.FBK_SIUP 的本地化字符串。
        /// </summary>
        public static string ZRNR_Csv_Header {
            get {
                return ResourceManager.GetString("ZRNR_Csv_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 减速时间 的本地化字符串。
        /// </summary>
        public static string ZRNR_DecelerateTime {
            get {
                return ResourceManager.GetString("ZRNR_DecelerateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 ZRNR 频率丢失，请重新采样。 的本地化字符串。
        /// </summary>
        public static string ZRNR_FREQMISS_ERROR {
            get {
                return ResourceManager.GetString("ZRNR_FREQMISS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 输入端口编号 的本地化字符串。
        /// </summary>
        public static string ZRNR_Input {
            get {
                return ResourceManager.GetString("ZRNR_Input", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 近点输入端口 的本地化字符串。
        /// </summary>
        public static string ZRNR_NearPoint {
            get {
                return ResourceManager.GetString("ZRNR_NearPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零负方向 的本地化字符串。
        /// </summary>
        public static string ZRNR_NegativeDirection {
            get {
                return ResourceManager.GetString("ZRNR_NegativeDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开启 的本地化字符串。
        /// </summary>
        public static string ZRNR_Open {
            get {
                return ResourceManager.GetString("ZRNR_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 原点输入端口 的本地化字符串。
        /// </summary>
        public static string ZRNR_OriginSignal {
            get {
                return ResourceManager.GetString("ZRNR_OriginSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 拉晶速度 的本地化字符串。
        /// </summary>
        public static string ZRNR_Pole {
            get {
                return ResourceManager.GetString("ZRNR_Pole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 回零正方向 的本地化字符串。
        /// </summary>
        public static string ZRNR_PositiveDirection {
            get {
                return ResourceManager.GetString("ZRNR_PositiveDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出方向 的本地化字符串。
        /// </summary>
        public static string ZRNR_PulseDirection {
            get {
                return ResourceManager.GetString("ZRNR_PulseDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出设备 的本地化字符串。
        /// </summary>
        public static string ZRNR_PulseOutput {
            get {
                return ResourceManager.GetString("ZRNR_PulseOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上升沿锁存 的本地化字符串。
        /// </summary>
        public static string ZRNR_RisingEdge {
            get {
                return ResourceManager.GetString("ZRNR_RisingEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 近点和原点端口不能相同。 的本地化字符串。
        /// </summary>
        public static string ZRNR_SameInput {
            get {
                return ResourceManager.GetString("ZRNR_SameInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用三态DA的符号作为反向符号 的本地化字符串。
        /// </summary>
        public static string ZRNR_UseNegativeSignal {
            get {
                return ResourceManager.GetString("ZRNR_UseNegativeSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用三态DA的符号作为正向符号 的本地化字符串。
        /// </summary>
        public static string ZRNR_UsePositiveSignal {
            get {
                return ResourceManager.GetString("ZRNR_UsePositiveSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 使用三态DA的符号作为零符号 的本地化字符串。
        /// </summary>
        public static string ZRNR_UseZeroSignal {
            get {
                return ResourceManager.GetString("ZRNR_UseZeroSignal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Z脉冲 的本地化字符串。
        /// </summary>
        public static string ZSignal_Error {
            get {
                return ResourceManager.GetString("ZSignal_Error", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
