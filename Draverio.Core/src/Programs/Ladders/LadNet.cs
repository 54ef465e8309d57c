/*
 * Models one ladder network as a list of rows, each row holding a unit slot and a vertical-line
 * slot per column. A unit fills every cell covered by its X, Y, Width and Height. Which units
 * count as the network's content depends on ProgType: the grid rows for ladder, the statements of
 * the paired StlNet for Stl, or the blocks of the paired FbdNet for Fbd. The constructor creates
 * and cross-links both nets. Property setters raise PropertyChanging/PropertyChanged around each
 * change and forward it to the parent Lad; size changes are clamped to the parent's limits. The
 * network saves and loads as XML, as a binary stream, as file headers with line bitmaps and
 * through .NET serialization, where OnDeserialized must run after construction; a label table
 * counts how often each value label is registered.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.Fonts;
using Draverio.Core.Programs.Ladders.LadExs.HSCSs;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;
using Draverio.Core.Progresses;
using Draverio.Core;
using Draverio.Common.Properties;
using Draverio.Core.STs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Xml.Linq;
using Draverio.Core.Programs.FBDs;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>
    /// 梯形图网格
    /// </summary>
    [Serializable]
    public class LadNet :
        ILadNet, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable,
        IQList<ILadRow>, IBinaryAndXml, IBinaryObject, IXmlObject, ISerializable
    {
        /// <summary>
        /// 绑定下对象
        /// </summary>
        private Lad parent;
        /// <summary>
        /// 网格号
        /// </summary>
        private int id;
        /// <summary>
        /// 标题边框边距
        /// </summary>
        private static double TitleMargin = 3.0;
        /// <summary>
        /// 梯形图网格线宽
        /// 保存作用域：序列化
        /// 保存文件：gmmbak_*.ini
        /// </summary>
        private static int _g_save_linewidth = 16;
        /// <summary>
        /// Number of bit columns per row in the line bitmaps written by Save(LadderNetworkHeader).
        /// The field is static, so it is shared by every network. A line whose X is at or beyond it
        /// is left out of the bitmap.
        /// </summary>
        public static int G_Save_LineWidth
        {
            get { return _g_save_linewidth; }
            set { _g_save_linewidth = value; }
        }
        /// <summary>
        /// Bits per row used by Load(LadderNetworkHeader) to turn a bitmap index back into X and Y.
        /// It must equal the value used when the file was written. For example, with 16, bit 37
        /// becomes x 5 and y 2; with 32 the same bit would land on x 5, y 1.
        /// </summary>
        private static int _g_load_linewidth = 16;
        public static int G_Load_LineWidth
        {
            get { return _g_load_linewidth; }
            set { _g_load_linewidth = value; }
        }
        /// <summary>
        /// 网格的宽度（网格坐标）
        /// </summary>
        private int width;
        /// <summary>
        /// 绑定的语句格式网格
        /// </summary>
        private StlNet stlnet;
        /// <summary>
        /// 绑定的功能块链接图上
        /// </summary>
        private FbdNet fbdnet;
        /// <summary>
        /// 注释
        /// </summary>
        private string comment;
        /// <summary>
        /// 作标记
        /// </summary>
        private string modifycomment;
        /// <summary>
        /// 实际宽度（单位大小）
        /// </summary>
        private double actualwidth;
        /// <summary>
        /// 紧缩时的高度（顶部栏、带注释、带条间）
        /// </summary>
        private double zippedheight;
        /// <summary>
        /// 实际高度（单位大小）
        /// </summary>
        private double actualheight;
        /// <summary>
        /// 采用的程序类型
        /// </summary>
        private Enum_ProgramType progtype;
        /// <summary>
        /// 是否被使用
        /// </summary>
        private bool isused;
        /// <summary>
        /// 是否展开
        /// </summary>
        private bool isexpand;
        /// <summary>
        /// 是否被修改
        /// </summary>
        private bool ismodified;
        /// <summary>
        /// 是否被接受
        /// </summary>
        private bool isaccepted;
        /// <summary>
        /// 是否结构为语句格式，被接受
        /// 注：结构会导致内存分配移动，语句格式需要排除此情况。
        /// </summary>
        private bool isstructureaccepted;
        /// <summary>
        /// 编译或解析时的错误
        /// </summary>
        private ILogicError logicerror;
        /// <summary>
        /// 绑定断点索引
        /// </summary>
        private int bpidstart;
        /// <summary>
        /// 绑定断点数目
        /// </summary>
        private int bpidcount;
        /// <summary>
        /// 以行为单位返回单位的列表
        /// </summary>
        private List<LadRow> rows;
        /// <summary>
        /// Filled only by InvalidateMeasure, with one entry per wrapped comment line;
        /// commentlineheights holds the height of the line at the same index, so both lists always
        /// have the same length.
        /// </summary>
        private List<String> commentlines = new List<string>();
        private List<Double> commentlineheights = new List<double>();
        /// <summary>
        /// Running totals over the rows that report a comment height. IvRowCommentHeight0/1 adjust
        /// them, and Clear and Dispose reset them to zero.
        /// </summary>
        private int rowcommentmeasuredcount;
        private double rowcommentmeasuredheight;
        /// <summary>
        /// 宽度是否灵敏命中变化
        /// </summary>
        private bool ishitwidth;
        /// <summary>
        /// GM的Id集合。
        /// </summary>
        private IList<Int32> gmidlist;
        /// <summary>
        /// GM的id系集合序
        /// </summary>
        private Int32 gmidspan;
        /// <summary>
        /// 绑定的表格树
        /// </summary>
        private RBTree<string, ValNetKey> tabletree;
        /// <summary>
        /// 绑定下的更新对象
        /// </summary>
        private List<LadUnit> sr3updatedunits = new List<LadUnit>();
        /// <summary>
        /// 反序列化信息
        /// </summary>
        private SerializationInfo _info;
        /// <summary>
        /// Also the target of the serialization constructor, so a deserialized net starts without a
        /// parent, with four columns and one row.
        /// </summary>
        public LadNet() : this(null) { }
        /// <summary>
        /// Steps run in a fixed order. rows must exist before V3Initialize and before the size
        /// setup, and actualwidth must be set before Comment triggers measuring. With a parent,
        /// Height goes through _SetHeight, which appends rows up to parent.MinHeight. Without a
        /// parent that setter returns early, so one row is added directly with AddR(0).
        /// </summary>
        public LadNet(Lad _parent)
        {
            parent = _parent;
            rows = new List<LadRow>();
            isused = true;
            isexpand = true;
            ismodified = false;
            isaccepted = false;
            logicerror = null;
            // The net takes over the parent's program type; a net without a parent is treated as
            // ladder.
            progtype = parent != null ? parent.ProgType : Enum_ProgramType.Lad;
            tabletree = new RBTree<string, ValNetKey>();
            rowcommentmeasuredcount = 0;
            rowcommentmeasuredheight = 0;
            // 版本3初始化
            V3Initialize();
            // 初始化尺寸。
            if (parent != null)
            {
                // width is assigned to the field directly here, so neither the clamp nor the width
                // notifications of _SetWidth run.
                width = parent.MinWidth;
                actualwidth = parent.ActualWidth;
                Height = parent.MinHeight;
            }
            else
            {
                // Defaults for a net without a parent: four columns, a 320-unit wrapping width and
                // a single empty row.
                width = 4;
                actualwidth = 320;
                AddR(0);
            }
            // Going through the setter measures the text (the placeholder resource is used while
            // the comment is empty), which sets ZippedHeight and ActualHeight.
            Comment = string.Empty;
        }
        /// <summary>
        /// Handlers are cleared first, so none of the following teardown reaches outside listeners.
        /// Units are disposed before Clear detaches them. GetAll follows ProgType, so for Stl or
        /// Fbd nets it is the statement or block units that get disposed here. Clear leaves one
        /// fresh empty row behind, which the final rows?.Clear removes.
        /// </summary>
        public void Dispose()
        {
            PropertyChanging = null;
            PropertyChanged = null;
            foreach (var u in GetAll())
                u.Dispose();
            Clear();
            V3Dispose();
            tabletree?.Clear(); // 在Clear之后处理，为了ValNetKey的事件能进行回收。
            rows?.Clear();
            parent = null;
            rowcommentmeasuredcount = 0;
            rowcommentmeasuredheight = 0;
        }
#region * <<属性和字段>>
#region * << 父级 >>
        /// <summary>
        /// Setting a parent also reattaches the bound StlNet and FbdNet to the new parent's Stl and
        /// Fbd, through V3SetParent.
        /// </summary>
        public Lad Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        ILad ILadNet.Parent
        {
            get { return Parent; }
            set { Parent = (Lad)value; }
        }
#endregion
#region * << ID >>
        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }
#endregion
#region * << 宽度 >>
        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }
#endregion
#region * << 高度 >>
        /// <summary>
        /// Reading returns the number of rows. Writing appends or removes rows at the end, within
        /// the parent's MinHeight..MaxHeight, and does nothing when there is no parent.
        /// </summary>
        public int Height
        {
            get { return rows.Count(); }
            set { _SetHeight(value); }
        }
#endregion
#region * << 语句表 >>
        public StlNet StlNet
        {
            get { return stlnet; }
            set { _SetStlNet(value); }
        }
        IStlNet ILadNet.StlNet
        {
            get { return StlNet; }
            set { StlNet = (StlNet)value; }
        }
#endregion
#region * << 功能块关系图 >>
        public FbdNet FbdNet
        {
            get { return fbdnet; }
            set { _SetFbdNet(value); }
        }
        IFbdNet ILadNet.FbdNet
        {
            get { return FbdNet; }
            set { FbdNet = (FbdNet)value; }
        }
#endregion
#region * << 注释 >>
        /// <summary>
        /// Never returns null, so callers such as Save can call IndexOf on it directly.
        /// </summary>
        public string Comment
        {
            get { return comment ?? string.Empty; }
            set { _SetComment(value); }
        }
#endregion
#region * << 更改标记 >>
        public string ModifyComment
        {
            get { return modifycomment ?? string.Empty; }
            set { _SetModifyComment(value); }
        }
#endregion
#region * << 实际宽度 >>
        public double ActualWidth
        {
            get { return actualwidth; }
            set { _SetActualWidth(value); }
        }
#endregion
#region * << 紧缩高度 >>
        /// <summary>
        /// Height of one line of comment text plus the margins; InvalidateMeasure computes it from
        /// a one-line sample.
        /// </summary>
        public double ZippedHeight
        {
            get { return zippedheight; }
        }
#endregion
#region * << 实际高度 >>
        /// <summary>
        /// The value read depends on the show mode (see _GetActualHeight). The protected setter
        /// ignores changes smaller than 1.0.
        /// </summary>
        public double ActualHeight
        {
            get { return _GetActualHeight(); }
            protected set { _SetActualHeight(value); }
        }
#endregion
#region * << 注释行 >>
        /// <summary>
        /// When a project is loaded, its ShowMode lacks the Comment flag and the comment wraps to
        /// more than one line, this returns a new one-item list. That item is the first line with
        /// its last three characters replaced by "...", so "Motor start" becomes "Motor st...".
        /// Otherwise it returns the internal list itself, and changes made by a caller alter it.
        /// </summary>
        public IList<string> CommentLines
        {
            get
            {
                if (MC.Pro != null &&
                    (MC.Pro.ShowMode & Enum_ShowMode.Comment) == 0 &&
                    commentlines.Count > 1)
                {
                    string s = commentlines[0];
                    if (s.Length > 3)
                    {
                        s = s.Substring(0, s.Length - 3);
                        s += "...";
                    }
                    return new List<string>() { s };
                }
                else
                {
                    return commentlines;
                }
            }
        }
        /// <summary>
        /// Uses the same condition as CommentLines; in the folded case it returns a copy holding
        /// only the first height, otherwise the internal list.
        /// </summary>
        public IList<double> CommentLineHeights
        {
            get
            {
                if (MC.Pro != null &&
                    (MC.Pro.ShowMode & Enum_ShowMode.Comment) == 0 &&
                    commentlineheights.Count > 1)
                {
                    return commentlineheights.GetRange(0, 1);
                }
                else
                {
                    return commentlineheights;
                }
            }
        }
#endregion
#region * << 程序类型（梯形图、․s.t语言、stl语言、SFC） >>
        public Enum_ProgramType ProgType
        {
            get { return progtype; }
            set { _SetProgType(value); }
        }
#endregion
#region * << 是否使用 >>
        public bool IsUsed
        {
            get { return isused; }
            set { _SetIsUsed(value); }
        }
#endregion
#region * << 是否展开 >>
        public bool IsExpand
        {
            get { return isexpand; }
            set { _SetIsExpand(value); }
        }
#endregion
#region * << 是否修改 >>
        public bool IsModified
        {
            get { return ismodified; }
            set { _SetIsModified(value); }
        }
#endregion
#region * << 已消费的 >>
        public bool IsAccepted
        {
            get { return isaccepted; }
            set { _SetIsAccepted(value); }
        }
#endregion
#region * << 结构已消费的 >>
        public bool IsStructureAccepted
        {
            get { return isstructureaccepted; }
            set { _SetIsStructureAccepted(value); }
        }
#endregion
#region * << 逻辑错误 >>
        public ILogicError LogicError
        {
            get { return logicerror; }
            set { _SetLogicError(value); }
        }
#endregion
#region * << 断点 - 开始 >>
        public int BPIDStart
        {
            get { return bpidstart; }
            set { _SetBPIDStart(value); }
        }
#endregion
#region * << 断点 - 数目 >>
        public int BPIDCount
        {
            get { return bpidcount; }
            set { _SetBPIDCount(value); }
        }
#endregion
#region * << 单位列表 >>
        /// <summary>
        /// Exposes the internal list; adding or removing through it skips the renumbering and unit
        /// shifting that AddR and RemoveR do.
        /// </summary>
        public IList<LadRow> Rows
        {
            get { return rows; }
        }
#endregion
#region * << 行注释列表 >>
        public int RowCommentMeasuredCount
        {
            get { return rowcommentmeasuredcount; }
        }
#endregion
#region * << 行注释列表 >>
        public double RowCommentMeasuredHeight
        {
            get { return rowcommentmeasuredheight; }
        }
#endregion
#region * << GM成员类型 >>
        public IList<Int32> GMIdList
        {
            get { return gmidlist; }
            set { _SetGMIdList(value); }
        }
#endregion
#region * << GM成员id跨度 >>
        public Int32 GMIdSpan
        {
            get { return gmidspan; }
            set { _SetGMIdSpan(value); }
        }
#endregion
#region * << SR存储器同步单位 >>
        public List<LadUnit> SR3UpdatedUnits
        {
            get { return sr3updatedunits; }
        }
#endregion
#region * << 行数 >>
        /// <summary>
        /// Returns 0 when rows is null rather than throwing.
        /// </summary>
        public int Count
        {
            get { return rows?.Count() ?? 0; }
        }
#endregion
#region * << 按行号获取行 >>
        /// <summary>
        /// Returns null for a negative or too-large row number instead of throwing.
        /// </summary>
        public ILadRow this[int id]
        {
            get
            {
                if (rows == null || id < 0 || id >= rows.Count())
                    return null;
                return rows[id];
            }
        }
#endregion
#endregion
#region * <<方法>>
#region * << 设置属性值 >>
#region * << 设置父级值 >>
        /// <summary>
        /// The notification pair wraps only the field change. V3SetParent then moves the StlNet and
        /// FbdNet so that they follow the same parent.
        /// </summary>
        protected void _SetParent(Lad value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
            V3SetParent(parent);
        }
#endregion
#region * << 设置ID值 >>
        /// <summary>
        /// The number is pushed to the bound StlNet and FbdNet so all three share it; SaveCall
        /// later writes it as the network ID of call tables.
        /// </summary>
        protected void _SetID(int value)
        {
            IvProp0("ID");
            id = value;
            IvProp1("ID");
            if (stlnet != null)
                stlnet.ID = value;
            if (fbdnet != null)
                fbdnet.ID = value;
        }
#endregion
#region * << 设置宽度值 >>
        /// <summary>
        /// Without a parent there are no limits to clamp against, so the request is dropped.
        /// Otherwise the value is clamped into MinWidth..MaxWidth, e.g. 20 with limits 4..16
        /// becomes 16. The parent is told before and after through IvNetWidth0/1, even when the
        /// width ends up unchanged.
        /// </summary>
        protected void _SetWidth(int value)
        {
            if (parent == null)
                return;
            IvProp0("Width");
            parent?.IvNetWidth0(this);
            value = Math.Max(value, parent.MinWidth);
            value = Math.Min(value, parent.MaxWidth);
            width = value;
            IvProp1("Width");
            parent?.IvNetWidth1(this);
        }
#endregion
#region * << 设置高度值 >>
        /// <summary>
        /// The value is clamped like the width. Growing appends rows at the current end and
        /// shrinking cuts rows from the end: 3 rows set to 5 runs AddR(3, 2), and 5 rows set to 2
        /// runs RemoveR(2, 3). Both paths renumber rows and shift unit Y values.
        /// </summary>
        protected void _SetHeight(int value)
        {
            if (parent == null)
                return;
            IvProp0("Height");
            value = Math.Max(value, parent.MinHeight);
            value = Math.Min(value, parent.MaxHeight);
            // 若变高、则进行后置插入
            if (value > Height)
            {
                AddR(Height, value - Height);
            }
            // 若变低，则进行后置去除
            else if (value < Height)
            {
                RemoveR(value, Height - value);
            }
            IvProp1("Height");
        }
#endregion
#region * << 设置语句表网格 >>
        protected void _SetStlNet(StlNet value)
        {
            IvProp0("StlNet");
            stlnet = value;
            IvProp1("StlNet");
        }
#endregion
#region * << 设置功能块链接图上 >>
        protected void _SetFbdNet(FbdNet value)
        {
            IvProp0("FbdNet");
            fbdnet = value;
            IvProp1("FbdNet");
        }
#endregion
#region * << 设置程序类型值 >>
        protected void _SetProgType(Enum_ProgramType value)
        {
            IvProp0("ProgType");
            progtype = value;
            IvProp1("ProgType");
        }
#endregion
#region * << 设置注释值 >>
        /// <summary>
        /// A new comment changes the wrapped lines, so the text is measured again.
        /// MW.IsSlowerUpdateLadder is then set through the dispatcher rather than on the calling
        /// thread.
        /// </summary>
        protected void _SetComment(string value)
        {
            IvProp0("Comment");
            comment = value;
            IvProp1("Comment");
            InvalidateMeasure();
            MW.DispatcherInvoke(new Action(() =>
            {
                MW.IsSlowerUpdateLadder = true;
            }));
        }
#endregion
#region * << 设置更改标记值 >>
        protected void _SetModifyComment(string value)
        {
            IvProp0("ModifyComment");
            modifycomment = value;
            IvProp1("ModifyComment");
        }
#endregion
#region * << 设置实际宽度值 >>
        /// <summary>
        /// Changes under one unit are ignored, so 320 to 320.6 keeps the old width and the old
        /// measurement. Any larger change alters the wrapping width, so the comment is measured
        /// again.
        /// </summary>
        protected void _SetActualWidth(double value)
        {
            if (Math.Abs(actualwidth - value) < 1.0)
                return;
            IvProp0("ActualWidth");
            actualwidth = value;
            IvProp1("ActualWidth");
            InvalidateMeasure();
        }
#endregion
#region * << 设置实际高度值 >>
        /// <summary>
        /// Uses the same one-unit threshold as the width. The parent is told before and after
        /// through IvNetActualHeight0/1, around the field change.
        /// </summary>
        protected void _SetActualHeight(double value)
        {
            if (Math.Abs(actualheight - value) < 1.0)
                return;
            IvProp0("ActualHeight");
            parent?.IvNetActualHeight0(this);
            actualheight = value;
            IvProp1("ActualHeight");
            parent?.IvNetActualHeight1(this);
        }
#endregion
#region * << 获取实际高度值 >>
        /// <summary>
        /// With no project the stored height is returned. When ShowMode includes Comment, it
        /// returns the full measured comment height. Otherwise the net shows one line: the first
        /// entry of CommentLineHeights (already spread by InvalidateMeasure), or ZippedHeight when
        /// no lines were measured.
        /// </summary>
        protected double _GetActualHeight()
        {
            if (MC.Pro == null)
                return actualheight;
            // 详尽模式下返回行高度之和（对于有注释的情况为实际高度）。
            if ((MC.Pro.ShowMode & Enum_ShowMode.Comment) == Enum_ShowMode.Comment)
                return actualheight;
            // 精简模式下返回注释行高之和（对于无注释的情况为紧缩高度）。
            else
            {
                if (CommentLineHeights.Count > 0)
                    return CommentLineHeights[0];
                else
                    return zippedheight;
            }
        }
#endregion
#region * << 设置是否被使用值 >>
        protected void _SetIsUsed(bool value)
        {
            IvProp0("IsUsed");
            isused = value;
            IvProp1("IsUsed");
        }
#endregion
#region * << 设置是否展开值 >>
        protected void _SetIsExpand(bool value)
        {
            IvProp0("IsExpand");
            isexpand = value;
            IvProp1("IsExpand");
        }
#endregion
#region * << 设置是否被修改值 >>
        protected void _SetIsModified(bool value)
        {
            IvProp0("IsModified");
            ismodified = value;
            IvProp1("IsModified");
        }
#endregion
#region * << 设置已消费的值 >>
        protected void _SetIsAccepted(bool value)
        {
            IvProp0("IsAccepted");
            isaccepted = value;
            IvProp1("IsAccepted");
        }
#endregion
#region * << 设置结构已消费的值 >>
        protected void _SetIsStructureAccepted(bool value)
        {
            IvProp0("IsStructureAccepted");
            isstructureaccepted = value;
            IvProp1("IsStructureAccepted");
        }
#endregion
#region * << 设置逻辑错误值 >>
        protected void _SetLogicError(ILogicError value)
        {
            IvProp0("LogicError");
            logicerror = value;
            IvProp1("LogicError");
        }
#endregion
#region * << 设置断点开始值 >>
        protected void _SetBPIDStart(int value)
        {
            IvProp0("BPIDStart");
            bpidstart = value;
            IvProp1("BPIDStart");
        }
#endregion
#region * << 设置断点数目值 >>
        protected void _SetBPIDCount(int value)
        {
            IvProp0("BPIDCount");
            bpidcount = value;
            IvProp1("BPIDCount");
        }
#endregion
#region * << 设置GM的Id集合值 >>
        protected void _SetGMIdList(IList<Int32> value)
        {
            IvProp0("GMIdList");
            gmidlist = value;
            IvProp1("GMIdList");
        }
#endregion
#region * << 设置GM的id系集合序值 >>
        protected void _SetGMIdSpan(Int32 value)
        {
            IvProp0("GMIdSpan");
            gmidspan = value;
            IvProp1("GMIdSpan");
        }
#endregion
#endregion
#region * << 获取一个坐标的单位 >>
        /// <summary>
        /// Returns whichever unit covers cell (x, y), so a multi-cell unit is returned from each of
        /// its cells. Rows outside the range give null; the column check is left to the LadRow
        /// indexer.
        /// </summary>
        public ILadUnit GetU(int x, int y)
        {
            if (rows == null)
                return null;
            if (y < 0 || y >= rows.Count())
                return null;
            if (rows[y] == null)
                return null;
            return rows[y][x];
        }
#endregion
#region * << 获取一个坐标的单位 >>
        /// <summary>
        /// Reads the vertical-line slot of column x in row y, which is separate from the unit slot
        /// GetU reads.
        /// </summary>
        public ILadUnit GetV(int x, int y)
        {
            if (rows == null)
                return null;
            if (y < 0 || y >= rows.Count())
                return null;
            return rows[y]?.GetV(x);
        }
#endregion
#region * << 获取矩阵的单位 >>
        /// <summary>
        /// Bounds are inclusive and are clipped to the rows and columns that exist. A fresh tick
        /// from MC.CreateTick is stamped into each unit's Tick0, so a unit covering several cells
        /// is listed once. Marks left by any earlier pass are overwritten.
        /// </summary>
        public IEnumerable<ILadUnit> GetR(int x0, int x1, int y0, int y1)
        {
            List<ILadUnit> units = new List<ILadUnit>();
            int tick = MC.CreateTick();
            for (int y = y0; y <= y1; y++)
            {
                if (y < 0) continue;
                else if (y >= this.Count) break;
                ILadRow row = this[y];
                for (int x = x0; x <= x1; x++)
                {
                    if (x < 0) continue;
                    else if (x >= row.Count) break;
                    ILadUnit u0 = row[x];
                    ILadUnit u1 = row.GetV(x);
                    if (u0 != null && u0.Tick0 != tick)
                    {
                        u0.Tick0 = tick;
                        units.Add(u0);
                    }
                    if (u1 != null && u1.Tick0 != tick)
                    {
                        u1.Tick0 = tick;
                        units.Add(u1);
                    }
                }
            }
            return units;
        }
#endregion
#region * << 获取网格上所有的单位 >>
        /// <summary>
        /// 获取网格上所有的单位
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ILadUnit> GetAll()
        {
            List<ILadUnit> units = new List<ILadUnit>();
            if (ProgType == Enum_ProgramType.Stl)
            {
                if (StlNet != null)
                {
                    for (int i = 0; i < StlNet.Count; i++)
                    {
                        IStlUnit u = StlNet[i];
                        if (u != null && u.LadUnit != null)
                        {
                            units.Add(u.LadUnit);
                        }
                    }
                }
            }
            else if (ProgType == Enum_ProgramType.Fbd)
            {
                if (FbdNet != null)
                {
                    foreach (var u in FbdNet.GetAll())
                    {
                        if (u.LadUnit != null)
                        {
                            units.Add(u.LadUnit);
                        }
                    }
                }
            }
            else
            {
                int tick = MC.CreateTick();
                foreach (var row in rows)
                {
                    for (int x = 0; x < row.Count; x++)
                    {
                        ILadUnit u0 = row[x];
                        ILadUnit u1 = row.GetV(x);
                        if (u0 != null && u0.Tick0 != tick)
                        {
                            u0.Tick0 = tick;
                            units.Add(u0);
                        }
                        if (u1 != null && u1.Tick0 != tick)
                        {
                            u1.Tick0 = tick;
                            units.Add(u1);
                        }
                    }
                }
            }

            return units;
        }
#endregion
#region * << 获取网格上所有的GM类型 >>
        /// <summary>
        /// 获取网格上所有的单位的GM类型。
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ILadUnit> GetGMs()
        {
            List<ILadUnit> units = new List<ILadUnit>();
            units.AddRange(GetAll().Where(_unit => _unit.IsGMId));
            // 功能块关系图的支持。
            if (this.ProgType == Enum_ProgramType.Fbd && this.FbdNet != null)
            {
                foreach (var u in this.FbdNet.GetAll())
                {
                    for (int i = 0; i < u.Count; i++)
                    {
                        var v = u[i];
                        // In block diagrams, values whose conversion keeps a state (continue,
                        // trigger, pulse widths, latch and unlatch) also contribute their LadUnit.
                        if (v != null && v.LadUnit != null && (v.Conv & (Enum_FbdValConv.Continue | Enum_FbdValConv.Trigger | Enum_FbdValConv.WidthBack | Enum_FbdValConv.Width8 | Enum_FbdValConv.Latch | Enum_FbdValConv.Unlatch)) != 0)
                        {
                            units.Add(v.LadUnit);
                        }
                    }
                }
            }
            return units;
        }
#endregion
#region * << <<版本3>> >>
#region * << 初始化 >>
        /// <summary>
        /// Creates the statement net and the block net owned by this network and links each to the
        /// other; the constructor calls this before any size setup.
        /// </summary>
        protected void V3Initialize()
        {
            StlNet = new StlNet(this);
            FbdNet = new FbdNet(this);
            StlNet.FbdNet = FbdNet;
            FbdNet.StlNet = StlNet;
        }
#endregion
#region * << 卸载/回收 >>
        /// <summary>
        /// Both properties are set to null through their setters before the old objects are
        /// disposed, so notifications report the detach first.
        /// </summary>
        protected void V3Dispose()
        {
            StlNet _stlnet = this.StlNet;
            FbdNet _fbdnet = this.FbdNet;
            this.StlNet = null;
            this.FbdNet = null;
            _stlnet?.Dispose();
            _fbdnet?.Dispose();
        }
#endregion
#region * << 设置父级 >>
        /// <summary>
        /// With a null parent both nets get a null parent too.
        /// </summary>
        protected void V3SetParent(Lad _parent)
        {
            if (stlnet != null)
                stlnet.Parent = _parent?.Stl;
            if (fbdnet != null)
                fbdnet.Parent = _parent?.Fbd;
        }
#endregion
#endregion
#region * << 清空 >>
        /// <summary>
        /// Each cell's unit and vertical line is detached by setting Parent to null, and every row
        /// is disposed; the units themselves are not disposed here. Exactly one empty row with ID 0
        /// is left, the row comment totals are zeroed, and Resize(0, 0) clamps the size up to the
        /// parent's minimums. Without a parent the resize does nothing.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < Count; i++)
            {
                var r = rows[i];
                for (int j = 0; j < r.Count; j++)
                {
                    var u0 = r[j];
                    var u1 = r.GetV(j);
                    if (u0 != null)
                        u0.Parent = null;
                    if (u1 != null)
                        u1.Parent = null;
                }
                r.Dispose();
            }
            rows?.Clear();
            rows.Add(new LadRow(this) { ID = 0 });
            rowcommentmeasuredcount = 0;
            rowcommentmeasuredheight = 0;
            Resize(0, 0);
        }
#endregion
#region * << 重新计算网络大小 >>
        /// <summary>
        /// 重新计算网络大小
        /// </summary>
        public void Resize()
        {
            Resize(Width, Height);
        }
#region * << 重新计算网络大小 >>
        /// <summary>
        /// 重新计算网络大小
        /// </summary>
        /// <param name="_width"></param>
        /// <param name="_height"></param>
        public void Resize(int _width, int _height)
        {
            Width = _width;
            Height = _height;
        }
#endregion
#endregion
#region * << 置入一个单位 >>
        /// <summary>
        /// 置入一个单位
        /// </summary>
        /// <param name="unit"></param>
        public void Set(ILadUnit unit)
        {
            if (unit == null)
                return;
            unit.Parent = this;
            // 若纵坐标超出边界，则自动扩展
            if (unit.Y + unit.Height > Count)
                AddR(Count, unit.Y + unit.Height - Count);
            // 将单位放置在相应的位置。
            for (int y = unit.Y; y < unit.Y + unit.Height; y++)
            {
                if (y >= rows.Count())
                    break;
                var row = rows[y];
                for (int x = unit.X; x < unit.X + unit.Width; x++)
                {
                    var u = unit.IsVLine ? row.GetV(x) : row[x];
                    if (u != null)
                        Remove(u);
                    if (unit.IsVLine)
                        row.SetV(x, unit);
                    else
                        row[x] = unit;
                    row.InvalidateMeasure();
                }
            }
        }
#endregion
#region * << 移去一个单位 >>
        /// <summary>
        /// 移去一个单位
        /// </summary>
        /// <param name="unit"></param>
        public void Remove(ILadUnit unit)
        {
            if (unit == null)
                return;
            for (int y = unit.Y; y < unit.Y + unit.Height; y++)
            {
                if (y >= rows.Count())
                    break;
                var row = rows[y];
                for (int x = unit.X; x < unit.X + unit.Width; x++)
                {
                    if (unit.IsVLine)
                        row.SetV(x, null);
                    else
                        row[x] = null;
                }
                row.InvalidateMeasure();
            }
            unit.Parent = null;
        }
#endregion
#region * << 置入一批单位 >>
        /// <summary>
        /// 置入一批单位
        /// </summary>
        /// <param name="units"></param>
        public void Set(IEnumerable<ILadUnit> units)
        {
            if (units == null)
                return;
            foreach (var u in units)
                Set(u);
        }
#endregion
#region * << 移去一批单位 >>
        public void Remove(IEnumerable<ILadUnit> units)
        {
            if (units == null)
                return;
            foreach (var u in units)
                Remove(u);
        }
#endregion
#region * << 移动一批单位 >>
        /// <summary>
        /// All units are removed before any is moved, so units shifting onto each other's old cells
        /// do not evict one another. For example, dx 1 moves X 3 to X 4. The sequence is enumerated
        /// three times and must yield the same objects each time.
        /// </summary>
        public void Move(IEnumerable<ILadUnit> units, int dx, int dy)
        {
            if (units == null)
                return;
            Remove(units);
            foreach (var u in units)
            {
                u.X += dx;
                u.Y += dy;
            }
            Set(units);
        }
#endregion
#region * << 输出单位的坐标 >>
        /// <summary>
        /// 输出单位的坐标
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public int GetOutputX(int y)
        {
            for (int x = Width - 1; x >= 0; x--)
            {
                ILadUnit o1 = GetV(x - 1, y - 1);
                ILadUnit o2 = GetV(x - 1, y);
                ILadUnit t = this.GetU(x, y);
                if (t != null || o1 != null || o2 != null)
                {
                    if (t != null && t.IsOutput)
                        return x - t.Width + 1;
                    else if (t != null)
                        return x + t.Width;
                    else
                        return x;
                }
                else if (x == parent.MinWidth - 1)
                {
                    return x;
                }
            }
            return parent.MinWidth - 1;
        }
#endregion
#region * << 判断是否为空 >>
        /// <summary>
        /// Stl and Fbd nets ask their bound net and count as empty when it is null. A ladder net is
        /// empty only when no cell within Width by Height holds a unit or a vertical line.
        /// </summary>
        public bool IsEmpty()
        {
            if (ProgType == Enum_ProgramType.Stl)
                return stlnet?.IsEmpty() ?? true;
            else if (ProgType == Enum_ProgramType.Fbd)
                return fbdnet?.IsEmpty() ?? true;
            else
            {
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        if (GetU(x, y) != null)
                            return false;
                        if (GetV(x, y) != null)
                            return false;
                    }
                }
                return true;
            }
        }
#endregion
#region * << 清除重建 >>
        /// <summary>
        /// 清构单位间的关系。
        /// </summary>
        public void Rebuild()
        {
            if (this.ProgType == Enum_ProgramType.Stl)
            {
                this.StlNet.Rebuild();
            }
            else if (this.ProgType == Enum_ProgramType.Fbd)
            {
                this.FbdNet.Rebuild();
            }
            else if (MC.GXW3Pro != null)
            {
                MC.GXW3Pro.Rebuild(this);
            }
            else if (MC.S7Pro != null)
            {
                MC.S7Pro.Rebuild(this);
            }
            else
            {
                int tick = MC.CreateTick();
                for (int y = 0; y < Count; y++)
                {
                    LadRow row = rows[y];
                    for (int x = 0; x < row.Count; x++)
                    {
                        ILadUnit u = row[x];

                        if (u != null && u.Tick0 != tick)
                        {
                            int cw = u.Width;
                            u.Tick0 = tick;
                            u.Rebuild();
                            int nw = u.Width;
                            // 若整个单位域拉大则跨行
                            if (cw < nw)
                            {
                                for (int i = u.X + cw; i < u.X + nw; i++)
                                {
                                    row[i] = u;
                                }
                            }
                            // 若整个单位域减小则删除
                            else if (cw > nw)
                            {
                                for (int i = u.X + nw; i < u.X + cw; i++)
                                {
                                    row[i] = null;
                                }
                            }
                        }
                    }
                }
            }
            // Any rebuild marks this net and its parent as modified and no longer accepted, and
            // for this net also clears the structure-accepted flag.
            this.IsModified = true;
            this.IsAccepted = false;
            this.IsStructureAccepted = false;
            if (parent != null)
            {
                parent.IsModified = true;
                parent.IsAccepted = false;
            }
        }
#endregion
#region * << 创建影子 >>
        /// <summary>
        /// The unit is bound to this net but never placed in the grid; DisposeVirtual disposes it
        /// without touching any cells.
        /// </summary>
        public ILadUnit CreateVirtual()
        {
            return new LadUnit(this, LadUnitType.NULL);
        }
#endregion
#region * << 回收影子 >>
        public void DisposeVirtual(ILadUnit unit)
        {
            if (unit != null)
                unit.Dispose();
        }
#endregion
#region * << 铺横线 >>
        /// <summary>
        /// 铺横线
        /// </summary>
        /// <param name="y"></param>
        /// <param name="x0"></param>
        /// <param name="x1"></param>
        public void SetH(int y, int x0, int x1)
        {
            for (int x = x0; x <= x1; x++)
            {
                if (GetU(x, y) == null)
                {
                    LadUnit u = new LadH(this);
                    u.X = x;
                    u.Y = y;
                    this.Set(u);
                }
            }
        }
#endregion
#region * << 铺竖线 >>
        /// <summary>
        /// 铺竖线
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y0"></param>
        /// <param name="y1"></param>
        public void SetV(int x, int y0, int y1)
        {
            for (int y = y0; y < y1; y++)
            {
                if (GetV(x, y) == null)
                {
                    LadUnit u = new LadV(this);
                    u.X = x;
                    u.Y = y;
                    this.Set(u);
                }
            }
        }
#endregion
#region * << 后置增行 >>
        /// <summary>
        /// 插入一行
        /// </summary>
        /// <param name="id"></param>
        public void AddR(int id)
        {
            AddR(id, 1);
        }
#endregion
#region * << 后置移去 >>
        public void RemoveR(int id)
        {
            RemoveR(id, 1);
        }
#endregion
#region * << 后置增行列 >>
        /// <summary>
        /// id is clamped into 0..Count, then count empty rows are inserted there and every row is
        /// renumbered from 0. Cells travel with their rows, so only the stored Y of each unit at or
        /// below the insertion point is raised. Example: AddR(1, 2) on three rows turns old row 1
        /// into row 3, and a unit with Y 1 gets Y 3.
        /// </summary>
        public void AddR(int id, int count)
        {
            id = Math.Max(id, 0);
            id = Math.Min(id, rows.Count());
            List<LadRow> rs = new List<LadRow>();
            for (int i = 0; i < count; i++)
            {
                // 构建行对象
                LadRow r = new LadRow(this);
                rs.Add(r);
            }
            rows.InsertRange(id, rs);
            for (int i = 0; i < rows.Count(); i++)
            {
                rows[i].ID = i;
            }
            // 所有较大纵坐标的均增（实际地坐标值未增加）
            foreach (var u in GetAll())
            {
                if (u.Y >= id)
                    u.Y += count;
            }
        }
#endregion
#region * << 后置移去行列 >>
        /// <summary>
        /// Only rows that exist in id..id+count-1 are removed, as one contiguous range. Each
        /// removed row's comment height is first taken out of the totals, and the row is disposed.
        /// If the widest removed row was as wide as the net, the width is recomputed from the rows
        /// left. Units below the range move up by count: with five rows, RemoveR(1, 2) turns Y 4
        /// into Y 2.
        /// </summary>
        public void RemoveR(int id, int count)
        {
            int y0 = int.MaxValue, y1 = int.MinValue;
            int w = 0;
            for (int y = id; y < id + count; y++)
            {
                if (y >= 0 && y < rows.Count())
                {
                    y0 = Math.Min(y0, y);
                    y1 = Math.Max(y1, y);
                    w = Math.Max(w, rows[y].Width);

                    // 回收注释高度
                    IvRowCommentHeight0(rows[y]);

                    rows[y].Dispose();
                }
            }
            if (y0 != int.MaxValue)
                rows.RemoveRange(y0, y1 - y0 + 1);
            for (int i = 0; i < rows.Count(); i++)
            {
                rows[i].ID = i;
            }
            if (w == Width)
            {
                _UpdateWidth();
            }
            foreach (var u in GetAll())
            {
                if (u.Y >= id + count)
                    u.Y -= count;
            }
        }
#endregion
#region * << 更新宽度 >>
        /// <summary>
        /// Takes the widest remaining row and applies it through _SetWidth, so it is clamped,
        /// notified and skipped without a parent. With no rows the maximum is 0, which is then
        /// clamped to MinWidth.
        /// </summary>
        protected void _UpdateWidth()
        {
            int w = 0;
            foreach (var row in this.rows)
            {
                w = Math.Max(w, row.Width);
            }
            _SetWidth(w);
        }
#endregion
#region * << 加載/卸載 >>
#region * << 表格树个数 >>
        /// <summary>
        /// Number of distinct labels registered, not the sum of their reference counts.
        /// </summary>
        public int TableCount
        {
            get
            {
                return tabletree.Count;
            }
        }
#endregion
#region * << 按id获取表格键 >>
        /// <summary>
        /// Looks the key up by its position in the tree's order, through the IQList view, rather
        /// than by label.
        /// </summary>
        public IValNetKey GetTable(int id)
        {
            return ((IQList<ValNetKey>)tabletree)[id];
        }
#endregion
#region * << 按标号获取表格键 >>
        public IValNetKey GetTable(string label)
        {
            return tabletree[label];
        }
#endregion
#region * << 获取开始的（表格层）标签 >>
        /// <summary>
        /// A value bound to a store with a parent is keyed by that parent's ShowName when the
        /// parent is a local value, otherwise by its Label; any other value is keyed by its Text.
        /// The same value must give the same label when it is unregistered, or the decrement hits
        /// another key.
        /// </summary>
        public string GetStartedLabel(ILadVal val)
        {
            if (val.Store != null)
            {
                IValInfo vi = val.Store.Parent;
                // 对于局域的，显示名称。
                if (vi is ILadLocalVal)
                {
                    return vi.ShowName;
                }
                else if (vi != null)
                {
                    return vi.Label;
                }
            }
            return val.Text;
        }
#endregion
#region * << 表格注册 >>
        /// <summary>
        /// 表格注册
        /// </summary>
        /// <param name="unit"></param>
        public void TableRegist(ILadUnit unit)
        {
            for (int i = 0; i < unit.Count; i++)
            {
                var v = unit[i];
                if (v != null)
                    this.TableRegist(v);
            }
        }
#endregion
#region * << 表格注册 >>
        /// <summary>
        /// 表格注册
        /// </summary>
        /// <param name="val"></param>
        public void TableRegist(ILadVal val)
        {
            string label = GetStartedLabel(val);
            TableRegist(label, val.Store?.Parent);
        }
#endregion
#region * << 表格注册 >>
        /// <summary>
        /// 表格注册
        /// </summary>
        /// <param name="label"></param>
        /// <param name="vi"></param>
        public void TableRegist(string label, IValInfo vi /* 或Index */)
        {
            if (string.IsNullOrEmpty(label))
                return;
            ValNetKey tn = tabletree[label];
            if (tn == null)
            {
                if (vi != null)
                    tn = new ValNetKey(this, vi);
                else
                    tn = new ValNetKey(this, label);
                tn.PropertyChanging += OnValNetKeyPropertyChanging;
                tn.PropertyChanged += OnValNetKeyPropertyChanged;
                tabletree[label] = tn;
            }
            tn.RefCount++;
        }
