/*
 * Converts a Delta PLC project file into the project's ladders, choosing the ISP or DVP path by
 * the filename's ending. The ISP path measures each graphical unit into isprects, then lays inputs
 * side by side and stacks outputs to their right. It sizes the net and finally places ladder units
 * through _Arrange. The DVP path turns each unit into text tokens through unitsys and valsys and
 * builds STL units from them. It then converts every net in the project to ladder with _Convert.
 * Both paths rebuild unitsys and valsys per call, and _Arrange reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Translators.Delta
{
    using Draverio.Common;
    using Draverio.Common.App;
    using Draverio.Common.Storage;
    using Draverio.Common.Translators;
    using Draverio.Common.Programs.Converts.Logics;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.STLs;
    using Draverio.Core.Programs.Converts.Logics;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Programs.STLs;
    using Draverio.Core.Extensions;
    using Draverio.Translators.Delta.Remap;
    using Draverio.Translators.Delta.ISPs;

    /// <summary>
    /// Delta编程文件转换器
    /// </summary>
    public class DeltaFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// 单元替换系统
        /// </summary>
        private DeltaUnitRemapSystem unitsys;
        /// <summary>
        /// 赋值替换系统
        /// </summary>
        private DeltaValueRemapSystem valsys;

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="project">工程</param>
        /// <param name="prog">进度提示框</param>
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            // The ending is compared case-insensitively. A name ending in neither isp nor dvp
            // leaves the project unchanged, and no name can end in both.
            string filename = project.Filename;
            if (filename.EndsWith("isp", StringComparison.CurrentCultureIgnoreCase))
            {
                this.TranslateIsp(project, prog);
            }
            if (filename.EndsWith("dvp", StringComparison.CurrentCultureIgnoreCase))
            {
                this.TranslateDvp(project, prog);
            }
            return;
        }

        /// <summary>
        /// 转换isp
        /// </summary>
        /// <param name="project">工程</param>
        /// <param name="prog">进度提示框</param>
        public void TranslateIsp(IProject project, IProjectWritableProgress prog)
        {
            // All use of the parsed DeltaProject stays inside the using block that disposes the
            // translator.
            using (DeltaTranslator tsl = new DeltaTranslator(project.Filename))
            {
                DeltaProject dpro = tsl.Translate();

                // Both remap systems are rebuilt for each file so that valsys is built from the
                // current DeltaProject. _Arrange reads both fields when it converts rectangles to
                // text.
                this.unitsys = new DeltaUnitRemapSystem();
                this.valsys = new DeltaValueRemapSystem(dpro);

                foreach (DeltaRoutine proc in dpro.Routines)
                {
                    // The routine named Main fills the existing main ladder. Any other routine
                    // gets a new Lad named after it and added to the project.
                    Lad lad = (Lad)project.Main;
                    if (!proc.Name.Equals("Main"))
                    {
                        lad = new Lad((Draverio.Core.Project)project, false);
                        lad.Name = proc.Name;
                        project.AddLad(lad);
                    }

                    // Existing nets are disposed and removed first, so a reused ladder such as the
                    // main one ends up holding only the translated networks.
                    foreach (LadNet net in lad.Nets)
                    {
                        net.Dispose();
                    }
                    lad.Nets.Clear();

                    foreach (DeltaNetwork thenet in proc.Networks)
                    {
                        // ID is the count before the net is added, so networks are numbered 0, 1,
                        // 2 in order.
                        LadNet net = new LadNet(lad) { ID = lad.Nets.Count() };

                        DeltaIspProgramRect myrec = null;
                        // maxlefw totals the input widths, maxlefh tracks the tallest input,
                        // maxrigh sums the stacked output heights and maxrigw is the net width.
                        int maxlefw = 0;
                        int maxlefh = 0;
                        int maxrigw = 0;
                        int maxrigh = 0;

                        lad.Add(net);

                        // isprects holds rectangles for one network only. Clearing it makes
                        // _Measure start fresh and drops units from earlier networks.
                        this.isprects.Clear();
                        // Inputs sit side by side on row 0. With widths 2 and 3 they get X = 0 and
                        // X = 2, and maxlefw ends at 5.
                        foreach (DeltaUnit lef in thenet.Inputs)
                        {
                            this._Measure(lef);
                            if (this.isprects.TryGetValue(lef, out myrec))
                            {
                                myrec.X = maxlefw;
                                myrec.Y = 0;
                                maxlefw += myrec.W;
                                maxlefh = Math.Max(maxlefh, myrec.H);
                            }
                        }
                        // Outputs start at column maxlefw and stack downward. Heights 1 and 2 give
                        // Y = 0 and Y = 1, leaving maxrigh at 3.
                        foreach (DeltaUnit rig in thenet.Outputs)
                        {
                            this._Measure(rig);
                            if (this.isprects.TryGetValue(rig, out myrec))
                            {
                                myrec.X = maxlefw;
                                myrec.Y = maxrigh;
                                maxrigh += myrec.H;
                                // The net width reserves the larger of 7 columns and the total
                                // input width, plus the widest output.
                                maxrigw = Math.Max(maxrigw, Math.Max(7, maxlefw) + myrec.W);
                            }
                        }

                        // The height is the taller of the input row and the output stack. For
                        // example, inputs 2 high beside outputs totalling 3 rows give a height of
                        // 3.
                        maxlefh = Math.Max(maxlefh, maxrigh);
                        net.Resize(maxrigw, maxlefh);

                        // Placement is a second pass because grid children only get their final X
                        // and Y when their parent grid's _Arrange passes its position down.
                        foreach (DeltaUnit lef in thenet.Inputs)
                        {
                            this._Arrange(lef, net);
                        }
                        foreach (DeltaUnit rig in thenet.Outputs)
                        {
                            this._Arrange(rig, net);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 转换dvp
        /// </summary>
        /// <param name="project">工程</param>
        /// <param name="prog">进度提示框</param>
        public void TranslateDvp(IProject project, IProjectWritableProgress prog)
        {
            // The DVP path uses the translator and model types from the DVPs namespace, which are
            // separate from the ISP types imported above.
            using (DVPs.DeltaTranslator tsl = new DVPs.DeltaTranslator(project.Filename))
            {
                DVPs.DeltaProject dpro = tsl.Translate();

                this.unitsys = new DeltaUnitRemapSystem();
                this.valsys = new DeltaValueRemapSystem(dpro);

                foreach (DVPs.DeltaRoutine proc in dpro.Routines)
                {
                    Lad lad = (Lad)project.Main;
                    if (proc.E != DVPs.Enum_DeltaRoutine.MAIN)
                    {
                        lad = new Lad((Draverio.Core.Project)project, false);
                        if (proc.E == DVPs.Enum_DeltaRoutine.PROC)
                            lad.Name = $"P{proc.ID}";
                        if (proc.E == DVPs.Enum_DeltaRoutine.INT)
                            lad.Name = $"I{proc.ID}";
                        project.AddLad(lad);
                    }
                    // The ladder is marked STL while its nets are filled with STL units. Every
                    // ladder is switched back to LADDER and converted once all routines are read.
                    lad.ProgType = Enum_ProgramType.STL;

                    foreach (LadNet net in lad.Nets)
                    {
                        net.Dispose();
                    }
                    lad.Nets.Clear();

                    foreach (DVPs.DeltaNetwork thenet in proc.Networks)
                    {
                        // The net is built as an STL net. StlNet is cleared so it holds only the
                        // converted sentences, and ID ends up as lad.Count before the net is
                        // added.
                        LadNet net = new LadNet(lad) { ID = lad.Nets.Count() };
                        net.StlNet.Clear();
                        net.ProgType = Enum_ProgramType.STL;
                        net.ID = lad.Count;
                        lad.Nets.Add(net);

                        foreach (DVPs.DeltaUnit unit in thenet.Units)
                        {
                            // Each unit becomes an array of text tokens. An empty array means the
                            // unit contributes nothing to the net.
                            string[] sentence = this.unitsys.Convert(unit, this.valsys);
                            if (sentence.Length > 0)
                            {
                                // A first token that parses as the GENERAL type is only a marker
                                // and is dropped. This leaves the mnemonic followed by its
                                // operands.
                                StlUnitType stltype = StlUnitType.Parse(sentence[0]);
                                if (stltype != null && stltype.E == Enum_IStlUnitType.GENERAL)
                                    sentence = sentence.Skip(1).ToArray();
                                bool risingedge = false;

                                StlUnit thiunit;
                                // An unparsed mnemonic ending in P is retried without the P. If
                                // that parses, the shortened token is kept and the unit is flagged
                                // as rising edge; for example, a token XP becomes X.
                                if (stltype == null)
                                {
                                    if (sentence[0].EndsWith("P"))
                                    {
                                        string s = sentence[0].SafeSub(0, sentence[0].Length - 1);
                                        stltype = StlUnitType.Parse(s);
                                        if (stltype != null)
                                        {
                                            sentence[0] = s;
                                            risingedge = true;
                                        }
                                        else
                                        {
                                            // Tokens that still do not parse fall back to GENERAL,
                                            // so the sentence is kept as plain text in a general
                                            // unit.
                                            stltype = StlUnitType.Get(Enum_IStlUnitType.GENERAL);
                                            risingedge = false;
                                        }
                                    }
                                    else
                                    {
                                        stltype = StlUnitType.Get(Enum_IStlUnitType.GENERAL);
                                        risingedge = false;
                                    }
                                }
                                thiunit = StlUnit.Create(net.StlNet, stltype);

                                // GENERAL units are recreated from a ladder type chosen by token
                                // count through GetAnnounce. The STL unit linked to that new
                                // ladder unit replaces the one created just above.
                                if (stltype != null && stltype.E == Enum_IStlUnitType.GENERAL)
                                {
                                    var ladtype = (LadUnitType)stltype.LadType.GetAnnounce(sentence.Count());
                                    thiunit = LadUnit.Create(net, ladtype).StlUnit;
                                }

                                if (thiunit != null)
                                {
                                    // For GENERAL units every token, including the mnemonic, fills
                                    // a slot. For other types token 0 is already expressed by the
                                    // type, so operands start at token 1. Surplus tokens are
                                    // dropped; for example, 3 operands fill only 2 slots of a
                                    // 2-slot unit.
                                    if (thiunit.Type?.E == Enum_IStlUnitType.GENERAL)
                                    {
                                        var ssc = Math.Min(thiunit.Count, sentence.Length);
                                        for (int ssi = 0; ssi < ssc; ++ssi)
                                        {
                                            thiunit[ssi].Text = sentence[ssi];
                                        }
                                    }
                                    else
                                    {
                                        var ssc = Math.Min(thiunit.Count, sentence.Length - 1);
                                        for (int ssi = 0; ssi < ssc; ++ssi)
                                        {
                                            thiunit[ssi].Text = sentence[ssi + 1];
                                        }
                                    }
                                }

                                // The rising-edge flag goes on the linked ladder unit, and only
                                // when a P suffix was stripped above.
                                if (risingedge)
                                    thiunit.LadUnit.IsRisingEdge = true;

                                net.StlNet.Add(thiunit);

                                thiunit.LadUnit?.AnothorRepair();
                            }
                        }
                    }
                }

                // All nets are counted first so progress can run from 80 to 100 across the whole
                // project. With 10 nets, the fourth reports 80 + 20*3/10 = 86. With no nets the
                // inner loop never runs, so nettotal is never used as a divisor.
                int nettotal = 0, netdone = 0;
                foreach (ILad lad in project.Lads)
                    nettotal += lad.Count;

                foreach (ILad lad in project.Lads)
                {
                    // Every ladder in the project, not only those from this file, is switched to
                    // LADDER. Each of its nets is converted with _tochanged set, and one LogicCore
                    // is shared by a ladder's nets and disposed afterwards.
                    lad.ProgType = Enum_ProgramType.LADDER;
                    using (ILogicCore logiccore = new LogicCore(lad))
                    {
                        for (int netind = 0; netind < lad.Count; ++netind)
                        {
                            ILadNet net = lad[netind];

                            // The result is not checked, but a failed conversion leaves its error
                            // in the net's LogicError.
                            this._Convert(logiccore, net, Enum_ProgramType.LADDER, true);

                            prog.SetValue(80.0 + 20.0 * (netdone++) / nettotal);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Maps each unit to its rectangle for the current network. _Measure fills it, and the
        /// layout loop in TranslateIsp and _Arrange read from it.
        /// </summary>
        private Dictionary<DeltaUnit, DeltaIspProgramRect> isprects = new Dictionary<DeltaUnit, DeltaIspProgramRect>();
        /// <summary>
        /// Computes W and H once per unit and stores the result in isprects. A grid takes its own
        /// width and sums, row by row, the height of the tallest child; for example, rows whose
        /// tallest children are 1 and 2 give H = 3. Other units copy Width and Height directly. X
        /// and Y stay 0 until the layout loop or a parent grid sets them.
        /// </summary>
        protected void _Measure(DeltaUnit unit)
        {
            DeltaIspProgramRect myrec = null;
            if (this.isprects.TryGetValue(unit, out myrec))
                return;

            // The rectangle is registered before any children are measured, so a unit reached
            // again hits the early return instead of being measured twice.
            myrec = new DeltaIspProgramRect();
            this.isprects.Add(unit, myrec);

            if (unit is DeltaGrid dgrid)
            {
                var grid = dgrid.Grid();
                myrec.W = unit.Width;
                myrec.H = 0;
                foreach (var line in grid)
                {
                    int maxlineh = 0;
                    foreach (DeltaUnit subunit in line)
                    {
                        DeltaIspProgramRect srec = null;
                        this._Measure(subunit);
                        if (this.isprects.TryGetValue(subunit, out srec))
                        {
                            maxlineh = Math.Max(maxlineh, srec.H);
                        }
                    }
                    myrec.H += maxlineh;
                }
            }
            else
            {
                myrec.W = unit.Width;
                myrec.H = unit.Height;
            }
        }
        /// <summary>
        /// Places a measured unit into the net at its rectangle's X and Y, skipping units that were
        /// never measured. Grids position their children and recurse, rectangles become ladder
        /// units built from remapped text, and the remaining units become contacts, horizontal
        /// lines or coils.
        /// </summary>
        protected void _Arrange(DeltaUnit unit, LadNet net)
        {
            DeltaIspProgramRect myrec = null;
            if (!this.isprects.TryGetValue(unit, out myrec))
                return;

            if (unit is DeltaGrid dgrid)
            {
                var grid = dgrid.Grid();
                // Children run left to right from the grid's X, and each row starts below the
                // tallest child of the row before. For a grid at (2,0) with row heights 1 and 2,
                // the rows start at Y = 0 and Y = 1, and botm ends at 1. A grid away from column 0
                // gets a vertical line in the column to its left, spanning Y to botm.
                int x = myrec.X;
                int y = myrec.Y;
                int botm = myrec.Y;
                foreach (var line in grid)
                {
                    int lineh = 0;
                    foreach (DeltaUnit subunit in line)
                    {
                        DeltaIspProgramRect srec = null;
                        if (this.isprects.TryGetValue(subunit, out srec))
                        {
                            srec.X = x;
                            srec.Y = y;
                            this._Arrange(subunit, net);
                            x += srec.W;
                            lineh = Math.Max(lineh, srec.H);
                        }
                    }

                    botm = y;
                    y += lineh;
                    x = myrec.X;
                }

                //连接两边
                if (myrec.X > 0)
                    net.SetV(myrec.X - 1, myrec.Y, botm);
                // Output blocks also get a vertical line in their rightmost column, X + W - 1. For
                // example, X = 2 and W = 4 puts it in column 5.
                if (unit.E == Enum_DeltaUnit.OUTPUT_BLOCK)
                    net.SetV((myrec.X + myrec.W - 1), myrec.Y, botm);
            }
            else if (unit is DeltaRect drect)
            {
                // A leading BOX token is a marker and is dropped. An unparsed first token falls
                // back to BOX, and BOX types are narrowed by token count through GetAnnounce.
                var sentence = this.unitsys.Convert(unit, this.valsys);
                if (sentence.Length > 0)
                {
                    LadUnitType ltype = LadUnitType.Parse(sentence[0]);
                    if (ltype?.E == Enum_ILadUnitType.BOX)
                        sentence = sentence.Skip(1).ToArray();
                    if (ltype == null)
                        ltype = LadUnitType.Get(Enum_ILadUnitType.BOX);
                    if (ltype?.E == Enum_ILadUnitType.BOX)
                        ltype = (LadUnitType)ltype.GetAnnounce(sentence.Count());
                    LadUnit thiunit = LadUnit.Create(net, ltype);
                    thiunit.X = myrec.X;
                    thiunit.Y = myrec.Y;

                    // Slots are filled as in the DVP path: every token for BOX, tokens from index
                    // 1 for other types, and no more than the slot count.
                    if (thiunit?.Type?.E == Enum_ILadUnitType.BOX)
                    {
                        var ssc = Math.Min(thiunit.Count, sentence.Length);
                        for (int ssi = 0; ssi < ssc; ++ssi)
                        {
                            thiunit[ssi].Text = sentence[ssi];
                        }
                    }
                    else if (thiunit != null)
                    {
                        var ssc = Math.Min(thiunit.Count, sentence.Length - 1);
                        for (int ssi = 0; ssi < ssc; ++ssi)
                        {
                            thiunit[ssi].Text = sentence[ssi + 1];
                        }
                    }

                    // Units left of column 7 are moved to column 7 and a horizontal line fills the
                    // gap. For example, a box at X = 2 triggers SetH(Y, 2, 6) and then sits at X =
                    // 7.
                    if (thiunit.X < 7)
                    {
                        net.SetH(thiunit.Y, thiunit.X, 6);
                        thiunit.X = 7;
                    }
                    net.Set(thiunit);

                    thiunit.AnothorRepair();
                }
            }
            else
            {
                // Unit kinds not listed in this switch place nothing in the net.
                switch (unit.E)
                {
                    case Enum_DeltaUnit.DIRECT_CONTACT:
                    case Enum_DeltaUnit.INVERSE_CONTACT:
                    case Enum_DeltaUnit.PULSE_ON_CONTACT:
                    case Enum_DeltaUnit.PULSE_OFF_CONTACT:
                        // DIRECT_CONTACT keeps this default type, while the other contact kinds
                        // replace it. DevName becomes the contact's only operand.
                        LadUnitType itype = LadUnitType.Get(Enum_ILadUnitType.CONTACT_DIRECT);
                        switch (unit.E)
                        {
                            case Enum_DeltaUnit.INVERSE_CONTACT:
                                itype = LadUnitType.Get(Enum_ILadUnitType.CONTACT_INVERSE);
                                break;
                            case Enum_DeltaUnit.PULSE_ON_CONTACT:
                                itype = LadUnitType.Get(Enum_ILadUnitType.CONTACT_PLUSEEDON);
                                break;
                            case Enum_DeltaUnit.PULSE_OFF_CONTACT:
                                itype = LadUnitType.Get(Enum_ILadUnitType.CONTACT_PLUSEEDOFF);
                                break;
                        }
                        var itunit = LadUnit.Create(net, itype);
                        itunit[0].Text = unit.DevName;
                        itunit.X = myrec.X;
                        itunit.Y = myrec.Y;
                        net.Set(itunit);
                        break;
                    case Enum_DeltaUnit.HORIZONTAL_LINE:
                        var iudk = LadUnitType.HLINE;
                        var iuunit = LadUnit.Create(net, iudk);
                        iuunit.X = myrec.X;
                        iuunit.Y = myrec.Y;
                        net.Set(iuunit);
                        break;
                    case Enum_DeltaUnit.OUTPUT_COIL:
                    case Enum_DeltaUnit.INVERSE_OUTPUT_COIL:
                    case Enum_DeltaUnit.PULSE_ON_OUTPUT_COIL:
                        LadUnitType ooctype = LadUnitType.Get(Enum_ILadUnitType.OUTPUT_COIL);
                        switch (unit.E)
                        {
                            case Enum_DeltaUnit.INVERSE_OUTPUT_COIL:
                                ooctype = LadUnitType.Get(Enum_ILadUnitType.OUTPUT_COIL_INVERSE);
                                break;
                            case Enum_DeltaUnit.PULSE_ON_OUTPUT_COIL:
                                ooctype = LadUnitType.Get(Enum_ILadUnitType.OUTPUT_COIL_PULSEON);
                                break;
                        }
                        var oounit = LadUnit.Create(net, ooctype);
                        oounit[0].Text = unit.DevName;
                        // Coil types with a second slot get K1 in it. Coils left of column 7 are
                        // shifted right the same way boxes are.
                        if (oounit.Count > 1)
                            oounit[1].Text = "K1";
                        oounit.X = myrec.X;
                        oounit.Y = myrec.Y;
                        if (oounit.X < 7)
                        {
                            net.SetH(oounit.Y, oounit.X, 6);
                            oounit.X = 7;
                        }
                        net.Set(oounit);
                        break;
                }
            }
            
        }


        /// <summary>
        /// Converts one net to _newtype through a LogicNet and returns false when the logic build
        /// reports an error. A LADDER or FBD net already accepted for STL is switched without
        /// rebuilding. The back-builds run for the target type, and also for the current type when
        /// _tochanged is false.
        /// </summary>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            //不变
            if (_net.ProgType == Enum_ProgramType.LADDER &&
                _newtype == Enum_ProgramType.STL && _net.IsAccepted)
            {
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }

            //不变
            if (_net.ProgType == Enum_ProgramType.FBD &&
                _newtype == Enum_ProgramType.STL && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                    _net.ProgType = _newtype;
                return true;
            }

            ILogicNet logicnet = new LogicNet((LogicCore)_logiccore, _net) { TargetType = _newtype };
            logicnet.Build();
            if (_newtype == Enum_ProgramType.LADDER ||
               (_net.ProgType == Enum_ProgramType.LADDER && !_tochanged))
            { logicnet.BuildBackLad(); }
            if (_newtype == Enum_ProgramType.FBD ||
               (_net.ProgType == Enum_ProgramType.FBD && !_tochanged))
            { logicnet.BuildBackFbd(); }
            if (_newtype == Enum_ProgramType.STL ||
               (_net.ProgType == Enum_ProgramType.STL && !_tochanged))
            { logicnet.BuildBackStl(); }
            // LogicError is stored whether or not the build failed. The modified flag of the
            // current representation is cleared in both cases.
            _net.LogicError = logicnet.Error;
            if (_net.ProgType == Enum_ProgramType.LADDER) { _net.IsModified = false; }
            if (_net.ProgType == Enum_ProgramType.STL) { _net.StlNet.IsModified = false; }
            if (_net.ProgType == Enum_ProgramType.FBD) { _net.FbdNet.IsModified = false; }
            if (logicnet.Error == null)
            {
                // The accepted flags record whether a LADDER or FBD net is being turned into STL.
                // LastProgType keeps the source type when the target is STL.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.LADDER && _newtype == Enum_ProgramType.STL;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL;
                if (_newtype == Enum_ProgramType.STL)
                    _net.StlNet.LastProgType = _net.ProgType;
                // ProgType changes only after the flags above are computed from the old type, so
                // moving this assignment earlier would change their values.
                if (_tochanged)
                    _net.ProgType = _newtype;
                // Whichever representation was just produced is marked modified and not yet
                // accepted.
                if (_newtype == Enum_ProgramType.LADDER)
                {
                    _net.IsModified = true;
                    _net.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.STL)
                {
                    _net.StlNet.IsModified = true;
                    _net.StlNet.IsAccepted = false;
                }
                if (_newtype == Enum_ProgramType.FBD)
                {
                    _net.FbdNet.IsModified = true;
                    _net.FbdNet.IsAccepted = false;
                }
                return true;
            }
            return false;
        }
        
    }
}
