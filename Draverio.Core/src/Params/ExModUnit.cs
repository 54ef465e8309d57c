/*
 * Models one expansion-module unit that belongs to a parent ExModParams. The unit holds its type,
 * enable flags, CAN node settings and filter settings, plus eight analog-input channels, two
 * analog-output channels and sixteen filter channels, and every setter raises PropertyChanged
 * through IvProp. Static caches build and sort the unit types that TypeList offers, chosen by the
 * parent's device and mode. The same state moves through XML and BinaryReader input, file headers,
 * the ICommProjectData records Save0–Save4 with their Load pairs, and an IValSystem register
 * image. Type must be settled before channel data is read or written, because ValidAIs, ValidAOs,
 * HasInput and HasOutput decide which channels each format covers.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace Draverio.Core.Params
{
    /// <summary>扩展模块单元类</summary>
    public class ExModUnit : IExModUnit, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region 构造器

        /// <summary>构造器</summary>
        /// <param name="_parent">父级扩展模块参数</param>
        /// <param name="_id">标识编号</param>
        public ExModUnit(ExModParams _parent, int _id)
        {
            var app = Draverio.Common.App.MC.Com;

            // The lists are created before anything else because the Type assignment further down
            // runs _SetType, which walks ais and aos and would fail on null lists.
            ais = new List<IExModAI>();
            aos = new List<IExModAO>();
            filterchannels = new List<IExModUnitFilter>();
            // FilterModeList returns the static G_FilterModes, so the default mode is its first
            // entry, Unity; filterchannels is therefore only written per channel when the mode is
            // changed to Independence.
            filtermode = FilterModeList.FirstOrDefault();

            // Every unit gets the same fixed set of channel objects whatever its type: eight AIs,
            // two AOs and sixteen filter channels. ValidAIs and ValidAOs later pick how many of
            // these a type uses. Each filter channel is named "X" followed by its index passed
            // through QConverters.SXY.ToSource.
            for (int i = 0; i < 8; ++i) ais.Add(new ExModAI(this, i));
            for (int i = 0; i < 2; ++i) aos.Add(new ExModAO(this, i));
            for (int i = 0; i < 16; i++) filterchannels.Add(new ExModUnitFilter("X" + Draverio.Common.Converters.Objects.QConverters.SXY.ToSource(i)));

            // The default type is the first entry of ExModUnitType.List. This assignment runs
            // _SetType, which touches ais and aos, so the lists above must already be filled.
            // Parent is still null at this point.
            Type = ExModUnitType.List.FirstOrDefault();
            // The default baud rate is the list entry whose Value equals 125. If no entry matches,
            // baudrate stays null; Save4 then writes 0 for it, and Save(ExpansionUnitHeader)
            // stores the index -1.
            Baudrate = BaudrateList.FirstOrDefault(_baudrate => _baudrate.Value == 125);
            AI = ais.FirstOrDefault();
            AO = aos.FirstOrDefault();

            Parent = _parent;
            ID = _id;
            // The node id defaults to one above the unit id, so unit 0 gets node 1 and unit 3 gets
            // node 4.
            NodeId = _id + 1;
        }

        /// <summary>释放资源</summary>
        public void Dispose()
        {
            // Parent is cleared through its setter, so listeners still get one Parent
            // notification. The child AI and AO objects are disposed before the lists are emptied
            // and dropped. After this, AIs, AOs, AI and AO return null, so the unit must not be
            // used again.
            Parent = null;
            if (ais != null)
            {
                foreach (var p in ais) p.Dispose();
            }
            if (aos != null)
            {
                foreach (var p in aos) p.Dispose();
            }
            ais?.Clear();
            aos?.Clear();
            ais = null;
            aos = null;
            ai = null;
            ao = null;
        }

        #endregion
        #region G_Types_XXX

        /// <summary>G_Types_FGs</summary>
        public static List<IExModUnitType> G_Types_FGs
        {
            get
            {
                // The list is built once on first read, from the types that are IsUsed and have
                // device FGs, sorted by SortList, and then reused. Only the plugin list has an
                // invalidate method, so changes to ExModUnitType.List, IsOrdered or OrderedTypes
                // made after the first read do not show up here.
                if (_g_types_fgs != null) return _g_types_fgs;
                _g_types_fgs = ExModUnitType.List.Where(t => t?.IsUsed == true && t?.Device?.E == Enum_IExModUnitTypeDevice.FGs).Cast<IExModUnitType>().ToList();
                SortList(_g_types_fgs);
                return _g_types_fgs;
            }
        }
        private static List<IExModUnitType> _g_types_fgs = null;

        /// <summary>G_Types_FGr_IO</summary>
        public static List<IExModUnitType> G_Types_FGr_IO
        {
            get
            {
                if (_g_types_fgr_io != null) return _g_types_fgr_io;
                // This list holds both the FGr and the GR_IO devices. TypeList offers it only to
                // unit 0 of a mini parent.
                _g_types_fgr_io = ExModUnitType.List.Where(t => t?.IsUsed == true && (t?.Device?.E == Enum_IExModUnitTypeDevice.FGr || t?.Device?.E == Enum_IExModUnitTypeDevice.GR_IO)).Cast<IExModUnitType>().ToList();
                SortList(_g_types_fgr_io);
                return _g_types_fgr_io;
            }
        }
        private static List<IExModUnitType> _g_types_fgr_io = null;

        /// <summary>G_Types_FGr</summary>
        public static List<IExModUnitType> G_Types_FGr
        {
            get
            {
                if (_g_types_fgr != null) return _g_types_fgr;
                // This list holds FGr devices only. TypeList offers it to the mini-parent units
                // other than unit 0.
                _g_types_fgr = ExModUnitType.List.Where(t => t?.IsUsed == true && t?.Device?.E == Enum_IExModUnitTypeDevice.FGr).Cast<IExModUnitType>().ToList();
                SortList(_g_types_fgr);
                return _g_types_fgr;
            }
        }
        private static List<IExModUnitType> _g_types_fgr = null;

        /// <summary>G_Types_FAs</summary>
        public static List<IExModUnitType> G_Types_FAs
        {
            get
            {
                if (_g_types_fas != null) return _g_types_fas;
                // This list holds FAs and AP devices. TypeList offers it when the parent is CAN or
                // a CAN module.
                _g_types_fas = ExModUnitType.List.Where(t => t?.IsUsed == true && (t?.Device?.E == Enum_IExModUnitTypeDevice.FAs || t?.Device?.E == Enum_IExModUnitTypeDevice.AP)).Cast<IExModUnitType>().ToList();
                SortList(_g_types_fas);
                return _g_types_fas;
            }
        }
        private static List<IExModUnitType> _g_types_fas = null;

        /// <summary>G_Types_Plugins</summary>
        public static List<IExModUnitType> G_Types_Plugins
        {
            get
            {
                if (_g_types_plugins != null) return _g_types_plugins;
                // The plugin cache filters on CanAsPlugin instead of IsUsed and maps each entry
                // through ToPlugin before sorting with SortPluginList. Invalidate_G_Types_Plugins
                // sets this field to null, and the next read rebuilds and re-sorts the list.
                _g_types_plugins = ExModUnitType.List.Where(t => t?.CanAsPlugin == true).Select(t => t.ToPlugin()).ToList();
                SortPluginList(_g_types_plugins);
                return _g_types_plugins;
            }
        }
        private static List<IExModUnitType> _g_types_plugins = null;

        /// <summary>G_Types_Plugins失效，如有修改，请调用</summary>
        public static void Invalidate_G_Types_Plugins() => _g_types_plugins = null;

        /// <summary>排序单元类型列表</summary>
        protected static void SortList(List<IExModUnitType> list)
        {
            // When ordering is off, types are sorted by Name using string.CompareTo, which is a
            // culture-sensitive comparison.
            if (!IsOrdered)
            {
                list.Sort((t0, t1) => t0.Name.CompareTo(t1.Name));
                return;
            }

            // Each type is mapped to its first position in OrderedTypes. Duplicate entries keep
            // the earliest index.
            Dictionary<IExModUnitType, int> order_map = new Dictionary<IExModUnitType, int>();
            for (int i = 0; i < OrderedTypes.Count; ++i)
            {
                if (!order_map.ContainsKey(OrderedTypes[i])) order_map.Add(OrderedTypes[i], i);
            }
            // Types absent from OrderedTypes rank as -1, so they sort ahead of all listed ones.
            // Example: with OrderedTypes = [B, A] and list = [A, C, B], the result is C(-1), B(0),
            // A(1). List.Sort is not stable, so the relative order of several unlisted types is
            // not fixed.
            list.Sort((t0, t1) =>
            {
                int i0 = -1, i1 = -1;
                if (!order_map.TryGetValue(t0, out i0)) i0 = -1;
                if (!order_map.TryGetValue(t1, out i1)) i1 = -1;
                return i0.CompareTo(i1);
            });
        }

        /// <summary>排序单元类型列表（插件）</summary>
        protected static void SortPluginList(List<IExModUnitType> list)
        {
            if (!IsPluginOrdered)
            {
                list.Sort((t0, t1) => t0.Name.CompareTo(t1.Name));
                return;
            }

            // This works like SortList, but the key is the byte from GetConfigCode. Types
            // therefore match by configuration code rather than by object identity, and codes
            // repeated in OrderedPluginTypes keep their first index.
            Dictionary<byte, int> order_map = new Dictionary<byte, int>();
            for (int i = 0; i < OrderedPluginTypes.Count; ++i)
            {
                if (!order_map.ContainsKey(OrderedPluginTypes[i].GetConfigCode())) order_map.Add(OrderedPluginTypes[i].GetConfigCode(), i);
            }
            list.Sort((t0, t1) =>
            {
                int i0 = -1, i1 = -1;
                // A code that is not listed ranks -1 and sorts before every listed plugin type.
                if (!order_map.TryGetValue(t0.GetConfigCode(), out i0)) i0 = -1;
                if (!order_map.TryGetValue(t1.GetConfigCode(), out i1)) i1 = -1;
                return i0.CompareTo(i1);
            });
        }

        #endregion
        #region Image

        /// <summary>Image_A12R</summary>
        public static ImageSource Image_A12R => GetOrCreateImage(ref image_a12r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A12R.png", 200);
        /// <summary>
        /// Each Image_ property decodes its pack-URI resource once, at a width of 200 pixels, and
        /// keeps it in the static field that follows it. Later reads return the cached, frozen
        /// bitmap from that field.
        /// </summary>
        private static ImageSource image_a12r = null;

        /// <summary>Image_A16T</summary>
        public static ImageSource Image_A16T => GetOrCreateImage(ref image_a16t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A16T.png", 200);
        private static ImageSource image_a16t = null;

        /// <summary>Image_A16X</summary>
        public static ImageSource Image_A16X => GetOrCreateImage(ref image_a16x, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A16X.png", 200);
        private static ImageSource image_a16x = null;

        /// <summary>Image_A8R</summary>
        public static ImageSource Image_A8R => GetOrCreateImage(ref image_a8r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A8R.png", 200);
        private static ImageSource image_a8r = null;

        /// <summary>Image_A8T</summary>
        public static ImageSource Image_A8T => GetOrCreateImage(ref image_a8t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A8T.png", 200);
        private static ImageSource image_a8t = null;

        /// <summary>Image_A8X</summary>
        public static ImageSource Image_A8X => GetOrCreateImage(ref image_a8x, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A8X.png", 200);
        private static ImageSource image_a8x = null;

        /// <summary>Image_A8X8R</summary>
        public static ImageSource Image_A8X8R => GetOrCreateImage(ref image_a8x8r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A8X8R.png", 200);
        private static ImageSource image_a8x8r = null;

        /// <summary>Image_A8X8T</summary>
        public static ImageSource Image_A8X8T => GetOrCreateImage(ref image_a8x8t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/A8X8T.png", 200);
        private static ImageSource image_a8x8t = null;

        /// <summary>Image_E12R</summary>
        public static ImageSource Image_E12R => GetOrCreateImage(ref image_e12r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E12R.png", 200);
        private static ImageSource image_e12r = null;

        /// <summary>Image_E16T</summary>
        public static ImageSource Image_E16T => GetOrCreateImage(ref image_e16t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E16T.png", 200);
        private static ImageSource image_e16t = null;

        /// <summary>Image_E16X</summary>
        public static ImageSource Image_E16X => GetOrCreateImage(ref image_e16x, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E16X.png", 200);
        private static ImageSource image_e16x = null;

        /// <summary>Image_E4AI2AO</summary>
        public static ImageSource Image_E4AI2AO => GetOrCreateImage(ref image_e4ai2ao, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E4AI2AO.png", 200);
        private static ImageSource image_e4ai2ao = null;

        /// <summary>Image_E2AI1AO</summary>
        public static ImageSource Image_E2AI1AO => Image_E4AI2AO;

        /// <summary>Image_E4TC</summary>
        public static ImageSource Image_E4TC => GetOrCreateImage(ref image_e4tc, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E4TC.png", 200);
        /// <summary>
        /// Image_E2AI1AO has no resource of its own and returns the E4AI2AO bitmap. Image_E4PT
        /// likewise returns the E4TC bitmap held in this field.
        /// </summary>
        private static ImageSource image_e4tc = null;

        /// <summary>Image_E4PT</summary>
        public static ImageSource Image_E4PT => Image_E4TC;

        /// <summary>Image_E8AI</summary>
        public static ImageSource Image_E8AI => GetOrCreateImage(ref image_e8ai, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8AI.png", 200);
        private static ImageSource image_e8ai = null;

        /// <summary>Image_E8R</summary>
        public static ImageSource Image_E8R => GetOrCreateImage(ref image_e8r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8R.png", 200);
        private static ImageSource image_e8r = null;

        /// <summary>Image_E8T</summary>
        public static ImageSource Image_E8T => GetOrCreateImage(ref image_e8t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8T.png", 200);
        private static ImageSource image_e8t = null;

        /// <summary>Image_E8X</summary>
        public static ImageSource Image_E8X => GetOrCreateImage(ref image_e8x, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8X.png", 200);
        private static ImageSource image_e8x = null;

        /// <summary>Image_E8X8R</summary>
        public static ImageSource Image_E8X8R => GetOrCreateImage(ref image_e8x8r, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8X8R.png", 200);
        private static ImageSource image_e8x8r = null;

        /// <summary>Image_E8X8T</summary>
        public static ImageSource Image_E8X8T => GetOrCreateImage(ref image_e8x8t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/E8X8T.png", 200);
        private static ImageSource image_e8x8t = null;

        /// <summary>Image_Unit</summary>
        public static ImageSource Image_Unit => GetOrCreateImage(ref image_unit, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/Unit.png", 200);
        private static ImageSource image_unit = null;

        /// <summary>Image_FAs</summary>
        public static ImageSource Image_FAs => GetOrCreateImage(ref image_fas, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/FAs.png", 200);
        private static ImageSource image_fas = null;

        /// <summary>Image_FAI</summary>
        public static ImageSource Image_FAI => GetOrCreateImage(ref image_fai, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-AI.png", 200);
        private static ImageSource image_fai = null;

        /// <summary>Image_F8X</summary>
        public static ImageSource Image_F8X => GetOrCreateImage(ref image_f8x, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-8X.png", 200);
        private static ImageSource image_f8x = null;

        /// <summary>Image_F8T</summary>
        public static ImageSource Image_F8T => GetOrCreateImage(ref image_f8t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-8T.png", 200);
        private static ImageSource image_f8t = null;

        /// <summary>Image_F4X4T</summary>
        public static ImageSource Image_F4X4T => GetOrCreateImage(ref image_f4x4t, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-4X4T.png", 200);
        private static ImageSource image_f4x4t = null;

        /// <summary>Image_F4TC</summary>
        public static ImageSource Image_F4TC => GetOrCreateImage(ref image_f4tc, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-4TC.png", 200);
        private static ImageSource image_f4tc = null;

        /// <summary>Image_F4PT</summary>
        public static ImageSource Image_F4PT => GetOrCreateImage(ref image_f4pt, $@"pack://application:,,,/Draverio.Core;component/Images/Exs/F-4PT.png", 200);
        private static ImageSource image_f4pt = null;

        /// <summary>Image_Prohibited</summary>
        public static bool Image_Prohibited = false;

        #endregion
        #region Field

        /// <summary>父级扩展模块参数</summary>
        private ExModParams parent;
        /// <summary>标识编号</summary>
        private int id;
        /// <summary>是否使用</summary>
        private bool isused;
        /// <summary>上次是否使用</summary>
        private bool isused_last;
        /// <summary>节点ID</summary>
        private int nodeid;
        /// <summary>
        /// The defaults are a 100 ms CAN timeout and one retry. Load(ExpansionUnitHeader)
        /// overwrites them only for headers of the V3_0_60 type; Load4 always overwrites them.
        /// </summary>
        private int can_timeout = 100;
        private int can_retrytime = 1;

        /// <summary>是否是插件</summary>
        private bool isplugin;
        /// <summary>单元类型</summary>
        private IExModUnitType type;
        /// <summary>单元信息</summary>
        private IExModUnitInfo info;
        /// <summary>模拟量输入</summary>
        private List<IExModAI> ais;
        /// <summary>模拟量输出</summary>
        private List<IExModAO> aos;
        /// <summary>过滤通道</summary>
        private List<IExModUnitFilter> filterchannels;

        /// <summary>当前模拟量输入</summary>
        private IExModAI ai;
        /// <summary>当前模拟量输出</summary>
        private IExModAO ao;
        /// <summary>过滤时间</summary>
        private int filtertimeindex;
        /// <summary>过滤模式</summary>
        private IExModUnitFilterMode filtermode;
        /// <summary>波特率</summary>
        private ICANBaudrate baudrate;
        #endregion
        #region IExModUnit 成员

        /// <summary>父级扩展模块参数</summary>
        public ExModParams Parent { get => parent; set => _SetParent(value); }
        /// <summary>父级扩展模块参数</summary>
        IExModParams IExModUnit.Parent { get => Parent; set => Parent = (ExModParams)value; }
        /// <summary>标识编号</summary>
        public int ID { get => id; set => _SetID(value); }
        /// <summary>是否使用</summary>
        public bool IsUsed { get => isused; set => _SetIsUsed(value); }
        /// <summary>上次是否使用</summary>
        public bool IsUsed_Last { get => isused_last; set => isused_last = value; }
        /// <summary>节点ID</summary>
        public int NodeId { get => nodeid; set => _SetNodeId(value); }
        /// <summary>CAN超时时间（毫秒）</summary>
        public int CAN_Timeout { get => can_timeout; set => _Set_CAN_Timeout(value); }
        /// <summary>CAN重试次数</summary>
        public int CAN_RetryTime { get => can_retrytime; set => _Set_CAN_RetryTime(value); }
        /// <summary>是否是插件</summary>
        public bool IsPlugin { get => isplugin; set => _SetIsPlugin(value); }
        /// <summary>可用单元类型列表</summary>
        public IList<IExModUnitType> TypeList
        {
            get
            {
                // The device's ModuleLimitation takes precedence over everything else. Otherwise
                // the rules apply in order: plugin units get the plugin list; CAN parents get
                // FAs/AP; mini parents get the FGr lists, where unit 0 also allows GR_IO; all
                // other parents get FGs. The G_Types lists are returned directly, so a caller that
                // changed the returned list would change the shared cache.
                var d = parent?.Parent?.NewDevice;
                var a = d?.ModuleLimitation;

                if (a != null) return a.ModuleTypes;
                else
                {
                    if (IsPlugin) return G_Types_Plugins;
                    if (parent.IsCAN || parent.IsCANModule) return G_Types_FAs;
                    if (parent.IsMini) return id == 0 ? G_Types_FGr_IO : G_Types_FGr;
                    else return G_Types_FGs;
                }
            }
        }
        /// <summary>单元类型</summary>
        public IExModUnitType Type { get => type; set => _SetType(value); }
        /// <summary>单元信息</summary>
        public IExModUnitInfo Info { get => info; set => _SetInfo(value); }
        /// <summary>模拟量输入列表</summary>
        public IList<IExModAI> AIs { get => ais; }
        /// <summary>模拟量输出列表</summary>
        public IList<IExModAO> AOs { get => aos; }
        /// <summary>过滤通道列表</summary>
        public IList<IExModUnitFilter> FilterChannels { get => filterchannels; }
        /// <summary>可用AI列表</summary>
        public IEnumerable<IExModAI> ValidAIs
        {
            get
            {
                // A8AI uses all eight AIs, A20L uses AIs 0–1, and every other series uses AIs 0–3.
                // GetRange returns a new list holding the same channel objects. Type must be
                // non-null when this is read.
                if (Type.Series.E == Enum_IExModUnitTypeSeries.A8AI) return AIs;
                if (Type.Series.E == Enum_IExModUnitTypeSeries.A20L) return ais.GetRange(0, 2);
                return ais.GetRange(0, 4);
            }
        }
        /// <summary>可用AO列表</summary>
        public IEnumerable<IExModAO> ValidAOs
        {
            get
            {
                // A20L uses only AO 0; every other series uses both AOs.
                if (Type.Series.E == Enum_IExModUnitTypeSeries.A20L) return aos.GetRange(0, 1);
                return aos;
            }
        }
        /// <summary>当前模拟量输入</summary>
        public IExModAI AI { get => ai; set => _SetAI(value); }
        /// <summary>当前模拟量输出</summary>
        public IExModAO AO { get => ao; set => _SetAO(value); }
        /// <summary>过滤时间列表</summary>
        public IList<string> FilterTimeList { get => G_FilterTimes; }
        /// <summary>过滤时间</summary>
        public int FilterTimeIndex { get => filtertimeindex; set => _SetFilterTimeIndex(value); }
        /// <summary>过滤模式</summary>
        public IExModUnitFilterMode FilterMode { get => filtermode; set => _SetFilterMode(value); }
        /// <summary>过滤模式列表</summary>
        public IList<IExModUnitFilterMode> FilterModeList { get => G_FilterModes; }
        /// <summary>波特率列表</summary>
        public IList<ICANBaudrate> BaudrateList { get => CANCommParams.Baudrate.List.Cast<ICANBaudrate>().ToList(); }
        /// <summary>波特率</summary>
        public ICANBaudrate Baudrate { get => baudrate; set => _SetBaudrate(value); }

        /// <summary>使用寄存器信息0</summary>
        public string UsedRegMsg0
        {
            get
            {
                // The text has the form "start ~ end" for the first used-register range of the
                // type. It is empty when there is no type or the type has no ranges. UsedRegMsg1
                // below does the same for the second range.
                if (Type == null) return string.Empty;
                if (Type.UsedRegs.Count() < 1) return string.Empty;
                var u = Type.UsedRegs[0];
                return $"{u.GetStartText(this)} ~ {u.GetEndText(this)}";
            }
        }
        /// <summary>使用寄存器信息1</summary>
        public string UsedRegMsg1
        {
            get
            {
                if (Type == null) return string.Empty;
                if (Type.UsedRegs.Count() < 2) return string.Empty;
                var u = Type.UsedRegs[1];
                return $"{u.GetStartText(this)} ~ {u.GetEndText(this)}";
            }
        }
        /// <summary>插件模式下使用寄存器</summary>
        public string PluginMsg
        {
            get
            {
                // The text is empty for non-plugin types.
                if (Type == null) return string.Empty;
                if (Type.IsPlugin == false) return string.Empty;
                StringBuilder s = new StringBuilder();

                // Only the three plugin types below produce text. Each produces two lines, one for
                // K1 and one for K2, built from the resource format string and fixed register
                // ranges. Any other plugin type gives an empty string.
                switch (Type.E)
                {
                    case Enum_IExModUnitType.PlugIn_FAI:
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K1", @"Y100~Y107"));
                        s.AppendLine();
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K2", @"Y110~Y117"));
                        break;
                    case Enum_IExModUnitType.PlugIn_F8T:
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K1", @"X100~X107"));
                        s.AppendLine();
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K2", @"X110~X117"));
                        break;
                    case Enum_IExModUnitType.PlugIn_F4X4T:
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K1", @"X100~X103  Y100~Y103"));
                        s.AppendLine();
                        s.Append(string.Format(Resources.Format_RegisterRangeWhilePlugin_0At_1Range, @"K2", @"X110~X113  Y110~Y113"));
                        break;
                    default: break;
                }
                return s.ToString();
            }
        }
        /// <summary>图像</summary>
        public ImageSource Image
        {
            get
            {
                // Setting the static Image_Prohibited turns off images for every unit. Plugin
                // types map by series to the F- images, and an unknown series falls back to the
                // FAI image.
                if (Image_Prohibited) return null;
                if (Type == null) return null;

                if (Type.IsPlugin)
                {
                    switch (Type.Series.E)
                    {
                        case Enum_IExModUnitTypeSeries.A8X:
                            return Image_FAI;
                        case Enum_IExModUnitTypeSeries.E8X:
                            return Image_F8X;
                        case Enum_IExModUnitTypeSeries.E8T:
                            return Image_F8T;
                        case Enum_IExModUnitTypeSeries.E8X8T:
                            return Image_F4X4T;
                        case Enum_IExModUnitTypeSeries.A4PT:
                            return Image_F4PT;
                        case Enum_IExModUnitTypeSeries.A4TC:
                            return Image_F4TC;
                        case Enum_IExModUnitTypeSeries.A4TCS:
                            return Image_F4TC;
                        default:
                            return Image_FAI;
                    }
                }

                // The device checks run before the series switch. An FGs unit of any series shows
                // the Unit image, and FAs or AP units show the FAs image.
                if (Type.Device.E == Enum_IExModUnitTypeDevice.FGs) return Image_Unit;
                if (Type.Device.E == Enum_IExModUnitTypeDevice.FAs) return Image_FAs;
                if (Type.Device.E == Enum_IExModUnitTypeDevice.AP) return Image_FAs;
                // An A- series and the matching E- series share one bitmap, for example A8R and
                // E8R. A series that is not listed returns null.
                switch (Type.Series.E)
                {
                    case Enum_IExModUnitTypeSeries.A12R:
                        return Image_E12R;
                    case Enum_IExModUnitTypeSeries.A16T:
                        return Image_E16T;
                    case Enum_IExModUnitTypeSeries.A16T2:
                        return Image_E16T;
                    case Enum_IExModUnitTypeSeries.A16X:
                        return Image_E16X;
                    case Enum_IExModUnitTypeSeries.A8X8R:
                        return Image_E8X8R;
                    case Enum_IExModUnitTypeSeries.A8X8R2:
                        return Image_E8X8R;
                    case Enum_IExModUnitTypeSeries.A8R:
                        return Image_E8R;
                    case Enum_IExModUnitTypeSeries.A8X:
                        return Image_E8X;
                    case Enum_IExModUnitTypeSeries.A4AI2AO:
                        return Image_E4AI2AO;
                    case Enum_IExModUnitTypeSeries.A20L:
                        return Image_E2AI1AO;
                    case Enum_IExModUnitTypeSeries.A8T:
                        return Image_E8T;
                    case Enum_IExModUnitTypeSeries.A4TC:
                        return Image_E4TC;
                    case Enum_IExModUnitTypeSeries.A4TCP:
                        return Image_E4TC;
                    case Enum_IExModUnitTypeSeries.A4TCS:
                        return Image_E4TC;
                    case Enum_IExModUnitTypeSeries.A4PT:
                        return Image_E4PT;
                    case Enum_IExModUnitTypeSeries.A4PTP:
                        return Image_E4PT;
                    case Enum_IExModUnitTypeSeries.A8AI:
                        return Image_E8AI;
                    case Enum_IExModUnitTypeSeries.E8R:
                        return Image_E8R;
                    case Enum_IExModUnitTypeSeries.E8T:
                        return Image_E8T;
                    case Enum_IExModUnitTypeSeries.E8X:
                        return Image_E8X;
                    case Enum_IExModUnitTypeSeries.E8X8R:
                        return Image_E8X8R;
                    case Enum_IExModUnitTypeSeries.E8X8T:
                        return Image_E8X8T;
                    default:
                        return null;
                }
            }
        }
        /// <summary>标签平均采样时间</summary>
        public string Label_SampleValueTime
        {
            get
            {
                // The A4TC, A4PT, A4PTP, A4TCP and A4TCS series get the _4TC label text, and all
                // other series get the general label. Type must be non-null.
                if (Type.Series.E == Enum_IExModUnitTypeSeries.A4TC || Type.Series.E == Enum_IExModUnitTypeSeries.A4PT || Type.Series.E == Enum_IExModUnitTypeSeries.A4PTP || Type.Series.E == Enum_IExModUnitTypeSeries.A4TCP || Type.Series.E == Enum_IExModUnitTypeSeries.A4TCS)
                    return Resources.ExModUnitDialog_AverageSampleTime_4TC;
                else
                    return Resources.ExModUnitDialog_AverageSampleTime;
            }
        }

        /// <summary>设置父级扩展模块参数</summary>
        protected void _SetParent(ExModParams value)
        {
            // These setters store the value and then notify. They do not compare old with new, so
            // assigning an equal value still raises PropertyChanged; _SetIsPlugin is the one
            // exception.
            parent = value;
            IvProp(@"Parent");
        }
        /// <summary>设置标识编号</summary>
        protected void _SetID(int value)
        {
            id = value;
            IvProp(@"ID");
        }
        /// <summary>设置是否使用</summary>
        protected void _SetIsUsed(bool value)
        {
            isused = value;
            IvProp(@"IsUsed");
        }
        /// <summary>设置节点ID</summary>
        protected void _SetNodeId(int value)
        {
            nodeid = value;
            IvProp(@"NodeId");
        }
        /// <summary>设置CAN超时时间（毫秒）</summary>
        protected void _Set_CAN_Timeout(int value)
        {
            can_timeout = value;
            IvProp(@"CAN_Timeout");
        }
        /// <summary>设置CAN重试次数</summary>
        protected void _Set_CAN_RetryTime(int value)
        {
            can_retrytime = value;
            IvProp(@"CAN_RetryTime");
        }
        /// <summary>设置是否是插件</summary>
        protected void _SetIsPlugin(bool value)
        {
            // Assigning the same value returns early. Switching mode changes which list TypeList
            // returns, so Type is reset to the first entry of the new list and the earlier Type is
            // lost. This is why Load(IExModUnit) sets IsPlugin before Type.
            if (isplugin == value) return;

            isplugin = value;
            IvProp(@"IsPlugin");
            Type = TypeList.FirstOrDefault();
        }

        /// <summary>设置单元类型</summary>
        protected void _SetType(IExModUnitType value)
        {
            type = value;
            // Every property computed from Type is announced, so bindings re-read the image,
            // register messages, label and valid channel lists.
            IvProp(@"Type");
            IvProp(@"Image");
            IvProp(@"UsedRegMsg0");
            IvProp(@"UsedRegMsg1");
            IvProp(@"PluginMsg");
            IvProp(@"Label_SampleValueTime");
            IvProp(@"ValidAIs");
            IvProp(@"ValidAOs");

            // Each channel is told that the unit type changed. The casts require every entry to be
            // the concrete ExModAI or ExModAO created in the constructor.
            foreach (var p in ais) ((ExModAI)p).IvUnitTypeChanged();
            foreach (var p in aos) ((ExModAO)p).IvUnitTypeChanged();

            // The current AI and AO selections are set to null and then back, so listeners see two
            // changes and re-read the selected channels under the new type. The channels are
            // locked around this reassignment and unlocked afterwards.
            var o_ai = AI;
            var o_ao = AO;
            o_ai?.Lock();
            o_ao?.Lock();

            AI = null; AI = o_ai;
            AO = null; AO = o_ao;

            o_ai?.Unlock();
            o_ao?.Unlock();
        }
        /// <summary>设置单元信息</summary>
        protected void _SetInfo(IExModUnitInfo value)
        {
            info = value;
            IvProp(@"Info");
        }
        /// <summary>设置过滤时间</summary>
        protected void _SetFilterTimeIndex(int value)
        {
            filtertimeindex = value;
            IvProp(@"FilterTimeIndex");
        }
        /// <summary>设置过滤模式</summary>
        protected void _SetFilterMode(IExModUnitFilterMode value)
        {
            filtermode = value;
            IvProp(@"FilterMode");
        }
        /// <summary>设置波特率</summary>
        protected void _SetBaudrate(ICANBaudrate value)
        {
            baudrate = value;
            IvProp(@"Baudrate");
        }
        /// <summary>设置当前模拟量输入</summary>
        protected void _SetAI(IExModAI value)
        {
            ai = value;
            IvProp(@"AI");
        }
        /// <summary>设置当前模拟量输出</summary>
        protected void _SetAO(IExModAO value)
        {
            ao = value;
            IvProp(@"AO");
        }

        /// <summary>保存工程文件</summary>
        public void Save(XElement xe)
        {
            // not support
        }

        /// <summary>读取工程文件</summary>
        public void Load(XElement xe)
        {
            // The XML ModuleTypeIndex is cast to Enum_IExModUnitType. It is resolved through the
            // plugin lookup or the normal lookup depending on the current IsPlugin, so IsPlugin
            // must be set before Load is called.
            if (IsPlugin) Type = ExModUnitType.GetPluginType((Enum_IExModUnitType)xe.GetI(@"ModuleTypeIndex"));
            else Type = ExModUnitType.Get((Enum_IExModUnitType)xe.GetI(@"ModuleTypeIndex"));
            IsUsed = xe.GetB(@"UseModule");

            var ei = xe.Element(@"Input");
            var eo = xe.Element(@"Output");
            var et = xe.Element(@"FilterTime");

            // The Input, Output and FilterTime elements only act as presence checks. The values
            // are read from xe by key, with 1-based suffixes; for example, IP_Mode_Index1 goes to
            // AI 0. Only the first four AIs and both AOs are read.
            if (ei != null)
            {
                int count = 4;
                for (int i = 0; i < count; ++i)
                {
                    var ai = (ExModAI)ais[i];
                    ai.IsUsed = xe.GetB($"IP_Channel_CB_Enabled{i + 1}");
                    ai.ModeIndex = xe.GetI($"IP_Mode_Index{i + 1}");
                    ai.SampleNumberIndex = xe.GetI($"IP_SampleTime_Index{i + 1}");
                    ai.Digit0 = xe.GetI($"IP_StartRange{i + 1}");
                    ai.Digit1 = xe.GetI($"IP_EndRange{i + 1}");
                }
            }

            if (eo != null)
            {
                int count = 2;
                for (int i = 0; i < count; ++i)
                {
                    var ao = (ExModAO)aos[i];
                    ao.IsUsed = xe.GetB($"OP_Channel_CB_Enabled{i + 1}");
                    ao.ModeIndex = xe.GetI($"OP_Mode_Index{i + 1}");
                    ao.Digit0 = xe.GetI($"OP_StartRange{i + 1}");
                    ao.Digit1 = xe.GetI($"OP_EndRange{i + 1}");
                }
            }

            if (et != null)
            {
                // The field is assigned directly, so no FilterTimeIndex notification is raised.
                filtertimeindex = xe.GetI(@"FilterTime_Index");
            }
        }

        /// <summary>保存工程文件</summary>
        public void Save(BinaryWriter bw)
        {
            // not support
        }

        /// <summary>读取工程文件</summary>
        public void Load(BinaryReader br)
        {
            // The block between Enter and Leave is laid out as: an int type, a bool used flag, an
            // ignored int, and the AI data column by column. The AI columns are four used flags,
            // four mode ints, four sample indexes, four sized strings and four each of Digit0 and
            // Digit1. After that come another ignored int, two AOs in the same column style, and
            // the filter index.
            br.Enter();
            if (IsPlugin) Type = ExModUnitType.GetPluginType((Enum_IExModUnitType)br.ReadInt32());
            else Type = ExModUnitType.Get((Enum_IExModUnitType)br.ReadInt32());
            IsUsed = br.ReadBoolean();

            br.ReadInt32();
            int count = 4;
            for (int i = 0; i < count; ++i) ais[i].IsUsed = br.ReadBoolean();
            for (int i = 0; i < count; ++i) ais[i].ModeIndex = br.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                ais[i].SampleNumberIndex = br.ReadInt32();
                // A stored sample index of 255 stands for the NoFilter entry. It is mapped to that
                // entry's position when SampleNumberList contains it; otherwise 255 is kept.
                if (ais[i].SampleNumberIndex == 255 && ais[i].SampleNumberList.Contains(Resources.NoFilter)) ais[i].SampleNumberIndex = ais[i].SampleNumberList.IndexOf(Resources.NoFilter);
            }
            for (int i = 0; i < count; ++i)
            {
                string t = br.ReadSizedString();
                int s = 0;
                // The sample value is stored as text. Text that does not parse as an int leaves
                // SampleValue unchanged.
                if (int.TryParse(t, out s)) ais[i].SampleValue = s;
            }
            for (int i = 0; i < count; ++i) ais[i].Digit0 = br.ReadInt32();
            for (int i = 0; i < count; ++i) ais[i].Digit1 = br.ReadInt32();

            br.ReadInt32();
            count = 2;
            for (int i = 0; i < count; ++i) aos[i].IsUsed = br.ReadBoolean();
            for (int i = 0; i < count; ++i) aos[i].ModeIndex = br.ReadInt32();
            for (int i = 0; i < count; ++i) aos[i].Digit0 = br.ReadInt32();
            for (int i = 0; i < count; ++i) aos[i].Digit1 = br.ReadInt32();

            // The field is assigned directly, without a notification.
            filtertimeindex = br.ReadInt32();
            br.Leave();
        }

        /// <summary>保存工程文件</summary>
        public void Save(ExpansionUnitHeader header)
        {
            // Without a type, nothing is written and the header keeps whatever it already held.
            if (type == null) return;
            header.bType = (byte)type.E;
            header.bIsEnabled = (byte)(isused ? 1 : 0);
            header.dwFilterTimeIndex = filtertimeindex;

            // One AI header is allocated per channel, eight in all. lpAIs records the address of
            // the first one, or -1 if there are none. Load(ExpansionUnitHeader) steps from lpAIs
            // by each HeaderSize, so it relies on these headers lying one after another.
            var _ais = ais.Select(p => FileFormat.AllocHeader(FileHeaderTypes.FHT_PLC_UNIT_AI)).ToArray();
            header.dwAICount = ais.Count();
            header.lpAIs = _ais.Count() > 0 ? _ais.First().LPHeader : -1;
            for (int i = 0; i < ais.Count(); i++)
            {
                var a = (ExpansionUnitAIHeader)_ais[i].Header;
                ((ExModAI)ais[i]).Save(a);
            }

            // AO headers follow the same pattern, two in all, addressed through lpAOs.
            var _aos = aos.Select(p => FileFormat.AllocHeader(FileHeaderTypes.FHT_PLC_UNIT_AO)).ToArray();
            header.dwAOCount = aos.Count();
            header.lpAOs = _aos.Count() > 0 ? _aos.First().LPHeader : -1;
            for (int i = 0; i < aos.Count(); i++)
            {
                var a = (ExpansionUnitAOHeader)_aos[i].Header;
                ((ExModAO)aos[i]).Save(a);
            }

            // The version-specific fields are written according to the runtime type of the header.
            // Each is-test is independent, so a header object that matches several of these types
            // gets every matching block.
            if (header is ExpansionUnitHeader_V3_0_10)
            {
                var h = (ExpansionUnitHeader_V3_0_10)header;
                h.dwNodeId = NodeId;
                // The baud rate is stored as its index in a freshly built BaudrateList. The index
                // is -1 when baudrate is null or not found, and it stays meaningful only while
                // CANCommParams.Baudrate.List keeps its order.
                h.dwBaudrateIndex = BaudrateList.IndexOf(baudrate);
            }
            if (header is ExpansionUnitHeader_V3_0_60)
            {
                var h = (ExpansionUnitHeader_V3_0_60)header;
                h.dwCANTimeout = CAN_Timeout;
                h.dwCANRetryTime = CAN_RetryTime;
            }
            if (header is ExpansionUnitHeader_V3_14_1)
            {
                var h = (ExpansionUnitHeader_V3_14_1)header;
                h.bIsEnabled_Last = (byte)(isused_last ? 1 : 0);
            }
        }

        /// <summary>读取工程文件</summary>
        public void Load(ExpansionUnitHeader header)
        {
            if (IsPlugin) Type = ExModUnitType.GetPluginType((Enum_IExModUnitType)header.bType);
            else Type = ExModUnitType.Get((Enum_IExModUnitType)header.bType);
            // For non-plugin units, a stored type that the current TypeList does not allow is
            // replaced by the first allowed type.
            if (!IsPlugin && !TypeList.Contains(Type)) Type = TypeList.FirstOrDefault();
            IsUsed = header.bIsEnabled > 0;
            FilterTimeIndex = header.dwFilterTimeIndex;

            // At most as many channels are read as the unit owns. A header claiming ten AIs loads
            // eight; a header with three loads AIs 0–2 and leaves the rest untouched.
            var ai_count = Math.Min(ais.Count(), header.dwAICount);
            var ai_addr = header.lpAIs;
            for (int i = 0; i < ai_count; i++)
            {
                var a = (ExpansionUnitAIHeader)FileFormat.GetHeader(ai_addr, FileHeaderTypes.FHT_PLC_UNIT_AI);
                ((ExModAI)ais[i]).Load(a);
                // Each following AI header starts right after the current one, at an address
                // advanced by HeaderSize.
                ai_addr += a.HeaderSize;
            }

            var ao_count = Math.Min(aos.Count(), header.dwAOCount);
            var ao_addr = header.lpAOs;
            for (int i = 0; i < ao_count; i++)
            {
                var a = (ExpansionUnitAOHeader)FileFormat.GetHeader(ao_addr, FileHeaderTypes.FHT_PLC_UNIT_AO);
                ((ExModAO)aos[i]).Load(a);
                ao_addr += a.HeaderSize;
            }

            if (header is ExpansionUnitHeader_V3_0_10)
            {
                var h = (ExpansionUnitHeader_V3_0_10)header;
                NodeId = h.dwNodeId;
                // An out-of-range index throws from the list indexer and falls to the catch block.
                // The fallback there is assigned to the field directly, so no Baudrate
                // notification is raised for it.
                try { Baudrate = BaudrateList[h.dwBaudrateIndex]; }
                catch (Exception) { baudrate = BaudrateList.FirstOrDefault(); }
            }
            if (header is ExpansionUnitHeader_V3_0_60)
            {
                var h = (ExpansionUnitHeader_V3_0_60)header;
                CAN_Timeout = h.dwCANTimeout;
                CAN_RetryTime = h.dwCANRetryTime;
            }
            if (header is ExpansionUnitHeader_V3_14_1)
            {
                var h = (ExpansionUnitHeader_V3_14_1)header;
                IsUsed_Last = h.bIsEnabled_Last > 0;
            }
        }

        /// <summary>克隆扩展模块单元</summary>
        public IExModUnit Clone()
        {
            // The clone shares the parent and id with this unit, gets its own channel objects from
            // the constructor, and is then filled from this unit through Load(IExModUnit).
            var ret = new ExModUnit(parent, ID);
            ret.Load(this);
            return ret;
        }

        /// <summary>开进扩展参数</summary>
        public void Load(IExModUnit that)
        {
            // The order matters. IsPlugin comes first because changing it resets Type, and Type
            // comes before the channel copies because _SetType notifies every channel of the new
            // type.
            IsPlugin = that.IsPlugin;
            IsUsed = that.IsUsed;
            IsUsed_Last = that.IsUsed_Last;
            Type = that.Type;
            FilterTimeIndex = that.FilterTimeIndex;
            FilterMode = that.FilterMode;
            NodeId = that.NodeId;
            Baudrate = that.Baudrate;
            CAN_Timeout = that.CAN_Timeout;
            CAN_RetryTime = that.CAN_RetryTime;

            // Channels are copied pairwise, up to the shorter of the two lists. The casts require
            // concrete ExModAI, ExModAO and ExModUnitFilter objects on both sides. Filter channels
            // copy only their Index.
            for (int i = 0; i < ais.Count(); i++)
            {
                if (i >= that.AIs.Count()) break;
                var a = (ExModAI)ais[i];
                var b = (ExModAI)that.AIs[i];
                a.Load(b);
            }
            for (int i = 0; i < aos.Count(); i++)
            {
                if (i >= that.AOs.Count()) break;
                var a = (ExModAO)aos[i];
                var b = (ExModAO)that.AOs[i];
                a.Load(b);
            }
            for (int i = 0; i < filterchannels.Count(); i++)
            {
                if (i >= that.FilterChannels.Count()) break;
                var a = (ExModUnitFilter)filterchannels[i];
                var b = (ExModUnitFilter)that.FilterChannels[i];
                a.Index = b.Index;
            }
        }

        /// <summary>保存工程数据（0）</summary>
        public void Save0(ICommProjectData data)
        {
            // A used flag is written first. When the parent distributes CAN nodes automatically,
            // the device attaches a CAN module and this unit is not a plugin, the stored last-used
            // flag is written instead of the current one. One type byte from GetConfigCode
            // follows, or 0 without a type.
            if (parent.AutoDistriCANNodes && data.Device.AttachCANModule && !IsPlugin)
                data.WriteBool(IsUsed_Last);
            else
                data.WriteBool(IsUsed);
            data.WriteByte(Type?.GetConfigCode() ?? 0);
        }
        /// <summary>读取工程数据（0）</summary>
        public void Load0(ICommProjectData data, bool isplugin)
        {
            // The unit's current IsPlugin property, not the isplugin argument, chooses how the
            // type byte is resolved.
            IsUsed = data.ReadBool();
            byte typeid = data.ReadByte();
            if (IsPlugin)
            {
                // A plugin type is resolved by configuration code. An unknown code falls back to
                // the first entry of TypeList.
                var t = ExModUnitType.GetPlguinTypeFromConfigCode(typeid);
                Type = t ?? TypeList.FirstOrDefault();
            }
            else
            {
                // The byte is compared with each allowed type's enum value cast to byte, searching
                // only in TypeList. If nothing matches, the first allowed type is used.
                Type = TypeList.FirstOrDefault(_type => (byte)_type.E == typeid) ?? TypeList.FirstOrDefault();
            }
        }

        /// <summary>保存工程数据（1）</summary>
        public void Save1(ICommProjectData data)
        {
            // The record is three zero bytes, a long from QConverters.LDP.ToSource(0d), and then
            // the filter index as a short. Load1 relies on exactly this layout.
            data.WriteByte(0);
            data.WriteByte(0);
            data.WriteByte(0);
            data.WriteLong(Draverio.Common.Converters.Objects.QConverters.LDP.ToSource(0d));
            data.WriteShort((short)FilterTimeIndex);
        }
        /// <summary>开进工程数据（1）</summary>
        public void Load1(ICommProjectData data)
        {
            // Load1 skips the three bytes and the eight-byte long, eleven bytes in all, to reach
            // the short filter index.
            data.Index += 3; data.Index += 8;
            FilterTimeIndex = data.ReadShort();
        }

        /// <summary>保存工程数据（2）</summary>
        public void Save2(ICommProjectData data) => Save2Ex(data, false);
        /// <summary>保存工程数据（2）</summary>
        public void Save2Ex(ICommProjectData data, bool isex)
        {
            // The leading int is 8 for A20L and E16R and 4 otherwise. With isex set, each channel
            // record is followed by its ModeReg as a ushort.
            if (Type?.E == Enum_IExModUnitType.A20L || Type?.E == Enum_IExModUnitType.E16R) data.WriteInt(8);
            else data.WriteInt(4);
            // All eight AIs are written, whatever count was written before them.
            foreach (ExModAI ai in ais)
            {
                data.WriteLog(@"扩展模块AI");
                ai.Save0(data);
                if (isex) data.WriteUShort((ushort)ai.ModeReg);
            }

            // Then comes an int 4 and the two AO records; the AO pass below writes the same two
            // records a second time.
            data.WriteInt(4);
            foreach (ExModAO ao in aos)
            {
                data.WriteLog(@"扩展模块AO");
                ao.Save0(data);
                if (isex) data.WriteUShort((ushort)ao.ModeReg);
            }
            foreach (ExModAO ao in aos)
            {
                data.WriteLog(@"扩展模块AO");
                ao.Save0(data);
                if (isex) data.WriteUShort((ushort)ao.ModeReg);
            }
        }
        /// <summary>开进工程数据（2）</summary>
        public void Load2(ICommProjectData data) => Load2Ex(data, false);
        /// <summary>开进工程数据（2）</summary>
        public void Load2Ex(ICommProjectData data, bool isex)
        {
            // The leading counts are read and ignored. The number of records consumed comes from
            // the list sizes, mirroring Save2Ex.
            data.ReadInt();
            foreach (ExModAI ai in ais)
            {
                data.WriteLog(@"扩展模块AI");
                ai.Load0(data);
                if (isex) ai.ModeReg = data.ReadUShort();
            }

            data.ReadInt();
            foreach (ExModAO ao in aos)
            {
                data.WriteLog(@"扩展模块AO");
                ao.Load0(data);
                if (isex) ao.ModeReg = data.ReadUShort();
            }
            // The second AO block is read into a scratch ExModAO that is then dropped. This moves
            // the read position past it while the unit keeps the AO values from the first block.
            foreach (var i in aos)
            {
                data.WriteLog(@"扩展模块AO");
                var u = new ExModAO(this, 0);
                u.Load0(data);
                if (isex) u.ModeReg = data.ReadUShort();
            }
        }

        /// <summary>保存工程数据（3）</summary>
        public void Save3(ICommProjectData data)
        {
            // The record has fixed slots: 8 for AIs and 4 for AOs, 12 ushorts or 24 bytes in all.
            // Slots beyond the existing channels are written as 0, so with two AOs, AO slots 2 and
            // 3 hold 0.
            for (int i = 0; i < 8; i++)
            {
                if (i >= ais.Count())
                {
                    data.WriteUShort(0);
                    continue;
                }
                var a = (ExModAI)ais[i];

                data.WriteUShort((ushort)a.ModeReg);
            }
            for (int i = 0; i < 4; i++)
            {
                if (i >= aos.Count())
                {
                    data.WriteUShort(0);
                    continue;
                }
                var a = (ExModAO)aos[i];

                data.WriteUShort((ushort)a.ModeReg);
            }
        }
        /// <summary>开进工程数据（3）</summary>
        public void Load3(ICommProjectData data)
        {
            // Load3 mirrors Save3. Slots without a matching channel are read and discarded, so the
            // position still advances by 24 bytes.
            for (int i = 0; i < 8; i++)
            {
                if (i >= ais.Count()) { data.ReadUShort(); continue; }
                var a = (ExModAI)ais[i];

                a.ModeReg = data.ReadUShort();
            }
            for (int i = 0; i < 4; i++)
            {
                if (i >= aos.Count()) { data.ReadUShort(); continue; }
                var a = (ExModAO)aos[i];

                a.ModeReg = data.ReadUShort();
            }
        }

        /// <summary>保存工程数据（4）</summary>
        public void Save4(ICommProjectData data)
        {
            // The record is built in a MemoryStream and then copied into data at data.Index, and
            // Index is advanced by the record's length. Load4 reads the same layout field by field
            // from data.
            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);

            bw.Write(IsUsed);
            bw.Write((byte)(Type?.E ?? 0));
            // The node id is truncated to a byte, so node 300 is stored as 44. The timeout is cast
            // to ushort, so values above 65535 wrap.
            bw.Write((byte)NodeId);
            bw.Write(Baudrate?.ConfigIndex ?? 0);
            bw.Write((ushort)CAN_Timeout);
            bw.Write((byte)CAN_RetryTime);
            bw.Write((byte)0);

            // For I/O types, the body is eight slots of 14 bytes each, 112 bytes in all. Valid AIs
            // come first, then valid AOs, then empty slots. A default 4AI/2AO type fills AIs in
            // slots 0–3 and AOs in 4–5, leaving 6–7 empty; A20L fills slots 0–1 with AIs and slot
            // 2 with an AO.
            if (Type?.HasInput == true || Type?.HasOutput == true)
            {
                List<IExModAI> _ais = new List<IExModAI>();
                List<IExModAO> _aos = new List<IExModAO>();

                if (Type?.HasInput == true) _ais.AddRange(ValidAIs);
                if (Type?.HasOutput == true) _aos.AddRange(ValidAOs);

                // The loop stops at eight slots, so when valid AIs and AOs together exceed eight,
                // the extra channels are not written.
                for (int i = 0; i < 8; i++)
                {
                    if (i < _ais.Count())
                    {
                        var a = _ais[i];

                        bw.Write(a.IsUsed);
                        bw.Write((byte)a.ModeIndex);
                        bw.Write(a.IsModeReg);
                        bw.Write(a.IsFixed);
                        // The NoFilter entry is stored as 255, and Load4 maps 255 back to that
                        // entry's index. Other indexes are truncated to one byte.
                        if (a.SampleNumberIndex >= 0 && a.SampleNumberIndex < a.SampleNumberList.Count && a.SampleNumberList[a.SampleNumberIndex] == Resources.NoFilter)
                            bw.Write((byte)255);
                        else
                            bw.Write((byte)a.SampleNumberIndex);
                        bw.Write((byte)0);
                        // Digit1 is written before Digit0; Load4 reads them in the same order.
                        bw.Write((ushort)a.Digit1);
                        bw.Write((ushort)a.Digit0);
                        bw.Write((ushort)a.SampleValue);
                        bw.Write((ushort)a.ModeReg);
                    }
                    else if (i < _ais.Count() + _aos.Count())
                    {
                        // An AO slot index is counted after the AIs; with four valid AIs, slot 4
                        // is AO 0. Both sample bytes of an AO slot are written as zero.
                        var a = _aos[i - _ais.Count()];

                        bw.Write(a.IsUsed);
                        bw.Write((byte)a.ModeIndex);
                        bw.Write(a.IsModeReg);
                        bw.Write(a.IsFixed);
                        bw.Write((byte)0);
                        bw.Write((byte)0);
                        bw.Write((ushort)a.Digit1);
                        bw.Write((ushort)a.Digit0);
                        bw.Write((ushort)a.SampleValue);
                        bw.Write((ushort)a.ModeReg);
                    }
                    else
                    {
                        bw.Write(false);
                        bw.Write((byte)0);
                        bw.Write(false);
                        bw.Write(false);
                        bw.Write((byte)0);
                        bw.Write((byte)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)0);
                    }
                }
            }
            else
            {
                // Types without inputs or outputs write a ushort filter index and 110 zero bytes,
                // which is also 112 bytes. The record therefore has the same size in both
                // branches.
                byte[] un = new byte[110];
                bw.Write((ushort)FilterTimeIndex);
                bw.Write(un);
            }

            var b = ms.ToArray();
            data.Write(data.Index, b, 0, b.Length);
            data.Index += b.Length;
        }
        /// <summary>开进工程数据（4）</summary>
        public void Load4(ICommProjectData data)
        {
            IsUsed = data.ReadBool();
            var enumtype = (Enum_IExModUnitType)data.ReadByte();
            // The type is searched only in TypeList. If the stored type is not allowed there, Type
            // becomes null and the branch below reads the filter layout.
            Type = TypeList.FirstOrDefault(_type => _type.E == enumtype);
            NodeId = data.ReadByte();
            int bautid = data.ReadByte();
            // The baud rate is matched by ConfigIndex; if no entry matches, it becomes null.
            Baudrate = BaudrateList.FirstOrDefault(_baut => _baut.ConfigIndex == bautid);
            CAN_Timeout = data.ReadUShort();
            CAN_RetryTime = data.ReadByte();
            data.ReadByte();

            // This must take the same branch Save4 took. That holds when Type resolved to a type
            // with the same HasInput and HasOutput as the one saved.
            if (Type?.HasInput == true || Type?.HasOutput == true)
            {
                List<IExModAI> _ais = new List<IExModAI>();
                List<IExModAO> _aos = new List<IExModAO>();

                if (Type?.HasInput == true) _ais.AddRange(ValidAIs);
                if (Type?.HasOutput == true) _aos.AddRange(ValidAOs);

                for (int i = 0; i < 8; i++)
                {
                    if (i < _ais.Count())
                    {
                        var a = _ais[i];

                        a.IsUsed = data.ReadBool();
                        a.ModeIndex = data.ReadByte();
                        a.IsModeReg = data.ReadBool();
                        a.IsFixed = data.ReadBool();
                        a.SampleNumberIndex = data.ReadByte();
                        // The 255 marker is mapped back to the NoFilter position, mirroring Save4.
                        if (a.SampleNumberIndex == 255 && a.SampleNumberList.Contains(Resources.NoFilter)) a.SampleNumberIndex = a.SampleNumberList.IndexOf(Resources.NoFilter);
                        data.ReadByte();
                        a.Digit1 = data.ReadUShort();
                        a.Digit0 = data.ReadUShort();
                        a.SampleValue = data.ReadUShort();
                        a.ModeReg = data.ReadUShort();
                    }
                    else if (i < _ais.Count() + _aos.Count())
                    {
                        var a = _aos[i - _ais.Count()];

                        a.IsUsed = data.ReadBool();
                        a.ModeIndex = data.ReadByte();
                        a.IsModeReg = data.ReadBool();
                        a.IsFixed = data.ReadBool();
                        data.ReadByte();
                        data.ReadByte();
                        a.Digit1 = data.ReadUShort();
                        a.Digit0 = data.ReadUShort();
                        a.SampleValue = data.ReadUShort();
                        a.ModeReg = data.ReadUShort();
                    }
                    else
                    {
                        data.ReadBool();
                        data.ReadByte();
                        data.ReadBool();
                        data.ReadBool();
                        data.ReadByte();
                        data.ReadByte();
                        data.ReadUShort();
                        data.ReadUShort();
                        data.ReadUShort();
                        data.ReadUShort();
                    }
                }
            }
            else
            {
                FilterTimeIndex = data.ReadUShort();
                // The 110 padding bytes are skipped, so the whole body again consumes 112 bytes.
                data.Index += 110;
            }
        }

        /// <summary>保存</summary>
        public void Save(IValSystem vs, int offset)
        {
            // The type enum is written to FSD1200 at the given offset, or 0 without a type.
            vs.Write(vs["FSD1200"], (short)(Type?.E ?? 0), offset);
            if (Type != null)
            {
                if (Type.HasFilter)
                {
                    // filtermode must be non-null here. In Unity mode a single filter time goes to
                    // FSD1203. In Independence mode each of the sixteen channel indexes goes to
                    // FSD1203, with the channel number i as the offset.
                    vs.Write(vs["FSD1202"], (short)filtermode.E, offset);
                    if (filtermode.E == Enum_ExModUnitFilterMode.Unity)
                        vs.Write(vs["FSD1203"], (short)filtertimeindex, offset);
                    else
                        for (int i = 0; i < filterchannels.Count(); i++)
                            vs.Write(vs["FSD1203"], (short)(filterchannels[i].Index), i);
                }
                else if (Type.HasInput && Type.HasOutput)
                {
                    // Each channel occupies a block of 10 positions. AIs sit at 10 × ID, and AOs
                    // come after all valid AIs; with four AIs, AO 0 is at 40 and AO 1 at 50.
                    foreach (ExModAI p in ValidAIs)
                        p.Save(vs, 10 * p.ID);
                    foreach (ExModAO p in ValidAOs)
                        p.Save(vs, 10 * ValidAIs.Count() + 10 * p.ID);
                }
                else if (Type.HasInput)
                {
                    foreach (ExModAI p in ValidAIs)
                        p.Save(vs, 10 * p.ID);
                }
                else if (Type.HasOutput)
                {
                    // For output-only types, the AO blocks start at 0.
                    foreach (ExModAO p in ValidAOs)
                        p.Save(vs, 10 * p.ID);
                }
            }
        }

        /// <summary>加载</summary>
        public void Load(IValSystem vs, int offset)
        {
            // Performs the same writes into vs as Save(IValSystem), with the same layout.
            vs.Write(vs["FSD1200"], (short)(Type?.E ?? 0), offset);
            if (Type != null)
            {
                if (Type.HasFilter)
                {
                    vs.Write(vs["FSD1202"], (short)filtermode.E, offset);
                    if (filtermode.E == Enum_ExModUnitFilterMode.Unity)
                        vs.Write(vs["FSD1203"], (short)filtertimeindex, offset);
                    else
                        for (int i = 0; i < filterchannels.Count(); i++)
                            vs.Write(vs["FSD1203"], (short)(filterchannels[i].Index), i);
                }
                else if (Type.HasInput && Type.HasOutput)
                {
                    foreach (ExModAI p in ValidAIs)
                        p.Save(vs, 10 * p.ID);
                    foreach (ExModAO p in ValidAOs)
                        p.Save(vs, 10 * ValidAIs.Count() + 10 * p.ID);
                }
                else if (Type.HasInput)
                {
                    foreach (ExModAI p in ValidAIs)
                        p.Save(vs, 10 * p.ID);
                }
                else if (Type.HasOutput)
                {
                    foreach (ExModAO p in ValidAOs)
                        p.Save(vs, 10 * p.ID);
                }
            }
        }

        /// <summary>生成寄存器信息</summary>
        public void GenerateRegisterInfos(IValSystem vs, int offset)
        {
            // Comments and labels are set on FSD 1200+offset through 1299+offset. Labels count
            // from id+1, so unit 0's type register is labelled "E1Type".
            var v = vs.GetBase(@"FSD");
            var e = vs.GetInfo(v, 1200 + offset);
            if (e != null)
            {
                e.Comment = string.Format("{0}{1}: {2}", Resources.ExUnit, id + 1, Resources.ExUnit_ModuleType);
                e.Label = string.Format(@"E{0}Type", id + 1);
            }
            // Filter-capable types label the mode at i=2. In Unity mode they label the time at i=3
            // and clear the rest; in Independence mode they label i=3 to 18 with one X channel
            // each. All other entries, and every entry of non-filter types, are cleared before the
            // channel blocks below label theirs.
            for (int i = 1; i < 100; i++)
            {
                e = vs.GetInfo(v, 1200 + offset + i);
                if (e != null)
                {
                    if (Type?.HasFilter == true)
                    {
                        if (i == 2) { e.Comment = string.Format("{0}{1}: {2}", Resources.ExUnit, id + 1, Resources.ExUnit_FilterMode); e.Label = string.Format(@"E{0}FilterMode", id + 1); }
                        else if (filtermode.E == Enum_ExModUnitFilterMode.Unity)
                        {
                            if (i == 3) { e.Comment = string.Format("{0}{1}: {2}", Resources.ExUnit, id + 1, Resources.ExUnit_FilterTime); e.Label = string.Format(@"E{0}FilterTime", id + 1); }
                            else { e.Comment = string.Empty; e.Label = string.Empty; }
                        }
                        else if (i - 3 >= 0 && i - 3 < filterchannels.Count())
                        {
                            // Worked case: for id 0 in Independence mode at i=5, the channel is 2,
                            // and the label is "E1Time" followed by "X" and
                            // QConverters.SXY.ToSource(2).
                            var f = @"X" + Draverio.Common.Converters.Objects.QConverters.SXY.ToSource(i - 3);
                            e.Comment = string.Format("{0}{1}: {2}", Resources.ExUnit, id + 1, string.Format(Resources.Format_FilterTime_0X, f)); e.Label = string.Format(@"E{0}Time{1}", id + 1, f);
                        }
                        else { e.Comment = string.Empty; e.Label = string.Empty; }
                    }
                    else { e.Comment = string.Empty; e.Label = string.Empty; }
                }
            }
            // The channel blocks start at 1202+offset and use the same 10-per-channel spacing as
            // Save(IValSystem). For example, with offset 0 and four AIs, AI 1 is at 1212 and AO 0
            // at 1242.
            if (Type != null)
            {
                if (Type.HasInput && Type.HasOutput)
                {
                    foreach (ExModAI p in ValidAIs)
                        p.GenerateRegisterInfos(vs, 1202 + offset + 10 * p.ID);
                    foreach (ExModAO p in ValidAOs)
                        p.GenerateRegisterInfos(vs, 1202 + offset + 10 * ValidAIs.Count() + 10 * p.ID);
                }
                else if (Type.HasInput)
                {
                    foreach (ExModAI p in ValidAIs)
                        p.GenerateRegisterInfos(vs, 1202 + offset + 10 * p.ID);
                }
                else if (Type.HasOutput)
                {
                    foreach (ExModAO p in ValidAOs)
                        p.GenerateRegisterInfos(vs, 1202 + offset + 10 * p.ID);
                }
            }
        }
        #endregion
        #region 静态方法

        /// <summary>获取或创建图像</summary>
        private static ImageSource GetOrCreateImage(ref ImageSource saved, string uriPath, int maxWidth = -1)
        {
            // Returns the image already stored in the referenced static field, or creates one and
            // stores it there so later calls reuse it.
            if (saved != null) return saved;
            return saved = CreateImage(uriPath, maxWidth);
        }

        /// <summary>创建图像</summary>
        private static ImageSource CreateImage(string uriPath, int maxWidth)
        {
            // A positive maxWidth caps the decoded width. OnLoad reads the whole resource during
            // EndInit. Freeze makes the bitmap read-only, so one instance can be shared through
            // the static caches.
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(uriPath);
            if (maxWidth > 0) image.DecodePixelWidth = maxWidth;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            image.Freeze();
            return image;
        }

        #endregion
        #region INotifyPropertyChanged 成员

        /// <summary>接收属性更新事件</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>调用属性更新事件</summary>
        protected void IvProp(string name)
        {
            // The name must match the property name exactly for bindings to refresh. _SetType
            // depends on this for the properties it announces.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        #endregion
        #region G_FilterXXX

        /// <summary>G_FilterTimes</summary>
        public static readonly string[] G_FilterTimes = new string[]
        {
            "0.00",
            "0.20",
            "0.40",
            "0.80",
            "1.60",
            "3.20",
            "6.40",
            "12.80",
            "25.60",
            "51.20"
        };
        /// <summary>G_FilterModes</summary>
        public static readonly List<IExModUnitFilterMode> G_FilterModes = new List<IExModUnitFilterMode>()
        {
            new ExModUnitFilterMode(Enum_ExModUnitFilterMode.Unity),
            new ExModUnitFilterMode(Enum_ExModUnitFilterMode.Independence)
        };

        /// <summary>IsOrdered</summary>
        public static bool IsOrdered = false;

        /// <summary>OrderedTypes</summary>
        public static List<IExModUnitType> OrderedTypes = new List<IExModUnitType>();

        /// <summary>IsPluginOrdered</summary>
        public static bool IsPluginOrdered = false;

        /// <summary>OrderedPluginTypes</summary>
        public static List<IExModUnitType> OrderedPluginTypes = new List<IExModUnitType>();

        #endregion
    }
}
