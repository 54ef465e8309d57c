using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Histories {
    /// <summary>
    /// UDV setting value history item
    /// 
    /// UDV 设置值历史数据项目
    /// </summary>
    public interface IUDVHistoryItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Parent history instance
        /// 
        /// 父级历史数据实例
        /// </summary>
        IUDVHistory Parent { get; }

        /// <summary>
        /// Display name
        /// 
        /// 显示名称
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// Language options
        /// 
        /// 语言选项
        /// </summary>
        IList<IUDVHistoryLanguage> LanguageList { get; }

        /// <summary>
        /// Language
        /// 
        /// 语言
        /// </summary>
        IUDVHistoryLanguage Language { get; set; }

        /// <summary>
        /// Get this history item's value Get address
        /// 
        /// 获取此历史数据项目的Getter地址
        /// </summary>
        IUDVValue Getter { get; set; }

        /// <summary>
        /// Options of data type of this history item
        /// 
        /// 数据类型的选项
        /// </summary>
        IList<IUDVHistoryItemDataType> DataTypeList { get; }

        /// <summary>
        /// Options types of this history item show mode
        /// 
        /// 显示模式的选项
        /// </summary>
        IList<IUDVHistoryItemShowType> ShowTypeList { get; }

        /// <summary>
        /// Data type of this history item
        /// 
        /// 数据类型
        /// </summary>
        IUDVHistoryItemDataType DataType { get; set; }

        /// <summary>
        /// Show mode of this history item
        /// 
        /// 显示模式
        /// </summary>
        IUDVHistoryItemShowType ShowType { get; set; }

        /// <summary>
        /// Total numbers of digital
        /// 
        /// 总数字位数
        /// </summary>
        int TotalPoints { get; set; }

        /// <summary>
        /// Numbers of digital for representing decimals
        /// 
        /// 用于表示小数的数字位数
        /// </summary>
        int DecimalPoints { get; set; }

        /// <summary>
        /// Maxinum of TotalPoints
        /// 
        /// TotalPoints的最大值
        /// </summary>
        int MaxinumTotalPoints { get; }

        /// <summary>
        /// Maxinum of DecimalPoints
        /// 
        /// DecimalPoints的最大值
        /// </summary>
        int MaxinumDecimalPoints { get; }

        /// <summary>
        /// Is need value scaling
        /// 
        /// 是否需要缩放数值
        /// </summary>
        bool IsScaled { get; set; }

        /// <summary>
        /// Value scaling profit
        /// 
        /// 数值缩放的利润
        /// </summary>
        double Profit { get; set; }

        /// <summary>
        /// Value scaling offset
        /// 
        /// 数值缩放的偏移量
        /// </summary>
        double Offset { get; set; }

        /// <summary>
        /// Create a new instance base on this instance
        /// 
        /// 复制一个新对象
        /// </summary>
        /// <param name="newparent">The value for new instance's parent property, 新的对象的父级参考</param>
        /// <returns>The new instance of this instance template, 此实例模板的新实例</returns>
        IUDVHistoryItem Clone(IUDVHistory newparent);

        /// <summary>
        /// Move the address of Get value's operation by delta
        /// 
        /// 移动Get操作对象的地址
        /// </summary>
        /// <param name="delta">Delta, 差</param>
        void MoveGetterAddress(int delta);

        /// <summary>
        /// Load data from an instance
        /// 
        /// 从一个实例中载入数据
        /// </summary>
        /// <param name="that">Instance, 数据源</param>
        void Load(IUDVHistoryItem that);
    }
}
