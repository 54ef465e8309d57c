using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Alerts
{
    /// <summary>
    /// The UDV display alert item interface
    /// 
    /// UDV 显示报警项目接口
    /// </summary>
    public interface IUDVDisAlertItem : INotifyPropertyChanged, IUDVAlertItemBase
    {
        /// <summary>
        /// The options of comparsion's operand's data type
        /// 
        /// 比较运算的操作数的数据类型选项
        /// </summary>
        IUDVAlertDataType DataType { get; set; }

        /// <summary>
        /// All options of comparsion's operand's data type
        /// 
        /// 所有的比较运算的操作数的数据类型选项
        /// </summary>
        IList<IUDVAlertDataType> DataTypeList { get; }

        /// <summary>
        /// The avaliable options of languages
        /// 
        /// 支持的语言的选项
        /// </summary>
        IUDVAlertLanguage Language { get; set; }

        /// <summary>
        /// All options of languages
        /// 
        /// 所有的语言选项
        /// </summary>
        IList<IUDVAlertLanguage> LanguageList { get; }

        /// <summary>
        /// The comparsion's right operand
        /// 
        /// 比较运算的右操作数
        /// </summary>
        IUDVValue Getter { get; set; }

        /// <summary>
        /// The comparsion's operator
        /// 
        /// 比较运算的运算符
        /// </summary>
        IUDVDisAlertCondition Condition { get; set; }

        /// <summary>
        /// All options of comparsion's operator
        /// 
        /// 所有比较运算符的选项
        /// </summary>
        IList<IUDVDisAlertCondition> ConditionList { get; }

        /// <summary>
        /// The background color of the alert text
        /// 
        /// 报警文本的背景色
        /// </summary>
        Brush Brush { get; set; }

        /// <summary>
        /// The priority of this alert, used by judging front alerts
        /// 
        /// 此报警项目的优先级，用于判定当前报警
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Is a notice alert
        /// 
        /// 是否为通知报警
        /// </summary>
        bool IsNotice { get; set; }

        /// <summary>
        /// Notice option
        /// The data type of the operator's operand
        /// 
        /// 通知选项
        /// 操作数的数据类型
        /// </summary>
        IUDVAlertDataType NoticeDataType { get; set; }

        /// <summary>
        /// Notice option
        /// The middle address used for replacing of original set value address on the screen
        /// 
        /// 通知选项
        /// 用于屏幕上原本设置值地址替换的中间地址
        /// </summary>
        IUDVValue NoticeSetter { get; set; }

        /// <summary>
        /// Notice option
        /// The expected value of middle address write by the operator at the notice alert occured
        /// 
        /// 通知选项
        /// 通知报警发生时操作者写到中间地址的期望值
        /// </summary>
        IUDVValue NoticeSetValue { get; set; }

        /// <summary>
        /// Is cancelling notice alert automaticly written
        /// 
        /// 是否自动写入取消通知
        /// </summary>
        bool IsAutoReset { get; set; }

        /// <summary>
        /// Cancelling notice alert value which will be write to the middle address automaticly
        /// 
        /// 自动写入的取消通知值
        /// </summary>
        IUDVValue AutoResetValue { get; set; }

        /// <summary>
        /// Clone a new instance from this item
        /// 
        /// 以此对象为模板克隆一个新的对象
        /// </summary>
        /// <returns>A new instance of this item template, 此对象为模板的新对象</returns>
        IUDVDisAlertItem Clone();

        /// <summary>
        /// Load data from an instance
        /// 
        /// 从一个实例载入数据
        /// </summary>
        /// <param name="that">An instance, 实例</param>
        void Load(IUDVDisAlertItem that);
    }
}
