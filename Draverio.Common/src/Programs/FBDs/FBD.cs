namespace Draverio.Common.Programs.FBDs
{
    using Collection;
    using Devices;
    using Mains.Monitor;
    using Params;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using Values;
    
    /// <summary>
    /// 方向
    /// </summary>
    public enum Enum_FbdDirection
    {
        /// <summary>
        /// (1) 向上
        /// </summary>
        Up = 0x01,
        
        /// <summary>
        /// (2) 向下
        /// </summary>
        Down = 0x02,
        
        /// <summary>
        /// (4) 向左
        /// </summary>
        Left = 0x04,
        
        /// <summary>
        /// (8) 向右
        /// </summary>
        Right = 0x08,

        /// <summary>
        /// (0) 不移动
        /// </summary>
        Center = 0x00,
    }
    
    /// <summary>
    /// 位置选用优先级
    /// </summary>
    public enum Enum_FbdPositionPreferred
    {
        /// <summary>
        /// (0) 未知
        /// </summary>
        None = 0x00,

        /// <summary>
        /// (1) 优先输入
        /// </summary>
        AsInput = 0x01,

        /// <summary>
        /// (2) 优先控制执行输入端
        /// </summary>
        AsEn = 0x02,

        /// <summary>
        /// (4) 优先控制执行输出端
        /// </summary>
        AsEno = 0x04,

        /// <summary>
        /// (8) 优先分支
        /// </summary>
        Branch = 0x08,

        /// <summary>
        /// (16) 优先连接
        /// </summary>
        Cross = 0x10,
    }

    /// <summary>
    /// 数值转换类型
    /// </summary>
    [Flags]
    public enum Enum_FbdValConv
    {
        /// <summary>
        /// (0x00) 无
        /// </summary>
        None = 0x00,

        /// <summary>
        /// (0x01) NOT
        /// </summary>
        Not = 0x01,

        /// <summary>
        /// (0x02) 直接运算
        /// </summary>
        Imme = 0x02,

        /// <summary>
        /// (0x04) 上升沿脉冲
        /// </summary>
        RisingEdge = 0x04,

        /// <summary>
        /// (0x08) 下降沿脉冲
        /// </summary>
        FallingEdge = 0x08,

        /// <summary>
        /// (0x10) RED
        /// </summary>
        RED = 0x10,

        /// <summary>
        /// (0x20) UP
        /// </summary>
        UP = 0x20,

        /// <summary>
        /// (0x40) DOWN
        /// </summary>
        DOWN = 0x40,

        /// <summary>
        /// (0x80) RLOAD
        /// </summary>
        RLOAD = 0x80,

        /// <summary>
        /// (0x100) Continue
        /// </summary>
        Continue = 0x100,

        /// <summary>
        /// (0x200) Latch
        /// </summary>
        Latch = 0x200,

        /// <summary>
        /// (0x400) Unlatch
        /// </summary>
        Unlatch = 0x400,

        /// <summary>
        /// (0x800) Trigger
        /// </summary>
        Trigger = 0x800,

        /// <summary>
        /// (0x1000) WidthBack
        /// </summary>
        WidthBack = 0x1000,

        /// <summary>
        /// (0x2000) Width8
        /// </summary>
        Width8 = 0x2000,

        /// <summary>
        /// (0x4000) Bin
        /// </summary>
        Bin = 0x4000,

        /// <summary>
        /// (0x8000) Hex
        /// </summary>
        Hex = 0x8000,

        /// <summary>
        /// (0x10000) Dec
        /// </summary>
        Dec = 0x10000,

        /// <summary>
        /// (0x20000) Real
        /// </summary>
        Real = 0x20000,

        /// <summary>
        /// (0x40000) String
        /// </summary>
        String = 0x40000,

        /// <summary>
        /// (0x80000) Addr
        /// </summary>
        Addr = 0x80000,

        /// <summary>
        /// (0x100000) KeepString
        /// </summary>
        KeepString = 0x100000,
    }

    /// <summary>
    /// 碰壁类型
    /// </summary>
    public enum Enum_IFbdKnocker
    {
        /// <summary>
        /// (0) 一般
        /// </summary>
        Rigid = 0,

        /// <summary>
        /// (1) 有竖线
        /// </summary>
        VerticalLine = 1,

        /// <summary>
        /// (2) 有左值
        /// </summary>
        LeftValue = 2,

        /// <summary>
        /// (3) 有右值
        /// </summary>
        RightValue = 3,

        /// <summary>
        /// (4) 左竖线
        /// </summary>
        LeftVerticalLine = 4,

        /// <summary>
        /// (5) 右竖线
        /// </summary>
        RightVerticalLine = 5,

        /// <summary>
        /// (6) 不包含
        /// </summary>
        OutOfRange = 6,
    }
    
    /// <summary>
    /// 扫描项目
    /// </summary>
    public enum Enum_IFbdScanItem
    {
        /// <summary>
        /// (0) 程序标题
        /// </summary>
        ProgramTitle = 0,

        /// <summary>
        /// (1) 网络标题
        /// </summary>
        NetworkTitle = 1,

        /// <summary>
        /// (2) 单元
        /// </summary>
        Unit = 2,

        /// <summary>
        /// (3) 行备注
        /// </summary>
        Comment = 3,

        /// <summary>
        /// (4) 表格
        /// </summary>
        Table = 4,

        /// <summary>
        /// (5) 错误
        /// </summary>
        Error = 5,
        // 034: other rows and hit kinds the ladder view's scanner, rulers and hit tests name
        NoneConv = 6,
        InvalidNetwork = 7,
        Output = 8,
        Input = 9,
        Refresh = 10,
        TableNetH = 11,
        TableItem = 12,
        FbdNetHandle = 13,
        FbdHandle = 14,
        VAL = 15,
        OUT = 16,
        Flow = 17,
        Work = 18,
        NetH = 19,
        HitCode = 20,
        Device = 21,
        OutputLine = 22,
        LastLine = 23,
        // 034: the unit-high space above a net that the FBD scan item sizes
        GettingNewSpaceUp = 24,
    }
    
    /// <summary>
    /// FBD单元类型
    /// </summary>
    public enum Enum_IFbdUnitType
    {
        /// <summary>
        /// (0) NULL空串
        /// </summary>
        NULL = 0,
        
        /// <summary>
        /// (1) 与
        /// </summary>
        And = 1,
        
        /// <summary>
        /// (2) 或
        /// </summary>
        Or = 2,
        
        /// <summary>
        /// (3) 方框
        /// </summary>
        Rect = 3,
        
        /// <summary>
        /// (4) 水平线
        /// </summary>
        HLine = 4,
        
        /// <summary>
        /// (5) 垂直线
        /// </summary>
        VLine = 5,
        
        /// <summary>
        /// (6) 输入
        /// </summary>
        Input = 6,
        
        /// <summary>
        /// (7) 特殊功能块
        /// </summary>
        Special = 7,

        /// <summary>
        /// (8) 输出
        /// </summary>
        Output = 8,

        /// <summary>
        /// (9) 非门组合
        /// </summary>
        TONOT = 9,
    }

    /// <summary>
    /// 值类型
    /// </summary>
    public enum Enum_IFbdValType
    {
        /// <summary>
        /// (0) 使能输入端
        /// </summary>
        En = 0,

        /// <summary>
        /// (1) 使能输出端
        /// </summary>
        Eno = 1,

        /// <summary>
        /// (2) 仅输入
        /// </summary>
        In = 2,

        /// <summary>
        /// (3) 仅输出
        /// </summary>
        Out = 3,

        /// <summary>
        /// (4) 输入输出
        /// </summary>
        InOut = 4,
    }

    /// <summary>
    /// FBD网络单元格布尔流变化事件及其参数
    /// </summary>
    /// <param name="sender">发送者</param>
    /// <param name="e">其他参数</param>
    public delegate void FbdNetCellBoolFlowChangedEventHandler(object sender, FbdNetCellBoolFlowChangedEventArgs e);

    /// <summary>
    /// 网络行备注高度改变事件及其参数
    /// </summary>
    /// <param name="sender">发送者</param>
    /// <param name="e">其他参数</param>
    public delegate void FbdRowCommentHeightChangedEventHandler(object sender, FbdRowCommentHeightChangedEventArgs e);

    /// <summary>
    /// FBD
    /// </summary>
    public interface IFbd : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IQList<IFbdNet>
    {
        /// <summary>
        /// parent
        /// </summary>
        IProject Parent { get; set; }

        /// <summary>
        /// LAD
        /// </summary>
        Ladders.ILad Lad { get; set; }

        /// <summary>
        /// STL
        /// </summary>
        STLs.IStl Stl { get; set; }

        /// <summary>
        /// 修改
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// 接受保存
        /// </summary>
        bool IsAccepted { get; set; }

        /// <summary>
        /// 历史上FBD网络的最大宽度(Design模式中)
        /// </summary>
        int Width { get; set; }
        
        /// <summary>
        /// FBD网络的最小宽度(Design模式中)
        /// </summary>
        int MinWidth { get; set; }
        
        /// <summary>
        /// FBD网络的最大宽度(Design模式中)
        /// </summary>
        int MaxWidth { get; set; }

        /// <summary>
        /// FBD网络最小高度(Design模式中)
        /// </summary>
        int MinHeight { get; set; }

        /// <summary>
        /// FBD网络最大高度(Design模式中)
        /// </summary>
        int MaxHeight { get; set; }
        
        /// <summary>
        /// 更新位置选用优先级
        /// </summary>
        void UpdatePositionPreferred();

        /// <summary>
        /// 网络行备注高度改变事件
        /// </summary>
        event FbdRowCommentHeightChangedEventHandler RowCommentHeightChanged;
    }
    
    /// <summary>
    /// 布尔流查看器
    /// </summary>
    public interface IFbdBoolFlowViewer
    {
        /// <summary>
        /// 布尔流情况
        /// </summary>
        /// <param name="net">网络</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        FbdNetCellBoolFlow this[IFbdNet net, int x, int y] { get; }

        /// <summary>
        /// 通知变化
        /// </summary>
        /// <param name="net">网络</param>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        void NoticeChange(IFbdNet net, int x, int y);

        /// <summary>
        /// 清空
        /// </summary>
        void Clear();

        /// <summary>
        /// 网络单元格布尔流变化
        /// </summary>
        event FbdNetCellBoolFlowChangedEventHandler FlowChanged;
    }
    
    /// <summary>
    /// 拖动的联动单元格
    /// </summary>
    public interface IFbdDraggingObject
    {
        /// <summary>
        /// 联动单元
        /// </summary>
        IFbdUnit Unit { get; set; }

        /// <summary>
        /// 网络
        /// </summary>
        IFbdNet Net { get; set; }
        
        /// <summary>
        /// x
        /// </summary>
        int X { get; set; }
        
        /// <summary>
        /// y
        /// </summary>
        int Y { get; set; }

        /// <summary>
        /// 虚线计时
        /// </summary>
        int DashTick { get; set; }

        /// <summary>
        /// 虚线计时终点
        /// </summary>
        int DashTickMax { get; set; }
    }
    
    /// <summary>
    /// FBD错误
    /// </summary>
    public interface IFbdError
    {
        /// <summary>
        /// 类型枚举
        /// </summary>
        Enum_IFbdError E { get; }
    }

    /// <summary>
    /// Fbd联动单元格的横向或者纵向紧邻图形
    /// </summary>
    public interface IFbdKnocker
    {
        /// <summary>
        /// 碰壁类型
        /// </summary>
        Enum_IFbdKnocker E { get; }

        /// <summary>
        /// X座标
        /// </summary>
        int X { get; }

        /// <summary>
        /// Y座标
        /// </summary>
        int Y { get; }
    }
    
    /// <summary>
    /// FBD网络
    /// </summary>
    public interface IFbdNet : IQList<IFbdRow>
    {
        /// <summary>
        /// parent
        /// </summary>
        IFbd Parent { get; set; }

        /// <summary>
        /// STL网络
        /// </summary>
        STLs.IStlNet StlNet { get; set; }

        /// <summary>
        /// LAD网络
        /// </summary>
        Ladders.ILadNet LadNet { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 高度
        /// </summary>
        int Height { get; }
        
        /// <summary>
        /// 修改
        /// </summary>
        bool IsModified { get; set; }

        /// <summary>
        /// 接受保存
        /// </summary>
        bool IsAccepted { get; set; }

        /// <summary>
        /// 行元素CommentText统计的个数
        /// </summary>
        int RowCommentMeasuredCount { get; }

        /// <summary>
        /// 行元素CommentText统计的高度
        /// </summary>
        double RowCommentMeasuredHeight { get; }

        /// <summary>
        /// 获取单元
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        IFbdUnit GetU(int x, int y);

        /// <summary>
        /// 获取连接
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        IFbdUnit GetV(int x, int y);

        /// <summary>
        /// 将单元设置到集合中
        /// </summary>
        /// <param name="unit">单元</param>
        void SetU(IFbdUnit unit);

        /// <summary>
        /// 将连接设置到集合中
        /// </summary>
        /// <param name="unit">连接单元</param>
        void SetV(IFbdUnit unit);

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="unit">单元</param>
        void RemoveU(IFbdUnit unit);

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="unit">单元</param>
        void RemoveV(IFbdUnit unit);

        /// <summary>
        /// 横向扩展单元
        /// </summary>
        /// <param name="y">水平线</param>
        /// <param name="x0">开始x</param>
        /// <param name="x1">结束x</param>
        void SetH(int y, int x0, int x1);

        /// <summary>
        /// 纵向扩展单元
        /// </summary>
        /// <param name="x">竖直线</param>
        /// <param name="y0">开始y</param>
        /// <param name="y1">结束y</param>
        void SetV(int x, int y0, int y1);
        
        /// <summary>
        /// 增加行
        /// </summary>
        /// <param name="y">y</param>
        /// <param name="count">计数</param>
        void AddR(int y, int count);

        /// <summary>
        /// 移除行
        /// </summary>
        /// <param name="y">y</param>
        /// <param name="count">计数</param>
        void RemoveR(int y, int count);
        
        /// <summary>
        /// 增加列
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="count">计数</param>
        void AddC(int x, int count);

        /// <summary>
        /// 移除列
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="count">计数</param>
        void RemoveC(int x, int count);

        /// <summary>
        /// Set()
        /// </summary>
        /// <param name="units"></param>
        void Set(IEnumerable<IFbdUnit> units);

        /// <summary>
        /// Remove()
        /// </summary>
        /// <param name="units"></param>
        void Remove(IEnumerable<IFbdUnit> units);

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        IFbdVal GetVal(int x, int y);
        
        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        IFbdVal GetVal2(int x, int y);

        /// <summary>
        /// 返回全部联动单元
        /// </summary>
        /// <returns></returns>
        IEnumerable<IFbdUnit> GetAll();

        /// <summary>
        /// 返回区域内包含的联动单元
        /// </summary>
        /// <param name="x0">x最小</param>
        /// <param name="x1">x最大</param>
        /// <param name="y0">y最小</param>
        /// <param name="y1">y最大</param>
        /// <returns></returns>
        IEnumerable<IFbdUnit> GetR(int x0, int x1, int y0, int y1);
        
        /// <summary>
        /// 清空
        /// </summary>
        void Clear();
        
        /// <summary>
        /// 用数据计算大小
        /// </summary>
        void Resize();

        /// <summary>
        /// 强制设置大小
        /// </summary>
        /// <param name="_width">_width</param>
        /// <param name="_height">_height</param>
        void Resize(int _width, int _height);
        
        /// <summary>
        /// 删除空白的列
        /// </summary>
        void SqueezeLeft();

        /// <summary>
        /// 删除空白的行
        /// </summary>
        void SqueezeUp();
        
        /// <summary>
        /// 删除空白的列
        /// </summary>
        /// <param name="y0"></param>
        /// <param name="y1"></param>
        void SqueezeLeft(int y0, int y1);

        /// <summary>
        /// 从开始坐标x,y向方向dir射线
        /// </summary>
        /// <param name="x">x起点</param>
        /// <param name="y">y起点</param>
        /// <param name="dir">方向</param>
        /// <returns></returns>
        IFbdShooter Shooter(int x, int y, Enum_FbdDirection dir);

        /// <summary>
        /// 获取区间的碰壁类型枚举
        /// </summary>
        /// <param name="x0">x起点</param>
        /// <param name="x1">x终点</param>
        /// <param name="y0">y起点</param>
        /// <param name="y1">y终点</param>
        /// <param name="dir">扩散方向</param>
        /// <returns></returns>
        IFbdKnocker Knocker(int x0, int x1, int y0, int y1, Enum_FbdDirection dir);
        
        /// <summary>
        /// 更新位置选用优先级
        /// </summary>
        void UpdatePositionPreferred();
        
        /// <summary>
        /// 是空网络
        /// </summary>
        bool IsEmpty();

        /// <summary>
        /// 重建
        /// </summary>
        void Rebuild();

        /// <summary>
        /// 新增默认单元
        /// </summary>
        /// <param name="e">单元类型</param>
        /// <returns></returns>
        IFbdUnit CreateMapUnit(Ladders.Enum_ILadUnitType e);

        /// <summary>
        /// 保存至指定二进制流
        /// </summary>
        /// <param name="bw">二进制流</param>
        /// <param name="seemid">seemid</param>
        void Save(BinaryWriter bw, int seemid);
    }

    /// <summary>
    /// FBD网络布尔流查看器
    /// </summary>
    public interface IFbdNetBoolFlowViewer
    {
        /// <summary>
        /// 布尔流情况
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <returns></returns>
        FbdNetCellBoolFlow this[int x, int y] { get; set; }

        /// <summary>
        /// 通知变化
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        void NoticeChange(int x, int y);

        /// <summary>
        /// 清空
        /// </summary>
        void Clear();
    }
    
    /// <summary>
    /// FBD网络行
    /// </summary>
    public interface IFbdRow
    {
        /// <summary>
        /// 父系
        /// </summary>
        IFbdNet Parent { get; }

        /// <summary>
        /// ID
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 备注高度
        /// </summary>
        double CommentHeight { get; }

        /// <summary>
        /// 作废计测
        /// </summary>
        void InvalidateMeasure();

        /// <summary>
        /// 兼容方法 : 尝试获取备注高度
        /// </summary>
        /// <returns></returns>
        double? TryGetCommentHeight();
    }
    
    /// <summary>
    /// FBD-扫描条目
    /// </summary>
    public interface IFbdScanItem
    {
        /// <summary>
        /// 类型
        /// </summary>
        Enum_IFbdScanItem E { get; }

        /// <summary>
        /// Fbd
        /// </summary>
        IFbd Fbd { get; }

        /// <summary>
        /// Network
        /// </summary>
        IFbdNet FbdNet { get; }
        
        /// <summary>
        /// X座标
        /// </summary>
        int X { get; }
        
        /// <summary>
        /// Y座标
        /// </summary>
        int Y { get; }
        
        /// <summary>
        /// Yindex
        /// </summary>
        int YI { get; }

        /// <summary>
        /// HI
        /// </summary>
        int HI { get; }

        /// <summary>
        /// 联动单元
        /// </summary>
        IFbdUnit Unit { get; }

        /// <summary>
        /// 上下竖线
        /// </summary>
        IFbdUnit VLine { get; }

        /// <summary>
        /// 上竖线
        /// </summary>
        IFbdUnit VLineUp { get; }
        
        /// <summary>
        /// 联动单元值
        /// </summary>
        IFbdVal Val { get; }

        /// <summary>
        /// 联动单元值
        /// </summary>
        IFbdVal ValIn0 { get; }

        /// <summary>
        /// 联动单元值
        /// </summary>
        IFbdVal ValIn1 { get; }

        /// <summary>
        /// 复制
        /// </summary>
        /// <returns></returns>
        IFbdScanItem Clone();
        
        /// <summary>
        /// 获取用于计算的尺寸
        /// </summary>
        /// <param name="isout">是否是输出</param>
        /// <returns></returns>
        System.Windows.Size GetSize(bool isout);

        /// <summary>
        /// 获取文本
        /// </summary>
        /// <param name="v">值</param>
        /// <returns></returns>
        string GetText(IFbdVal v);

        /// <summary>
        /// 获取压缩文本
        /// </summary>
        /// <param name="v">值</param>
        /// <param name="lv">层级</param>
        /// <returns></returns>
        string GetZipText(IFbdVal v, int lv);

        /// <summary>
        /// 获取标签
        /// </summary>
        /// <param name="v">值</param>
        /// <returns></returns>
        string GetLabel(IFbdVal v);

        /// <summary>
        /// 获取压缩标签
        /// </summary>
        /// <param name="v">值</param>
        /// <param name="lv">层级</param>
        /// <returns></returns>
        string GetZipLabel(IFbdVal v, int lv);

        /// <summary>
        /// 获取左对齐文本
        /// </summary>
        /// <returns></returns>
        string GetTextAlignLeft();

        /// <summary>
        /// 获取右对齐文本
        /// </summary>
        /// <returns></returns>
        string GetTextAlignRight();

        /// <summary>
        /// 获取居中文本
        /// </summary>
        /// <returns></returns>
        string GetTextAlignCenter();

        /// <summary>
        /// 获取压缩的左对齐文本
        /// </summary>
        /// <param name="lv">层级</param>
        /// <returns></returns>
        string GetZipTextAlignLeft(int lv);

        /// <summary>
        /// 获取压缩的右对齐文本
        /// </summary>
        /// <param name="lv">层级</param>
        /// <returns></returns>
        string GetZipTextAlignRight(int lv);

        /// <summary>
        /// 获取压缩的居中文本
        /// </summary>
        /// <param name="lv">层级</param>
        /// <returns></returns>
        string GetZipTextAlignCenter(int lv);

        /// <summary>
        /// 获取所属的Fbd值
        /// </summary>
        /// <returns></returns>
        IFbdVal GetFbdVal();

        /// <summary>
        /// 获取梯形图扩展核心
        /// </summary>
        /// <returns></returns>
        Ladders.ILadEx GetLadEx();
        
        /// <summary>
        /// 获取对象错误
        /// </summary>
        /// <returns></returns>
        IValError GetError();
    }

    /// <summary>
    /// 向目标方向射线
    /// </summary>
    public interface IFbdShooter
    {
        /// <summary>
        /// 是否允许射线发射
        /// </summary>
        bool IsAccepted { get; }

        /// <summary>
        /// 发射方向
        /// </summary>
        Enum_FbdDirection Direction { get; }

        /// <summary>
        /// 横坐标
        /// </summary>
        int X { get; }

        /// <summary>
        /// 纵坐标
        /// </summary>
        int Y { get; }
    }

}
