/*
 * Holds the parameter table of a multi-phase pulse output instruction, plus a mask of occupied
 * output channels; each phase has an acceleration time, a target frequency and a pulse count.
 * Load(ILadUnit) fills the table by scanning the body of the function the ladder unit calls:
 * in[n]=v assignments become phase fields, and DWord[n]=v assignments with n in 8092..8191 become
 * channel bits. Save(ILadUnit) writes the table back by regenerating that function's code and
 * splicing it into its block. Each change to the phase list or to a phase's fields recomputes
 * three curves against time: pulse count, frequency and acceleration. The recompute is deferred
 * while LockTendencies is in effect, and UnlockTendencies then recomputes once. Save(ILadUnit)
 * only rewrites code after Load(ILadUnit), or a copy from a loaded instance, has set codeloaded.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm.Datas;
using Draverio.Common.UI;
using Draverio.Common.IO;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Windows;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.EPLSRs
{
    /// <summary>
    /// Implements ILadEx for the pulse table; the ladder unit supplies the function name and
    /// address register, while the phase table itself lives in the code of the function the unit
    /// calls.
    /// </summary>
    public class EPLSRParams : ILadEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by every instance: created once, from the first non-null parent passed to a
        /// constructor, as a WORD value type with default text D0, and reused for every later
        /// address.
        /// </summary>
        public static ILadValType ValType_Address;

        /// <summary>
        /// The attribute that marks the parameter function in the code.
        /// </summary>
        protected virtual string AttrName { get { return "EPLSRParams"; } }

        /// <summary>
        /// With a null parent no value type or address register is created, so address stays null;
        /// otherwise the address starts as D1000 until a Load overwrites it. Subscribing to items
        /// here is what makes later additions and removals hook each item's PropertyChanged.
        /// </summary>
        public EPLSRParams(ILadUnit _parent)
        {
            // 注册元件类型。
            if (_parent != null && ValType_Address == null)
                ValType_Address = _parent.CreateValType(Enum_IValDataType.WORD, "D0");

            // 设置控件。
            Parent = _parent;
            if (Parent != null)
            {
                address = Parent.CreateVal(ValType_Address);
                address.Text = "D1000";
            }

            // 构建集合。
            items.CollectionChanged += Items_CollectionChanged;
        }

        /// <summary>
        /// 是否为 PLS 表格元件。
        /// 在拥有 PLS 表格元件的工程中，这项元件的使用将收到限制。
        /// </summary>
        public bool IsPlsTable { get { return false; } }
        /// <summary>
        /// 是否为 PLS 块元件。
        /// 在拥有已使用 PLS 块的工程中，这项元件的使用将收到限制。
        /// </summary>
        public bool IsPlsBlock { get { return false; } }
        /// <summary>
        /// 是否检查 PLS 块编号使用。
        /// 这个元件也许可以通过同时占用频率=0且数量=0的特定块来检查其他块的使用状况。
        /// </summary>
        public bool IsPlsIdUsed { get { return false; } }
        /// <summary>
        /// 是否为文件元件。
        /// 整个ladex表格将以文件形式保存在工程中的ladex文件夹内。
        /// </summary>
        public bool IsFileUsed { get { return false; } }

        /// <summary>
        /// 设置/获取单位层。
        /// </summary>
        public ILadUnit Parent { get { return parent; } set { _SetParent(value); } }
        /// <summary>
        /// 获取函数名称。
        /// </summary>
        public string FunctionName { get { return functionname; } }
        /// <summary>
        /// 获取地址寄存器。
        /// </summary>
        public ILadVal Address { get { return address; } }
        /// <summary>
        /// 设置/获取占用通道输出掩膜。
        /// </summary>
        public uint ChannelMask { get { return channelmask; } set { _SetChannelMask(value); } }
        /// <summary>
        /// 获取参数列表。
        /// </summary>
        public IList<EPLSRParamsItem> Items { get { return items; } }
        /// <summary>
        /// 获取/设置阶段数。
        /// </summary>
        public int Phases { get { return items.Count; } set { _SetPhases(value); } }
        /// <summary>
        /// 获取PLS数目图走势。
        /// </summary>
        public MQuickTendencyPath Data_Number { get { return data_number; } }
        /// <summary>
        /// 获取PLS频率图走势。
        /// </summary>
        public MQuickTendencyPath Data_Freq { get { return data_freq; } }
        /// <summary>
        /// 获取加速时间图走势。
        /// </summary>
        public MQuickTendencyPath Data_Accel { get { return data_accel; } }

        ILadUnit parent;
        /// <summary>
        /// Set from the text of the unit's first slot in Load(ILadUnit) and copied by Load(ILadEx);
        /// the code rewrite in Save(ILadUnit) uses the called function's own name instead.
        /// </summary>
        string functionname;
        ILadVal address;
        uint channelmask;
        /// <summary>
        /// The DWord[n]=v; lines found in the function body, stored in the exact form
        /// Save(ILadUnit) writes them, so they are emitted again after the phase lines.
        /// </summary>
        string channelcode;
        /// <summary>
        /// False until Load(ILadUnit) has parsed the function body; Save(ILadUnit) does not
        /// regenerate code while it is false, so a table that was never read cannot replace the
        /// function.
        /// </summary>
        bool codeloaded;

        /// <summary>
        /// One entry per phase, in phase order; phase i maps to in[3i], in[3i+1] and in[3i+2] in
        /// the generated code.
        /// </summary>
        ObservableCollection<EPLSRParamsItem> items = new ObservableCollection<EPLSRParamsItem>();

        MQuickTendencyPath data_number = new MQuickTendencyPath();
        MQuickTendencyPath data_freq = new MQuickTendencyPath();
        MQuickTendencyPath data_accel = new MQuickTendencyPath();

        /// <summary>
        /// Set by LockTendencies and cleared by UnlockTendencies; while set, adding or removing
        /// items does not recompute the curves.
        /// </summary>
        bool _ignore_items_changed;
        /// <summary>
        /// The same lock for edits to a single item's Freq, Number or AccelTime.
        /// </summary>
        bool _ignore_property_changed;

        /// <summary>
        /// 设置Parent的具体实现。
        /// </summary>
        /// <param name="value"></param>
        protected virtual void _SetParent(ILadUnit value)
        {
            // Changing the parent does not recreate the address register made in the constructor.
            parent = value;
            // 通知属性变更。
            IvProp("Parent");
        }

        /// <summary>
        /// 设置ChannelMask的具体实现。
        /// </summary>
        /// <param name="value"></param>
        protected virtual void _SetChannelMask(UInt32 value)
        {
            // Raises PropertyChanged but does not recompute the curves, which do not depend on the
            // mask.
            channelmask = value;
            // 通知属性变更。
            IvProp("ChannelMask");
        }

        /// <summary>
        /// 设置阶段数的具体实现。
        /// </summary>
        /// <param name="value"></param>
        protected virtual void _SetPhases(int value)
        {
            // 忽略值。
            if (value < 0)
                return;
            // Values outside 0..1024 are dropped silently rather than clamped, so setting Phases
            // to 2000 leaves the count unchanged.
            if (value > 1024)
                return;
            // 相同值无效。
            if (items.Count == value)
                return;

            // 锁定走势变更。
            LockTendencies();

            // 增加内部队列数。
            while (items.Count < value)
                items.Add(new EPLSRParamsItem());
            // 减少内部队列数。
            while (items.Count > value)
                items.RemoveAt(items.Count - 1);

            // 解锁走势变更。
            UnlockTendencies();
        }

        /// <summary>
        /// 检查是否存在一个致命错误。
        /// </summary>
        public ILadExError GetError()
        {
            // Only the address register is checked; phase values are not validated here.
            if (address.Error != null)
                return new LadExError(address.Error.ToString());

            return null;
        }

        /// <summary>
        /// 创建一个新的拷贝。
        /// </summary>
        /// <param name="_parent"></param>
        /// <returns></returns>
        public ILadEx Clone(ILadUnit _parent)
        {
            // The copy is built against the new parent and then filled through Load(ILadEx), so it
            // gets its own item objects and its own address register whose text matches this one.
            EPLSRParams ret = new EPLSRParams(_parent);
            ret.Load(this);
            return ret;
        }

        /// <summary>
        /// 从另一个实例加载数据。
        /// 加载的数据将反映到这个对象。
        /// </summary>
        /// <param name="_that"></param>
        public void Load(ILadEx _that)
        {
            // Any other ILadEx type is ignored without error, leaving this instance unchanged.
            if (!(_that is EPLSRParams))
                return;
            EPLSRParams that = (EPLSRParams)_that;

            functionname = that.functionname;
            // Copies only the text of the address; the register object stays the one created for
            // this instance.
            Address.Text = that.Address.Text;
            ChannelMask = that.ChannelMask;
            channelcode = that.channelcode;
            // Carrying codeloaded over lets a copy of a loaded table rewrite the function in
            // Save(ILadUnit) without reading it first.
            codeloaded = that.codeloaded;

            // The lock keeps the Clear and each Add from recomputing the curves; UnlockTendencies
            // then recomputes once for the whole table.
            LockTendencies();
            {
                items.Clear();
                foreach (var item in that.Items)
                {
                    // New items are created instead of sharing the source's, so edits to the copy
                    // do not reach the original.
                    var newitem = new EPLSRParamsItem();
                    newitem.AccelTime = item.AccelTime;
                    newitem.Freq = item.Freq;
                    newitem.Number = item.Number;
                    items.Add(newitem);
                }
            }
            UnlockTendencies();
        }

        /// <summary>
        /// 保存到XML节点。
        /// </summary>
        public void Save(XElement xe)
        {
            // 存档是通过其他方式来保存XML代码。
        }

        /// <summary>
        /// 从XML节点加载。
        /// </summary>
        public void Load(XElement xe)
        {
            // 存档是通过其他方式来加载XML代码。
        }

        /// <summary>
        /// 保存到二进制流。
        /// </summary>
        public void Save(BinaryWriter bw)
        {
        }

        /// <summary>
        /// 从二进制流加载。
        /// </summary>
        public void Load(BinaryReader br)
        {
        }

        /// <summary>
        /// 开始保存大容量文件数据。
        /// 此操作将持续到调用FileSaver的ModuleEnd()时终止。
        /// </summary>
        /// <returns>提供用于访问数据的表示头指针。</returns>
        public int SaveFile()
        {
            // Writes no file data and returns -1; the table is stored only through the function
            // code handled by Save(ILadUnit).
            return -1;
        }

        /// <summary>
        /// 开始读取大容量文件数据。
        /// 此操作将持续到调用FileLoader的ModuleEnd()时终止。
        /// </summary>
        /// <param name="lpheader">使用SaveFile()保存的表示头指针。
        /// 如果没有先前的SaveFile()操作，此参数将为0。</param>
        public void LoadFile(int lpheader)
        {
        }

        /// <summary>
        /// 保存到工程数据组。
        /// </summary>
        public void Save(ICommProjectData data)
        {
        }

        /// <summary>
        /// 从工程数据组加载。
        /// </summary>
        public void Load(ICommProjectData data)
        {
        }

        /// <summary>
        /// 保存到CSV文件。
        /// </summary>
        public void Save(CsvWriter cw)
        {
        }

        /// <summary>
        /// 从CSV文件加载。
        /// </summary>
        public void Load(CsvReader cr)
        {
        }

        /// <summary>
        /// Writes the address back into the unit's second slot. Once the table has been loaded, it
        /// rebuilds the called function's text from the table and replaces it in its function
        /// block. The generated body holds in[3i]=AccelTime, in[3i+1]=Freq and in[3i+2]=Number for
        /// each phase, each followed by a localized comment, and then the saved DWord lines. A
        /// missing project, call type, function or block stops the save silently after the address
        /// has been written.
        /// </summary>
        public void Save(ILadUnit unit)
        {
            // 还原地址。
            if (unit == null) return;
            if (unit.Count > 1)
                unit[1].Text = Address.Text;

            if (!codeloaded) return;

            // 链接部件。
            var pro = unit.Parent?.Parent?.Parent;
            // The project three levels up is only checked for presence here; Load(ILadUnit) also
            // reads its device.
            if (pro == null) return;
            var typem = unit.Type as ILadUnitTypeCallM;
            if (typem == null) return;
            var func = typem.Func;
            if (func == null) return;
            var fb = func.Parent;
            if (fb == null) return;

            // 重新加载函数。

            func = fb.FirstOrDefault((_func) =>
            {
                return _func.Name == func.Name;
            });
            if (func == null) return;

            var newcode = new StringBuilder();
            // For a function named F and the default AttrName this gives the line [EPLSRParams]
            // followed by void F(DWORD in).
            newcode.Append(string.Format("[{1}]\nvoid {0}(DWORD in)\n", func.Name, AttrName));
            newcode.Append("{\n");
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Example: phase 2 (i = 1) with AccelTime 100 writes in[3]=100; followed by the
                // localized text for phase 2.
                newcode.Append(string.Format("\tin[{0}]={1}; //", i * 3, item.AccelTime));
                newcode.Append(string.Format(Draverio.Common.Properties.Resources.Format_PulseAccelTime_0Phase, i + 1));
                newcode.Append("\n");
                newcode.Append(string.Format("\tin[{0}]={1}; //", i * 3 + 1, item.Freq));
                newcode.Append(string.Format(Draverio.Common.Properties.Resources.Format_PulseHighestFreq_0Phase, i + 1));
                newcode.Append("\n");
                newcode.Append(string.Format("\tin[{0}]={1};//", i * 3 + 2, item.Number));
                newcode.Append(string.Format(Draverio.Common.Properties.Resources.Format_PulseNumber_0Phase, i + 1));
                newcode.Append("\n");
            }
            // The channel entries are written back as they were read, so the mask survives the
            // save and the function keeps its register values.
            newcode.Append(channelcode);
            newcode.Append("}\n");

            // The swap runs through the main window dispatcher. It keeps the text before AttrIndex
            // and the text from Index + Length onward, putting the new function text between them,
            // and then every function view reloads its code.
            App.MW.DispatcherInvoke(() =>
            {
                fb.Code = string.Format("{0}{1}{2}",
                    fb.Code.SafeSub(0, func.AttrIndex), newcode,
                    fb.Code.SafeSub(func.Index + func.Length));
                App.FV.ForEach((_fv) =>
                {
                    _fv.CodeReload();
                });
            });
            // The block is then marked modified and a CodeChanged event is raised for it.
            App.MC.Pro.NoticeModifyFbkTiny(fb);
            App.MW.IvFbk(fb, Enum_IFuncBlockEvent.CodeChanged);
        }

        /// <summary>
        /// Reads the function name and address from the unit, then parses the called function's
        /// body to rebuild the phase table, channel mask and channel lines. Name and address are
        /// updated even when the function cannot be found, but codeloaded is set only after the
        /// body has been parsed.
        /// </summary>
        public void Load(ILadUnit unit)
        {
            // 更新函数名。
            if (unit == null) return;
            if (unit.Count > 0)
                functionname = unit[0].Text;
            // 载入地址。
            if (unit.Count > 1 && unit[1].Error == null)
                Address.Text = unit[1].Text;

            // 链接部件。
            var pro = unit.Parent?.Parent?.Parent;
            if (pro == null) return;
            var typem = unit.Type as ILadUnitTypeCallM;
            if (typem == null) return;
            var func = typem.Func;
            if (func == null) return;
            var fb = func.Parent;
            if (fb == null) return;

            // 重新加载函数。

            func = fb.FirstOrDefault((_func) =>
            {
                return _func.Name == func.Name;
            });
            if (func == null) return;
            ICodeTree tree = null;
            // The body is the first left-brace node that lies wholly inside the function's span;
            // its children are the nodes scanned below.
            foreach (var _tree in fb.Tree)
            {
                if (_tree?.Pair?.E != Enum_CodeTreePair.Bracket_LeftBrace) continue;
                if (_tree.Index < func.Index || _tree.Index + _tree.Length > func.Index + func.Length) continue;
                tree = _tree;
                break;
            }
            if (tree == null) return;

            ICodeTree var, varfmt, byte0;
            int varindex;
            IList<char> fccache;

            // var tracks the last left-bracket node, varfmt the BLMV_LMV node after it and byte0
            // the Type_DWord_03 node after that; varindex is the bracket's position among the
            // body's nodes.
            var = varfmt = byte0 = null;
            varindex = -1;
            // The code is copied once to a char list, which the Cut helpers below take as the text
            // to cut from.
            fccache = fb.Code.ToList();

            LockTendencies();
            {
                // Table, mask and channel lines are reset first, so entries absent from the code
                // leave no old values behind.
                items.Clear();
                ChannelMask = 0;
                channelcode = string.Empty;
                for (int i = 0; i < tree.Count; i++)
                {
                    var item = tree[i];

                    switch (item?.Format?.E)
                    {
                        case Enum_CodeTreeFormat.Type_DWord_03:
                            byte0 = item;
                            break;
                        // A BLMV_LMV node clears byte0, so a value is only taken when the
                        // Type_DWord_03 node comes after it.
                        case Enum_CodeTreeFormat.BLMV_LMV:
                            varfmt = item;
                            byte0 = null;
                            break;
                    }

                    // Each new left square bracket restarts the match, discarding any partial
                    // match from an earlier bracket.
                    if (item?.Pair?.E == Enum_CodeTreePair.Bracket_LeftSquare)
                    {
                        varindex = i;
                        var = item;
                        varfmt = null;
                        byte0 = null;
                    }

                    // A statement is decoded only when a bracket, then a BLMV_LMV node, then a
                    // Type_DWord_03 node have been seen. The text before the bracket becomes the
                    // format, the number inside it the index, and the text between the last two
                    // nodes the value.
                    if (var != null && varfmt != null && byte0 != null)
                    {
                        // 获取中括号之前的代码内容。
                        var format = tree.CutLeft(fccache, varindex);
                        // 获取中括号的内容。
                        var index_str = var.CutIn(fccache);
                        // 获取括号在等号右侧的内容(右侧的具体值)。
                        var value_str = tree.Cut(fccache, varfmt.Index + 1, byte0.Index - 1);

                        // 输出。
                        int index = 0, value = 0;
                        // If either number fails to parse, the partial match is kept, and later
                        // nodes may complete or replace it.
                        if (int.TryParse(index_str, out index) &&
                            int.TryParse(value_str, out value))
                        {
                            if (format == "DWord")
                            {
                                // Only indexes 8092 to 8191 count as channel entries:
                                // DWord[8094]=1 sets bit 2, adding 4 to the mask, and is
                                // re-emitted as a DWord line. Other DWord indexes are ignored.
                                if (index >= 8092 && index <= 8191)
                                {
                                    int bit = index - 8092;
                                    ChannelMask |= (1u << bit);
                                    channelcode += string.Format("\tDWord[{0}]={1};\n", index, value);
                                }
                            }
                            else
                            {
                                // Any other name is treated as the phase array: the table grows to
                                // cover index / 3, and index % 3 picks the field. For in[7]=500,
                                // three phases are made to exist and phase 3's Freq is set (7 / 3
                                // = 2, 7 % 3 = 1); fields with no entry stay zero.
                                while (items.Count <= index / 3)
                                    items.Add(new EPLSRParamsItem());
                                switch (index % 3)
                                {
                                    case 0:
                                        items[index / 3].AccelTime = value;
                                        break;
                                    case 1:
                                        items[index / 3].Freq = value;
                                        break;
                                    case 2:
                                        items[index / 3].Number = value;
                                        break;
                                }
                            }

                            // After a decoded statement the state is cleared, so the next
                            // assignment starts a fresh match.
                            var = null;
                            byte0 = null;
                            varfmt = null;
                            varindex = -1;
                        }
                    }
                }
            }
            // Without any channel entry, all pulse outputs of the device are assumed: with
            // PulseCount 4 the mask becomes (1 << 4) - 1 = 15.
            if (ChannelMask == 0)
            {
                var dev = pro.Device;
                if (dev != null)
                    ChannelMask |= (1u << dev.PulseCount) - 1;
            }
            UnlockTendencies();
            // Set only after a body was parsed, so Save(ILadUnit) may now rewrite the function.
            codeloaded = true;
        }

        /// <summary>
        /// 创建一个GUI对象。
        /// </summary>
        /// <returns></returns>
        public ILadExView CreateView()
        {
            return new EPLSRParamsView();
        }

        /// <summary>
        /// 判断是否可以被这个视图编辑。
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public bool CanEdit(ILadExView view)
        {
            // Only this element's own view type may edit it.
            if ((view as EPLSRParamsView) != null)
                return true;

            return false;
        }

        /// <summary>
        /// 枚举数个LadVal实例。
        /// </summary>
        /// <param name="action"></param>
        public void ForEachLadVal(Action<ILadVal> action)
        {
            // The address register is the only ladder value this element exposes.
            if (action != null)
                action(address);
        }

        /// <summary>
        /// 通知元件工程信息变更。
        /// 当工程配置信息变更时，工程内的元件将收到此通知。
        /// </summary>
        public void NoticeDeviceChanged()
        {
        }

        /// <summary>
        /// 从函数块中获取代码。
        /// </summary>
        /// <returns></returns>
        public ILadExTree GetTree()
        {
            // Returns a fixed tree named PLSR with no content, independent of the table.
            return new LadExTree("PLSR", null);
        }

        /// <summary>
        /// 将代码写入函数块。
        /// </summary>
        /// <param name="tree"></param>
        public void Load(ILadExTree tree)
        {
        }

        /// <summary>
        /// 更新走势。
        /// </summary>
        public void UpdateTendencies()
        {
            // Each phase ramps linearly from the previous phase's frequency to its own over
            // AccelTime, then holds that frequency for its remaining pulses. The ramp appears in
            // 64 sub-steps on the number curve, as one straight segment on the frequency curve and
            // as a constant height on the acceleration curve.
            const int step = 64;

            int last_freq = 0;
            double acc_num = 0.0;
            double acc_time = 0.0;
            data_number.Clear();
            data_freq.Clear();
            data_accel.Clear();

            // All three curves start at the origin, so the first phase ramps up from frequency 0.
            data_number.Add(new Point(0, 0));
            data_freq.Add(new Point(0, 0));
            data_accel.Add(new Point(0, 0));

            data_number.Foreground = Brushes.Black;
            data_freq.Foreground = Brushes.Black;
            data_accel.Foreground = Brushes.Black;

            foreach (var item in items)
            {
                int freq = item.Freq;

                // 先算出加速阶段的加速度和点数。
                double acc2_num = (freq + last_freq) * item.AccelTime / 2000.0;
                // Ramp pulses are the trapezoid area (freq + last_freq) / 2 * AccelTime / 1000,
                // and the slope is the frequency change per AccelTime scaled by 1000. Example:
                // last_freq 0, Freq 1000 and AccelTime 100 give 50 pulses and a slope of 10000.
                double freq2 = (double)(freq - last_freq) / item.AccelTime * 1000.0;

                // The slope is plotted at the start of the ramp and again at its end, forming a
                // flat step.
                data_accel.Add(new Point(acc_time, freq2));

                for (int a = 1; a < step; a++)
                {
                    // Sub-step a covers a/64 of the ramp; the pulses so far are the trapezoid from
                    // last_freq to the interpolated frequency fr over time t.
                    double t = (item.AccelTime * a / (double)step);
                    double ac_time = acc_time + t;
                    double fr = last_freq + (freq - last_freq) * (double)a / step;
                    double no = acc_num + (fr + last_freq) * t / 2000.0;

                    data_number.Add(new Point(ac_time, no));
                }

                acc_num += acc2_num;
                acc_time += item.AccelTime;

                data_number.Add(new Point(acc_time, acc_num));
                data_freq.Add(new Point(acc_time, freq));
                data_accel.Add(new Point(acc_time, freq2));

                // 再算出匀速阶段的耗时和点数。
                double num = Math.Max(0, item.Number - acc2_num);
                // The plateau emits the pulses left after the ramp, never fewer than zero, and
                // lasts as long as GetPlatTime gives. Continuing the example, Number 550 leaves
                // 500 pulses, lasting (550 * 1000 - 1000 * 100 * 0.5) / 1000 = 500.
                double last_acc_time = acc_time;
                // The acceleration drops to zero 0.001 after the ramp ends, giving a near-vertical
                // edge.
                data_accel.Add(new Point(acc_time + 0.001, 0));

                acc_num += num;
                acc_time += item.GetPlatTime(item.AccelTime, last_freq);

                data_number.Add(new Point(acc_time, acc_num));
                data_freq.Add(new Point(acc_time, freq));

                // A closing zero point 0.001 before the plateau ends is added only when the
                // plateau is longer than 0.002, so short or empty plateaus get no points out of
                // time order.
                if (acc_time - last_acc_time > 0.002)
                {
                    // 掐头去尾。
                    data_accel.Add(new Point(acc_time - 0.001, 0));
                }

                // The next phase ramps from this phase's frequency.
                last_freq = freq;
            }

            // Listeners are told once, after all three curves are rebuilt.
            IvTend();
        }

        /// <summary>
        /// 锁定走势变更，即使集合内容发生吕更改，也会等待解除锁定后才进行走势变更。
        /// </summary>
        public void LockTendencies()
        {
            // Locks do not nest: a single UnlockTendencies clears both flags, however many
            // LockTendencies calls came before.
            _ignore_items_changed = true;
            _ignore_property_changed = true;
        }

        /// <summary>
        /// 解除锁定走势变更。
        /// </summary>
        public void UnlockTendencies()
        {
            _ignore_items_changed = false;
            _ignore_property_changed = false;
            // Recomputes even when nothing changed while locked.
            UpdateTendencies();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler TendenciesChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        protected void IvTend()
        {
            TendenciesChanged?.Invoke(this, new EventArgs());
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed items are unhooked and added ones hooked, so edits to items that leave the
            // list through a removal stop driving recomputation.
            if (e.OldItems != null)
                foreach (EPLSRParamsItem item in e.OldItems)
                    item.PropertyChanged -= Item_PropertyChanged;
            if (e.NewItems != null)
                foreach (EPLSRParamsItem item in e.NewItems)
                    item.PropertyChanged += Item_PropertyChanged;

            // Hooks are rewired even while locked; only the recompute is skipped.
            if (!_ignore_items_changed)
                UpdateTendencies();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_ignore_property_changed)
                return;

            UpdateTendencies();
        }
    }

    /// <summary>
    /// One phase of the table. Setters raise PropertyChanged on every assignment, even with an
    /// unchanged value, and do not check the fixed Minimum and Maximum bounds.
    /// </summary>
    public class EPLSRParamsItem : INotifyPropertyChanged
    {
        public int Freq
        {
            get { return freq; }
            set
            {
                freq = value;
                IvProp("Freq");
            }
        }

        /// <summary>
        /// The Abs properties give magnitudes, which GetPlatTime works on.
        /// </summary>
        public int AbsFreq
        {
            get { return Math.Abs(Freq); }
        }

        public int FreqMinimum
        {
            get { return 0; }
        }

        public int FreqMaximum
        {
            get { return int.MaxValue; }
        }

        public int Number
        {
            get { return number; }
            set
            {
                number = value;
                IvProp("Number");
            }
        }

        public int NumberMinimum
        {
            get { return 0; }
        }

        public int NumberMaximum
        {
            get { return int.MaxValue; }
        }

        public int AbsNumber
        {
            get { return Math.Abs(Number); }
        }

        public int AccelTime
        {
            get { return acceltime; }
            set
            {
                acceltime = value;
                IvProp("AccelTime");
            }
        }

        public int AbsAccelTime
        {
            get { return Math.Abs(AccelTime); }
        }

        public int AccelTimeMinimum
        {
            get { return 0; }
        }

        public int AccelTimeMaximum
        {
            get { return 50000; }
        }

        /// <summary>
        /// 获取内定的平稳运行通知。
        /// </summary>
        /// <param name="ac_time">加速时间。</param>
        /// <param name="last_freq">前段最高频率。</param>
        /// <returns></returns>
        public double GetPlatTime(int ac_time, int last_freq)
        {
            // Plateau time is (pulses * 1000 minus ramp pulses * 1000) / frequency, where the ramp
            // pulses use last_freq and this item's AccelTime. Zero frequency gives 0, and a ramp
            // that covers all pulses gives 0 instead of a negative time.
            return Math.Max(0,
                (AbsFreq == 0 ? 0 :
                (AbsNumber * 1000.0 - (last_freq + AbsFreq) * AbsAccelTime * 0.5) / AbsFreq
                ));
        }

        int freq;
        int number;
        int acceltime;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
