/*
 * Part of the ladder program class. It restores a ladder from serialized data, creates key IDs and
 * C entry names, attaches SFC and POU objects, builds C function headers and compiles the STB
 * blocks of the active program view. It also marks cached compile outputs and modified flags stale
 * after an edit. Serialization runs in two steps: the constructor only keeps the SerializationInfo
 * in _info, and OnDeserialized must run later, once parent is set, to fill the fields. IvRedo and
 * IvUndo turn each undo/redo command into net and row ranges and pass them to the DABookAt
 * helpers. Those helpers shift or drop dabookats entries, each spanning from row Y0 of net N0 to
 * row Y1 of net N1.
 */
using Draverio.Core.Compile;
using Draverio.Core.CodeSys;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.SFCs;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.STs;
using Draverio.Core.STs;
using Draverio.Core.STs.Logics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Xml.Linq;

using Com = Draverio.Common.Compile.DirectlyAsse;
using Compile = Draverio.Core.Compile;
using Prog = Draverio.Common.Programs;
using ProgLads = Draverio.Common.Programs.Ladders;
using ProgSTLs = Draverio.Common.Programs.STLs;
using ProgSTs = Draverio.Common.Programs.STs;

namespace Draverio.Core.Programs.Ladders
{
    public partial class Lad : ProgLads.ILad
    {
        /// <summary>
        /// Reloads a CALL or CSET unit and fills its argument slots from a file table header.
        /// </summary>
        protected void LoadCall(ProgLads.ILadUnit unit, Draverio.Common.Files.CALLTableHeader header)
        {
            // The unit is taken out of its net, rebuilt, then put back, so the net registers the
            // unit in its rebuilt form. A unit with no parent is rebuilt only.
            var net = unit.Parent;
            net?.Remove(unit);
            unit.Rebuild();
            net?.Set(unit);

            // CALL arguments fill slots from index 1 and CSET arguments from index 2. The loop
            // stops once the unit runs out of slots. Example: a CALL unit with Count 3 and
            // ArgsCount 4 gets arguments 0 and 1 in slots 1 and 2, then i=2 gives 3 >= 3 and the
            // loop breaks.
            for (int i = 0; i < header.ArgsCount; ++i)
            {
                if (unit.Type.E == ProgLads.Enum_ILadUnitType.CALL)
                {
                    if (i + 1 >= unit.Count)
                    {
                        break;
                    }
                    unit[i + 1].Text = Draverio.Common.Files.FileFormat.GetString(header.spArgs[i]);
                }
                if (unit.Type.E == ProgLads.Enum_ILadUnitType.CSET)
                {
                    if (i + 2 >= unit.Count)
                    {
                        break;
                    }
                    unit[i + 2].Text = Draverio.Common.Files.FileFormat.GetString(header.spArgs[i]);
                }
            }
        }
        /// <summary>
        /// Fills the ladder from the SerializationInfo kept by the serialization constructor. It
        /// returns at once when _info is null, so it does nothing on an object that was not
        /// deserialized or has already been filled.
        /// </summary>
        public void OnDeserialized()
        {
            if (_info == null)
            {
                return;
            }
            keyid = _info.GetInt32("KeyID");
            IsMain = _info.GetBoolean("IsMainLadder");
            Name = _info.GetString("Name");
            var brief = _info.GetString("Brief");
            var description = _info.GetString("Description");
            // Brief and Description merge into one Comment. Whichever is empty is dropped, and two
            // non-empty parts are joined by a newline, e.g. "A" and "B" give "A\nB". GetObjectData
            // writes an empty Brief and the whole Comment as Description, so a round trip keeps
            // Comment unchanged.
            if (String.IsNullOrEmpty(brief))
            {
                Comment = description;
            }
            else if (String.IsNullOrEmpty(description))
            {
                Comment = brief;
            }
            else
            {
                Comment = String.Format("{0}\n{1}", brief, description);
            }
            Path = _info.GetString("Path");

            // Networks already held are disposed and cleared before the restored ones replace
            // them.
            var netseio = (List<LadNet>)_info.GetValue("Networks", typeof(List<LadNet>));
            foreach (var net in nets)
            {
                net.Dispose();
            }
            nets.Clear();
            foreach (var tempnet in netseio)
            {
                // Parent is set before each net's own OnDeserialized runs, so that net can reach
                // this ladder while it restores itself.
                tempnet.Parent = this;
                tempnet.OnDeserialized();
                nets.Add(tempnet);
            }

            // 重新动态指派KeyID
            var tower = new Random(DateTime.Now.Millisecond);
            // The stored KeyID is kept unless another ladder in parent already has it. In that
            // case random values are tried until one is unique. This needs parent to be non-null.
            // cname and cinit are not rebuilt here.
            while (parent.Lads.FirstOrDefault(_lad => _lad != this && _lad.KeyID == keyid) != null)
            {
                keyid = tower.Next();
            }

            // 设置已反序列化回来
            _info = null;
        }