#endregion
#region * << 表格取消注册。 >>
        /// <summary>
        /// 表格取消注册。
        /// </summary>
        /// <param name="unit"></param>
        public void TableUnregist(ILadUnit unit)
        {
            for (int i = 0; i < unit.Count; i++)
            {
                var v = unit[i];
                if (v != null)
                    this.TableUnregist(v);
            }
        }
#endregion
#region * << 表格取消注册 >>
        public void TableUnregist(ILadVal val)
        {
            string label = GetStartedLabel(val);
            TableUnregist(label);
        }
#endregion
#region * << 表格取消注册 >>
        /// <summary>
        /// Unknown or empty labels are ignored. The key is unsubscribed, removed and disposed only
        /// when its count falls to zero, so three registrations need three unregistrations.
        /// </summary>
        public void TableUnregist(string label)
        {
            if (string.IsNullOrEmpty(label))
                return;
            ValNetKey tn = tabletree[label];
            if (tn == null)
                return;
            if (--tn.RefCount == 0)
            {
                tn.PropertyChanging -= OnValNetKeyPropertyChanging;
                tn.PropertyChanged -= OnValNetKeyPropertyChanged;
                tabletree.Remove(label);
                tn.Dispose();
            }
        }
#endregion
#region * << 表格键标号改变的事件响应。 >>
        /// <summary>
        /// When a key's Label is about to change, the entry under the old label is removed; the
        /// Changed handler adds it back under the new one, keeping the tree keyed by each key's
        /// current label. An empty label is never removed or added.
        /// </summary>
        private void OnValNetKeyPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            ValNetKey tn = sender as ValNetKey;
            if (e.PropertyName.Equals("Label") &&
                string.IsNullOrEmpty(tn.Label) == false)
            {
                tabletree.Remove(tn.Label);
            }
        }
        private void OnValNetKeyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValNetKey tn = sender as ValNetKey;
            if (e.PropertyName.Equals("Label") &&
                string.IsNullOrEmpty(tn.Label) == false)
            {
                tabletree.Add(tn.Label, tn);
            }
        }

