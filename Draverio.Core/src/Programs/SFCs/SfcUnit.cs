/*
 * Holds one cell of a sequential function chart grid and ties it to a range of ladder networks in
 * its parent chart, from NetStart for NetCount entries. Each unit keeps its own undo/redo history
 * of ladder edit commands. Commands are stored relative to NetStart and shifted to absolute
 * network indices only while they run, with the parent told how many networks each run added or
 * removed. The unit also saves and loads its layout fields, decides which neighbours it connects
 * to, and, for start, step and transition units, emits C code for its networks through a code
 * builder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Syncs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Syncs;

namespace Draverio.Core.Programs.SFCs
{
    /// <summary>
    /// Every public setter except Tick0 and Tick1 raises PropertyChanging before the field changes
    /// and PropertyChanged after it, so listeners see both the old and the new value.
    /// </summary>
    public class SfcUnit : ISfcUnit, IDisposable, INotifyPropertyChanging, INotifyPropertyChanged, IMonitorViewportElement
    {
        /// <summary>
        /// Width and height start at 1 through the fields directly, so no change events fire for
        /// them, while Parent and Type go through their setters.
        /// </summary>
        public SfcUnit(Sfc _parent, SfcType _type)
        {
            w = 1;
            h = 1;

            Parent = _parent;
            Type = _type;
        }
        /// <summary>
        /// Clearing Parent and Type through the setters raises change events for both, and later
        /// calls that use parent?. then skip the parent.
        /// </summary>
        public void Dispose()
        {
            Parent = null;
            Type = null;
        }


        public Sfc Parent { get => parent; set => _SetParent(value); }
        /// <summary>
        /// The explicit interface setters cast to the concrete types, so assigning an ISfc or
        /// ISfcType of another class throws InvalidCastException.
        /// </summary>
        ISfc ISfcUnit.Parent { get => Parent; set => Parent = (Sfc)value; }

        public SfcType Type { get => type; set => _SetType(value); }
        ISfcType ISfcUnit.Type { get => Type; set => Type = (SfcType)value; }

        public int X { get => x; set => _SetX(value); }
        public int Y { get => y; set => _SetY(value); }
        public int W { get => w; set => _SetW(value); }
        public int H { get => h; set => _SetH(value); }
        public int Arg0 { get => arg0; set => _SetArg0(value); }
        public int Arg1 { get => arg1; set => _SetArg1(value); }
        /// <summary>
        /// Tick0 and Tick1 skip the change events that the other numeric properties raise.
        /// </summary>
        public int Tick0 { get => tick0; set => tick0 = value; }
        public int Tick1 { get => tick1; set => tick1 = value; }

        public int NetStart { get => netstart; set => _SetNetStart(value); }
        public int NetCount { get => netcount; set => _SetNetCount(value); }

        public string Comment { get => comment; set => _SetComment(value); }
        public IValStore Store { get => store; set => _SetStore(value); }

        /// <summary>
        /// A unit counts as empty only when it owns exactly one network and that network is missing
        /// or is a single row whose cells are all null.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Zero or several networks make the unit non-empty, even when those networks have
                // no cells.
                if (NetCount != 1)
                    return false;

                // With no parent or no ladder there is nothing to inspect, so a single-network
                // unit is treated as empty.
                if (parent?.Lad == null)
                    return true;
                else
                {
                    // netstart is an absolute index into the parent's ladder, the first network
                    // this unit owns.
                    ILadNet net = parent.Lad[netstart];
                    if (net == null)
                        return true;

                    if (net.Count != 1)
                        return false;

                    ILadRow row = net[0];
                    if (row == null)
                        return true;

                    // Any non-null cell in the only row makes the unit non-empty; empty cells are
                    // stored as null entries.
                    for (int x = 0; x < row.Count; ++x)
                        if (row[x] != null)
                            return false;

                    return true;
                }
            }
        }
        /// <summary>
        /// Reports true only while the application is in Monitor status and the bound value store
        /// holds exactly 1; any other state gives false.
        /// </summary>
        public bool IsOn
        {
            get
            {
                if (App.MC?.Pro?.Status != Enum_LadStatus.Monitor)
                    return false;
                if (store == null)
                    return false;
                return store.GetInt() == 1;
            }
        }
        /// <summary>
        /// ForceLink is a set of direction flags tested with a bitwise AND in IsLinkTo, so more
        /// than one direction can be forced at once.
        /// </summary>
        public Enum_ISfcDirect ForceLink { get => forcelink; set => _SetForceLink(value); }

        private Sfc parent;
        private SfcType type;

        private int x;
        private int y;
        private int w;
        private int h;
        private int arg0;
        private int arg1;
        private int tick0;
        private int tick1;

        private int netstart;
        private int netcount;

        private string comment;

        private IValStore store;

        private Enum_ISfcDirect forcelink;

        protected void _SetParent(Sfc value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }
        protected void _SetType(SfcType value)
        {
            IvProp0("Type");
            type = value;
            IvProp1("Type");
        }
        protected void _SetX(int value)
        {
            IvProp0("X"); 
            x = value;
            IvProp1("X");
        }
        protected void _SetY(int value)
        {
            IvProp0("Y");
            y = value;
            IvProp1("Y");
        }
        protected void _SetW(int value)
        {
            IvProp0("W");
            w = value;
            IvProp1("W");
        }
        protected void _SetH(int value)
        {
            IvProp0("H");
            h = value;
            IvProp1("H");
        }
        /// <summary>
        /// The parent is called before the events and again after the field is written, so it sees
        /// the unit with the old Arg0 and then with the new one.
        /// </summary>
        protected void _SetArg0(int value) 
        {
            parent?.IvUnitArg00(this);
            IvProp0("Arg0");
            arg0 = value;
            IvProp1("Arg0");
            parent?.IvUnitArg01(this);
        }
        protected void _SetArg1(int value)
        {
            IvProp0("Arg1");
            arg1 = value;
            IvProp1("Arg1");
        }
        protected void _SetNetStart(int value) 
        {
            IvProp0("NetStart");
            netstart = value;
            IvProp1("NetStart");
        }
        protected void _SetNetCount(int value)
        {
            IvProp0("NetCount");
            netcount = value;
            IvProp1("NetCount");
        }
        protected void _SetComment(string value) 
        {
            IvProp0("Comment");
            comment = value;
            IvProp1("Comment");
        }
        protected void _SetStore(IValStore value)
        {
            IvProp0("Store");
            store = value;
            IvProp1("Store");
        }
        protected void _SetForceLink(Enum_ISfcDirect value) 
        {
            IvProp0("ForceLink");
            forcelink = value;
            IvProp1("ForceLink");
        }

        #region cmd
        /// <summary>
        /// Turns a command built with unit-relative network indices into one with absolute ladder
        /// indices by adding NetStart. For example, with NetStart 10, an add at relative index 2
        /// targets ladder network 12.
        /// </summary>
        public ILadCmd Transform(ILadCmd cmd)
        {
            // Single add/remove commands are copied into a new LadCmdN, so the caller's command
            // keeps its relative indices.
            if (cmd is LadCmdN)
            {
                LadCmdN nn = (LadCmdN)cmd;
                LadCmdN xn = new LadCmdN(nn.Parent);

                // Adds and AddIDs are read pairwise by position, so the two lists must be the same
                // length; the same holds for Removes and RemoveIDs.
                for (int x = 0; x < nn.Adds.Count(); ++x)
                {
                    xn.Adds.Add(nn.Adds[x]);
                    xn.AddIDs.Add(nn.AddIDs[x] + NetStart);
                }
                for (int x = 0; x < nn.Removes.Count(); ++x)
                {
                    xn.Removes.Add(nn.Removes[x]);
                    xn.RemoveIDs.Add(nn.RemoveIDs[x] + NetStart);
                }
                return xn;
            }
            // Only the two network indices N0 and N1 are shifted; the X and Y cell coordinates
            // stay as they are, because they lie inside a network.
            if (cmd is LadCmdNetEx)
            {
                LadCmdNetEx nn = (LadCmdNetEx)cmd;
                LadCmdNetEx xn = new LadCmdNetEx(nn.Parent, 
                    nn.E,
                    nn.N0 + NetStart, nn.N1 + NetStart,
                    nn.X0, nn.X1, nn.Y0, nn.Y1);

                return xn;
            }
            // A group is rewritten in place: each child is replaced by its transformed form, and
            // the same group object is returned.
            if (cmd is LadCmdGroup)
            {
                LadCmdGroup nn = (LadCmdGroup)cmd;

                // Nested groups are handled by the recursive call, so commands at any depth are
                // shifted.
                for (int x = 0; x < nn.Count; ++x)
                {
                    nn.Cmds[x] = this.Transform(nn.Cmds[x]);
                }
                return nn;
            }
            return cmd;
        }
        /// <summary>
        /// Inverse of Transform: it subtracts NetStart so that a command that has run can be stored
        /// in the history in unit-relative form, which lets the entry be re-based onto whatever
        /// NetStart is when it is replayed.
        /// </summary>
        public ILadCmd TransformBack(ILadCmd cmd)
        {
            if (cmd is LadCmdN)
            {
                LadCmdN nn = (LadCmdN)cmd;
                LadCmdN xn = new LadCmdN(nn.Parent);

                for (int x = 0; x < nn.Adds.Count(); ++x)
                {
                    xn.Adds.Add(nn.Adds[x]);
                    xn.AddIDs.Add(nn.AddIDs[x] - NetStart);
                }
                for (int x = 0; x < nn.Removes.Count(); ++x)
                {
                    xn.Removes.Add(nn.Removes[x]);
                    xn.RemoveIDs.Add(nn.RemoveIDs[x] - NetStart);
                }
                return xn;
            }
            if (cmd is LadCmdNetEx)
            {
                LadCmdNetEx nn = (LadCmdNetEx)cmd;
                LadCmdNetEx xn = new LadCmdNetEx(nn.Parent,
                    nn.E, 
                    nn.N0 - NetStart, nn.N1 - NetStart,
                    nn.X0, nn.X1, nn.Y0, nn.Y1);

                return xn;
            }
            if (cmd is LadCmdGroup)
            {
                LadCmdGroup nn = (LadCmdGroup)cmd;

                for (int x = 0; x < nn.Count; ++x)
                {
                    nn.Cmds[x] = this.TransformBack(nn.Cmds[x]);
                }
                return nn;
            }
            return cmd;
        }
        /// <summary>
        /// Net number of networks a command adds, summed through groups; command types other than
        /// LadCmdN and LadCmdGroup count as zero, and so does null.
        /// </summary>
        public int GetNetworkChangedDelta(ILadCmd cmd)
        {
            if (cmd is LadCmdN)
            {
                LadCmdN nn = (LadCmdN)cmd;
                // For example, 2 adds and 1 removal give 0 - 1 + 2 = 1.
                return 0 - nn.Removes.Count() + nn.Adds.Count();
            }
            if (cmd is LadCmdGroup)
            {
                LadCmdGroup nn = (LadCmdGroup)cmd;

                int ct = 0;
                for (int x = 0; x < nn.Count; ++x)
                    ct += GetNetworkChangedDelta(nn.Cmds[x]);
                return ct;
            }
            return 0;
        }

        protected void _ClearCmds()
        {
            cmds.Clear();
            cmdindex = 0;
        }
        protected void _ClearRedos()
        {
            // cmdindex counts how many history entries are currently applied; every entry at or
            // after it is an undone step, and that redo tail is dropped before a new command is
            // recorded.
            if (cmdindex < 0 || cmdindex >= cmds.Count())
                return;

            cmds.RemoveRange(cmdindex, cmds.Count() - cmdindex);
        }

        /// <summary>
        /// Undo history in unit-relative form. Entries [0, cmdindex) are applied and [cmdindex,
        /// Count) can be redone.
        /// </summary>
        private List<ILadCmd> cmds = new List<ILadCmd>();
        private int cmdindex = 0;

        /// <summary>
        /// Editing, undo and redo are allowed only while the parent chart is Editable; a unit with
        /// no parent can't execute.
        /// </summary>
        public bool CanExecute()
        {
            return parent?.Status == Enum_SfcStatus.Editable;
        }
        public bool CanSyncExecute()
        {
            return parent?.Status == Enum_SfcStatus.Editable;
        }
        /// <summary>
        /// Undo needs at least one applied entry: with cmdindex 0 nothing can be undone, and with
        /// cmdindex 3 the entry at index 2 is the one to reverse.
        /// </summary>
        public bool CanUndo()
        {
            if (!CanExecute()) return false;
            if (cmdindex - 1 < 0) return false;
            if (cmdindex - 1 >= cmds.Count()) return false;
            return true;
        }
        public bool CanSyncUndo()
        {
            if (!CanSyncExecute()) return false;
            if (cmdindex - 1 < 0) return false;
            if (cmdindex - 1 >= cmds.Count()) return false;
            return true;
        }
        /// <summary>
        /// Redo needs an undone entry at cmdindex itself, so it fails once cmdindex reaches the
        /// history count.
        /// </summary>
        public bool CanRedo()
        {
            if (!CanExecute()) return false;
            if (cmdindex < 0) return false;
            if (cmdindex >= cmds.Count()) return false;
            return true;
        }
        public bool CanSyncRedo()
        {
            if (!CanSyncExecute()) return false;
            if (cmdindex < 0) return false;
            if (cmdindex >= cmds.Count()) return false;
            return true;
        }


        public void CmdReset()
        {
            this._ClearCmds();
        }

        /// <summary>
        /// Queues a modify task for the unit's ladder on the application's program sync list
        /// instead of running the command here; parent must be set, because parent.Lad is read
        /// without a null check.
        /// </summary>
        public void CmdSync(ILadCmd cmd)
        {
            ProgramSyncTask psr = new ProgramSyncTask(Enum_IProgramSyncTask.Modify);
            psr.Lad = parent.Lad;
            psr.Cmd = cmd;
            psr.SfcUnit = this;
            App.MC.Pss.Add(psr);
        }
        /// <summary>
        /// Runs a new edit: it drops the redo tail, shifts the command to absolute indices, runs
        /// it, stores the relative result, tells the parent about any change in the number of
        /// networks, and notifies the ladder.
        /// </summary>
        public void CmdExecute(ILadCmd cmd)
        {
            if (!CanExecute())
                return;

            // The current ladder in App.VS is swapped for the command's ladder during the run and
            // restored at the end, so code run by the command sees the ladder being edited.
            ILad lad = App.VS.Lad;
            App.VS.Lad = cmd.Parent;

            this._ClearRedos();

            cmd = Transform(cmd);
            // Redo returns the command to keep for later undo/redo, or null; back keeps the
            // absolute form for the ladder notifications, while cmd is turned back into relative
            // form for the history.
            ILadCmd back = cmd = cmd.Redo();
            cmd = TransformBack(cmd);
            // A null result is not recorded and cmdindex does not move, so the history gains no
            // entry.
            if (cmd != null)
            {
                cmds.Add(cmd);
                cmdindex++;
            }

            // A null cmd yields a delta of 0 here, so the parent is told of a change only when
            // networks were really added or removed.
            int ct = GetNetworkChangedDelta(cmd);
            if (ct != 0)
                parent?._NetChange(this, ct);

            if (cmd != null)
            {
                ((Lad)cmd.Parent).IvCmd(back);
                ((Lad)cmd.Parent).IvRedo(back);
            }

            App.VS.Lad = lad;
        }
        /// <summary>
        /// Replays the entry at cmdindex with absolute indices, stores its relative result in the
        /// same slot and advances cmdindex past it.
        /// </summary>
        public ILadCmd CmdRedo()
        {
            if (!CanRedo())
                return null;

            if (cmdindex < 0) return null;
            if (cmdindex >= cmds.Count()) return null;

            ILad lad = App.VS.Lad;
            App.VS.Lad = parent.Lad;

            // The stored entry is relative and is shifted by the current NetStart, which may
            // differ from the NetStart when the entry was recorded.
            ILadCmd cmd = cmds[cmdindex];
            cmd = Transform(cmd);
            ILadCmd back = cmd = cmd.Redo();

            if (cmd != null)
            {
                cmd = TransformBack(cmd);
                cmds[cmdindex++] = cmd;

                int ct = GetNetworkChangedDelta(cmd);
                if (ct != 0)
                    parent?._NetChange(this, ct);

                ((Lad)cmd.Parent).IvCmd(back);
                ((Lad)cmd.Parent).IvRedo(back);
            }
            else
            {
                // If the replay yields null, the entry is removed and cmdindex stays, so the next
                // redo entry moves into this slot.
                cmds.RemoveAt(cmdindex);
            }

            App.VS.Lad = lad;

            return cmd;
        }
        public void CmdSyncRedo()
        {
            ProgramSyncTask psr = new ProgramSyncTask(Enum_IProgramSyncTask.Redo);
            psr.Lad = parent.Lad;
            psr.SfcUnit = this;
            App.MC.Pss.Add(psr);
        }
        /// <summary>
        /// Moves cmdindex back one entry first, then runs Undo on that entry; the parent gets the
        /// negated network delta, because the stored entry describes the forward change.
        /// </summary>
        public ILadCmd CmdUndo()
        {
            if (!CanUndo())
                return null;

            cmdindex--;
            if (cmdindex < 0) return null;
            if (cmdindex >= cmds.Count()) return null;

            ILad lad = App.VS.Lad;
            App.VS.Lad = parent.Lad;

            ILadCmd cmd = cmds[cmdindex];
            cmd = Transform(cmd);
            ILadCmd back = cmd = cmd.Undo();

            if (cmd != null)
            {
                cmd = TransformBack(cmd);
                cmds[cmdindex] = cmd;

                int ct = GetNetworkChangedDelta(cmd);
                // For example, if the entry added one network, undoing it reports -1 to the
                // parent.
                if (ct != 0)
                    parent?._NetChange(this, 0 - ct);

                ((Lad)cmd.Parent).IvCmd(back);
                ((Lad)cmd.Parent).IvUndo(back);

            }
            else
            {
                // A null undo result removes the entry at the new cmdindex, so the history shrinks
                // by one and later entries shift down.
                cmds.RemoveAt(cmdindex);
            }

            App.VS.Lad = lad;

            return cmd;
        }
        public void CmdSyncUndo()
        {
            ProgramSyncTask psr = new ProgramSyncTask(Enum_IProgramSyncTask.Undo);
            psr.Lad = parent.Lad;
            psr.SfcUnit = this;
            App.MC.Pss.Add(psr);
        }
        #endregion

        /// <summary>
        /// Reads ten 32-bit integers in exactly the order that Save(BinaryWriter) writes them.
        /// Comment, Store, Tick0, Tick1 and the monitor tick are not part of this record.
        /// </summary>
        public void Load(BinaryReader br)
        {
            Type = SfcType.Get((Enum_SfcType)br.ReadInt32());
            ForceLink = (Enum_ISfcDirect)br.ReadInt32();

            X = br.ReadInt32();
            Y = br.ReadInt32();
            W = br.ReadInt32();
            H = br.ReadInt32();
            Arg0 = br.ReadInt32();
            Arg1 = br.ReadInt32();

            NetStart = br.ReadInt32();
            NetCount = br.ReadInt32();
        }
        /// <summary>
        /// Type is written as its enum value, and Load maps it back through SfcType.Get.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write((int)Type.E);
            bw.Write((int)ForceLink);

            bw.Write(X);
            bw.Write(Y);
            bw.Write(W);
            bw.Write(H);
            bw.Write(Arg0);
            bw.Write(Arg1);

            bw.Write(NetStart);
            bw.Write(NetCount);
        }

        /// <summary>
        /// Reads the same fields from a fixed-width header; the byte and 16-bit fields widen to int
        /// without loss.
        /// </summary>
        public void Load(SfcUnitHeader_V3 header)
        {
            Type = SfcType.Get((Enum_SfcType)header.bType);
            ForceLink = (Enum_ISfcDirect)header.bForceLink;

            X = header.wX;
            Y = header.wY;
            W = header.bW;
            H = header.bH;
            Arg0 = header.wArg0;
            Arg1 = header.wArg1;

            NetStart = header.wNetStart;
            NetCount = header.wNetCount;
        }
        /// <summary>
        /// Each value is narrowed to its header field width, so only values in range round-trip;
        /// for example, W 300 in a byte field becomes 44, and Arg0 above 32767 wraps in the short
        /// field.
        /// </summary>
        public void Save(SfcUnitHeader_V3 header)
        {
            header.bType = (byte)(int)Type.E;
            header.bForceLink = (byte)(int)ForceLink;

            header.wX = (ushort)X;
            header.wY = (ushort)Y;
            header.bW = (byte)W;
            header.bH = (byte)H;
            header.wArg0 = (short)Arg0;
            header.wArg1 = (short)Arg1;

            header.wNetStart = (ushort)NetStart;
            header.wNetCount = (ushort)NetCount;
        }

        public void InitGtxSimu(ICGlobalContext gtx)
        {
            InitGtxFinal(gtx);
        }
        /// <summary>
        /// Start and step units each claim one state bit in the global context; arg0 &gt;&gt; 5
        /// picks the 32-bit group that holds that bit, so Arg0 70 marks entry 2.
        /// </summary>
        public void InitGtxFinal(ICGlobalContext gtx)
        {
            if (Type.E == Enum_SfcType.Start ||
                Type.E == Enum_SfcType.Step)
            {
                gtx.StlUsed[arg0 >> 5] = true;
                ++gtx.BitCount;
            }
        }

        public void InitLtxSimu(ICLocalContext ltx)
        {
            InitLtxFinal(ltx);
        }
        public void InitLtxFinal(ICLocalContext ltx)
        {
            

        }

        /// <summary>
        /// Simulation and final builds share one emitter and differ only in which per-unit STL
        /// method is called for the contained networks.
        /// </summary>
        public void ToCSimu(ICCodeBuilder cb)
        {
            _ToCCode(cb, true);

        }
        public void ToCFinal(ICCodeBuilder cb)
        {
            _ToCCode(cb, false);
        }
        
        /// <summary>
        /// Start and step units emit their state-guarded networks, transition units emit a
        /// condition over their preceding steps that moves the active state, and units of other
        /// types emit nothing.
        /// </summary>
        protected void _ToCCode(ICCodeBuilder cb, bool issimu)
        {
            if (Type.E == Enum_SfcType.Start ||
                Type.E == Enum_SfcType.Step)
            {
                // The step's state bit is copied into a local signal, and the local context
                // records its name, its index and a global bit that holds the previous scan's
                // value.
                cb.Set("_stl_signal", string.Format("SBit[{0}]", arg0));
                cb.Ltx.StlValue = "_stl_signal";
                cb.Ltx.StlIndex = arg0.ToString();
                cb.Ltx.StlGlobal = cb.GetGlobalBit(0);
                // The down edge is true when the stored previous value is set and the current
                // signal is clear, which is the scan just after the step turns off.
                cb.Ltx.StlDownEdge = string.Format("({0}&&!{1})", cb.Ltx.StlGlobal, cb.Ltx.StlValue);

                cb.Enter(Enum_ICLevelContext.If, cb.Ltx.StlValue);
                {
                    cb.WriteLine("_stl_flag |= 0x40;");

                    // Bits 2 to 4 of _stl_flag pick the DWord slot for the step index, so adding 4
                    // moves to the next slot; for example, _stl_flag 0x44 gives slot 1.
                    cb.Enter(Enum_ICLevelContext.If, "MBit[8027] && !(_stl_flag&0x20)");
                    {
                        cb.WriteLine("DWord[8040 + ((_stl_flag>>2)&7)] = {0};\n", cb.Ltx.StlIndex);
                        cb.WriteLine("_stl_flag += 4;\n");
                    }
                    cb.Leave();
                }
                cb.Leave();

                // The step's networks run while it is active and for one more scan on its down
                // edge.
                cb.Enter(Enum_ICLevelContext.If, string.Format("{0}||{1}", cb.Ltx.StlValue, cb.Ltx.StlDownEdge));
                {
                    cb.Gtx.BitIndex++;

                    // Only STL networks in [NetStart, NetStart + NetCount) are emitted, and those
                    // whose ladder network is not in use are skipped.
                    IStl stl = parent.Lad.Stl;
                    for (int x = NetStart; x < NetStart + NetCount; ++x)
                    {
                        IStlNet net = stl[x];
                        if (net.LadNet.IsUsed)
                        {
                            for (int y = 0; y < net.Count; ++y)
                            {
                                IStlUnit unit = net[y];

                                if (issimu)
                                    unit.ToCSimu(cb);
                                else
                                    unit.ToCFinal(cb);
                            }
                        }
                    }

                    cb.Leave();
                }

                // A label is written here only if some contained unit set StlEnd during emission.
                if (!string.IsNullOrEmpty(cb.Ltx.StlEnd))
                {
                    cb.WriteLine(string.Format("{0}:", cb.Ltx.StlEnd));
                }

                // The current signal is saved into the global bit so that the next scan can detect
                // the down edge.
                if (!string.IsNullOrEmpty(cb.Ltx.StlValue))
                {
                    cb.Set(cb.Ltx.StlGlobal, cb.Ltx.StlValue);
                }

                // make cb.Ltx clear for each ladnet(stlnet).

                cb.Ltx.StlValue = null;
                // These fields are cleared after every start or step unit, so the next unit begins
                // with no state context left over.
                cb.Ltx.StlIndex = null;
                cb.Ltx.StlGlobal = null;
                cb.Ltx.StlDownEdge = null;
                cb.Ltx.StlEnd = null;

                return;
            }

            // Inside this block the unit's own x and y are the grid position; the loop counters
            // named x and y hide them only within their loops.
            if (Type.E == Enum_SfcType.Tran)
            {
                List<ISfcUnit> starts = new List<ISfcUnit>();

                // Shooting upward finds the unit feeding this transition: either a single start or
                // step, or a horizontal line whose whole span is scanned for start and step units
                // above it.
                ISfcShooter sup = parent.Shooter(x, y, Enum_ISfcDirect.Up);
                if (sup?.Start?.Type?.E == Enum_SfcType.Start ||
                    sup?.Start?.Type?.E == Enum_SfcType.Step)
                {
                    starts.Add(sup.Start);
                }
                else if (sup?.Start?.Type?.E == Enum_SfcType.HLine1 ||
                    sup?.Start?.Type?.E == Enum_SfcType.HLine2)
                {
                    // The analyzer gives the line's column range X0..X1 and its row Y, and each
                    // column in it is probed upward separately.
                    ISfcHorizonAnalyzer hza = parent.HorizonAnalyzer(sup.Start);
                    for(int x = hza.X0; x <= hza.X1; ++x)
                    {
                        sup = parent.Shooter(x, hza.Y, Enum_ISfcDirect.Up);
                        if (sup?.Start?.Type?.E == Enum_SfcType.Start)
                            starts.Add(sup.Start);

                        if (sup?.Start?.Type?.E == Enum_SfcType.Step)
                            starts.Add(sup.Start);
                    }
                }

                // Targets are found the same way downward: a step, jump or end directly below, or
                // every one of these found under a horizontal line.
                List<ISfcUnit> ends = new List<ISfcUnit>();

                ISfcShooter sdw = parent.Shooter(x, y, Enum_ISfcDirect.Down);
                if (sdw?.Start?.Type?.E == Enum_SfcType.Step ||
                    sdw?.Start?.Type?.E == Enum_SfcType.Jump ||
                    sdw?.Start?.Type?.E == Enum_SfcType.End)
                {
                    ends.Add(sdw.Start);
                }
                else if (sdw?.Start?.Type?.E == Enum_SfcType.HLine1 ||
                    sdw?.Start?.Type?.E == Enum_SfcType.HLine2)
                {
                    ISfcHorizonAnalyzer hza = parent.HorizonAnalyzer(sdw.Start);
                    for (int x = hza.X0; x <= hza.X1; ++x)
                    {
                        sdw = parent.Shooter(x, hza.Y, Enum_ISfcDirect.Down);
                        if (sdw?.Start?.Type?.E == Enum_SfcType.Jump)
                            ends.Add(sdw.Start);

                        if (sdw?.Start?.Type?.E == Enum_SfcType.Step)
                            ends.Add(sdw.Start);

                        if (sdw?.Start?.Type?.E == Enum_SfcType.End)
                            ends.Add(sdw.Start);
                    }
                }

                // The condition joins each source step's state bit with &&, so all sources must be
                // active; if no source was found the condition string is empty.
                var str = new StringBuilder();
                for(int x = 0; x < starts.Count(); ++x)
                {
                    if (x > 0)
                        str.Append("&&");
                    str.Append(string.Format("SBit[{0}]", starts[x].Arg0));
                }
                cb.Enter(Enum_ICLevelContext.If, str.ToString());
                {
                    IStl stl = parent.Lad.Stl;
                    for (int x = NetStart; x < NetStart + NetCount; ++x)
                    {
                        IStlNet net = stl[x];
                        if (net.LadNet.IsUsed)
                        {
                            for (int y = 0; y < net.Count; ++y)
                            {
                                IStlUnit unit = net[y];
                                // An ST unit is not emitted as ladder code: under the current
                                // enable it clears every source bit and sets the bit of each
                                // target step or jump, named by its Arg0.
                                if (unit.Type.E == Enum_IStlUnitType.ST)
                                {
                                    cb.Enter(Enum_ICLevelContext.If, cb.GetEnable());
                                    
                                    foreach(var s in starts)
                                    {
                                        cb.Set(string.Format("SBit[{0}]", s.Arg0), "0");
                                    }

                                    foreach(var e in ends)
                                    {
                                        // End targets get no bit, because only their source bits
                                        // are cleared.
                                        if (e.Type.E == Enum_SfcType.End)
                                            continue;

                                        cb.Set(string.Format("SBit[{0}]", e.Arg0), "1");
                                    }
                                    cb.Leave();
                                    continue;
                                }

                                if (issimu)
                                    unit.ToCSimu(cb);
                                else
                                    unit.ToCFinal(cb);
                            }
                        }
                    }
                }
                cb.Leave();
                return;
            }

        }

        /// <summary>
        /// Backing storage for the monitor viewport tick, reachable only through the interface.
        /// </summary>
        int IMonitorViewportElement.Tick { get => monitick; set => monitick = value; }
        /// <summary>
        /// Forced directions always connect. Otherwise the answer depends on the unit type and, for
        /// horizontal lines, on the grid cells directly above and below.
        /// </summary>
        public bool IsLinkTo(Enum_ISfcDirect _dir)
        {
            if ((forcelink & _dir) != 0)
                return true;

            if (parent == null)
                return false;

            // Grid lookups by position; up is y - 1 and down is y + 1.
            ISfcUnit left = this.parent[this.x - 1, this.y];
            ISfcUnit rght = this.parent[this.x + 1, this.y];
            ISfcUnit upww = this.parent[this.x, this.y - 1];
            ISfcUnit down = this.parent[this.x, this.y + 1];

            switch(this.Type?.E)
            {
                case Enum_SfcType.HLine1:
                case Enum_SfcType.HLine2:
                    {
                        // Horizontal lines join sideways only through forced flags, and the check
                        // above has already handled those, so these return false.
                        if (_dir == Enum_ISfcDirect.Left)
                            return (forcelink & Enum_ISfcDirect.Left) != 0;
                        if (_dir == Enum_ISfcDirect.Right)
                            return (forcelink & Enum_ISfcDirect.Right) != 0;

                        // A horizontal line drops down at its left end, or where the cell below
                        // exists, is not a start unit and does not itself link left.
                        if (_dir == Enum_ISfcDirect.Down)
                        {
                            // Asking about Left returns through the ForceLink tests only, so this
                            // recursion ends after one level.
                            if (IsLinkTo(Enum_ISfcDirect.Left) == false)
                                return true;

                            if (down == null)
                                return false;

                            if (down?.Type?.E == Enum_SfcType.Start)
                                return false;
                            if (down?.IsLinkTo(Enum_ISfcDirect.Left) == false)
                                return true;

                            return false;
                        }
                        // Going up follows the same rule, except that end and jump units above
                        // block the connection.
                        if (_dir == Enum_ISfcDirect.Up)
                        {
                            if (IsLinkTo(Enum_ISfcDirect.Left) == false)
                                return true;

                            if (upww == null)
                                return false;

                            if (upww?.Type?.E == Enum_SfcType.End)
                                return false;

                            if (upww?.Type?.E == Enum_SfcType.Jump)
                                return false;

                            if (upww?.IsLinkTo(Enum_ISfcDirect.Left) == false)
                                return true;

                            return false;
                        }
                        return false;
                    }
                // Vertical lines, steps and transitions connect up and down only.
                case Enum_SfcType.VLine:
                case Enum_SfcType.Step:
                case Enum_SfcType.Tran:
                    {
                        if (_dir == Enum_ISfcDirect.Up)
                            return true;
                        if (_dir == Enum_ISfcDirect.Down)
                            return true;

                        return false;
                    }
                // A start unit has nothing above it and connects only downward.
                case Enum_SfcType.Start:
                    {
                        if (_dir == Enum_ISfcDirect.Down)
                            return true;

                        return false;
                    }
                // Jump and end units close a branch, so they connect only upward.
                case Enum_SfcType.Jump:
                case Enum_SfcType.End:
                    {
                        if (_dir == Enum_ISfcDirect.Up)
                            return true;

                        return false;
                    }
                default: return false;
            }
        }

        /// <summary>
        /// Steps and start units may sit above a transition as its source state.
        /// </summary>
        public bool CanLinkDownAsStatus()
        {
            switch(this.Type?.E)
            {
                case Enum_SfcType.Step:
                case Enum_SfcType.Start: return true;
            }
            return false;
        }
        /// <summary>
        /// Steps, jumps and end units may sit below a transition as its target.
        /// </summary>
        public bool CanLinkUpAsStatus()
        {
            switch (this.Type?.E)
            {
                case Enum_SfcType.Step:
                case Enum_SfcType.Jump:
                case Enum_SfcType.End: return true;
            }
            return false;
        }

        #region notify
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is read and called in one step with no local copy, and nothing is raised
        /// when no listener is attached.
        /// </summary>
        protected void IvProp0(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        private int monitick;
    }
}