        /// <summary>
        /// Only keeps the SerializationInfo. Every field stays unset until OnDeserialized is
        /// called.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected Lad(SerializationInfo info, StreamingContext context)
        {
            _info = info;
        }
        /// <summary>
        /// Writes the values that OnDeserialized reads back. IsExpand is always written as true and
        /// is not read by OnDeserialized.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("KeyID", keyid);
            info.AddValue("IsMainLadder", IsMain);
            info.AddValue("IsExpand", true);
            info.AddValue("Name", Name);
            info.AddValue("Brief", String.Empty);
            info.AddValue("Description", Comment);
            info.AddValue("Path", Path);
            // The networks are written as a List<LadNet> copy of nets, the same type
            // OnDeserialized asks for.
            info.AddValue("Networks", nets.ToList(), typeof(List<LadNet>));
        }

        /// <summary>
        /// Picks keyid and then rebuilds the C names from it. The main ladder always gets 0. Any
        /// other ladder gets random values until no ladder in parent has the same KeyID, and this
        /// ladder itself counts if it is already in that list. With a null parent the loop
        /// condition is false, so one value is taken.
        /// </summary>
        protected void _GenKey()
        {
            var tower = new Random();
            do
            {
                keyid = ismain ? 0 : tower.Next();
            } while (parent?.Lads?.FirstOrDefault(_lad => _lad.KeyID == keyid) != null);
            _GenCName();
        }
        /// <summary>
        /// Builds the C function name and init name from keyid. Example: keyid 42 gives "Call_42"
        /// and "Init_42". The main ladder uses the fixed names RunLadder and ClearEdge instead.
        /// When parent is building a library, its entry prefix is put in front of both names.
        /// </summary>
        protected void _GenCName()
        {
            cname = String.Format("Call_{0}", keyid);
            cinit = String.Format("Init_{0}", keyid);
            if (ismain)
            {
                cname = "RunLadder";
                cinit = "ClearEdge";
            }
            if (parent?.CreatingLibrary != null)
            {
                cname = parent.CreatingLibrary.LadderEntryNameProfix + cname;
                cinit = parent.CreatingLibrary.LadderEntryNameProfix + cinit;
            }
        }
        public void GenCName()
        {
            _GenCName();
        }