#endregion
#endregion
#region * << 获取实际注释首行 >>
        /// <summary>
        /// Cuts at whichever of CR or LF comes first, so "Pump\r\nStart" gives "Pump". A comment
        /// with no line break is passed whole through AsciiInside(40).
        /// </summary>
        public string GetCommentFirstLine()
        {
            if (string.IsNullOrEmpty(Comment))
                return string.Empty;
            int li0 = Comment.IndexOf('\r');
            int li1 = Comment.IndexOf('\n');
            int li = li0;
            if (li1 >= 0)
            {
                if (li < 0 || li1 < li)
                {
                    li = li1;
                }
            }
            if (li >= 0)
            {
                return Comment.SafeSub(0, li);
            }
            else
            {
                return Comment.AsciiInside(40);
            }
        }
#endregion
#region * << 使测量无效 >>
        /// <summary>
        /// Lays out the comment, or the placeholder resource while it is empty, in the active
        /// ladder comment font. The wrapping width is actualwidth less TitleMargin on both sides,
        /// never below 0. The one-line sample gives ZippedHeight: a text height of 16 gives 16 + 2
        /// × 3 = 22. The full text gives ActualHeight through its setter. With no font unit both
        /// heights keep their old values, but the line lists are still emptied.
        /// </summary>
        public void InvalidateMeasure()
        {
            FontUnit fu_com = FS[Enum_FontUsage.LadComment, Enum_FontStatus.Active];
            var t = fu_com?.CreateFormattedText(
                string.IsNullOrEmpty(this.Comment) ? Resources.PleaseInputNetworkCommentHere : this.Comment,
                Math.Max(0, actualwidth - TitleMargin * 2),
                0x0000ffff);
            var t00 = fu_com?.CreateFormattedText("ABC", Math.Max(0, actualwidth - TitleMargin * 2), 0x1);
            if (t00 != null)
                zippedheight = t00.Height + TitleMargin * 2;
            if (t != null)
                ActualHeight = t.Height + TitleMargin * 2;
            // 反射获取注释行
            commentlines.Clear();
            commentlineheights.Clear();
            // The line list is read by reflection: a non-public GetEnumerator on the object
            // returned by CreateFormattedText yields its TextLine objects. Each line's text is
            // rebuilt from the characters of its glyph runs. Any exception is swallowed, leaving
            // the lists empty or partly filled.
            try
            {
                MethodInfo mi = t?.GetType()?.GetMethod("GetEnumerator", BindingFlags.NonPublic | BindingFlags.Instance);
                IEnumerator etr = mi?.Invoke(t, new object[] { }) as IEnumerator;
                if (etr != null)
                {
                    etr.Reset();
                    while (etr.MoveNext())
                    {
                        var o = etr.Current;
                        if (o is System.Windows.Media.TextFormatting.TextLine)
                        {
                            var tl = o as System.Windows.Media.TextFormatting.TextLine;
                            StringBuilder strb = new StringBuilder();
                            foreach (var igr in tl.GetIndexedGlyphRuns())
                            {
                                foreach (var ch in igr.GlyphRun.Characters)
                                {
                                    strb.Append(ch);
                                }
                            }
                            commentlines.Add(strb.ToString());
                            commentlineheights.Add(tl.Height);
                        }
                    }
                    // The gap between ActualHeight and the sum of line heights, which includes
                    // both margins, is shared equally when it is at least 1. For example, 46
                    // against 20 + 20 adds 3 to each, giving 23 and 23.
                    if (commentlineheights.Count > 0)
                    {
                        double ch = commentlineheights.Sum();
                        double def = actualheight - ch;
                        if (Math.Abs(def) >= 1)
                        {
                            def /= commentlineheights.Count;
                            for (int i = 0; i < commentlineheights.Count; i++)
                                commentlineheights[i] += def;
                        }
                    }
                }
            }
            catch (Exception) { }
        }
