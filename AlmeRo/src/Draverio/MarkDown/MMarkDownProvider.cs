/*
 * Builds the content of help documents for PLC programs in two ways. GetExcel turns an argument
 * array into a flat, row-major list of Markdown table cells and reports the column and data-row
 * counts through its out parameters. It covers either the operands of one instruction or a range
 * of per-axis pulse registers. GetLadView, GetFbdView and GetStlView load an MMDProg into the
 * context returned by HelpPro.AddLad() through SetupProg, convert its networks with _Convert where
 * needed, and print them into a WPF Section. SetupProg has to run before conversion and printing,
 * because it discards whatever networks the context held before. The static UseMcRegister flag
 * decides whether registers flagged IsMC appear in the instruction table.
 */
namespace Draverio.MarkDown
{
    using Draverio.Common.Converters.Objects;
    using Draverio.Common.Programs.Converts.Logics;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.Values;
    using Draverio.Core.Programs.Converts.Logics;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Programs.STLs;
    using Draverio.Core.Programs.Values;
    using Draverio.MarkDown.Core;
    using Draverio.MarkDown.FBDs;
    using Draverio.MarkDown.LADs;
    using Draverio.Printers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// MarkDown帮助文件的提供者类。
    /// </summary>
    public class MMarkDownProvider : IMMarkDownProvider
    {
        /// <summary>
        /// 指定使用PLC的物理寄存器。
        /// </summary>
        public static bool UseMcRegister = false;
        /// <summary>
        /// 指定注释的前景色。
        /// </summary>
        public static Brush Foreground_Comment = new SolidColorBrush(Color.FromArgb(255, 0, 128, 0));

