/*
 * Turns an isp or dvp program file into the project's ladders, choosing a reader by file
 * extension. For isp files, each routine fills the main ladder or a newly added one, and each
 * network is laid out in two passes. _Measure caches a size per unit in isprects, the input and
 * output loops assign positions, and _Arrange reads those positions back to place ladder units,
 * lines and links. For dvp files, each unit becomes text segments through the remap systems and is
 * stored as an instruction-list unit; every ladder in the project is then converted to ladder form
 * by _Convert.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Translators;
using Draverio.Core;
using Draverio.Core.Programs.Converts.Logics;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Translators.Delta.ISPs;
using Draverio.Translators.Delta.Remap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Draverio.Translators.Delta
{
    public class DeltaFinalTranslator : IOtherCorpoTranslator
    {
        /// <summary>
        /// unitsys and valsys are replaced at the start of each translation. unitsys.Convert takes
        /// valsys to turn one unit into text segments: segment 0 is parsed as the instruction type
        /// and the rest are used as operands.
        /// </summary>
        private DeltaUnitRemapSystem unitsys;
        private DeltaValueRemapSystem valsys;
        /// <summary>
        /// Holds a layout rectangle per unit for the network being built. _Measure adds entries,
        /// the input and output loops set X and Y on the cached objects, and _Arrange reads them.
        /// The rectangles are objects, so changing one fetched with TryGetValue changes the cached
        /// one.
        /// </summary>
        private Dictionary<DeltaUnit, DeltaIspProgramRect> isprects = new Dictionary<DeltaUnit, DeltaIspProgramRect>();
        public void Translate(IProject project, IProjectWritableProgress prog)
        {
            // Only the extension decides, compared ignoring case; a name ending in neither leaves
            // the project as it is.
            var filename = project.Filename;
            if (filename.EndsWith("isp", StringComparison.CurrentCultureIgnoreCase))
            {
                this.TranslateIsp(project, prog);
            }
            if (filename.EndsWith("dvp", StringComparison.CurrentCultureIgnoreCase))
            {
                this.TranslateDvp(project, prog);
            }
        }

        /// <summary>
        /// A routine named exactly "Main" reuses the main ladder; any other routine gets a new
        /// ladder added under its own name. The chosen ladder is emptied before its networks are
        /// rebuilt.
        /// </summary>
        public void TranslateIsp(IProject project, IProjectWritableProgress prog)
        {
            using (var trans = new ISPs.DeltaTranslator(project.Filename))
            {
                var ispro = trans.Translate();
                this.unitsys = new DeltaUnitRemapSystem();
                this.valsys = new DeltaValueRemapSystem(ispro);
                foreach (var isproutine in ispro.Routines)
                {
                    var lad = (Lad)project.Main;
                    if (!isproutine.Name.Equals("Main"))
                    {
                        lad = new Lad((Project)project, false);
                        lad.Name = isproutine.Name;
                        project.AddLad(lad);
                    }
                    // Networks already in the ladder are disposed and removed, so a reused main
                    // ladder keeps nothing of its old content.
                    foreach (var net in lad.Nets)
                    {
                        net.Dispose();
                    }
                    lad.Nets.Clear();

                    foreach (var isproang in isproutine.Networks)
                    {
                        // ID is the net count before adding, so a routine's networks get IDs 0, 1,
                        // 2 in order.
                        var net = new LadNet(lad) { ID = lad.Nets.Count() };
                        var isprect = default(DeltaIspProgramRect);
                        // pw is the running input width and thus where the output column starts;
                        // ph is the height of the output stack so far. pw2 and ph2 end as the
                        // network's width and height.
                        var pw = 0;
                        var pw2 = 0;
                        var ph = 0;
                        var ph2 = 0;
                        lad.Add(net);
                        // The cache holds one network at a time, so sizes and positions never
                        // carry over to the next network.
                        this.isprects.Clear();
                        // Inputs sit side by side on row 0. For inputs 2 and 3 wide with heights 1
                        // and 2, they get X 0 and 2, pw becomes 5 and ph2 becomes 2.
                        foreach(var isproinunit in isproang.Inputs)
                        {
                            this._Measure(isproinunit);
                            if (this.isprects.TryGetValue(isproinunit, out isprect))
                            {
                                isprect.X = pw;
                                isprect.Y = 0;
                                pw += isprect.W;
                                ph2 = Math.Max(ph2, isprect.H);
                            }
                        }
                        // Outputs are stacked in one column that starts at the total input width.
                        // The network is made wide enough to hold the output column where it
                        // begins, at column 7 or at the input width if wider. For example, an
                        // output 3 wide gives a network width of at least 10.
                        foreach (var isproinunit in isproang.Outputs)
                        {
                            this._Measure(isproinunit);
                            if (this.isprects.TryGetValue(isproinunit, out isprect))
                            {
                                isprect.X = pw;
                                isprect.Y = ph;
                                ph += isprect.H;
                                pw2 = Math.Max(pw2, Math.Max(pw, 7) + isprect.W);
                            }
                        }
                        // Height is the taller of the input row and the stacked outputs: two
                        // outputs of height 1 beside those inputs give max(2, 2) = 2. Width comes
                        // from the output loop only, so it stays 0 when there are no outputs.
                        ph2 = Math.Max(ph2, ph);
                        // The net is sized before _Arrange places anything at the positions set
                        // above; inputs are arranged before outputs.
                        net.Resize(pw2, ph2);
                        foreach (var isproinunit in isproang.Inputs)
                        {
                            this._Arrange(isproinunit, net);
                        }
                        foreach (var isproinunit in isproang.Outputs)
                        {
                            this._Arrange(isproinunit, net);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two phases. Every routine is first built as instruction-list networks from its
        /// units. Then every ladder in the project, not only the ones just built, is converted to
        /// ladder form, with progress running from 80 toward 100.
        /// </summary>
        public void TranslateDvp(IProject project, IProjectWritableProgress prog)
        {
            using (var trans = new DVPs.DeltaTranslator(project.Filename))
            {
                var ispro = trans.Translate();
                this.unitsys = new DeltaUnitRemapSystem();
                this.valsys = new DeltaValueRemapSystem(ispro);
                foreach (var isproutine in ispro.Routines)
                {
                    var lad = (Lad)project.Main;
                    // Routines other than Main get a new ladder: subroutine 3 is named "P3",
                    // interrupt 3 is named "I3", and any other kind gets no name set here.
                    if (isproutine.E != DVPs.Enum_DeltaRoutine.Main)
                    {
                        lad = new Lad((Project)project, false);
                        if (isproutine.E == DVPs.Enum_DeltaRoutine.Sub)
                        {
                            lad.Name = string.Format("P{0}", isproutine.ID);
                        }
                        if (isproutine.E == DVPs.Enum_DeltaRoutine.Int)
                        {
                            lad.Name = string.Format("I{0}", isproutine.ID);
                        }
                        project.AddLad(lad);
                    }
                    // The ladder and each new network are marked as instruction-list because they
                    // are filled from instruction units and only converted to ladder form in the
                    // second phase.
                    lad.ProgType = Enum_ProgramType.STL;
                    lad.Nets.Clear();

                    foreach (var isproang in isproutine.Networks)
                    {
                        var net = new LadNet(lad) { ID = lad.Nets.Count() };
                        net.StlNet.Clear();
                        net.ProgType = Enum_ProgramType.STL;
                        net.ID = lad.Count;
                        lad.Nets.Add(net);

                        foreach (var u in isproang.Units)
                        {
                            // A unit that yields no segments adds nothing to the network.
                            var seg = this.unitsys.Convert(u, this.valsys);
                            var isinverted = false;
                            if (seg.Length > 0)
                            {
                                // Three outcomes follow: a known type, the NULL type itself, or no
                                // match (null).
                                var t = StlUnitType.Parse(seg[0]);
                                // Some mnemonics do not parse as a known type. These fall back to
                                // NULL (the unknown instruction), which keeps every segment as an operand rather than
                                // dropping the first one.
                                if (t != null && t.E == Enum_IStlUnitType.NULL)
                                {
                                    // A mnemonic that parses straight to NULL is removed, so only
                                    // the operand segments are stored and the unit is sized to
                                    // them.
                                    seg = seg.Skip(1).ToArray();
                                }
                                if (t == null)
                                {
                                    // An unmatched mnemonic ending in P is retried without that P.
                                    // For a segment "ABCP" with "ABC" known, segment 0 becomes
                                    // "ABC" and the unit is marked rising-edge. Otherwise the unit
                                    // becomes NULL with all segments kept, mnemonic included.
                                    if (seg[0].EndsWith("P"))
                                    {
                                        var ssg = seg[0].SafeSub(0, seg[0].Length  - 1);
                                        t = StlUnitType.Parse(ssg);
                                        if (t == null)
                                        {
                                            t = StlUnitType.Get(Enum_IStlUnitType.NULL);
                                            isinverted = false;
                                        }
                                        else
                                        {
                                            seg[0] = ssg;
                                            isinverted = true;
                                        }
                                    }
                                    else
                                    {
                                        t = StlUnitType.Get(Enum_IStlUnitType.NULL);
                                        isinverted = false;
                                    }
                                } 
                                // For NULL types, this unit is replaced just below and is not the
                                // one added to the net.
                                var stlu = StlUnit.Create(net.StlNet, t);
                                if (t != null && t.E == Enum_IStlUnitType.NULL)
                                {
                                    // NULL units are created through a ladder unit sized to the
                                    // segment count, so that the instruction-list unit comes with
                                    // matching operand slots.
                                    var ladt = (LadUnitType)LadUnitType.Get(Enum_ILadUnitType.Announce).GetAnnounce(seg.Count());
                                    var ladu = LadUnit.Create(net, ladt);
                                    stlu = ladu.StlUnit;
                                }

                                // A NULL unit holds all segments as operands. Other types skip
                                // segment 0, which is the mnemonic. Extra segments beyond the
                                // unit's slots are dropped.
                                if (stlu?.Type?.E == Enum_IStlUnitType.NULL)
                                {
                                    // Slots and segments pair up one to one until either runs out;
                                    // 3 slots and 5 segments store only the first 3.
                                    for (var i = 0; i < stlu.Count; i++)
                                    {
                                        if (i >= seg.Length)
                                            break;
                                        stlu[i].Text = seg[i];
                                    }
                                }
                                else
                                {
                                    if (stlu != null)
                                    {
                                        // Slot i takes segment i + 1. Segments ["X", "a", "b"]
                                        // fill slots 0 and 1 with a and b, and any further slots
                                        // are left untouched.
                                        for (var i = 0; i < stlu.Count; i++)
                                        {
                                            if (i + 1 >= seg.Length)
                                                break;
                                            stlu[i].Text = seg[i + 1];
                                        }
                                    }
                                }
                                if (isinverted)
                                {
                                    // The rising edge is set on the ladder unit linked to this
                                    // instruction unit, not on the instruction unit itself.
                                    stlu.LadUnit.IsRisingEdge = true;
                                }

                                net.StlNet.Add(stlu);
                                // Runs after the unit is in the net; units with no linked ladder
                                // unit skip it.
                                stlu.LadUnit?.AnothorRepair();
                            }
                        }
                    }
                }
                var counter = 0;
                // counttl totals the networks of every ladder, so progress is spread over all of
                // them.
                var counttl = 0;
                foreach (var lad in project.Lads)
                {
                    counttl += lad.Count;
                }
                foreach (var lad in project.Lads)
                {
                    lad.ProgType = Enum_ProgramType.Lad;
                    // One LogicCore serves all networks of a ladder and is disposed when that
                    // ladder is done.
                    using (var logiccore = new LogicCore(lad))
                    {
                        for (var i = 0; i < lad.Count; i++)
                        {
                            var net = lad[i];
                            // Each STL network is rebuilt as ladder with its type switched. A
                            // failed conversion leaves it STL with LogicError set, and the return
                            // value is not used.
                            this._Convert(logiccore, net, Enum_ProgramType.Lad, true);
                            // counter is read before incrementing, so with 10 networks the reports
                            // run 80, 82 and so on up to 98.
                            prog.SetValue(80 + 20d * counter++ / counttl);
                        }
                    } 
                }
            }
        }

        /// <summary>
        /// Sizes are computed once per unit: the rectangle is cached before any recursion, so a
        /// unit seen again returns at once. A grid takes its width from the unit, and its height is
        /// the sum over rows of each row's tallest cell; rows [[a h1, b h2], [c h1]] give 2 + 1 =
        /// 3. Any other unit uses its own Width and Height.
        /// </summary>
        protected void _Measure(DeltaUnit unit)
        {
            var rect = default(DeltaIspProgramRect);
            if (this.isprects.TryGetValue(unit, out rect))
                return;
            rect = new DeltaIspProgramRect();
            this.isprects.Add(unit,rect);
            if (unit is DeltaGrid)
            {
                var grids = ((DeltaGrid)unit).Grid();
                rect.W = unit.Width;
                rect.H = 0;
                foreach (var gr in grids)
                {
                    var h = 0;
                    foreach (var gg in gr)
                    {
                        var grect = default(DeltaIspProgramRect);
                        this._Measure(gg);
                        if (this.isprects.TryGetValue(gg, out grect))
                        {
                            h = Math.Max(h, grect.H);
                        }
                    }
                    rect.H += h;
                }
            }
            else
            {
                rect.W = unit.Width;
                rect.H = unit.Height;
            }
        }
        /// <summary>
        /// Places a measured unit at the X and Y in its cached rectangle; a unit never measured is
        /// skipped.
        /// </summary>
        protected void _Arrange(DeltaUnit unit, LadNet net)
        {
            var rect = default(DeltaIspProgramRect);
            if (!this.isprects.TryGetValue(unit, out rect))
                return;
            // Grid cells are placed left to right from the grid's X, each row below the previous
            // one by its tallest cell. A cell's position is written into its cached rectangle
            // before recursing, because the recursive call reads it back. For a grid at X 2, Y 0
            // with row heights 1 and 2, rows start at Y 0 and 1, and refy1 ends as 1.
            if (unit is DeltaGrid)
            {
                var grids = ((DeltaGrid)unit).Grid();
                var refx0 = rect.X;
                var refy0 = rect.Y;
                var refy1 = rect.Y;
                foreach (var gr in grids)
                {
                    var h = 0;
                    foreach (var gg in gr)
                    {
                        var grect = default(DeltaIspProgramRect);
                        if (this.isprects.TryGetValue(gg, out grect))
                        {
                            grect.X = refx0;
                            grect.Y = refy0;
                            this._Arrange(gg, net);
                            refx0 += grect.W;
                            h = Math.Max(h, grect.H);
                        }
                    }
                    refy1 = refy0;
                    refy0 += h;
                    refx0 = rect.X;
                }
                // A grid not in column 0 gets SetV in the column to its left, from its Y to its
                // last row's top; a COMBINE_OUT grid gets another in its last column.
                if (rect.X > 0)
                {
                    net.SetV(rect.X - 1, rect.Y, refy1);
                }
                if (unit.E == Enum_DeltaUnit.COMBINE_OUT)
                {
                    net.SetV(rect.X + rect.W - 1, rect.Y, refy1);
                }
            }
            else
            {
                if (unit is DeltaRect)
                {
                    var seg = this.unitsys.Convert(unit, this.valsys);
                    if (seg.Length > 0)
                    {
                        // seg[0] names the ladder type; the remaining segments are operands.
                        var t = LadUnitType.Parse(seg[0]);
                        // A code instruction (Announce) keeps every segment as an operand, sized to the segment
                        // count. Unknown mnemonics fall back to this type, so no operand text is
                        // lost.
                        if (t != null && t.E == Enum_ILadUnitType.Announce)
                        {
                            seg = seg.Skip(1).ToArray();
                        }
                        if (t == null)
                        {
                            // Unparsed mnemonics become an Announce box that holds every segment,
                            // mnemonic included.
                            t = LadUnitType.Get(Enum_ILadUnitType.Announce);
                        }
                        if (t != null && t.E == Enum_ILadUnitType.Announce)
                        {
                            // The box gets one slot per remaining segment; an unknown mnemonic
                            // with 3 segments gives 3 slots holding all three.
                            t = (LadUnitType)t.GetAnnounce(seg.Length);
                        }
                        var unn = LadUnit.Create(net, t);
                        unn.X = rect.X;
                        unn.Y = rect.Y;

                        if (unn?.Type?.E == Enum_ILadUnitType.Announce)
                        {
                            for (var i = 0; i < unn.Count; i++)
                            {
                                if (i >= seg.Length)
                                    break;
                                unn[i].Text = seg[i];
                            }
                        }
                        else
                        {
                            if (unn != null)
                            {
                                // Slot i takes segment i + 1, skipping the mnemonic, until the
                                // segments run out.
                                for (var i = 0; i < unn.Count; i++)
                                {
                                    if (i + 1 >= seg.Length)
                                        break;
                                    unn[i].Text = seg[i + 1];
                                }
                            }
                        }

                        // Boxes are kept at column 7 or further right. One measured at X 2 gets
                        // SetH(row, 2, 6) and moves to column 7, which the network width max(pw,
                        // 7) + W leaves room for.
                        if (unn.X < 7)
                        {
                            net.SetH(unn.Y, unn.X, 6);
                            unn.X = 7;
                        }
                        net.Set(unn);
                        unn.AnothorRepair();
                    }
                }
                else
                {
                    if (unit.E == Enum_DeltaUnit.HLine)
                    {
                        // A horizontal line unit takes its cached position and has no operands.
                        var t = LadUnitType.HLINE;
                        var u = LadUnit.Create(net, t);
                        u.X = rect.X;
                        u.Y = rect.Y;
                        net.Set(u);
                    }
                    else
                    {
                        // Contacts map one to one: NCon to LD, PCon to LDP, LDI to LDI and PContC
                        // to LDF. The device name is the only operand, and contacts are not moved
                        // to column 7.
                        if (unit.E == Enum_DeltaUnit.NCon || unit.E == Enum_DeltaUnit.PCon || unit.E == Enum_DeltaUnit.LDI || unit.E == Enum_DeltaUnit.PContC)
                        {
                            var t = LadUnitType.Get(Enum_ILadUnitType.LD);
                            switch (unit.E)
                            {
                                case Enum_DeltaUnit.PCon: t = LadUnitType.Get(Enum_ILadUnitType.LDP); break;
                                case Enum_DeltaUnit.LDI: t = LadUnitType.Get(Enum_ILadUnitType.LDI); break;
                                case Enum_DeltaUnit.PContC: t = LadUnitType.Get(Enum_ILadUnitType.LDF); break;
                            }
                            var u = LadUnit.Create(net, t);
                            u[0].Text = unit.DevName;
                            u.X = rect.X;
                            u.Y = rect.Y;
                            net.Set(u);
                        }
                        else
                        {
                            // Calls map Call to CALL, LCall2 to CALLM and MCAL to ACALL. The
                            // device name is operand 0, and "K1" is operand 1 when the type has
                            // one. Unit kinds matched by no branch place nothing.
                            if (unit.E == Enum_DeltaUnit.Call || unit.E == Enum_DeltaUnit.LCall2 || unit.E == Enum_DeltaUnit.MCAL)
                            {
                                var t = LadUnitType.Get(Enum_ILadUnitType.CALL);
                                switch (unit.E)
                                {
                                    case Enum_DeltaUnit.LCall2: t = LadUnitType.Get(Enum_ILadUnitType.CALLM); break;
                                    case Enum_DeltaUnit.MCAL: t = LadUnitType.Get(Enum_ILadUnitType.ACALL); break;
                                }
                                var u = LadUnit.Create(net, t);
                                u[0].Text = unit.DevName;
                                if (u.Count > 1)
                                    u[1].Text = "K1";
                                u.X = rect.X;
                                u.Y = rect.Y;

                                // Like boxes, calls left of column 7 get SetH on their row and
                                // move to column 7.
                                if (u.X < 7)
                                {
                                    net.SetH(u.Y, u.X, 6);
                                    u.X = 7;
                                }
                                net.Set(u);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts one network to _newtype and returns whether it succeeded; _tochanged decides
        /// whether the network's type switches to the target. A Lad or FBD network already accepted
        /// for STL only switches type. Otherwise the logic is rebuilt into the target form and,
        /// when the type is kept, back into the current form as well, so both stay current.
        /// </summary>
        protected bool _Convert(ILogicCore _logiccore, ILadNet _net, Enum_ProgramType _newtype, bool _tochanged)
        {
            if (_net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.STL && _net.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }
            if (_net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL && _net.FbdNet.IsAccepted)
            {
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                return true;
            }
            var lcn = new LogicNet((LogicCore)_logiccore, _net);
            lcn.TargetType = _newtype;
            lcn.Build();
            // For the call from the dvp path (STL network, target Lad, _tochanged true), only
            // BuildBackLad runs.
            if (_newtype == Enum_ProgramType.Lad || (_net.ProgType == Enum_ProgramType.Lad && !_tochanged))
            {
                lcn.BuildBackLad();
            }
            if (_newtype == Enum_ProgramType.FBD || (_net.ProgType == Enum_ProgramType.FBD && !_tochanged))
            {
                lcn.BuildBackFbd();
            }
            if (_newtype == Enum_ProgramType.STL || (_net.ProgType == Enum_ProgramType.STL && !_tochanged))
            {
                lcn.BuildBackStl();
            }
            // Stored even on success, so a null error replaces an earlier one.
            _net.LogicError = lcn.Error;
            // The form just read from is marked unmodified before any type switch.
            if (_net.ProgType == Enum_ProgramType.Lad)
            {
                _net.IsModified = false;
            }
            if (_net.ProgType == Enum_ProgramType.STL)
            {
                _net.StlNet.IsModified = false;
            }
            if (_net.ProgType == Enum_ProgramType.FBD)
            {
                _net.FbdNet.IsModified = false;
            }
            if (lcn.Error == null)
            {
                // Acceptance is set only by a successful Lad- or FBD-to-STL conversion. It is what
                // the shortcut at the top checks, so a repeat Lad-to-STL call on a net kept as Lad
                // returns at once.
                _net.IsAccepted = _net.ProgType == Enum_ProgramType.Lad && _newtype == Enum_ProgramType.STL;
                _net.FbdNet.IsAccepted = _net.ProgType == Enum_ProgramType.FBD && _newtype == Enum_ProgramType.STL;
                if (_newtype == Enum_ProgramType.STL)
                {
                    // Set before the switch below so that it records the source type.
                    _net.StlNet.LastProgType = _net.ProgType;
                }
                if (_tochanged)
                {
                    _net.ProgType = _newtype;
                }
                // The target form is marked modified and not accepted; after the dvp path's call,
                // the net ends as Lad, modified and not accepted.
                if (_newtype == Enum_ProgramType.Lad)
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
            // On failure the network keeps its type; only LogicError and the unmodified mark on
            // its current form have changed.
            return false;
        }
    }

    /// <summary>
    /// Layout box of one unit in network columns and rows. Because it is a class, the instance
    /// cached in isprects is the one every lookup changes.
    /// </summary>
    public class DeltaIspProgramRect
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }
    }
}