#endregion
#region * << 创建一个梯形图单位 >>
        /// <summary>
        /// The new unit is bound to this net but not placed; Set puts it in the grid.
        /// </summary>
        public ILadUnit CreateMapUnit(Enum_ILadUnitType e)
        {
            LadUnitType t = LadUnitType.Get(e);
            return LadUnit.Create(this, t);
        }
#endregion
#region * <<保存并加载>>
#region * << 保存入XML >>
        /// <summary>
        /// IsMasked is stored as the inverse of IsUsed. The comment is split at its first '\n' only
        /// when that is past position 0: "A\nB" writes Brief "A" and Description "\nB", keeping the
        /// break. With no break, or a leading one, Brief is empty and Description is the whole
        /// comment. Units come from GetAll, so Stl and Fbd nets write their statement or block
        /// units.
        /// </summary>
        public void Save(XElement xe)
        {
            xe.SetI("Number", ID);
            xe.SetB("IsMasked", !this.IsUsed);
            xe.SetB("IsExpand", this.IsExpand);
            xe.SetI("RowCount", Count);
            int index = this.Comment.IndexOf('\n');
            if (index > 0)
            {
                xe.SetV("Brief", Comment.SafeSub(0, index));
                xe.SetV("Description", Comment.Substring(index));
            }
            else
            {
                xe.SetV("Brief", string.Empty);
                xe.SetV("Description", Comment);
            }
            XElement xc = xe.AddC("LadderContent");
            foreach (ILadUnit u in GetAll())
            {
                XElement xu = xc.AddC("InstEle");
                u.Save(xu);
            }
        }
