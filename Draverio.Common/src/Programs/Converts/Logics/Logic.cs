namespace Draverio.Common.Programs.Converts.Logics
{
    using Collection;
    using Compile;
    using Devices;
    using Errors;
    using Programs.FBDs;
    using Ladders;
    using Mains.Monitor;
    using STLs;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 优先输入方式
    /// </summary>
    public enum Enum_FbdFirstInput
    {
        /// <summary>
        /// (0) 无
        /// </summary>
        None = 0,

        /// <summary>
        /// (1) 单个
        /// </summary>
        One = 1,

        /// <summary>
        /// (2) 程序块
        /// </summary>
        ProgramBlock = 2,
    }

    /// <summary>
    /// 逻辑错误
    /// </summary>
    public enum Enum_ILogicError
    {
        /// <summary>
        /// (0) 正常
        /// </summary>
        Ok = 0,

        /// <summary>
        /// (1) 开路错误
        /// </summary>
        Open = 1,

        /// <summary>
        /// (2) 短路错误
        /// </summary>
        Short = 2,

        /// <summary>
        /// (3) 融合错误
        /// </summary>
        Fusion = 3,

        /// <summary>
        /// (4) 边堆栈空
        /// </summary>
        StackEmpty = 4,

        /// <summary>
        /// (5) 边堆栈空:必须运算
        /// </summary>
        MStackEmpty = 5,

        /// <summary>
        /// (6) 边堆栈剩余
        /// </summary>
        StackRemain = 6,

        /// <summary>
        /// (7) 边堆栈剩余:必须运算
        /// </summary>
        MStackRemain = 7,

        /// <summary>
        /// (8) 输入范围空
        /// </summary>
        InputEmpty = 8,

        /// <summary>
        /// (9) 输出范围空
        /// </summary>
        OutputEmpty = 9,

        /// <summary>
        /// (10) 转换非法
        /// </summary>
        ConvertInvalid = 10,

        /// <summary>
        /// (11) 或之前的特殊功能块产生影响
        /// </summary>
        SpecialInstEffectBeforeOr = 11,
    }

    /// <summary>
    /// 逻辑表达式类型
    /// </summary>
    public enum Enum_ILogicExpr
    {
        /// <summary>
        /// (0) 单元
        /// </summary>
        Unit = 0,

        /// <summary>
        /// (1) 与
        /// </summary>
        And = 1,

        /// <summary>
        /// (2) 或
        /// </summary>
        Or = 2,

        /// <summary>
        /// (3) 异或
        /// </summary>
        Xor = 3,

        /// <summary>
        /// (4) 扩展
        /// </summary>
        Ex = 4,
    }

    /// <summary>
    /// ILogicExpr接口:初始状态数据
    /// </summary>
    public interface IFbdSide
    {
        /// <summary>
        /// 输入起点纵向占用
        /// </summary>
        int InputHeight { get; set; }

        /// <summary>
        /// 输出起点纵向占用
        /// </summary>
        int OutputHeight { get; set; }

        /// <summary>
        /// 左侧增加宽度:输入终点
        /// </summary>
        int LeftOccupied { get; set; }

        /// <summary>
        /// 右侧增加宽度:输入终点
        /// </summary>
        int RightOccupied { get; set; }

        /// <summary>
        /// 是否优先在新列开始输入
        /// </summary>
        Enum_FbdFirstInput FirstInput { get; set; }

        /// <summary>
        /// 横向占用
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// 纵向占用
        /// </summary>
        int Height { get; set; }

        /// <summary>
        /// 加载至左侧
        /// </summary>
        /// <param name="that">另一个ILogicExpr接口:输出起点数据</param>
        void LoadLeft(IFbdSide that);

        /// <summary>
        /// 加载至右侧
        /// </summary>
        /// <param name="that">另一个ILogicExpr接口:输入起点数据</param>
        void LoadRight(IFbdSide that);

        /// <summary>
        /// 复制实例
        /// </summary>
        /// <returns></returns>
        IFbdSide Clone();
    }

    /// <summary>
    /// 逻辑核心
    /// </summary>
    public interface ILogicCore : IDisposable
    {
        /// <summary>
        /// 编程语言类型
        /// </summary>
        Enum_ProgramType ProgramType { get; }

        /// <summary>
        /// 如果构建出来前的LAD
        /// </summary>
        ILad Lad { get; set; }

        /// <summary>
        /// 如果构建出来前的STL
        /// </summary>
        IStl Stl { get; set; }

        /// <summary>
        /// 如果构建出来前的FBD
        /// </summary>
        IFbd Fbd { get; set; }

        /// <summary>
        /// 错误
        /// </summary>
        ILogicError Error { get; }
    }

    /// <summary>
    /// 逻辑扇出
    /// </summary>
    public interface ILogicDoubleFlower : IQList<ILogicDoubleFlower>, IDisposable
    {
        /// <summary>
        /// 父系(null是不存在)
        /// </summary>
        ILogicDoubleFlower Parent { get; }

        /// <summary>
        /// 扇出分支索引
        /// </summary>
        int BranchIndex { get; }

        /// <summary>
        /// 输出端数量
        /// </summary>
        int OutputCount { get; }

        /// <summary>
        /// 重置后运算是否完成
        /// </summary>
        bool IsFinish { get; }

        /// <summary>
        /// 是否是销毁堆栈(销毁堆栈是不存在连接边输出的节点)
        /// </summary>
        bool IsDestoryStack { get; }

        /// <summary>
        /// getO
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        ILogicExprSequ GetOutput(int id);

        /// <summary>
        /// x
        /// </summary>
        int X { get; }

        /// <summary>
        /// y
        /// </summary>
        int Y { get; }

        /// <summary>
        /// 宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 高度
        /// </summary>
        int Height { get; }

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        void MeasureLad(Ladders.ILadNet ladnet);

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        void MeasureFbd(Programs.FBDs.IFbdNet fbdnet);

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        void MeasureStl(Programs.STLs.IStlNet stlnet);

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        void ArrangeLad(Ladders.ILadNet ladnet);

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        void ArrangeFbd(Programs.FBDs.IFbdNet fbdnet);

        /// <summary>
        /// 排列
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        void ArrangeStl(Programs.STLs.IStlNet stlnet);

        // 034 P1: the FBD block this flower built (MeasureFbd), which the ladder view's AI mask outlines
        Converts.FBDs.IFbdBlock FbdBlock { get; }
    }

    /// <summary>
    /// 逻辑边
    /// </summary>
    public interface ILogicEdge
    {
        /// <summary>
        /// 父系
        /// </summary>
        ILogicNet Parent { get; }

        /// <summary>
        /// 如果1类:梯形图联动单元
        /// </summary>
        Ladders.ILadUnit LadUnit { get; set; }

        /// <summary>
        /// 如果1类:Stl联动单元
        /// </summary>
        STLs.IStlUnit StlUnit { get; set; }

        /// <summary>
        /// 如果1类:FBD联动单元
        /// </summary>
        Programs.FBDs.IFbdUnit FbdUnit { get; set; }

        /// <summary>
        /// 如果2类:FBD值
        /// </summary>
        Programs.FBDs.IFbdVal FbdVal { get; set; }

        /// <summary>
        /// 如果2类:FBD关联值From
        /// </summary>
        int FbdFrom { get; set; }

        /// <summary>
        /// 如果2类:FBD关联值To
        /// </summary>
        int FbdTo { get; set; }

        /// <summary>
        /// From
        /// </summary>
        ILogicNode From { get; set; }

        /// <summary>
        /// To
        /// </summary>
        ILogicNode To { get; set; }
        
        /// <summary>
        /// 是否是虚拟的(非停止运算的)
        /// </summary>
        bool IsVirtual { get; set; }
        
        /// <summary>
        /// 编程语言类型
        /// </summary>
        Enum_ProgramType ProgramType { get; }
    }

    /// <summary>
    /// 逻辑错误
    /// </summary>
    public interface ILogicError
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_ILogicError E { get; }

        /// <summary>
        /// 错误信息
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// 定位梯形图单元
        /// </summary>
        Ladders.ILadUnit LadUnit { get; set; }

        /// <summary>
        /// 定位FBD单元
        /// </summary>
        Programs.FBDs.IFbdUnit FbdUnit { get; set; }

        /// <summary>
        /// 定位STL单元
        /// </summary>
        STLs.IStlUnit StlUnit { get; set; }
    }

    /// <summary>
    /// ILogicExpr接口
    /// </summary>
    public interface ILogicExpr : IQList<ILogicExpr>, IComparable<ILogicExpr>, IDisposable
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_ILogicExpr E { get; }

        /// <summary>
        /// 编程语言类型
        /// </summary>
        Enum_ProgramType ProgramType { get; }

        /// <summary>
        /// 父系(root空)
        /// </summary>
        ILogicNet Parent { get; }

        /// <summary>
        /// 如果1类:梯形图联动单元
        /// </summary>
        Ladders.ILadUnit LadUnit { get; set; }

        /// <summary>
        /// 如果1类:Stl联动单元
        /// </summary>
        STLs.IStlUnit StlUnit { get; set; }

        /// <summary>
        /// 如果1类:FBD联动单元
        /// </summary>
        Programs.FBDs.IFbdUnit FbdUnit { get; set; }

        /// <summary>
        /// 如果2类:initState
        /// </summary>
        IFbdSide FbdSide { get; }

        /// <summary>
        /// 如果是And,输入起点"initState"不存在时临时保存
        /// </summary>
        IFbdSide LeftFbdSide { get; set; }

        /// <summary>
        /// 如果2类:FBD关联值From
        /// </summary>
        int FbdFrom { get; set; }

        /// <summary>
        /// 如果2类:FBD关联值To
        /// </summary>
        int FbdTo { get; set; }

        /// <summary>
        /// x最小值
        /// </summary>
        int MinX { get; }

        /// <summary>
        /// x最大值
        /// </summary>
        int MaxX { get; }

        /// <summary>
        /// y最小值
        /// </summary>
        int MinY { get; }

        /// <summary>
        /// y最大值
        /// </summary>
        int MaxY { get; }

        /// <summary>
        /// 长度
        /// </summary>
        int Length { get; }

        /// <summary>
        /// 编译FBD逻辑数据时是否是分支,是LAD的root
        /// </summary>
        bool IsBranch { get; set; }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="child">子系</param>
        void Add(ILogicExpr child);

        /// <summary>
        /// 添加区间
        /// </summary>
        /// <param name="that">另一个数列</param>
        /// <param name="start">开始</param>
        /// <param name="count">计数</param>
        void AddRange(ILogicExpr that, int start, int count);

        /// <summary>
        /// 截取范围
        /// </summary>
        /// <param name="start">开始索引</param>
        /// <param name="count">计数</param>
        /// <returns></returns>
        ILogicExpr GetRange(int start, int count);

        /// <summary>
        /// 获取 : And或 : Or中len=1的子系
        /// </summary>
        /// <returns></returns>
        ILogicExpr GetSimple();

        /// <summary>
        /// 排序
        /// </summary>
        void Sort();

        /// <summary>
        /// 根据x值排序
        /// </summary>
        void SortOrderdX();

        /// <summary>
        /// 根据y值排序
        /// </summary>
        void SortOrderdY();

        /// <summary>
        /// 是直接输入
        /// </summary>
        /// <returns></returns>
        bool IsDirectlyInput();

        /// <summary>
        /// 是直接输出
        /// </summary>
        /// <returns></returns>
        bool IsDirectlyOutput();

        /// <summary>
        /// 是输入值
        /// </summary>
        /// <returns></returns>
        bool IsInput();

        /// <summary>
        /// 是输出
        /// </summary>
        /// <returns></returns>
        bool IsOutput();

        /// <summary>
        /// 是否是特殊指令
        /// </summary>
        /// <returns></returns>
        bool IsSpecial();

        /// <summary>
        /// 是原子输出,或是特殊指令
        /// </summary>
        /// <returns></returns>
        bool IsOutputOrSpecial();

        /// <summary>
        /// 第一个输出对象
        /// </summary>
        /// <returns></returns>
        Ladders.ILadUnit FirstOutput();

        /// <summary>
        /// 处理深度融合
        /// </summary>
        /// <param name="isconvert">是否转换</param>
        /// <param name="errorexpr">错误的对象</param>
        /// <returns></returns>
        ILogicExpr ConvertFbd(out bool isconvert, out ILogicExpr errorexpr);

        /// <summary>
        /// 获取联动单元停止融合现象
        /// </summary>
        /// <param name="tick">从1开始计数</param>
        /// <returns></returns>
        Ladders.ILadUnit GetFusionUnit(int tick);

        /// <summary>
        /// 获取或之前产生影响的特殊功能块
        /// </summary>
        /// <param name="sp">返回指定功能块</param>
        /// <returns></returns>
        Ladders.ILadUnit GetSpInstEffectBeforeOr(out Ladders.ILadUnit sp);

        /// <summary>
        /// X
        /// </summary>
        int X { get; }

        /// <summary>
        /// Y
        /// </summary>
        int Y { get; }

        /// <summary>
        /// 宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 高度
        /// </summary>
        int Height { get; }

        /// <summary>
        /// 是否经过计测
        /// </summary>
        bool IsMeasured { get; }

        /// <summary>
        /// 如果属性变化,使计测无效
        /// </summary>
        void InvalidateMeasure();

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        /// <param name="_parent">LAD的父系</param>
        void MeasureLad(Ladders.ILadNet ladnet, ILogicExpr _parent);

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        /// <param name="_parent">LAD的父系</param>
        void MeasureFbd(Programs.FBDs.IFbdNet fbdnet, ILogicExpr _parent);

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        /// <param name="_parent">LAD的父系</param>
        void MeasureStl(Programs.STLs.IStlNet stlnet, ILogicExpr _parent);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        /// <param name="_parent">LAD的父系</param>
        /// <param name="_x">x起点Index</param>
        /// <param name="_y">y起点Index</param>
        void ArrangeLad(Ladders.ILadNet ladnet, ILogicExpr _parent, int _x, int _y);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        /// <param name="_parent">LAD的父系</param>
        /// <param name="_childindex">_parentInOut[_childindex]</param>
        /// <param name="_x">x起点Index</param>
        /// <param name="_y">y起点Index</param>
        void ArrangeFbd(Programs.FBDs.IFbdNet fbdnet, ILogicExpr _parent, int _childindex, int _x, int _y);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        /// <param name="_parent">LAD的父系</param>
        void ArrangeStl(Programs.STLs.IStlNet stlnet, ILogicExpr _parent);

        /// <summary>
        /// 为了和LAD的BuildFbdBlock方法协调 : And和 : Or和子系需要构造
        /// </summary>
        /// <param name="fbdnet">FBD网络对象</param>
        /// <param name="initblock">首部记录</param>
        /// <returns></returns>
        Converts.FBDs.IFbdBlock BuildFbdBlock(IFbdNet fbdnet, Converts.FBDs.IFbdBlock initblock);

        /// <summary>
        /// 为了和LAD的BuildFbdBlock方法协调 : And和 : Or和子系需要构造
        /// </summary>
        /// <param name="fbdnet">FBD网络对象</param>
        /// <param name="initblock">首部记录</param>
        /// <param name="start">开始值</param>
        /// <param name="end">结束值</param>
        /// <returns></returns>
        Converts.FBDs.IFbdBlock BuildFbdBlock(IFbdNet fbdnet, Converts.FBDs.IFbdBlock initblock, int start, int end);

        /// <summary>
        /// 用于版本兼容:V3.0单元格式("LadUnit")变为V3.1单元格式("LadUSeque")
        /// </summary>
        /// <returns></returns>
        ILadUnit V3GetLadUnit();

        /// <summary>
        /// 用于版本兼容:V3.0单元格式("StlUnit")变为V3.1单元格式("StlUSeque")
        /// </summary>
        /// <returns></returns>
        IStlUnit V3GetStlUnit();

        /// <summary>
        /// 用于版本兼容:V3.0单元格式("FbdUnit")变为V3.1单元格式("FbdUSeque")
        /// </summary>
        /// <returns></returns>
        IFbdUnit V3GetFbdUnit();
    }

    /// <summary>
    /// 逻辑表达式序列
    /// </summary>
    public interface ILogicExprSequ : IQList<ILogicExpr>
    {
        /// <summary>
        /// 父系
        /// </summary>
        ILogicNet Parent { get; }

        /// <summary>
        /// 获取输出
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        ILogicExpr GetO(int id);

        /// <summary>
        /// 获取输入
        /// </summary>
        /// <param name="id">id</param>
        /// <returns></returns>
        int GetI(int id);

        /// <summary>
        /// 根
        /// </summary>
        ILogicExpr Root { get; }

        /// <summary>
        /// 获取联动单元停止融合现象
        /// </summary>
        /// <param name="tick">从1开始计数</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <returns></returns>
        Ladders.ILadUnit GetFusionUnit(int tick, int start, int end);

        /// <summary>
        /// 获取或之前产生影响的特殊功能块
        /// </summary>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="sp">返回指定功能块</param>
        /// <returns></returns>
        Ladders.ILadUnit GetSpInstEffectBeforeOr(int start, int end, out Ladders.ILadUnit sp);

        /// <summary>
        /// 清除计测
        /// </summary>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        void MeasureClear(int start, int end);

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        void MeasureLad(Ladders.ILadNet ladnet, int start, int end, out int width, out int height);

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="side">初始状态数据</param>
        void MeasureFbd(Programs.FBDs.IFbdNet fbdnet, int start, int end, out int width, out int height, ref IFbdSide side);

        /// <summary>
        /// 计测
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="height">高度</param>
        void MeasureStl(Programs.STLs.IStlNet stlnet, int start, int end, out int height);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="ladnet">梯形图网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        void ArrangeLad(Ladders.ILadNet ladnet, int start, int end, int x, int y, int width, int height);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="fbdnet">Fbd网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="side">初始状态数据</param>
        void ArrangeFbd(Programs.FBDs.IFbdNet fbdnet, int start, int end, int x, int y, int width, int height, ref IFbdSide side);

        /// <summary>
        /// 布局
        /// </summary>
        /// <param name="stlnet">Stl网络</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="y">y</param>
        /// <param name="height">高度</param>
        void ArrangeStl(Programs.STLs.IStlNet stlnet, int start, int end, int y, int height);

        /// <summary>
        /// 构造Fbd块
        /// </summary>
        /// <param name="fbdnet">FBD网络对象</param>
        /// <param name="start">开始</param>
        /// <param name="end">结束</param>
        /// <param name="routed">是否布线</param>
        /// <returns></returns>
        Converts.FBDs.IFbdBlock BuildFbdBlock(Programs.FBDs.IFbdNet fbdnet, int start, int end, bool routed);
    }

    /// <summary>
    /// 逻辑数据流网络
    /// </summary>
    public interface ILogicNet
    {
        /// <summary>
        /// 父系
        /// </summary>
        ILogicCore Parent { get; }

        /// <summary>
        /// 选择编写CPU逻辑的梯形图网络
        /// </summary>
        Ladders.ILadNet LadNet { get; set; }

        /// <summary>
        /// 选择编写CPU逻辑的Stl网络
        /// </summary>
        STLs.IStlNet StlNet { get; set; }

        /// <summary>
        /// 选择编写CPU逻辑的FBD网络
        /// </summary>
        Programs.FBDs.IFbdNet FbdNet { get; set; }

        /// <summary>
        /// 编程语言类型
        /// </summary>
        Enum_ProgramType ProgramType { get; }

        /// <summary>
        /// 错误检查
        /// </summary>
        ILogicError Error { get; set; }

        /// <summary>
        /// 用于兼容版本V3.0.Build方法
        /// </summary>
        void Build();
        
        /// <summary>
        /// 用于兼容版本V3.0.BuildBack方法
        /// </summary>
        void BuildBackLad();

        /// <summary>
        /// 用于兼容版本V3.0.BuildBack方法
        /// </summary>
        void BuildBackStl();

        /// <summary>
        /// 用于兼容版本V3.0.BuildBack方法
        /// </summary>
        void BuildBackFbd();
    }

    /// <summary>
    /// 逻辑数据流网络节点
    /// </summary>
    public interface ILogicNode : IDisposable
    {
        /// <summary>
        /// 父系
        /// </summary>
        ILogicNet Parent { get; }

        /// <summary>
        /// 节点ID
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// 树计时.序
        /// </summary>
        int Tick0 { get; set; }

        /// <summary>
        /// 树计时.补
        /// </summary>
        int Tick1 { get; set; }

        /// <summary>
        /// 出边集合
        /// </summary>
        IList<ILogicEdge> BackEdges { get; }

        /// <summary>
        /// 入边集合
        /// </summary>
        IList<ILogicEdge> NextEdges { get; }

        /// <summary>
        /// 树形集合
        /// </summary>
        ILogicExpr Expr { get; set; }

        /// <summary>
        /// 接纳
        /// </summary>
        /// <param name="that">另一个节点</param>
        void Eat(ILogicNode that);
    }

    /// <summary>
    /// 栈元素
    /// </summary>
    public interface ILogicStackItem
    {
        /// <summary>
        /// 起点
        /// </summary>
        ILogicNode From { get; set; }

        /// <summary>
        /// 终点
        /// </summary>
        ILogicNode To { get; set; }
        
        /// <summary>
        /// 复制实例
        /// </summary>
        /// <returns></returns>
        ILogicStackItem Clone();
    }

}