        /// <summary>
        /// Uses 0 as the starting block and transition IDs.
        /// </summary>
        public void CreateSfc()
        {
            CreateSfc(0, 0);
        }
        /// <summary>
        /// Does nothing if an Sfc already exists, so the starting IDs apply only to the first
        /// creation.
        /// </summary>
        public void CreateSfc(Int32 startblockid, Int32 starttranid)
        {
            if (Sfc != null)
            {
                return;
            }
            Sfc = new Sfc(this, startblockid, starttranid);
        }
        public void RemoveSfc()
        {
            if (Sfc == null)
            {
                return;
            }
            Sfc = null;
        }
        /// <summary>
        /// Creates the POU with no folders.
        /// </summary>
        public void CreatePou(Prog.CodeSys.Enum_Pou epou, Prog.CodeSys.Enum_PouProgStyle progstyle)
        {
            CreatePou(epou, progstyle, new List<String>());
        }
        /// <summary>
        /// Does nothing if a Pou already exists. The folder names are copied into the new POU's own
        /// Folders list.
        /// </summary>
        public void CreatePou(Prog.CodeSys.Enum_Pou epou, Prog.CodeSys.Enum_PouProgStyle progstyle, IList<String> folders)
        {
            if (Pou != null)
            {
                return;
            }
            var pou = new Pou(this, null, epou, progstyle);
            pou.Folders.Clear();
            foreach (var folder in folders)
            {
                pou.Folders.Add(folder);
            }
            Pou = pou;
        }
        /// <summary>
        /// Returns null when there is no Pou. Otherwise the action is created with the current Pou
        /// as its parent and added to that Pou's Actions.
        /// </summary>
        public Prog.CodeSys.IPou CreateAction(Prog.CodeSys.Enum_Pou epou, Prog.CodeSys.Enum_PouProgStyle progstyle)
        {
            if (Pou == null)
            {
                return null;
            }
            var action = new Pou(this, Pou, epou, progstyle);
            Pou.Actions.Add(action);
            return action;
        }
        public void RemovePou()
        {
            if (Pou == null)
            {
                return;
            }
            Pou = null;
        }
        /// <summary>
        /// The new net has this ladder as parent but is not added to nets.
        /// </summary>
        public ProgLads.ILadNet CreateMapNet()
        {
            return new LadNet(this);
        }
        public String ToCFunctionHeader()
        {
            return ToCFunctionHeader(null);
        }
        /// <summary>
        /// For a non-main ladder with no arg, the header takes the enable flag followed by one
        /// parameter per entry in args, named by the entry's ID. Example: name Call_42 and one
        /// argument with ID 3 give "void Call_42(uint8_t enable,&lt;ctype&gt; __func_arg_3)". The
        /// main ladder, or any non-null arg, gets an empty parameter list, e.g. "void RunLadder()".
        /// </summary>
        public String ToCFunctionHeader(Object arg)
        {
            var str = new StringBuilder();
            str.Append("void ");
            str.Append(ToCName(arg));
            if (arg == null && !IsMain)
            {
                str.Append("(uint8_t enable");
                for (int i = 0; i < args.Count; ++i)
                {
                    var argval = args[i];
                    var type = argval.ToCType();
                    var name = String.Format("__func_arg_{0}", argval.ID);
                    str.Append(",");
                    str.Append(type);
                    str.Append(" ");
                    str.Append(name);
                }
                str.Append(")");
            }
            else
            {
                str.Append("(");
                str.Append(")");
            }
            return str.ToString();
        }
        /// <summary>
        /// A unit with exactly 2 slots uses the plain cname. Other units get an _ATCH_ suffix with
        /// their AtchId, and HSCS items an _HSCS_ suffix with their UseId. Example: cname Call_42
        /// and AtchId 5 give "Call_42_ATCH_5".
        /// </summary>
        public String ToCName(Object arg)
        {
            if (arg is ProgLads.ILadUnit)
            {
                var unit = (ProgLads.ILadUnit)arg;
                if (unit.Count == 2)
                {
                    return cname;
                }
                return String.Format("{0}_ATCH_{1}", cname, unit.AtchId);
            }
            else if (arg is Draverio.Core.Programs.Ladders.LadExs.HSCSs.HSCSItem)
            {
                var item = (Draverio.Core.Programs.Ladders.LadExs.HSCSs.HSCSItem)arg;
                return String.Format("{0}_HSCS_{1}", cname, item.UseId);
            }
            else
            {
                return cname;
            }
        }

        /// <summary>
        /// Makes sure the ladder has at least one network, giving an empty ladder a single net with
        /// ID 0.
        /// </summary>
        public void NormalizeFromOtherCorpoStyle()
        {
            if (Count == 0)
            {
                nets.Add(new LadNet(this) { ID = 0 });
            }
        }