#endregion
#region * << 从XML读取 >>
        /// <summary>
        /// Joins Brief and Description as Save split them: a Description starting with "\n" is
        /// appended directly, otherwise a "\n" is inserted, and an empty Brief leaves Description
        /// alone. The row list is replaced by RowCount new empty rows, then every InstEle is
        /// created and placed through Set, which adds rows if a unit reaches further down.
        /// </summary>
        public void Load(XElement xe)
        {
            ID = xe.GetI("Number");
            IsUsed = !xe.GetB("IsMasked");
            IsExpand = xe.GetB("IsExpand");
            string brief = xe.GetV("Brief");
            string desc = xe.GetV("Description");
            Comment = string.IsNullOrEmpty(brief) ? desc :
                string.Format((desc ?? string.Empty).StartsWith("\n") ? "{0}{1}" : "{0}\n{1}", brief, desc);
            int row = xe.GetI("RowCount");
            rows = new List<LadRow>();
            while ((row--) > 0)
                rows.Add(new LadRow(this) { ID = rows.Count() });
            XElement xc = xe.Element("LadderContent");
            if (xc != null)
            {
                Set(xc.Elements("InstEle").Select(xu =>
                {
                    return LadUnit.Create(this, xu);
                }));
            }
        }
#endregion
#region * << 保存入二进制 >>
        public void Save(BinaryWriter bw)
        {
            Save(bw, ID);
        }
        /// <summary>
        /// Layout read back by Load(BinaryReader): the 0x111 marker; an Enter/Leave section with
        /// ID, row count, IsMasked, IsExpand, and brief and description split as in the XML save;
        /// then the 0x120 marker, the unit count, and each unit. GetAll is evaluated twice, so the
        /// count matches the units written only because both passes build the same list.
        /// </summary>
        public void Save(BinaryWriter bw, int seemid)
        {
            bw.Write((UInt16)0x111);
            bw.Enter();
            bw.Write(ID);
            bw.Write(Count);
            bw.Write(!this.IsUsed);
            bw.Write(this.IsExpand);
            int index = this.Comment.IndexOf('\n');
            if (index > 0)
            {
                bw.WriteSizedString(Comment.SafeSub(0, index));
                bw.WriteSizedString(Comment.Substring(index));
            }
            else
            {
                bw.WriteSizedString(string.Empty);
                bw.WriteSizedString(Comment);
            }
            bw.Leave();
            bw.Write((UInt16)0x120);
            var us = GetAll();
            bw.Write(us.Count());
            foreach (ILadUnit u in GetAll())
            {
                u.Save(bw);
            }
        }