        /// <summary>
        /// 获取生成Excel格式所需要的巨量数据。
        /// </summary>
        /// <param name="args">文档提供的各项参数。</param>
        /// <param name="width">输出的数据宽度。</param>
        /// <param name="height">输出的数据长度。</param>
        /// <returns>Excel格式所需要的数据。</returns>
        public string[] GetExcel(string[] args, out int width, out int height)
        {
            // Both outs start at zero, so every early exit and every unmatched key reports an
            // empty 0 by 0 table.
            width = 0;
            height = 0;

            // An empty argument array gives null, not an empty array, so callers must handle both
            // null and a zero-length result.
            if (args.Length == 0)
            {
                return null;
            }

            // Cells are added row by row, width entries per row: first the captions, then the
            // Markdown alignment row, then height data rows. The total is width*(height+2); for
            // example, an instruction with 3 operands gives 4*(3+2)=20 strings.
            var _li = new List<string>();

            switch (args[0])
            {
                case "INST":
                    // INST with no instruction name returns null, while the PULSE branch below
                    // returns an empty array when arguments are short.
                    if (args.Length < 2)
                    {
                        return null;
                    }

                    #region
                    // args[1] is the instruction text; a name that LadUnitType.Parse cannot
                    // resolve returns null.
                    var _type = LadUnitType.Parse(args[1]);
                    if (_type == null)
                    {
                        return null;
                    }

                    // The table is read from a new instance made from the parsed kind, after
                    // InvalidateArguments and V3GetReal have run on it. Count and every operand
                    // entry below come from this instance, so these calls must stay ahead of the
                    // loop.
                    _type = new LadUnitType(_type.E);
                    _type.InvalidateArguments();
                    _type.V3GetReal();

                    width = 4;
                    height = _type.Count;
                    _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_InputOutput);
                    _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_DataType);
                    _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_HandledValue);
                    _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Description);
                    // In the Markdown alignment row, colons on both sides center the first two
                    // columns, and the last two keep the default alignment.
                    _li.Add(":--------:");
                    _li.Add(":--------:");
                    _li.Add("------------------------");
                    _li.Add("----------------");
                    for (int i = 0; i < _type.Count; i++)
                    {
                        // Each operand is cast to LadValType, so an entry of any other type throws
                        // InvalidCastException.
                        var _val = (LadValType)_type[i];
                        // Base register names are grouped by access kind into sets, so a base that
                        // occurs in several sample inputs is listed once per group.
                        var _normals = new HashSet<string>();
                        var _bitwords = new HashSet<string>();
                        var _wordbits = new HashSet<string>();
                        var _locals = new HashSet<string>();

                        // InstanceInputs is a list of lists of operand texts; each text is
                        // analysed on its own by ValAna to find its base register type and access
                        // kind.
                        foreach (IList<string> _inputs in _val.InstanceInputs)
                        {
                            foreach (string _input in _inputs)
                            {
                                var _ana = new ValAna(null, _input);
                                // Inputs with no recognisable base, or a NULL base, add nothing to
                                // the cell.
                                if (_ana.Bas == null || _ana.Bas.E == Enum_IValBaseType.NULL)
                                {
                                    continue;
                                }

                                // Bases flagged IsMC are listed only when the static UseMcRegister
                                // is true, and it defaults to false.
                                if (_ana.Bas.IsMC && !UseMcRegister)
                                {
                                    continue;
                                }

                                string _bas = _ana.Bas.E.ToString();
                                // Acc may be null; the null-conditional then yields null, which
                                // falls to default and counts the base as a normal access.
                                switch (_ana.Acc?.E)
                                {
                                    case Enum_IValAccessType.IsBitWord:
                                        _bitwords.Add(_bas);
                                        break;
                                    case Enum_IValAccessType.IsWordBit:
                                        _wordbits.Add(_bas);
                                        break;
                                    case Enum_IValAccessType.Local:
                                        _locals.Add(_bas);
                                        break;
                                    default:
                                        _normals.Add(_bas);
                                        break;
                                }
                            }
                        }

                        // The cell joins normal bases with "/", then appends each special group as
                        // its resource text, the joined names and ")", with ", " between parts.
                        // For example, normals {X, Y} and bit-word {D} give "X/Y, " +
                        // MarkDown_BitWord + "D)". It stays empty when nothing was collected.
                        var _sb = new StringBuilder();
                        if (_normals.Count > 0)
                        {
                            _sb.Append(string.Join("/", _normals));
                        }

                        if (_bitwords.Count > 0)
                        {
                            if (_sb.Length > 0)
                            {
                                _sb.Append(", ");
                            }

                            _sb.Append(Draverio.Common.Properties.Resources.MarkDown_BitWord);
                            _sb.Append(string.Join("/", _bitwords));
                            _sb.Append(")");
                        }

                        if (_wordbits.Count > 0)
                        {
                            if (_sb.Length > 0)
                            {
                                _sb.Append(", ");
                            }

                            _sb.Append(Draverio.Common.Properties.Resources.MarkDown_WordBit);
                            _sb.Append(string.Join("/", _wordbits));
                            _sb.Append(")");
                        }

                        if (_locals.Count > 0)
                        {
                            if (_sb.Length > 0)
                            {
                                _sb.Append(", ");
                            }

                            _sb.Append(Draverio.Common.Properties.Resources.MarkDown_Local);
                            _sb.Append(string.Join("/", _locals));
                            _sb.Append(")");
                        }

                        // Each operand adds four cells in caption order: name, data type text,
                        // accepted registers, and description (an empty string when there is
                        // none).
                        _li.Add(_val.Name);
                        _li.Add(_val.Dat.ToExcelString());
                        _li.Add(_sb.ToString());
                        _li.Add(_val.Description?.ToString() ?? string.Empty);
                    }
                    #endregion

                    break;
                // PULSE tables take args[1] as the register family, args[2] as the first axis
                // index and args[3] as the number of axes.
                case "PULSE":
                    // Too few arguments break out and return an empty array with width and height
                    // still 0.
                    if (args.Length < 2)
                    {
                        break;
                    }

                    switch (args[1])
                    {
                        // Every PULSE sub-case below has the same shape and differs only in
                        // register letter and base number, so a change to the table layout has to
                        // be repeated in each case.
                        case "PulseDirection":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area = 0;
                            int _address = 0;
                            // int.TryParse sets its out value to 0 on failure, so text that does
                            // not parse acts as 0. A count of 0 yields only the two header rows,
                            // with width 2 and height 0.
                            int.TryParse(args[2], out _area);
                            int.TryParse(args[3], out _address);

                            width = 2;
                            // The height is the axis count, not the end index, so it matches the
                            // number of rows the loop adds whatever the start is.
                            height = _address;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            // Row i pairs register base+i with the Y output obtained from
                            // QConverters.SXY.ToSource(i). For example, start 2 and count 3 give
                            // M8104, M8105 and M8106, paired with the conversions of 2, 3 and 4.
                            for (int i = _area; i < _area + _address; i++)
                            {
                                _li.Add(string.Format("M{0}", 8102 + i));   ////每个轴的运行方向（M）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout as PulseDirection, with M registers counted from 8134.
                        case "PulseIsOutput":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area1 = 0;
                            int _address1 = 0;
                            int.TryParse(args[2], out _area1);
                            int.TryParse(args[3], out _address1);

                            width = 2;
                            height = _address1;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area1; i < _area1 + _address1; i++)
                            {
                                _li.Add(string.Format("M{0}", 8134 + i));   ////所有轴的输出标志（M）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, but each axis uses two consecutive D words, so the base
                        // advances by 2 per axis.
                        case "PulseCount":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area2 = 0;
                            int _address2 = 0;
                            int.TryParse(args[2], out _area2);
                            int.TryParse(args[3], out _address2);

                            width = 2;
                            height = _address2;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area2; i < _area2 + _address2; i++)
                            {
                                // The index is doubled for the pair: axis 0 gives "D8140(D8141)"
                                // and axis 1 gives "D8142(D8143)".
                                _li.Add(string.Format("D{0}(D{1})", 8140 + i * 2,8141+i*2));   ////用户脉冲数（D）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with one M register per axis counted from 8118.
                        case "PulseCountOverflow":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area3 = 0;
                            int _address3 = 0;
                            int.TryParse(args[2], out _area3);
                            int.TryParse(args[3], out _address3);

                            width = 2;
                            height = _address3;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area3; i < _area3 + _address3; i++)
                            {
                                _li.Add(string.Format("M{0}", 8118 + i));   ////每个轴的发送脉冲数是否超出计数范围标志（M）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with one D register per axis counted from 8124.
                        case "PulseCurrentPhase":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area4 = 0;
                            int _address4 = 0;
                            int.TryParse(args[2], out _area4);
                            int.TryParse(args[3], out _address4);

                            width = 2;
                            height = _address4;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area4; i < _area4 + _address4; i++)
                            {
                                _li.Add(string.Format("D{0}", 8124 + i));   ////当前加速阶段编号（D）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with one D register per axis counted from 8108.
                        case "PulseErrorPhase":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area5 = 0;
                            int _address5 = 0;
                            int.TryParse(args[2], out _area5);
                            int.TryParse(args[3], out _address5);

                            width = 2;
                            height = _address5;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area5; i < _area5 + _address5; i++)
                            {
                                _li.Add(string.Format("D{0}", 8108 + i));   ////出错时的加速阶段编号（D）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with one M register per axis counted from 8070.
                        case "PulseIgnoreError":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area6 = 0;
                            int _address6 = 0;
                            int.TryParse(args[2], out _area6);
                            int.TryParse(args[3], out _address6);

                            width = 2;
                            height = _address6;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area6; i < _area6 + _address6; i++)
                            {
                                _li.Add(string.Format("M{0}", 8070 + i));   ////每个轴的脉冲输出阶段的M通道4的ON/OFF状态（M）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with one D register per axis counted from 8092.
                        case "PulseAccerelateTime":
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area7 = 0;
                            int _address7 = 0;
                            int.TryParse(args[2], out _area7);
                            int.TryParse(args[3], out _address7);

                            width = 2;
                            height = _address7;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area7; i < _area7 + _address7; i++)
                            {
                                _li.Add(string.Format("D{0}", 8092 + i));   ////加速变化间隔时间（D）
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // Same layout, with M registers counted from 8144, still paired with Y
                        // outputs under the pulse-output caption.
                        case "PlaneSystemIsOutput"://（电压不足，电池错误，电池电压下降的状态）
                            #region
                            if (args.Length < 4)
                            {
                                break;
                            }

                            int _area9 = 0;
                            int _address9 = 0;
                            int.TryParse(args[2], out _area9);
                            int.TryParse(args[3], out _address9);

                            width = 2;
                            height = _address9;
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_Register);
                            _li.Add(Draverio.Common.Properties.Resources.HelpExcel_Caption_PulseOutput);
                            _li.Add("--------------");
                            _li.Add("--------------");
                            for (int i = _area9; i < _area9 + _address9; i++)
                            {
                                _li.Add(string.Format("M{0}", 8144 + i));   ////电压不足，电池错误，电池电压下降的状态
                                _li.Add(string.Format("Y{0}", QConverters.SXY.ToSource(i)));
                            }
                            #endregion

                            break;
                        // An unknown family leaves the list empty and both sizes at 0.
                        default:
                            break;
                    }

                    break;
            }

            // An unknown args[0] also reaches this line and returns an empty array.
            return _li.ToArray();
        }
        /// <summary>
        /// 获取梯形图视图。
        /// </summary>
        /// <param name="prog">当前绑定的程序。</param>
        /// <param name="attribute">当前目标文档的特性。</param>
        /// <returns>梯形图视图的网络块块。</returns>
        public Block GetLadView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            // SetupProg fills this context with the program as STL networks, and each one is
            // converted to ladder form before printing.
            var _ctx = Draverio.Common.App.MC.HelpPro.AddLad();

            this.SetupProg(_ctx, prog);

            using (var _core = new LogicCore(_ctx))
            {
                // The context is switched to ladder before the per-network conversion, and the
                // LogicCore is disposed when the using block ends, before any printing starts.
                _ctx.ProgType = Enum_ProgramType.Lad;
                for (int i = 0; i < _ctx.Count; i++)
                {
                    var _net = _ctx[i];
                    // The result of _Convert is not checked here. A network that fails keeps its
                    // STL type and has LogicError set, and it is still printed.
                    this._Convert(_core, _net, Enum_ProgramType.Lad, true);
                }
            }

            // Help images use a 10000 by 10000 page. PrinterMaps documents switch to the
            // PrinterToPage style on a 507 by 778 page.
            Enum_MMDLadStyle _style = Enum_MMDLadStyle.HelpDocumentImage;
            Size _propsize = new Size(10000, 10000);
            if (attribute == Enum_MMarkDownAttributes.PrinterMaps)
            {
                _style = Enum_MMDLadStyle.PrinterToPage;
                _propsize = new System.Windows.Size(507, 778);
            }

            // Page layout starts from the first network. SetupProg always leaves at least one
            // network, so index 0 exists even for an empty program.
            var _pl = new MMDLadPageContext(_propsize, _ctx[0], 0, -1) { Style = _style };
            
            var _sec = new Section();
            var _pr = new Printer();
            // The printer writes its blocks straight into the section's Blocks collection, and the
            // section is returned as a single Block.
            _pr.PrintOne(_sec.Blocks, _ctx, _pl);

            return _sec;
        }
        /// <summary>
        /// 获取STL视图。
        /// </summary>
        /// <param name="prog">当前绑定的程序。</param>
        /// <param name="attribute">当前目标文档的特性。</param>
        /// <returns>STL视图的网络块块。</returns>
        public Block GetStlView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            // No conversion runs for STL, because SetupProg already stores every network in STL
            // form.
            var _ctx = Draverio.Common.App.MC.HelpPro.AddLad();

            this.SetupProg(_ctx, prog);

            // The section has no left margin and a margin of 2 on the other sides.
            var _sec = new Section() { Margin = new Thickness(0, 2, 2, 2) };

            var _pr = new Printer();
            // The STL side of the context is printed together with the source program.
            _pr.PrintOne(_sec.Blocks, _ctx.Stl, prog);

            return _sec;
        }
        /// <summary>
        /// 获取FBD视图。
        /// </summary>
        /// <param name="prog">当前绑定的程序。</param>
        /// <param name="attribute">当前目标文档的特性。</param>
        /// <returns>FBD视图的网络块块。</returns>
        public Block GetFbdView(MMDProg prog, Enum_MMarkDownAttributes attribute)
        {
            var _ctx = Draverio.Common.App.MC.HelpPro.AddLad();

            this.SetupProg(_ctx, prog);

            // Same flow as GetLadView, except that each network is converted to FBD and the
            // context type is set to Fbd.
            using (var _core = new LogicCore(_ctx))
            {
                _ctx.ProgType = Enum_ProgramType.Fbd;
                for (int i = 0; i < _ctx.Count; i++)
                {
                    var _net = _ctx[i];
                    this._Convert(_core, _net, Enum_ProgramType.Fbd, true);
                }
            }

            Enum_MMDFbdStyle _style = Enum_MMDFbdStyle.HelpDocumentImage;
            Size _propsize = new Size(10000, 10000);
            if (attribute == Enum_MMarkDownAttributes.PrinterMaps)
            {
                _style = Enum_MMDFbdStyle.PrinterToPage;
                _propsize = new System.Windows.Size(507, 778);
            }

            // The FBD page context starts from the first FBD network, which exists because
            // SetupProg keeps at least one network.
            var _pl = new MMDFbdPageContext(_propsize, _ctx.Fbd[0], 0, -1) { Style = _style };
            
            var _sec = new Section();
            var _pr = new Printer();
            _pr.PrintOne(_sec.Blocks, _ctx.Fbd, _pl);

            return _sec;
        }

        /// <summary>
        /// 安装相关绑定的程序。
        /// </summary>
        /// <param name="_lad">绑定的梯形图上下文。</param>
        /// <param name="prog">当前绑定的程序。</param>
        protected void SetupProg(ILad _lad, MMDProg prog)
        {
            // The context is cast to the concrete Lad type, so any other ILad implementation
            // throws InvalidCastException.
            var _ctx = (Lad)_lad;

            // Existing networks are disposed, then removed, so nothing from a previously loaded
            // program stays in the shared context.
            foreach (LadNet i in _ctx.Nets)
            {
                i.Dispose();
            }
            _ctx.Nets.Clear();
            foreach (var i in prog.Nets)
            {
                // Each program network becomes a new STL-mode network with a cleared STL body. Its
                // ID is the count before adding, so IDs run 0, 1, 2 and so on.
                var _net = new LadNet(_ctx);

                var _stl = _net.StlNet;
                _stl.Clear();
                _net.ProgType = Enum_ProgramType.Stl;
                _net.ID = _ctx.Count;
                _ctx.Nets.Add(_net);

                foreach (MMDProgInst j in i.Items)
                {
                    StlUnitType _type = null;

                    // An instruction with no items becomes a NULL unit. Otherwise the first item
                    // is parsed as the instruction text, and the remaining items are operands.
                    if (j.Items.Count() == 0)
                    {
                        _type = StlUnitType.Get(Enum_IStlUnitType.NULL);
                    }
                    else
                    {
                        _type = StlUnitType.Parse(j.Items[0]);
                    }

                    // Instruction text that StlUnitType.Parse cannot resolve is skipped without a
                    // trace, and that network simply has one line fewer.
                    if (_type != null)
                    {
                        // The logic value is captured from the parsed type before _type may be
                        // replaced, and ToLogic then applies it to the created unit.
                        var _v = _type.Logic;
                        // When the STL type has a ladder counterpart, _type is replaced by the
                        // StlType of a fresh ladder type, after the same InvalidateArguments and
                        // V3GetReal calls used in GetExcel.
                        if (_type.LadType != null)
                        {
                            var _toladt = new LadUnitType(_type.LadType.E);
                            _toladt.InvalidateArguments();
                            _toladt.V3GetReal();
                            _type = (StlUnitType)_toladt.StlType;
                        }

                        var _inst = StlUnit.Create(_stl, _type);
                        _inst.ToLogic(_v);

                        _stl.Add(_inst);

                        // Operand slot k takes item k+1, and the copy stops at whichever runs out
                        // first. For example, items ["LD","X0"] against a unit with two slots fill
                        // slot 0 with "X0" and leave slot 1 as it was created.
                        for (int k = 0; k < _inst.Count; k++)                    //由于操作数变成了模糊输入框，故仍然使用带默认值的方法。
                        {
                            if (k + 1 >= j.Items.Count())
                            {
                                break;
                            }

                            _inst[k].Text = j.Items[k + 1];
                        }
                    }
                }
            }

            // An empty program still gets one empty network, which the view methods depend on when
            // they index the first network.
            if (_ctx.Count == 0)
            {
                var _net = new LadNet(_ctx);
                _net.ID = _ctx.Count;
                _ctx.Nets.Add(_net);
            }
        }

        /// <summary>
        /// 修改网络的类型。
        /// </summary>
        /// <param name="_net">指定的网络。</param>
        /// <param name="_newtype">现在要切换的类型，必须介于STL和逻辑之间。</param>
        /// <param name="_logiccore">指定的上下文。</param>
        /// <param name="_tochanged">是否更改网络的类型。如果为<c>true</c>则更改为新的类型，否则保持原始类型。</param>
        /// <returns>如果切换成功则返回<c>true</c>，否则返回<c>false</c>。</returns>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            // Shortcut: a ladder network going to STL that is already accepted needs no rebuild.
            // Only its type changes, and only when _tochanged is true.
            if (_net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.Stl && _net.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }
            // The same shortcut applies to an FBD network whose FBD side is already accepted.
            if (_net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }
            // Otherwise a LogicNet is built from the network with the requested target type, and
            // Build must run before any BuildBack call.
            var _result = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };
            _result.Build();
            // The target form is always rebuilt. The current form is also rebuilt when the type is
            // kept, that is when _tochanged is false. For example, STL to ladder with _tochanged
            // true calls only BuildBackLad.
            if (_newtype == Enum_ProgramType.Lad || (_net.ProgType == Enum_ProgramType.Lad && !_tochanged))
            {
                _result.BuildBackLad();
            }
            if (_newtype == Enum_ProgramType.Fbd || (_net.ProgType == Enum_ProgramType.Fbd && !_tochanged))
            {
                _result.BuildBackFbd();
            }
            if (_newtype == Enum_ProgramType.Stl || (_net.ProgType == Enum_ProgramType.Stl && !_tochanged))
            {
                _result.BuildBackStl();
            }
            // The error is stored whether or not the conversion succeeds, so a later successful
            // run clears it to null.
            _net.LogicError = _result.Error;
            // The modified flag of the form the network had before conversion is cleared, and this
            // happens even when the conversion fails.
            if (_net.ProgType == Enum_ProgramType.Lad)
            {
                _net.IsModified = false;
            }
            if (_net.ProgType == Enum_ProgramType.Stl)
            {
                _net.StlNet.IsModified = false;
            }
            if (_net.ProgType == Enum_ProgramType.Fbd)
            {
                _net.FbdNet.IsModified = false;
            }
            if (_result.Error == null)
            {
                // After success, these flags record an accepted ladder-to-STL or FBD-to-STL
                // conversion, which lets the shortcuts at the top skip the rebuild next time.
                // Every other conversion clears them.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.Stl;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.Fbd && _newtype == Enum_ProgramType.Stl;
                if (_newtype == Enum_ProgramType.Stl)
                {
                    // LastProgType keeps the form the STL came from, and it is set before ProgType
                    // is switched so that it still holds the source form.
                    _net.StlNet.LastProgType = _net.ProgType;
                }
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                // The form just produced is marked modified and not accepted.
                if (_newtype == Enum_ProgramType.Lad)
                {
                    _net.IsModified = true;
                    _net.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.Stl)
                {
                    _net.StlNet.IsModified = true;
                    _net.StlNet.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.Fbd)
                {
                    _net.FbdNet.IsModified = true;
                    _net.FbdNet.IsAccepted = false;
                }
                return true;
            }

            // On failure ProgType is left unchanged, and the caller sees only the false result and
            // LogicError.
            return false;
        }
    }
}