        /// <summary>
        /// Compiles the STB blocks of whichever view ProgType selects. The Stl and Fbd views pass
        /// the work to their own objects, and any other type does nothing.
        /// </summary>
        public void CompileStbs()
        {
            switch (ProgType)
            {
                case ProgLads.Enum_ProgramType.Lad:
                    {
                        // A fresh tick is stamped into each unit as it is visited. The grid is
                        // scanned cell by cell, so a unit returned by several cells is compiled
                        // only once.
                        var tick1 = Draverio.Common.App.MC.CreateTick();
                        foreach (var net in nets)
                        {
                            for (int j = 0; j < net.Height; ++j)
                            {
                                for (int i = 0; i < net.Width; ++i)
                                {
                                    var unit = net.GetU(i, j);
                                    if (unit != null && unit.Tick0 != tick1)
                                    {
                                        unit.Tick0 = tick1;
                                        if (unit.Type.E == ProgLads.Enum_ILadUnitType.STB)
                                        {
                                            var stb0 = unit.Ex as ProgLads.ISTB;
                                            if (stb0 != null)
                                            {
                                                st.Compile(stb0, new StringIListFace(stb0.Code));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case ProgLads.Enum_ProgramType.Stl:
                    stl.CompileStbs();
                    break;
                case ProgLads.Enum_ProgramType.Fbd:
                    fbd.CompileStbs();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Updates entries after rows y0..y1 of net n are removed. Entries starting in a later net,
        /// or ending in an earlier one, are left alone. Entries starting in net n below the removed
        /// rows move up by the row count. Example: an entry at Y0=5, Y1=7 in net 2 becomes 3..5
        /// when rows 1..2 of net 2 are removed. Entries covering the removed rows are dropped.
        /// Entries ending in net n are kept when the removal starts at or after Y1.
        /// </summary>
        internal void DABookAtRemoveRow(Int32 n, Int32 y0, Int32 y1)
        {
            // The list is copied with ToArray so entries can be removed while looping.
            foreach (var at in dabookats.ToArray())
            {
                if (n < at.N0)
                {
                    continue;
                }
                if (n == at.N0 && y1 < at.Y0)
                {
                    at.Y0 -= y1 - y0 + 1;
                    if (at.N1 == n)
                    {
                        at.Y1 -= y1 - y0 + 1;
                    }
                }
                else if (n <= at.N1)
                {
                    if (n != at.N1 || y0 < at.Y1)
                    {
                        dabookats.Remove(at);
                    }
                }
            }
        }
        /// <summary>
        /// Updates entries after nets n0..n1 are removed. Entries wholly after the removed nets
        /// move down by n1-n0+1, e.g. N0=4, N1=5 become 2, 3 when nets 1..2 go. Entries that
        /// overlap the removed nets are dropped.
        /// </summary>
        internal void DABookAtRemoveNet(Int32 n0, Int32 n1)
        {
            foreach (var at in dabookats.ToArray())
            {
                if (n1 < at.N0)
                {
                    at.N0 -= n1 - n0 + 1;
                    at.N1 -= n1 - n0 + 1;
                }
                else if (n0 <= at.N1)
                {
                    dabookats.Remove(at);
                }
            }
        }
        /// <summary>
        /// Mirrors DABookAtRemoveRow for inserted rows. An entry starting in net n at or below y0
        /// moves down by y1-y0+1, and so does its Y1 if it ends in the same net. Example: inserting
        /// rows 3..4 moves Y0=3 to 5. Entries the insertion falls inside are dropped.
        /// </summary>
        internal void DABookAtInsertRow(Int32 n, Int32 y0, Int32 y1)
        {
            foreach (var at in dabookats.ToArray())
            {
                if (n < at.N0)
                {
                    continue;
                }
                if (n == at.N0 && y0 <= at.Y0)
                {
                    at.Y0 += y1 - y0 + 1;
                    if (at.N1 == n)
                    {
                        at.Y1 += y1 - y0 + 1;
                    }
                }
                else if (n <= at.N1)
                {
                    if (n != at.N1 || y0 < at.Y1)
                    {
                        dabookats.Remove(at);
                    }
                }
            }
        }
        /// <summary>
        /// Entries starting at or after n0 move up by the number of inserted nets. An entry whose
        /// range contains n0 past its start net is split by the insertion and is dropped.
        /// </summary>
        internal void DABookAtInsertNet(Int32 n0, Int32 n1)
        {
            foreach (var at in dabookats.ToArray())
            {
                if (n0 <= at.N0)
                {
                    at.N0 += n1 - n0 + 1;
                    at.N1 += n1 - n0 + 1;
                }
                else if (n0 <= at.N1)
                {
                    dabookats.Remove(at);
                }
            }
        }
        /// <summary>
        /// Drops every entry whose span overlaps rows y0..y1 of net n. It keeps entries when the
        /// changed rows end above Y0 in the start net, or start at or after Y1 in the end net.
        /// Nothing is moved.
        /// </summary>
        internal void DABookAtChangeRow(Int32 n, Int32 y0, Int32 y1)
        {
            foreach (var at in dabookats.ToArray())
            {
                if (n < at.N0)
                {
                    continue;
                }
                if (n == at.N0 && y1 < at.Y0)
                {
                    continue;
                }
                if (n > at.N1)
                {
                    continue;
                }
                if (n == at.N1 && y0 >= at.Y1)
                {
                    continue;
                }
                dabookats.Remove(at);
            }
        }
        /// <summary>
        /// Drops every entry whose net range N0..N1 intersects n0..n1.
        /// </summary>
        internal void DABookAtChangeNet(Int32 n0, Int32 n1)
        {
            foreach (var at in dabookats.ToArray())
            {
                if (n1 < at.N0 || n0 > at.N1)
                {
                    continue;
                }
                dabookats.Remove(at);
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangedEventHandler NetworkPropertyChanged;
        public event NotifyCollectionChangedEventHandler ArgsChanged;
        public event ProgLads.RowCommentHeightChangedEventHandler RowCommentHeightChanged;
        public event ProgLads.NetActualHeightChangedEventHandler NetActualHeightChanged;

        /// <summary>
        /// Raises PropertyChanging for the named property.
        /// </summary>
        public void IvProp0(String name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        public void IvProp1(String name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Must be called before a net's width changes, with IvNetWidth1 after it. This records
        /// whether the ladder width is exactly net width + 1.
        /// </summary>
        internal void IvNetWidth0(LadNet net)
        {
            ishitwidth = Width == net.Width + 1;
        }
        /// <summary>
        /// If the ladder's width was set by this net and the net has now narrowed, the width is
        /// recomputed through _UpdateWidth. If the net grew past the ladder, the width is raised to
        /// net width + 1 at once. Example: ladder width 10 and a net growing from 9 to 12 gives
        /// width 13. The flag is cleared either way.
        /// </summary>
        internal void IvNetWidth1(LadNet net)
        {
            if (ishitwidth && Width > net.Width + 1)
            {
                _UpdateWidth();
            }
            else if (Width < net.Width + 1)
            {
                _SetWidth(net.Width + 1);
            }
            ishitwidth = false;
        }
        /// <summary>
        /// Forwards a net's property change with the net as sender.
        /// </summary>
        internal void IvNetProp(LadNet net, String propname)
        {
            NetworkPropertyChanged?.Invoke(net, new PropertyChangedEventArgs(propname));
        }
        /// <summary>
        /// Handles a finished edit command. It drops this ladder's cached C, object and simulation
        /// files, then uses the command report to mark the edited views as modified and not
        /// accepted.
        /// </summary>
        internal void IvCmd(Prog.Ladders.ILadCmd cmd)
        {
            var report = cmd.GetReport();

            CFile = null;
            OFile = null;
            CSimuFile = null;

            if ((report.E & ProgLads.Enum_ILadCmdReport.Lad) != 0)
            {
                IsModified = true;
                IsAccepted = false;
            }
            if ((report.E & ProgLads.Enum_ILadCmdReport.Stl) != 0)
            {
                Stl.IsModified = true;
                Stl.IsAccepted = false;
            }
            if ((report.E & ProgLads.Enum_ILadCmdReport.Fbd) != 0)
            {
                Fbd.IsModified = true;
                Fbd.IsAccepted = false;
            }
            // Unless the relink strategy is active, some edits also reach other ladders. A
            // PulseUsedId change clears all three cached files of every ladder in parent.
            // Otherwise, under the online download strategy, the C and object files of every
            // ladder are cleared but their simulation files are kept.
            if (!Compile.CompileSystem.IsRelinkInternalStrategy)
            {
                if ((report.E & ProgLads.Enum_ILadCmdReport.PulseUsedId) != 0)
                {
                    for (int c = 0; c < parent.LadCount; ++c)
                    {
                        var temp0 = parent.GetLad(c);
                        temp0.CFile = null;
                        temp0.OFile = null;
                        temp0.CSimuFile = null;
                    }
                }
                else if (Compile.CompileSystem.IsOnlineDownloadStrategy)
                {
                    for (int c = 0; c < parent.LadCount; ++c)
                    {
                        var temp0 = parent.GetLad(c);
                        temp0.CFile = null;
                        temp0.OFile = null;
                    }
                }
            }

            // Only nets the report lists as modified get net-level flags, and only for the views
            // named in the report flags.
            for (int i = 0; i < Count; ++i)
            {
                var net = this[i];
                if (report.IsNetModified(net))
                {
                    if ((report.E & ProgLads.Enum_ILadCmdReport.Lad) != 0)
                    {
                        net.IsModified = true;
                        net.IsAccepted = false;
                        net.IsStructureAccepted = false;
                    }
                    if ((report.E & ProgLads.Enum_ILadCmdReport.Stl) != 0)
                    {
                        net.StlNet.IsModified = true;
                        net.StlNet.IsAccepted = false;
                    }
                    if ((report.E & ProgLads.Enum_ILadCmdReport.Fbd) != 0)
                    {
                        net.FbdNet.IsModified = true;
                        net.FbdNet.IsAccepted = false;
                    }
                }
            }
        }
        /// <summary>
        /// Updates dabookats for a command that is being redone. Groups recurse into each member in
        /// order.
        /// </summary>
        internal void IvRedo(Prog.Ladders.ILadCmd cmd)
        {
            if (cmd is Prog.Ladders.ILadCmdGroup)
            {
                var group = (Prog.Ladders.ILadCmdGroup)cmd;
                for (int i = 0; i < group.Count; ++i)
                {
                    IvRedo(group[i]);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdN)
            {
                var cmdn = (Ladders.Cmds.LadCmdN)cmd;
                Int32 n0 = -1, n1 = -1;

                // RemoveIDs are walked from last to first and joined into runs of consecutive IDs,
                // which assumes they are in ascending order. Runs are removed from the highest
                // nets down, so lower IDs still hold when their turn comes. Example: [1,2,5] calls
                // RemoveNet(5,5) first, then RemoveNet(1,2) after the loop.
                for (int i = cmdn.RemoveIDs.Count() - 1; i >= 0; --i)
                {
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = cmdn.RemoveIDs[i];
                        continue;
                    }
                    if (n0 - 1 == cmdn.RemoveIDs[i])
                    {
                        --n0;
                        continue;
                    }
                    DABookAtRemoveNet(n0, n1);

                    n0 = n1 = cmdn.RemoveIDs[i];
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtRemoveNet(n0, n1);
                }

                // AddIDs are walked forward and joined into ascending runs, inserted lowest first.
                // Example: [3,4,7] calls InsertNet(3,4), then InsertNet(7,7).
                n0 = n1 = -1;
                for (int i = 0; i < cmdn.AddIDs.Count(); ++i)
                {
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = cmdn.AddIDs[i];
                        continue;
                    }
                    if (n1 + 1 == cmdn.AddIDs[i])
                    {
                        ++n1;
                        continue;
                    }
                    DABookAtInsertNet(n0, n1);

                    n0 = n1 = cmdn.AddIDs[i];
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtInsertNet(n0, n1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdR)
            {
                var cmdn = (Ladders.Cmds.LadCmdR)cmd;
                // The sign of Count chooses the direction: a positive Count is treated as rows
                // inserted at Y, anything else as rows removed. IvUndo takes the opposite branch.
                if (cmdn.Count > 0)
                {
                    DABookAtInsertRow(cmdn.Net.ID, cmdn.Y, cmdn.Count);
                }
                else
                {
                    DABookAtRemoveRow(cmdn.Net.ID, cmdn.Y, cmdn.Count);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdM)
            {
                var cmdn = (Ladders.Cmds.LadCmdM)cmd;
                // The span covers each moved unit's row and its row before the shift (Y - DY). A
                // vertical line also takes in the row below it. Example: a vertical line at Y=4
                // with DY=2 gives rows 2..5. An empty Moves leaves y0 > y1, and nothing is
                // changed.
                var y0 = Int32.MaxValue;
                var y1 = Int32.MinValue;
                foreach (var unit in cmdn.Moves)
                {
                    y0 = Math.Min(y0, unit.Y);
                    y1 = Math.Max(y1, unit.Y);
                    if (unit.IsVLine)
                    {
                        y1 = Math.Max(y1, unit.Y + 1);
                    }
                    if (cmdn.DY != 0)
                    {
                        y0 = Math.Min(y0, unit.Y - cmdn.DY);
                        y1 = Math.Max(y1, unit.Y - cmdn.DY);
                        if (unit.IsVLine)
                        {
                            y1 = Math.Max(y1, unit.Y - cmdn.DY + 1);
                        }
                    }
                }
                if (y0 <= y1)
                {
                    DABookAtChangeRow(cmdn.Net.ID, y0, y1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdU)
            {
                var cmdn = (Ladders.Cmds.LadCmdU)cmd;
                // The rows of all removed and added units are joined into one span, with a
                // vertical line also covering the row below. Undo computes the same span.
                var y0 = Int32.MaxValue;
                var y1 = Int32.MinValue;
                foreach (var unit in cmdn.LadRemoves.Concat(cmdn.LadAdds))
                {
                    y0 = Math.Min(y0, unit.Y);
                    y1 = Math.Max(y1, unit.Y);
                    if (unit.IsVLine)
                    {
                        y1 = Math.Max(y1, unit.Y + 1);
                    }
                }
                if (y0 <= y1)
                {
                    DABookAtChangeRow(cmdn.Net.ID, y0, y1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdA)
            {
                // Only the edited unit's own row in its net is touched.
                var cmdn = (Ladders.Cmds.LadCmdA)cmd;
                DABookAtChangeRow(cmdn.Unit.Parent.ID, cmdn.Unit.Y, cmdn.Unit.Y);
            }
            else if (cmd is Ladders.Cmds.LadCmdUse)
            {
                // Nets switched to unused are grouped into descending runs and nets switched to
                // used into ascending runs. Each run drops its overlapping entries in a single
                // DABookAtChangeNet call. IvUndo does the same, since this only drops entries.
                var cmdn = (Ladders.Cmds.LadCmdUse)cmd;
                Int32 n0 = -1, n1 = -1;

                for (int i = cmdn.Nets.Count() - 1; i >= 0; --i)
                {
                    var net = cmdn.Nets[i];
                    if (net.IsUsed)
                    {
                        continue;
                    }
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = net.ID;
                        continue;
                    }
                    if (n0 - 1 == net.ID)
                    {
                        --n0;
                        continue;
                    }
                    DABookAtChangeNet(n0, n1);
                    n0 = n1 = net.ID;
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtChangeNet(n0, n1);
                }

                n0 = n1 = -1;
                for (int i = 0; i < cmdn.Nets.Count(); ++i)
                {
                    var net = cmdn.Nets[i];
                    if (!net.IsUsed)
                    {
                        continue;
                    }
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = net.ID;
                        continue;
                    }
                    if (n1 + 1 == net.ID)
                    {
                        ++n1;
                        continue;
                    }
                    DABookAtChangeNet(n0, n1);
                    n0 = n1 = net.ID;
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtChangeNet(n0, n1);
                }
            }
        }
        /// <summary>
        /// Reverses IvRedo for each command type. For net commands this removes the added IDs
        /// highest run first, then re-inserts the removed IDs lowest run first.
        /// </summary>
        internal void IvUndo(Prog.Ladders.ILadCmd cmd)
        {
            if (cmd is Prog.Ladders.ILadCmdGroup)
            {
                var group = (Prog.Ladders.ILadCmdGroup)cmd;
                for (int i = 0; i < group.Count; ++i)
                {
                    IvUndo(group[i]);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdN)
            {
                var cmdn = (Ladders.Cmds.LadCmdN)cmd;

                Int32 n0 = -1, n1 = -1;
                for (int i = cmdn.AddIDs.Count() - 1; i >= 0; --i)
                {
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = cmdn.AddIDs[i];
                        continue;
                    }
                    if (n0 - 1 == cmdn.AddIDs[i])
                    {
                        --n0;
                        continue;
                    }
                    DABookAtRemoveNet(n0, n1);

                    n0 = n1 = cmdn.AddIDs[i];
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtRemoveNet(n0, n1);
                }

                n0 = n1 = -1;
                for (int i = 0; i < cmdn.RemoveIDs.Count(); ++i)
                {
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = cmdn.RemoveIDs[i];
                        continue;
                    }
                    if (n1 + 1 == cmdn.RemoveIDs[i])
                    {
                        ++n1;
                        continue;
                    }
                    DABookAtInsertNet(n0, n1);

                    n0 = n1 = cmdn.RemoveIDs[i];
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtInsertNet(n0, n1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdR)
            {
                var cmdn = (Ladders.Cmds.LadCmdR)cmd;
                if (cmdn.Count > 0)
                {
                    DABookAtRemoveRow(cmdn.Net.ID, cmdn.Y, cmdn.Count);
                }
                else
                {
                    DABookAtInsertRow(cmdn.Net.ID, cmdn.Y, cmdn.Count);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdM)
            {
                // Mirrors the redo span but uses Y + DY for the other position, so both the before
                // and after rows of each moved unit are covered.
                var cmdn = (Ladders.Cmds.LadCmdM)cmd;
                var y0 = Int32.MaxValue;
                var y1 = Int32.MinValue;
                foreach (var unit in cmdn.Moves)
                {
                    y0 = Math.Min(y0, unit.Y);
                    y1 = Math.Max(y1, unit.Y);
                    if (unit.IsVLine)
                    {
                        y1 = Math.Max(y1, unit.Y + 1);
                    }
                    if (cmdn.DY != 0)
                    {
                        y0 = Math.Min(y0, unit.Y + cmdn.DY);
                        y1 = Math.Max(y1, unit.Y + cmdn.DY);
                        if (unit.IsVLine)
                        {
                            y1 = Math.Max(y1, unit.Y + cmdn.DY + 1);
                        }
                    }
                }
                if (y0 <= y1)
                {
                    DABookAtChangeRow(cmdn.Net.ID, y0, y1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdU)
            {
                var cmdn = (Ladders.Cmds.LadCmdU)cmd;
                var y0 = Int32.MaxValue;
                var y1 = Int32.MinValue;
                foreach (var unit in cmdn.LadRemoves.Concat(cmdn.LadAdds))
                {
                    y0 = Math.Min(y0, unit.Y);
                    y1 = Math.Max(y1, unit.Y);
                    if (unit.IsVLine)
                    {
                        y1 = Math.Max(y1, unit.Y + 1);
                    }
                }
                if (y0 <= y1)
                {
                    DABookAtChangeRow(cmdn.Net.ID, y0, y1);
                }
            }
            else if (cmd is Ladders.Cmds.LadCmdA)
            {
                var cmdn = (Ladders.Cmds.LadCmdA)cmd;
                DABookAtChangeRow(cmdn.Unit.Parent.ID, cmdn.Unit.Y, cmdn.Unit.Y);
            }
            else if (cmd is Ladders.Cmds.LadCmdUse)
            {
                var cmdn = (Ladders.Cmds.LadCmdUse)cmd;
                Int32 n0 = -1, n1 = -1;

                for (int i = cmdn.Nets.Count() - 1; i >= 0; --i)
                {
                    var net = cmdn.Nets[i];
                    if (net.IsUsed)
                    {
                        continue;
                    }
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = net.ID;
                        continue;
                    }
                    if (n0 - 1 == net.ID)
                    {
                        --n0;
                        continue;
                    }
                    DABookAtChangeNet(n0, n1);
                    n0 = n1 = net.ID;
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtChangeNet(n0, n1);
                }

                n0 = n1 = -1;
                for (int i = 0; i < cmdn.Nets.Count(); ++i)
                {
                    var net = cmdn.Nets[i];
                    if (!net.IsUsed)
                    {
                        continue;
                    }
                    if (n0 < 0 || n1 < 0)
                    {
                        n0 = n1 = net.ID;
                        continue;
                    }
                    if (n1 + 1 == net.ID)
                    {
                        ++n1;
                        continue;
                    }
                    DABookAtChangeNet(n0, n1);
                    n0 = n1 = net.ID;
                }
                if (n0 >= 0 && n1 >= 0)
                {
                    DABookAtChangeNet(n0, n1);
                }
            }
        }
        /// <summary>
        /// Called after an STB changes. It drops the cached files, removes this ladder from DAS,
        /// and marks the view chosen by ProgType as modified and not accepted. Other program types
        /// only get the first two steps.
        /// </summary>
        public void IvStb(ProgLads.ISTB stb)
        {
            CFile = null;
            OFile = null;
            CSimuFile = null;
            Draverio.Common.App.DAS.Remove(this);
            switch (ProgType)
            {
                case ProgLads.Enum_ProgramType.Lad:
                    IsModified = true;
                    IsAccepted = false;
                    break;
                case ProgLads.Enum_ProgramType.Stl:
                    Stl.IsModified = true;
                    Stl.IsAccepted = false;
                    break;
                case ProgLads.Enum_ProgramType.Fbd:
                    Fbd.IsModified = true;
                    Fbd.IsAccepted = false;
                    break;
                default:
                    return;
            }
        }
    }
}