#endregion
#region * << 从二进制读取 >>
        /// <summary>
        /// Both markers are checked, and a mismatch throws with the value actually read, shown in
        /// hex. The header part is read strictly in the order Save writes it. Units are then
        /// created one by one and placed by Set; a unit that comes back null is skipped but still
        /// counted.
        /// </summary>
        public void Load(BinaryReader br)
        {
            UInt16 hc = 0;
            if ((hc = br.ReadUInt16()) != 0x111)
            {
                throw new Exception(string.Format(
                    "非法的{0}头标识：0x{1:x4}",
                    "Network", hc));
            }
            br.Enter();
            ID = br.ReadInt32();
            int row = br.ReadInt32();
            IsUsed = !br.ReadBoolean();
            IsExpand = br.ReadBoolean();
            string brief = br.ReadSizedString();
            string desc = br.ReadSizedString();
            Comment = string.IsNullOrEmpty(brief) ? desc :
                string.Format((desc ?? string.Empty).StartsWith("\n") ? "{0}{1}" : "{0}\n{1}", brief, desc);
            rows = new List<LadRow>();
            while ((row--) > 0)
                rows.Add(new LadRow(this) { ID = rows.Count() });
            br.Leave();
            if ((hc = br.ReadUInt16()) != 0x120)
            {
                throw new Exception(string.Format(
                    "非法的{0}头标识：0x{1:x4}",
                    "Network", hc));
            }
            int units = br.ReadInt32();
            while ((units--) > 0)
            {
                ILadUnit u = LadUnit.Create(this, br);
                if (u != null)
                {
                    Set(u);
                }
            }
        }
#endregion
#region * << 写入文件简介 >>
        /// <summary>
        /// Writes the network into its header the way Load(LadderNetworkHeader) reads it back: the
        /// unit headers back to back (all allocated before any is filled, since filling one may
        /// allocate others), then the horizontal and vertical lines as bitmaps of G_Save_LineWidth
        /// bits per row.
        /// </summary>
        public void Save(LadderNetworkHeader header)
        {
            header.dwID = ID;
            // Bit 0 set means the network is not used and bit 1 set means it is expanded;
            // Load(LadderNetworkHeader) decodes the same two bits.
            header.dwNetworkFlag = (IsUsed ? 0 : 0x1) | (IsExpand ? 0x2 : 0);
            FileFormat.AllocHeaderString(header, 1, Comment);
            header.dwRowCount = Count;
            // Line units are left out here because they go into the bitmaps below.
            var units = GetAll().Where(_unit => !_unit.IsHLine && !_unit.IsVLine).Cast<LadUnit>().ToList();
            var unitheaders = units.Select(_unit => FileFormat.AllocHeader(FileHeaderTypes._Ladders_Unit, _unit.GetHeaderSize())).ToArray();
            header.dwUnitCount = unitheaders.Length;
            // -1 marks that there are no unit headers.
            header.lpUnit = unitheaders.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < unitheaders.Length; i++)
                units[i].Save((LadderUnitHeader)unitheaders[i].Header);
            int width = G_Save_LineWidth;
            // Number of 32-bit words needed for Count × width bits. For 3 rows of 16 bits, 48 bits
            // give (47 >> 5) + 1 = 2 words, 8 bytes per bitmap; zero rows give 0 words.
            int dwLen = (Count * width - 1 >> 5) + 1;
            var hline = FileFormat.AllocHeader(FileHeaderTypes._Ladders_Line, 4 * dwLen);
            var vline = FileFormat.AllocHeader(FileHeaderTypes._Ladders_Line, 4 * dwLen);
            header.lpHLine = hline.LPHeader;
            header.lpVLine = vline.LPHeader;
            foreach (var u in GetAll())
            {
                // Bit index is Y × width + X, stored in word index >> 5 at bit index & 31. For
                // example X 5, Y 2 at width 16 is bit 37, which is word 1, bit 5. Cells outside
                // the bitmap are skipped.
                if (u.X < 0 || u.X >= width || u.Y < 0 || u.Y >= Count) continue;
                int index = u.Y * width + u.X;
                if (u.IsHLine) ((LadderLineHeader)hline.Header).dwData[index >> 5] |= 1 << (index & 31);
                if (u.IsVLine) ((LadderLineHeader)vline.Header).dwData[index >> 5] |= 1 << (index & 31);
            }
            // Only the V3 header carries the program type.
            if (header is LadderNetworkHeader_V3 hxv3)
                hxv3.dwProgType = (int)progtype;
        }
