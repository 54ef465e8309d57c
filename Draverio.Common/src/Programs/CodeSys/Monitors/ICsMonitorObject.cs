using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.Monitors
{

    /// <summary>
    /// CodeSys监视对象接口
    /// </summary>
    public interface ICsMonitorObject : IQList<ICsMonitorObject>, INotifyPropertyChanged
    {
        // 属性

        /// <summary>
        /// 父对象，若父对象为空，则说明现在的这个对象是顶层的，不能连接。
        /// </summary>
        ICsMonitorObject Parent { get; }

        /// <summary>
        /// 本身就只是一个具有上下文的类
        /// </summary>
        object RelativeContext { get; }

        /// <summary>
        /// 当监控对象是本地变量时，能够快速查找回程序主体
        /// </summary>
        IPou Pou { get; }

        /// <summary>
        /// 当监控对象是一般变量(局部/全局/fb)时使用，显示名字、类型
        /// </summary>
        ICsVar Variable { get; }

        /// <summary>
        /// 稍微重要一点，当监控对象是监控表达式时，非空
        /// </summary>
        IStExpr Expression { get; }

        /// <summary>
        /// 表达式绑定，用于获取内存地址
        /// </summary>
        IStExpr BindingExpression { get; set; }

        /// <summary>
        /// 若是元素或实例时就不空，指明是哪个元素和哪个实例地址。
        /// <para/>只有这个不空，才能执动态展开。
        /// </summary>
        ICsMonitorRelative MonitorRelative { get; }

        /// <summary>
        /// 对象的内存，和主对象是一样的。
        /// </summary>
        ICsMemoryEntry MemoryEntry { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        ICsDataType DataType { get; }

        /// <summary>
        /// 值
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// 显示的值
        /// </summary>
        string ShowValue { get; }

        /// <summary>
        /// 最后一次未验证的值
        /// </summary>
        string PrepareValue { get; set; }

        /// <summary>
        /// 本值是否已经动态展开了
        /// </summary>
        bool IsDynamicExpanded { get; }


        // 方法

        /// <summary>
        /// 静态展开，即若类型是：结构体、块、字符串时，静态展开为子对象
        /// </summary>
        void StaticExpand();

        /// <summary>
        /// 动态展开，即数组、指针
        /// </summary>
        IList<ICsMonitorObject> DynamicExpand();

        /// <summary>
        /// 动态展开前测量需要开辟的个数
        /// </summary>
        /// <returns></returns>
        int CountToDynamicExpand();

        /// <summary>
        /// 定位内存地址。当监控对象有相关性时，如元素和指针内容，修改父对象后，需要重新计算。
        /// <para/>要求必须遍历到正式的内存区域。
        /// <para/>1、全局变量、gvl内含变量直接设置。
        /// <para/>2、局部变量需要异步方法设置。
        /// <para/>3、fb、fb内含变量需要另一个异步方法设置。
        /// <para/>除此之外，还会有结构体和动态展开项，都要设置。
        /// <para/>5、结构体、动态展开项是从引用递归设置。
        /// <para/>进入异步之前的地址可以现行设置值，其单周期的误差只在变量发生改变的时候。
        /// </summary>
        void LocateMemoryEntry(IPou localpou, ICsMemoryEntry localpou_mementry, ICsMemoryMap mmap);

        /// <summary>
        /// 拓展子元素的相对坐标
        /// </summary>
        /// <returns></returns>
        IEnumerable<ICsMonitorViewportElement> GetViewportElements();

        /// <summary>
        /// 获取数值
        /// </summary>
        void AcquireValue();

        /// <summary>
        /// 内存访问器发出提醒时调用
        /// </summary>
        void IvChanged();

        /// <summary>
        /// 将准备值写到地址
        /// </summary>
        /// <returns></returns>
        bool WritePrepareValue();

        /// <summary>
        /// These read the current value as a number, so they depend on AcquireValue having run.
        /// </summary>
        int GetInt();

        long GetLong();

        float GetFloat();

        double GetDouble();

        /// <summary>
        /// Raised when the cached value no longer matches memory, so views should read it again.
        /// </summary>
        event EventHandler ValueInvalidated;

    }

}