#endregion
#region * << 从文件简介读取 >>
        /// <summary>
        /// MC.Pro must be set, because its Progress is read without a null check. When it is a
        /// file-load progress, its byte position advances with each unit header.
        /// </summary>
        public void Load(LadderNetworkHeader header)
        {
            FormattedFileLoadProgress pc = null;
            if (MC.Pro.Progress is FormattedFileLoadProgress)
                pc = (FormattedFileLoadProgress)MC.Pro.Progress;
            ID = header.dwID;
            IsUsed = (header.dwNetworkFlag & 0x1) == 0;
            IsExpand = (header.dwNetworkFlag & 0x2) != 0;
            string brief = FileFormat.GetString(header.spBrief);
            string desc = FileFormat.GetString(header.spDescription);
            // Unlike the XML and binary loaders, a "\n" is always inserted between a non-empty
            // brief and the description here.
            Comment = string.IsNullOrEmpty(brief) ? desc :
                string.Format("{0}\n{1}", brief, desc);
            // Existing rows are disposed and replaced by dwRowCount empty rows before any unit is
            // placed.
            foreach (LadRow r in rows)
                r.Dispose();
            rows.Clear();
            while (rows.Count() < header.dwRowCount)
                rows.Add(new LadRow(this) { ID = rows.Count() });
            // 梯形图单位
            int lpUnit = header.lpUnit;
            // Unit headers lie back to back from lpUnit, so each one's position is the previous
            // position plus that header's HeaderSize, matching how Save allocates them.
            for (int i = 0; i < header.dwUnitCount; i++)
            {
                LadderUnitHeader unit = (LadderUnitHeader)FileFormat.GetHeader(lpUnit, FileHeaderTypes._Ladders_Unit);
                Enum_ILadUnitType lut = (Enum_ILadUnitType)unit.wType;
                // 转换脉冲线圈。
                if (lut >= Enum_ILadUnitType.Coil_u &&
                    lut <= Enum_ILadUnitType.Coil_f_u)
                    unit.wType = (ushort)Enum_ILadUnitType.Coil_Hold;
                LadUnit ladder = LadUnit.Create(this, unit);
                Set(ladder);
                lpUnit += unit.HeaderSize;
                if (pc != null)
                    pc.ByteLoaded = lpUnit;
            }
            // 梯形图横线
            {
                // Count is read after the units are placed, so it includes any rows Set added.
                // Only as many words are read as both that size and the stored data allow.
                int size = Count; /* 网络坐标空间的大小 */
                int width = G_Load_LineWidth;
                int dwLen = (size * width - 1 >> 5) + 1;
                LadderLineHeader hline = (LadderLineHeader)FileFormat.GetHeader(header.lpHLine, FileHeaderTypes._Ladders_Line);
                int hLen = Math.Min(dwLen, hline.dwData.Count());
                for (int i = 0; i < hLen; i++)
                {
                    for (int n = 0; n < 32; n++)
                    {
                        if ((hline.dwData[i] >> n & 1) != 0)
                        {
                            // A set bit n of word i is cell (i × 32 + n) mod width, (i × 32 + n)
                            // div width; with width 16, word 1 bit 5 is cell (5, 2).
                            int index = (i << 5) + n;
                            int x = index % width;
                            int y = index / width;
                            LadUnit ladder = new LadH(this);
                            ladder.X = x;
                            ladder.Y = y;
                            Set(ladder);
                        }
                    }
                }
                // 梯形图竖线
                LadderLineHeader vline = (LadderLineHeader)FileFormat.GetHeader(header.lpVLine, FileHeaderTypes._Ladders_Line);
                int vLen = Math.Min(dwLen, vline.dwData.Count());
                for (int i = 0; i < vLen; i++)
                {
                    for (int n = 0; n < 32; n++)
                    {
                        if ((vline.dwData[i] >> n & 1) != 0)
                        {
                            int index = (i << 5) + n;
                            int x = index % width;
                            int y = index / width;
                            LadUnit ladder = new LadV(this);
                            ladder.X = x;
                            ladder.Y = y;
                            Set(ladder);
                        }
                    }
                }
                // Assigned to the field directly, so no ProgType notification is raised during
                // loading.
                if (header is LadderNetworkHeader_V3)
                {
                    LadderNetworkHeader_V3 hxv3 = (LadderNetworkHeader_V3)header;
                    progtype = (Enum_ProgramType)hxv3.dwProgType;
                }

                // 右对齐修正
                for (int y = 0; y < Height; y++)
                {
                    for (int x = Width - 1; x >= 0; x--)
                    {
                        ILadUnit u = GetU(x, y);
                        if (u != null && u.Type.E != Enum_ILadUnitType.HLINE)
                        {
                            if (u.Type.Shape.E != Enum_ILadUnitShape.U1 && u.Type.Shape.E != Enum_ILadUnitShape.U2 ||
                                MC.S7Pro != null && y != u.Y)
                                break;
                            int nx = u.X - 1;
                            ILadUnit n0 = GetU(nx, y);
                            ILadUnit n1 = GetV(nx, y - 1);
                            ILadUnit n2 = GetV(nx, y);
                            if (nx < 0 || n0 != null || n1 != null || n2 != null)
                                break;
                            int s = nx;
                            // When no unit lies to the left, s ends at -1 and the lines start at
                            // column 0.
                            while (s >= 0 && n0 == null)
                                n0 = GetU(--s, y);
                            this.SetH(y, s + 1, nx);
                            break;
                        }
                    }
                }
            }
        }
#endregion
#region * << 从文件写出子程序调用和I/O中断调用和引用子程序 >>
        /// <summary>
        /// Gathers CALL and ATCH units from the grid, the statements or the blocks, according to
        /// ProgType; any other type gathers none. Each gets its own call table, a CALL table 4
        /// bytes larger than an ATCH table of the same value count. lpCALLTables takes only the
        /// first table's position, and only while it is still negative, so totals add up across
        /// networks saved into the same header.
        /// </summary>
        public void SaveCallAndAtch(LadderDiagramHeader_Version_2_3_9 header)
        {
            List<ILadUnit> units = new List<ILadUnit>();
            switch (progtype)
            {
                case Enum_ProgramType.Lad:
                    units.AddRange(GetAll().Where(unit =>
                        unit.Type.E == Enum_ILadUnitType.CALL ||
                        unit.Type.E == Enum_ILadUnitType.ATCH));
                    break;
                case Enum_ProgramType.Stl:
                    units.AddRange(this.stlnet.Children
                        .Where(unit =>
                            unit.LadUnit != null && (
                            unit.LadUnit.Type.E == Enum_ILadUnitType.CALL ||
                            unit.LadUnit.Type.E == Enum_ILadUnitType.ATCH))
                        .Select(unit => unit.LadUnit));
                    break;
                case Enum_ProgramType.Fbd:
                    units.AddRange(this.fbdnet.GetAll()
                        .Where(unit =>
                            unit.LadUnit != null && (
                            unit.LadUnit.Type.E == Enum_ILadUnitType.CALL ||
                            unit.LadUnit.Type.E == Enum_ILadUnitType.ATCH))
                        .Select(unit => unit.LadUnit));
                    break;
            }
            foreach (ILadUnit unit in units)
            {
                if (unit.Type.E == Enum_ILadUnitType.CALL)
                {
                    LocatedFileHeader lh = FileFormat.AllocHeader(FileHeaderTypes.Ladders_CATL,
                    (unit.Count /* Val个数 */ ) * 4 + 4);
                    CALLTableHeader ht = (CALLTableHeader)lh.Header;
                    SaveCall(unit, ht);
                    if (header.lpCALLTables < 0)
                    {
                        header.lpCALLTables = lh.LPHeader;
                    }
                    header.dwCALLTableCount++;
                }
                if (unit.Type.E == Enum_ILadUnitType.ATCH)
                {
                    LocatedFileHeader lh = FileFormat.AllocHeader(FileHeaderTypes.Ladders_CATL,
                    (unit.Count /* Val个数 */ ) * 4);
                    CALLTableHeader ht = (CALLTableHeader)lh.Header;
                    SaveCall(unit, ht);
                    if (header.lpCALLTables < 0)
                    {
                        header.lpCALLTables = lh.LPHeader;
                    }
                    header.dwCALLTableCount++;
                }
            }
        }
#endregion
#region * << 写出子程序调用信息 >>
        /// <summary>
        /// The position written depends on the program type: grid X and Y for ladder, 0 and the
        /// statement ID for Stl, the block's X and Y for Fbd. Values are cast to UInt16. A CALL
        /// unit with four values stores the texts of values 1 to 3 in string slots 0 to 2; an ATCH
        /// unit starts from value 2.
        /// </summary>
        protected void SaveCall(ILadUnit unit, CALLTableHeader header)
        {
            header.wNetworkID = (UInt16)unit.Parent.ID;
            header.wX = (UInt16)unit.X; //父级X坐标
            header.wY = (UInt16)unit.Y; //父级Y坐标
            // STL语言格式的语句对应坐标[0,ID]
            if (unit.Parent.ProgType == Enum_ProgramType.Stl)
            {
                header.wX = 0;
                header.wY = (UInt16)unit.StlUnit.ID;
            }
            // 功能块关系图的对应特定坐标、块序号。
            if (unit.Parent.ProgType == Enum_ProgramType.Fbd)
            {
                header.wX = (UInt16)unit.FbdUnit.X;
                header.wY = (UInt16)unit.FbdUnit.Y;
            }
            if (unit.Type.E == Enum_ILadUnitType.CALL)
            {
                //CALL P_xx G0
                //      |     |
                //   0000    0001
                //                 IN0
                //               x 0018
                //                 M0.0
                //这里只要IN_n的名称
                for (int i = 1; i < unit.Count; i++)
                {
                    FileFormat.AllocHeaderString(header, i - 1, unit[i].Text);
                }
            }
            if (unit.Type.E == Enum_ILadUnitType.ATCH)
            {
                //ATCH INT_x I_xx  G0
                //        |    |     |
                //     0000 0001 0003
                //                 M0.0
                //这里只要M_.*的名称
                for (int i = 2; i < unit.Count; i++)
                {
                    FileFormat.AllocHeaderString(header, i - 2, unit[i].Text);
                }
            }
        }
#endregion
#region * << 保存高速计数器 >>
        /// <summary>
        /// Count and pointer are reset before collecting, so after this call the header describes
        /// only this network's counter tables. Each table is sized at 4 bytes per file argument
        /// plus 12, and the first one's position becomes lpHSCSTables.
        /// </summary>
        public void SaveHscs(LadderDiagramHeader_Version_2_3_9 header)
        {
            List<HSCS> hscses = new List<HSCS>();
            header.dwHSCSTableCount = 0;
            header.lpHSCSTables = -1;
            switch (progtype)
            {
                case Enum_ProgramType.Lad:
                    hscses.AddRange(GetAll()
                    .Where(unit => unit?.Ex is HSCS)
                    .Select(unit => (HSCS)unit.Ex));
                    break;
                case Enum_ProgramType.Stl:
                    hscses.AddRange(this.stlnet.Children
                    .Where(unit => unit?.LadUnit?.Ex is HSCS)
                    .Select(unit => (HSCS)unit.LadUnit.Ex));
                    break;
                case Enum_ProgramType.Fbd:
                    hscses.AddRange(fbdnet.GetAll()
                    .Where(unit => unit?.LadUnit?.Ex is HSCS)
                    .Select(unit => (HSCS)unit.LadUnit.Ex));
                    break;
            }
            foreach (HSCS hscs in hscses)
            {
                int args = hscs.GetFileArgCount();
                LocatedFileHeader lh = FileFormat.AllocHeader(FileHeaderTypes.Ladders_HSCST,
                    args * 4 + 12);
                HSCSTableHeader ht = (HSCSTableHeader)lh.Header;
                hscs.Save(ht);
                header.dwHSCSTableCount++;
                if (header.lpHSCSTables < 0)
                {
                    header.lpHSCSTables = lh.LPHeader;
                }
            }
        }
#endregion
#endregion
#region * << 复制 >>
#region * << 复制 >>
        /// <summary>
        /// The clone takes its program type from the new parent, as the constructor does, and
        /// copies the comment. Units are copied from the full Width by Height grid rectangle
        /// through GetR, so only what the grid rows hold is cloned.
        /// </summary>
        public ILadNet Clone(ILad _parent)
        {
            LadNet dst = new LadNet((Lad)_parent);
            dst.Comment = Comment;
            dst.Load(this, 0, Width - 1, 0, Height - 1);
            return dst;
        }
#endregion
#region * << 复制化 >>
        public void Load(ILadNet _that, int _x0, int _x1, int _y0, int _y1)
        {
            Load(_that, _x0, _x1, _y0, _y1, 0, 0);
        }
#endregion
#region * << 复制化 >>
        /// <summary>
        /// Each unit found in the source rectangle is cloned into this net and shifted so that the
        /// rectangle's top-left corner lands on (tx, ty). For example, x0 2, y0 1 and target (0, 0)
        /// move a unit at (3, 2) to (1, 1). A unit only partly inside the rectangle is copied
        /// whole. Set evicts anything already in the target cells.
        /// </summary>
        public void Load(ILadNet _that, int _x0, int _x1, int _y0, int _y1, int _tx, int _ty)
        {
            var list = _that.GetR(_x0, _x1, _y0, _y1);
            foreach (var u in list)
            {
                ILadUnit t = u.Clone(this);
                t.X -= _x0;
                t.X += _tx;
                t.Y -= _y0;
                t.Y += _ty;
                this.Set(t);
            }
        }
#endregion
#endregion
#region << 反序列化 >>
#region * << 反序列化 >>
        /// <summary>
        /// The serialization constructor only keeps the SerializationInfo, so this must be called
        /// after the formatter has finished. Later calls, or a call on a net that was not
        /// deserialized, do nothing because _info is then null. Brief and Description are joined
        /// with "\n" only when both are non-empty. The grid starts with the constructor's single
        /// row and grows through Set; each unit's own OnDeserialized runs before it is placed.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null)
                return;
            ID = _info.GetInt32("ID");
            IsUsed = !_info.GetBoolean("IsMasked");
            IsExpand = _info.GetBoolean("IsExpand");
            string brief = _info.GetString("Brief");
            string desc = _info.GetString("Description");
            if (string.IsNullOrEmpty(brief))
                Comment = desc;
            else if (string.IsNullOrEmpty(desc))
                Comment = brief;
            else
                Comment = string.Format("{0}\n{1}", brief, desc);
            int rows = _info.GetInt32("RowCount");
            List<LadUnit> units = (List<LadUnit>)_info.GetValue("Units", typeof(List<LadUnit>));
            List<LadUnit> vlines = (List<LadUnit>)_info.GetValue("VLines", typeof(List<LadUnit>));
            List<LadUnit> hlines = (List<LadUnit>)_info.GetValue("HLines", typeof(List<LadUnit>));
            foreach (LadUnit u in units)
            {
                u.OnDeserialized();
                Set(u);
            }
            foreach (LadUnit u in vlines)
            {
                u.OnDeserialized();
                Set(u);
            }
            foreach (LadUnit u in hlines)
            {
                u.OnDeserialized();
                Set(u);
            }
            _info = null;
        }
        /// <summary>
        /// Chains to the parameterless constructor, so the default nets and one row exist before
        /// the stored info is read in OnDeserialized.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        protected LadNet(SerializationInfo info, StreamingContext context) : this()
        { _info = info; }
#endregion
#region * << 序列化 >>
        /// <summary>
        /// Brief is always written empty with the whole comment as Description. Only ladder nets
        /// write units, split by type: LINV units under "VLines", Coil_Hold units under "HLines"
        /// and all others under "Units". OnDeserialized places all three lists the same way.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", id);
            info.AddValue("IsMasked", !IsUsed);
            info.AddValue("IsExpand", IsExpand);
            info.AddValue("IsBriefExpand", false);
            info.AddValue("Brief", string.Empty);
            info.AddValue("Description", Comment);
            info.AddValue("RowCount", Count);
            List<LadUnit> units = new List<LadUnit>();
            List<LadUnit> us2 = new List<LadUnit>();
            List<LadUnit> us3 = new List<LadUnit>();
            if (ProgType == Enum_ProgramType.Lad)
            {
                foreach (LadUnit u in GetAll())
                    switch (u.Type.E)
                    {
                        case Enum_ILadUnitType.LINV:
                            us3.Add(u);
                            break;
                        case Enum_ILadUnitType.Coil_Hold:
                            us2.Add(u);
                            break;
                        default:
                            units.Add(u);
                            break;
                    }
            }
            info.AddValue("Units", units, typeof(List<LadUnit>));
            info.AddValue("VLines", us3, typeof(List<LadUnit>));
            info.AddValue("HLines", us2, typeof(List<LadUnit>));
        }
#endregion
#endregion
#region << 属性改变接口 >>
#region * << 属性的改变消息 >>
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter wraps its assignment in IvProp0/IvProp1, and some call the pair even when
        /// the value does not change.
        /// </summary>
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            // Besides the event, the parent Lad is told of every property change through
            // IvNetProp.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            parent?.IvNetProp(this, name);
        }
#endregion
#endregion
#region << ILadRowChanges（梯形图行事件响应） >>
#region * << 行宽改变（改变前/改变后） >>
        // 若 下降 且 越过 当前的最大宽度则发送改变命令并更新当前最大的宽度。
        // 若 越过 当前的最大宽度则发送改变命令。
        internal void IvRowWidth0(LadRow row)
        {
            // Must run before a row's width changes, paired with IvRowWidth1 afterwards. It
            // records whether that row was the widest, e.g. row width 8 with Width 8.
            ishitwidth = row.Width == this.Width;
        }
        /// <summary>
        /// If the row was the widest and shrank (8 to 5), the width is recomputed from all rows. If
        /// it grew past the net (6 to 10 with Width 8), the width becomes 10, clamped by _SetWidth.
        /// The flag is cleared in all cases.
        /// </summary>
        internal void IvRowWidth1(LadRow row)
        {
            if (ishitwidth && row.Width < this.Width)
            {
                _UpdateWidth();
            }
            else if (row.Width > this.Width)
            {
                _SetWidth(row.Width);
            }
            this.ishitwidth = false;
        }
#endregion
#region * << 行注释高度改变（改变前/改变后，使用ex特质） >>
        // 若 下降 则发送改变命令，并更新行注释测量状态。
        // 若 越过 则发送改变命令，并更新行注释测量状态。
        internal void IvRowCommentHeight0(LadRow row)
        {
            // Called before a row's comment changes: a row that reports a height is taken out of
            // the totals and the parent gets the negative delta. IvRowCommentHeight1 adds the new
            // value afterwards, so a row going from 18 to 24 leaves the count unchanged and raises
            // the total by 6. A row reporting null counts in neither call.
            double? dh = row.TryGetCommentHeight();
            if (dh == null)
                return;
            // 反设置成一项
            rowcommentmeasuredcount--;
            rowcommentmeasuredheight -= dh.Value;
            this.parent?.IvRowCommentHeight(this, row, -1, -dh.Value);
        }
        internal void IvRowCommentHeight1(LadRow row)
        {
            double? dh = row.TryGetCommentHeight();
            if (dh == null)
                return;
            // 设置成一项
            rowcommentmeasuredcount++;
            rowcommentmeasuredheight += dh.Value;
            this.parent?.IvRowCommentHeight(this, row, 1, dh.Value);
        }
#endregion
#endregion
#endregion
    }
}
